using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.ServiceProcess;
using rensaria.IsilonRestMonitorClientConfigurator;

/// <summary>
///     Support-Klasse für alle anderen Klassen
/// </summary>
namespace rensaria.IsilonRestMonitorClientConfigurator
{
    public class Agent
    {
        /// <summary>
        ///     Kontrollerar of tjänsten existerar
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public bool IfExistsService(string serviceName)
        {
            // Creating the ServiceController does not check the name. Reading Status throws for an
            // unknown service, and any exception counts as "does not exist".
            try
            {
                using (var sc = new ServiceController(serviceName))
                {
                    var status = sc.Status;
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        ///     Avgör om tjänsten är startad eller stoppad och stoppar eller startar den som sedan
        ///     returnerar senaste statusen.
        /// </summary>
        /// <param name="serviceName">Namnet på tjänsten att starta/stoppa</param>
        /// <param name="timeoutMilliseconds">Tiden i millisekunder som X skall invänta svar från tjänsten</param>
        /// <param name="onStart">Av/på besked om det är på eller av kommando för start/stopp</param>
        /// <returns></returns>
        public string StartStopService(string serviceName, int timeoutMilliseconds, bool onStart)
        {
            // With onStart true, this only reports a caption and never changes the service state.
            // The caption names the button's next action, so a running service gives "Stop
            // Service".
            var service = new ServiceController(serviceName);
            try
            {
                var millisec1 = Environment.TickCount;
                var timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                if (service.Status == ServiceControllerStatus.Running)
                {
                    if (!onStart)
                    {
                        // The service is toggled, then we block for up to the timeout. If the
                        // timeout expires, WaitForStatus throws, and the exception reaches the
                        // catch.
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    }
                    else
                    {
                        return "Stop Service";
                    }

                    return "Start Service";
                }

                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    if (!onStart)
                    {
                        service.Start();
                        service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                    }
                    else
                    {
                        return "Start Service";
                    }

                    return "Stop Service";
                }
            }
            catch (Exception ex)
            {
                // Exceptions are rethrown only for a real toggle. When only the caption is
                // queried, errors fall through to the default caption.
                if (!onStart)
                {
                    throw ex;
                }
            }
            finally
            {
                service.Dispose();
            }

            // This is reached for pending or paused states and for swallowed errors. Note the
            // trailing period.
            return "Start Service.";
        }


        public bool IsValidIp(string addr)
        {
            //create our match pattern
            var pattern = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
            //create our Regular Expression object
            var check = new Regex(pattern);
            //check to make sure an actual string was passed in for the parameter
            return addr != "" && check.IsMatch(addr, 0);
        }
    }
}
