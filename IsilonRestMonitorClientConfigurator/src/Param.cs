using System;

public class Param
{
    public static string Tb = "\t";
    public static string Crlf = "\r\n";
    public static string Crlftb = "\r\n\t";
    /// <summary>
    /// The leading space is part of the placeholder text.
    /// </summary>
    public static string CboSelect = " Select";
    public static DateTime BaseDateTime = new DateTime(1700, 1, 1, 00, 00,
        00);

    /// <summary>
    /// The default connection settings are five positional entries, ending with the value "20".
    /// The user name and password come from the settings ISILON_CONFIGURATOR_DB_USER and
    /// ISILON_CONFIGURATOR_DB_PASSWORD (environment), empty when they are not set.
    /// </summary>
    public static string[] DefaultConnectionString = new[]
    {
        "localhost", "IsilonRestMonitorClientConfig",
        Environment.GetEnvironmentVariable("ISILON_CONFIGURATOR_DB_USER") ?? "",
        Environment.GetEnvironmentVariable("ISILON_CONFIGURATOR_DB_PASSWORD") ?? "",
        "20"
    };
}
