// What the configurator does with its support classes.
// usage: ConfiguratorExample.exe <cluster ip> <password> [toggle]
using System;
using IsilonRestMonitorClientConfig;
using rensaria.IsilonRestMonitorClientConfigurator;

internal static class Program
{
    private static void Main(string[] args)
    {
        const string service = "IsilonRestMonitorClient";
        var agent = new Agent();
        Console.WriteLine("Cluster address {0} valid: {1}", args[0], agent.IsValidIp(args[0]));
        Console.WriteLine("Service {0} installed: {1}", service, agent.IfExistsService(service));
        // With true, StartStopService only reports the button caption for the current state; the
        // toggle below passes false, which starts or stops the service and returns the caption for
        // its new state.
        Console.WriteLine("Button: {0}", agent.StartStopService(service, 5000, true));
        if (args.Length > 2 && args[2] == "toggle")
            Console.WriteLine("Toggled, button: {0}", agent.StartStopService(service, 5000, false));
        // Encrypt gives the form the settings file holds, which Encryption.Decrypt reads back.
        Console.WriteLine("Password as IsilonMonitor.xml stores it: {0}", Encryption.Encrypt(args[1]));
    }
}
