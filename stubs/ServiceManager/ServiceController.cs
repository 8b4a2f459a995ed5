// Plain stand-in for the Windows service manager (System.ServiceProcess.ServiceController), which Mono
// does not implement on Linux. It is compiled into the configurator library in place of the framework's
// class when the build is not on Windows, with only what Agent calls. A service is installed when a file
// named after it exists in one folder (the setting SERVICE_MANAGER_FOLDER, by default "service-manager"
// under the temp folder); the file holds its status, e.g. "Stopped".
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController : IDisposable
    {
        private readonly string _file;

        public ServiceController(string name)
        {
            var folder = Environment.GetEnvironmentVariable("SERVICE_MANAGER_FOLDER");
            _file = Path.Combine(string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "service-manager") : folder, name);
        }

        public ServiceControllerStatus Status
        {
            get
            {
                if (!File.Exists(_file))
                    throw new InvalidOperationException("Service " + Path.GetFileName(_file) + " was not found.");
                return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(_file).Trim());
            }
        }

        public void Start()
        {
            SetStatus(ServiceControllerStatus.Running);
        }

        public void Stop()
        {
            SetStatus(ServiceControllerStatus.Stopped);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            var until = DateTime.Now + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.Now >= until)
                    throw new TimeoutException("Service " + Path.GetFileName(_file) + " did not reach " + desiredStatus + ".");
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
        }

        private void SetStatus(ServiceControllerStatus status)
        {
            _ = Status; // throws when the service is not installed
            File.WriteAllText(_file, status.ToString());
        }
    }
}
