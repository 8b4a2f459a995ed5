/*
 * Polls a configured list of storage clusters over their REST API and mails the results as XML
 * attachments, running as a Windows service or, with a console argument, as an ordinary process. A
 * timer drives SleepTimerElapsed, which uses static timestamps to decide whether the once-a-day
 * full report ("today") or the quarter-hourly performance report is due, and then starts
 * MonitorStream. MonitorStream authenticates each filer, reads its cluster config, lets Monitor
 * build the XmlDocument, saves it and passes the file to the encrypted and plaintext mail senders.
 * The static _lockFrequencing flag keeps runs from overlapping, and failures go to the event log
 * and, once per day, to SendMailHashError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Timers;
using System.IO.Compression;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace rensaria.IsilonRestMonitorClient
{
    /// <summary>
    /// Keeps almost all of its state in static fields. The timer callback, the async MonitorStream
    /// run and the mail helpers therefore share one set of timestamps, flags and the error-mail
    /// cache. Main creates exactly one instance on either start path, so these statics hold the
    /// state of that one service instance.
    /// </summary>
    public class Service : ServiceBase
    {
        /// <summary>
        /// True until the first timer tick. That tick ignores the schedule and runs the full daily
        /// report at once, then clears this flag so that every later tick goes through the
        /// time-based checks.
        /// </summary>
        private bool _onStart = true;
        /// <summary>
        /// Set by OnStop, or by OnStart when loading the configuration fails. SleepTimerElapsed
        /// returns at once while it is set, and its finally block then does not restart the timer,
        /// so no further ticks follow.
        /// </summary>
        private bool _stopService;
        /// <summary>
        /// Turned on only by a first start argument of "debug" in any case. It adds many
        /// Information entries to the event log and also turns off the temp-file cleanup at the
        /// start of MonitorStream.
        /// </summary>
        private static bool _debugParameter = false;
        /// <summary>
        /// Keys are an error subject followed by the date in yyyyMMdd form. A present key means
        /// that mail was already attempted today, so SendMailHashError sends nothing. Entries are
        /// added but never removed while the process runs.
        /// </summary>
        private static readonly Hashtable SendetErrorHashMails = new Hashtable();
        /// <summary>
        /// Created in InitializeComponent. OnStart gives it a 2-second first interval. Each tick
        /// stops the timer and restarts it in a finally block with _sleepingTimeMs, so two ticks
        /// never run at the same time, even though the report run a tick starts may still be in
        /// progress.
        /// </summary>
        private System.Timers.Timer _sleepTimer;
        /// <summary>
        /// Pause between the end of one tick and the start of the next. At 30000 ms the schedule is
        /// checked about twice a minute, so a due report can start up to roughly 30 seconds after
        /// its due time.
        /// </summary>
        private long _sleepingTimeMs = 30000;  // 30 seconds
        /// <summary>
        /// Overwritten in MonitorStream with the release field of the onefs_version object from the
        /// config response of the most recently handled filer. The initial "8" stands until the
        /// first config response arrives.
        /// </summary>
        private static string _isilonSysVersion = "8";
        /// <summary>
        /// Busy flag shared by the scheduler and MonitorStream. It is set just before a run starts
        /// and cleared when MonitorStream finishes its filer loop or hits an error. Both the daily
        /// and the performance checks require it to be false, which keeps runs from overlapping.
        /// </summary>
        private static bool _lockFrequencing;
        /// <summary>
        /// Quarter-hour minute (0, 15, 30 or 45) chosen in SleepTimerElapsed from the current time
        /// and passed to MonitorStream as its frequency string. For example, a tick at 10:37 stores
        /// 30 and starts MonitorStream("30").
        /// </summary>
        private static int _minLockValue = 0;
        /// <summary>
        /// Replaced in OnStart by the directory that GetAppTempPath returns and creates.
        /// </summary>
        private static string _tempPath = "c:\temp";
        private const string MibRevision = "unknown";
        /// <summary>
        /// Marker for the daily report: only its Date part is compared. Starting at yesterday 04:00
        /// puts the date before today, so the first check after the configured report time finds
        /// the daily report due. After a daily run MonitorStream moves it to today at the report
        /// time.
        /// </summary>
        private static DateTime _lastTimestampToday = new DateTime(DateTime.Now.AddDays(-1).Year, DateTime.Now.AddDays(-1).Month, DateTime.Now.AddDays(-1).Day, 4, 0, 0);
        /// <summary>
        /// Next due quarter-hour for the performance report. It starts at midnight today, earlier
        /// than any current time of day, so the first regular tick finds a performance run due.
        /// MonitorStream then moves it to the next quarter boundary.
        /// </summary>
        private static DateTime _lastTimestampFrequence =  new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        /// <summary>
        /// Holds the token from getToken for the filer being processed. MonitorStream clears it at
        /// the start of every run and overwrites it for each filer.
        /// </summary>
        private static string auth = "";


        // Public Constructor for WindowsService.
        // - Put all of your Initialization code here.

        public Service()
        {
            // Construction only wires up the timer. If that throws, the error is written to the
            // event log and the current thread is ended, so OnStart is never reached.
            try
            {
                // The container is created before InitializeComponent so that Dispose always finds
                // a non-null _components to release.
                _components = new System.ComponentModel.Container();
                // Creates _sleepTimer and subscribes SleepTimerElapsed to it. The timer has no
                // interval yet and stays disabled until OnStart configures and enables it.
                InitializeComponent();
                ServiceName = "IsilonRestMonitorClient";
            }
            catch (Exception ex)
            {
                // Logged at the Information level with event id 0, like nearly every entry in this
                // class. The full exception text is included.
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent($"{ServiceName} aborting due to this fatal " +
                    $"error:{ex}\r\n", EventLogEntryType.Information, 0);
                System.Threading.Thread.CurrentThread.Abort();
            }

        }

        /// <summary>
        /// The main entry point for the process
        /// </summary>
        static void Main()
        {
            // Console mode. GetCommandLineArgs puts the executable path at index 0, so the mode
            // word is at index 1 and Skip(2) passes only the arguments after it. For example,
            // "console debug" calls OnStart with ["debug"] and turns on verbose logging.
            if (Environment.GetCommandLineArgs().Length > 1 && Environment.GetCommandLineArgs()[1].ToLower() == "console")
            {
                var service = new rensaria.IsilonRestMonitorClient.Service();
                // Called directly because no service control manager is involved. It loads the
                // configuration and enables the timer just as a service start would.
                service.OnStart(Environment.GetCommandLineArgs().Skip(2).ToArray());
                // Runs a Windows Forms message loop on the main thread so that the process stays
                // alive while the timer threads do the work.
                Application.Run();
                return;
            }
            // Normal path: hands a new instance to the service control manager, which then calls
            // OnStart and OnStop on it.
            Run(new rensaria.IsilonRestMonitorClient.Service());
        }

        /// <summary>
        /// Dispose of objects that need it.
        /// </summary>
        /// <param name="disposing">Whether or not disposing is going on.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only on explicit disposal. It releases the container created in
            // the constructor, and ServiceBase then releases its own resources.
            if (disposing)
            {
                if (_components != null)
                    _components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region WindowsServiceController Events

        /// <summary>
        /// Dispatches when the service is started by a Start command from the 
        /// WindowsServiceController.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            // Only the first argument is examined, case-insensitively. The flag is static and is
            // never cleared in this class, so once it is on it stays on for the life of the
            // process.
            if (args.Length > 0 && args[0].ToLower() == "debug")
            {
                _debugParameter = true;
            }
            if (_debugParameter)
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("Start the IsilonRestMonitorClient Service", EventLogEntryType.Information, 0);
            }
            // Recomputed here as well as in the field initializers so that every start gets a
            // fresh schedule. Yesterday 04:00 makes the daily report due, and midnight today makes
            // a performance run due at the first regular tick.
            _lastTimestampToday = new DateTime(DateTime.Now.AddDays(-1).Year, DateTime.Now.AddDays(-1).Month, DateTime.Now.AddDays(-1).Day, 4, 0 , 0);
            _lastTimestampFrequence = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            try
            {
                // Fills the static IsilonRestConfig settings (filers, mail settings, API paths,
                // report times) that every later step reads. It must succeed before the timer is
                // allowed to start.
                IsilonRestMonitorClientConfig.IsilonRestConfig.GetConfig();
                // The app-local directory is created here if missing, so later code can rely on it
                // existing.
                _tempPath = GetAppTempPath();
                if (_debugParameter)
                {
                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("isilon tempDir: " + _tempPath, EventLogEntryType.Information, 0);
                }
            }
            catch (Exception e)
            {
                // Without a configuration nothing can run. The service is marked as stopping and
                // returns before the timer is enabled, so it reports itself as started but never
                // polls.
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent($"IsilonRestMonitorClient Service::OnStart - Config.GetConfig(); failed {e}", EventLogEntryType.Error, 0);
                _stopService = true;
                return;
            }
            // Clears the run lock in case an earlier start in the same process left it set.
            _lockFrequencing = false;
            try
            {
                // First tick after 2 seconds. SleepTimerElapsed switches to _sleepingTimeMs for
                // every tick after that.
                _sleepTimer.Interval = 2000;
                _sleepTimer.Enabled = true;
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service - Start the sleepTimer", EventLogEntryType.Information, 0);
            }
            catch (Exception e)
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent($"IsilonRestMonitorClient Service::OnStart - The application could not start the Timer {e}", EventLogEntryType.Error, 0);
            }
        }

        /// <summary>
        /// OnStop - put your stop code here.
        /// </summary>
        protected override void OnStop()
        {
            IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("Stop the IsilonRestMonitorClient Service", EventLogEntryType.Information, 0);
            // Only raises the flag. A MonitorStream run already in progress continues to its end;
            // the timer is simply not restarted after the current or next tick.
            _stopService = true;
        }

        #endregion


        #region Call server functions

        /// <summary>
        /// Runs one report cycle over every configured filer. frequency is either "today" for the
        /// full daily report or a quarter-hour minute such as "15" for the performance report, and
        /// exactly one of the two branches below matches. It is declared async void, so callers
        /// regain control at its first await and cannot catch later exceptions. The method reports
        /// its own errors and clears _lockFrequencing when the loop ends, and that is what lets the
        /// next run start.
        /// </summary>
        private static async void MonitorStream(string frequency)
        {
            // Forgets the previous run's token before any filer authenticates again.
            auth = "";
            if (_debugParameter)
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - start MonitorStream", EventLogEntryType.Information, 0);
            }

            // Removes leftovers from earlier runs. The mail helpers write their compressed,
            // encrypted and renamed copies to the system temp folder with the wmIsilon prefix, and
            // this block is the only place that deletes them. It runs only when CleanUpTempfiles
            // is set and debug mode is off; in debug mode the files stay in place.
            if (IsilonRestMonitorClientConfig.IsilonRestConfig.CleanUpTempfiles)
            {
                var tempDir = Path.GetTempPath();
                if (!_debugParameter)
                {
                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - cleanup  " + tempDir + "wmIsilon*.*", EventLogEntryType.Information, 0);

                    var dirInfo = new DirectoryInfo(tempDir);
                    // The pattern has to stay in step with the names built in SendMailEncrypted
                    // and SendMailPlaintext. Any other file in the temp folder whose name starts
                    // with the same prefix is deleted too.
                    var info = dirInfo.GetFiles("wmIsilon*.*");
                    foreach (FileInfo file in info)
                    {
                        file.Delete();
                    }
                }
            }

            // Filers are handled strictly one after another. Every await below completes before
            // the next filer starts, so per-filer values such as baseAddress and auth never mix
            // between filers. The catch at the end of the loop body keeps a failure confined to
            // one filer.
            foreach (IsilonRestMonitorClientConfig.IsilonRestFiler filer in IsilonRestMonitorClientConfig.IsilonRestConfig.Filer)
            {
                try
                {
                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - open monitoring for : " + 
                        filer.Name, EventLogEntryType.Information, 0);

                    // The address checks only report. An invalid primary or secondary address is
                    // logged and mailed, but processing goes on. A string that IPAddress.Parse
                    // below cannot read throws into the per-filer catch at the end of the loop
                    // body.
                    if (!IsValidIp(filer.Ip))
                    {
                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - " + filer.Ip + 
                            " is not a valid ip-adress !", EventLogEntryType.Error, 0);
                        // The message text is also the dedupe subject in SendMailHashError, so
                        // each bad address produces one error mail per day rather than one per
                        // run.
                        SendMailHashError("Error MonitorStream (Isilon) - " + filer.Ip + " is not a valid ip-adress !");
                    }
                    if (!IsValidIp(filer.IpSecondary))
                    {
                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - " + filer.IpSecondary + 
                            " is not a valid ip-adress !", EventLogEntryType.Error, 0);
                        SendMailHashError("Error MonitorStream (Isilon) - " + filer.IpSecondary + " is not a valid ip-adress !");
                    }

                    if (_debugParameter)
                    {
                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - Test trying to get data from Ip-adress " + 
                            filer.Ip, EventLogEntryType.Information, 0);
                    }

                    var clusterGuid = "";
                    var clusterName = "";
                    // This is the name of the computer running the service, not of the cluster. It
                    // is used as filer.MachineName when the configuration leaves that blank.
                    var isilonmachineName = Environment.MachineName;
                    var ip = IPAddress.Parse(filer.Ip);

                    var baseAddress = IsilonRestMonitorClientConfig.IsilonRestConfig.HostIpPort.Replace("#", filer.Ip);
                    try
                    {
                        // ServicePointManager settings are process-wide, so this callback governs
                        // every later HTTPS request in the process. It accepts a server
                        // certificate only when the SSL policy check reported no errors.
                        ServicePointManager.ServerCertificateValidationCallback = delegate (
                    Object sender1, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
                        { return sslPolicyErrors == SslPolicyErrors.None; };

                        // The token is requested from the primary address first. Any exception
                        // moves this filer to its secondary address in the catch below. The base
                        // here is rebuilt from the parsed IPAddress, which is the same text for an
                        // ordinary dotted address.
                        auth = await IsilonRestMonitorClientConfig.IsilonRestConfig.getToken(filer.User, filer.Password,
                                IsilonRestMonitorClientConfig.IsilonRestConfig.HostIpPort.Replace("#", ip.ToString()));
                        if (_debugParameter)
                        {
                            IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(
                                $"MonitorStream (Isilon) - Successful Athentication from Ip-adress {filer.Ip} Authenticate [{ip}]",
                                EventLogEntryType.Information, 0);
                        }
                    }
                    catch(Exception ex)
                    {
                        // The exception text only selects which log entry to write, and both
                        // entries are written only in debug mode. The switch to the secondary
                        // address below happens whatever the error was.
                        if (ex.ToString().Contains("A connection attempt failed"))
                        {
                            if(_debugParameter)
                            {
                                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - No response from Ip-adress " + 
                                    filer.Ip + "\r\nTry Ip-adress " + filer.IpSecondary, EventLogEntryType.Error, 0);
                            }
                        }
                        else
                        {
                            if (_debugParameter)
                            {
                                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - " +
                                    ex, EventLogEntryType.Error, 0);
                            }
                        }

                        if (_debugParameter)
                        {
                            IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - Test trying to get data from Ip-adress " + 
                                filer.IpSecondary, EventLogEntryType.Information, 0);
                        }

                        // From here on ip and, a few lines down, baseAddress refer to the
                        // secondary address. The config request and all Monitor calls for this
                        // filer therefore go there as well.
                        ip = IPAddress.Parse(filer.IpSecondary);

                        try
                        {
                            // baseAddress is switched before getToken is called, so it points at
                            // the secondary address even if this second attempt fails. The config
                            // request below then decides whether the filer is skipped.
                            baseAddress = IsilonRestMonitorClientConfig.IsilonRestConfig.HostIpPort.Replace("#", filer.IpSecondary);
                            ServicePointManager.ServerCertificateValidationCallback = delegate (
                        Object sender1, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
                            { return sslPolicyErrors == SslPolicyErrors.None; };

                            auth = await IsilonRestMonitorClientConfig.IsilonRestConfig.getToken(filer.User, filer.Password,
                                IsilonRestMonitorClientConfig.IsilonRestConfig.HostIpPort.Replace("#", ip.ToString()));
                        }
                        catch (Exception ex1)
                        {
                            // Both addresses failed. The event is logged only when the exception
                            // text contains the secondary address, and execution still falls
                            // through to the config request.
                            clusterGuid = "";

                            if (ex1.ToString().Contains(filer.IpSecondary))
                            {
                                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - no response from Ip-adress " +
                                    filer.Ip + " and Ip-adress " + filer.IpSecondary, EventLogEntryType.Error, 0);
                            }
                        }
                    }

                    //----get command configs
                    string headerinfo = string.Empty;
                    try
                    {
                        if (_debugParameter)
                        {
                            IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - get Config Rensarian", EventLogEntryType.Information, 0);
                        }

                        // getApiUrlByName returns the relative path of the config endpoint for
                        // this frequency. Its response (headerinfo) is later embedded by Monitor
                        // and, for the performance report, also searched for node numbers.
                        UriBuilder builder = new UriBuilder(baseAddress + IsilonRestMonitorClientConfig.IsilonRestConfig.getApiUrlByName("config", _debugParameter, frequency));
                        // webResponse signals failure by returning the text "false", compared
                        // case-insensitively here. Any other result is treated as the response
                        // body.
                        headerinfo = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (headerinfo.ToLower() != "false")
                        {
                            // The body must be a JSON object with name, guid and onefs_version
                            // members. If a member is missing, the indexer yields null and
                            // ToString throws, which sends control to the catch below that skips
                            // this filer.
                            JObject resultJson = JObject.Parse(headerinfo);

                            var localSerial = resultJson["local_serial"].ToString();

                            clusterName = resultJson["name"].ToString();
                            clusterGuid = resultJson["guid"].ToString();

                            // onefs_version is read as a nested object. Its JSON text is parsed
                            // again and only its release field is kept; for example
                            // {"release":"8.2.2", ...} gives "8.2.2".
                            _isilonSysVersion = JObject.Parse(resultJson["onefs_version"].ToString())["release"].ToString();
                        }
                        else
                        {
                            IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent
                                ("MonitorStream (Isilon) - No Response from Config API " + "\r\n" + "\n" + "continued with next filer entry.", EventLogEntryType.Information, 0);
                            // Without config data the filer is skipped entirely: no report is
                            // built and no mail is sent. For a daily run this filer also does not
                            // move _lastTimestampToday forward.
                            continue;
                        }

                        // Values from the API only fill gaps, so values set in the configuration
                        // always win. Once filled, a field is no longer blank, so the first value
                        // fetched stays as long as the same filer object is used.
                        if (string.IsNullOrWhiteSpace(filer.ClusterName))
                        {
                            filer.ClusterName = clusterName;
                        }
                        if (string.IsNullOrWhiteSpace(filer.ClusterGuid))
                        {
                            filer.ClusterGuid = clusterGuid;
                        }
                        if (string.IsNullOrWhiteSpace(filer.MachineName))
                        {
                            filer.MachineName = isilonmachineName;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any request or parse error in this block skips the filer in the same way
                        // as a "false" response.
                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("MonitorStream (Isilon) - Error on config Rensarian\r\n{0}\r\n" + "continued with next filer entry.", ex), EventLogEntryType.Error, 0);
                        continue;
                    }
                    // The report XML is saved to this path. The mail helpers later compress it,
                    // encrypt it or move it, so the file has to exist before they are called.
                    var tmpFile = IsilonRestMonitorClientConfig.IsilonRestConfig.GetTemporaryFile();
                    if (_debugParameter)
                    {
                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - tmpFile-Location " + tmpFile, EventLogEntryType.Information, 0);
                    }
                    // Starts true and is cleared when Monitor returns an empty document or throws.
                    // When it is false nothing is mailed for this filer.
                    var sendEmail = true;
                    // Becomes the subject suffix of the report mails. The mail helpers also look
                    // for the word "Performance" in it to choose their log text.
                    var sysName = "";
                    try
                    {
                        //Performance
                        int checkFrequency = -1;
                        var requestId = Guid.NewGuid().ToString();
                        //frequency 15 || 30 || 45 || 00
                        if (Int32.TryParse(frequency, out checkFrequency))
                        {
                            // Any frequency that parses as an integer, such as the quarter minute
                            // from SleepTimerElapsed, selects the performance report. "today"
                            // never parses as an integer, so it reaches only the daily branch
                            // below.
                            sysName = filer.Name + " (AMR-Isilon CPU-Performance)";
                            
                            if (_debugParameter)
                            {
                                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - " + sysName + " Location", EventLogEntryType.Information, 0);
                            }

                            try
                            {
                                // Monitor catches its own errors and returns an empty document
                                // instead, so ChildNodes.Count serves as the success test. A
                                // finished report has at least two children: the XML declaration
                                // and one root element.
                                var doc = await Monitor(filer, baseAddress, headerinfo, frequency);
                                if (doc.ChildNodes.Count > 0)
                                {
                                    // Saved only when the report is not empty. The File.Exists
                                    // test further down then decides whether anything is mailed.
                                    doc.Save(tmpFile);
                                }
                                else
                                {
                                    sendEmail = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                // This catch is reached only if Monitor itself throws. The error
                                // goes to the event log and, at most once per day for this
                                // subject, to the error mailbox.
                                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("MonitorStream (Ecs) - Error {0} : Name {1} :: {2}", sysName, filer.Name, ex), EventLogEntryType.Error, 0);
                                SendMailHashError(string.Format("Error {0} : Name {1}", sysName, filer.Name), ex.ToString());
                                sendEmail = false;
                            }

                            #region Performance Report

                            // Moves _lastTimestampFrequence to the start of the next quarter hour
                            // whatever the outcome above. This runs once per filer with the same
                            // result, so the next performance run is due at that boundary; for
                            // example a run at 10:07 sets 10:15 today.
                            var time = DateTime.Now.TimeOfDay;
                            var today = DateTime.Now;

                            //01:00:00 - 01:14:59
                            if (time >= new TimeSpan(time.Hours, 0, 0) && time <= new TimeSpan(time.Hours, 14, 59))
                            {
                                _lastTimestampFrequence = new DateTime(today.Year, today.Month, today.Day, today.Hour, 15, 0);
                            }
                            //01:15:00 - 01:29:59
                            if (time >= new TimeSpan(time.Hours, 15, 0) && time <= new TimeSpan(time.Hours, 29, 59))
                            {
                                _lastTimestampFrequence = new DateTime(today.Year, today.Month, today.Day, today.Hour, 30, 0);
                            }
                            //01:30:00 - 01:44:59
                            if (time >= new TimeSpan(time.Hours, 30, 0) && time <= new TimeSpan(time.Hours, 44, 59))
                            {
                                _lastTimestampFrequence = new DateTime(today.Year, today.Month, today.Day, today.Hour, 45, 0);
                            }
                            //01:45:00 - 01:59:59
                            if (time >= new TimeSpan(time.Hours, 45, 0) && time <= new TimeSpan(time.Hours, 59, 59))
                            {
                                // In the last quarter of an hour the next boundary is the
                                // following full hour. At 23:xx it rolls over to 00:00 of the next
                                // day, and AddDays also carries month and year, so a run late on
                                // the last day of a year points to 1 January. That later Date
                                // keeps SleepTimerElapsed from starting another performance run
                                // until midnight.
                                _lastTimestampFrequence = new DateTime(
                                    today.Hour == 23 ? today.AddDays(1).Year : today.Year,
                                    today.Hour == 23 ? today.AddDays(1).Month : today.Month,
                                    today.Hour == 23 ? today.AddDays(1).Day : today.Day, 
                                    today.Hour == 23 ? 0 : today.Hour + 1, 0, 0);
                            }

                            #endregion
                        }

                        // Equals is case-sensitive here. SleepTimerElapsed always passes the
                        // lower-case "today".
                        if (frequency.Equals("today"))
                        {
                            //Daily report
                            sysName = filer.Name + " (AMR-Isilon)";
                            
                            if (_debugParameter)
                            {
                                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (isilon) - " + sysName + " Location", EventLogEntryType.Information, 0);
                            }

                            #region Daily report

                            try
                            {
                                // Same emptiness rule as in the performance branch, except that an
                                // empty document is also logged here.
                                var doc = await Monitor(filer, baseAddress, headerinfo, frequency);
                                if (doc.ChildNodes.Count > 0)
                                {
                                    doc.Save(tmpFile);
                                }
                                else
                                {
                                    sendEmail = false;
                                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream Service - (Isilon) - send mail failed while void XmlDocument() " + filer.Name, EventLogEntryType.Information, 0);
                                }
                            }
                            catch (Exception ex)
                            {
                                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("MonitorStream (Ecs) - Error {0} :  {1} :: {2}", sysName, filer.Name, ex), EventLogEntryType.Error, 0);
                                SendMailHashError(string.Format("Error {0} : " + filer.Name, sysName), ex.ToString());
                                sendEmail = false;
                            }
                            #endregion

                            // Marks today as done at the configured report time; for example a
                            // ReportTimesValues[0] of "06:30" gives today 06:30. This runs even
                            // when Monitor produced nothing, but not for a filer skipped earlier
                            // by continue. A value without ':' throws into the catch below and
                            // leaves the marker unchanged.
                            _lastTimestampToday = new DateTime(
                                DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 
                                Convert.ToInt16(IsilonRestMonitorClientConfig.IsilonRestConfig.ReportTimesValues[0].Split(':')[0]),
                                Convert.ToInt16(IsilonRestMonitorClientConfig.IsilonRestConfig.ReportTimesValues[0].Split(':')[1]), 
                                0);
                        }

                    }
                    catch (Exception ex)
                    {
                        // Errors from either branch, such as a malformed report time, are logged
                        // only in debug mode. The filer still reaches the mail step below if its
                        // temporary file exists.
                        if (_debugParameter)
                        {
                            IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("Error from region Today and Frequency Region [Method - MonitorStream] : " + ex.Message, EventLogEntryType.Error, 0);
                        }
                    }

                    // With no saved report there is nothing to attach, so handling of this filer
                    // ends here.
                    if (!File.Exists(tmpFile))
                    {
                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - tempFile does not exists", EventLogEntryType.Error, 0);
                        continue;
                    }
                    if (sendEmail)
                    {
                        // Call order matters. SendMailEncrypted only reads tmpFile, while
                        // SendMailPlaintext moves it away when attachment compression is off.
                        // Reversing these calls would leave the encrypted mail without its source
                        // file.
                        SendMailEncrypted(tmpFile, sysName);
                        SendMailPlaintext(tmpFile, sysName);

                        if (_debugParameter)
                        {
                            IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("MonitorStream (Isilon) - Send Mail " + sysName, EventLogEntryType.Information, 0);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches anything the inner blocks let through, for example an address that
                    // IPAddress.Parse rejects. The lock is cleared here as well as after the loop,
                    // and the remaining filers are still processed.
                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("MonitorStream (Isilon)end : {0}", ex), EventLogEntryType.Error, 0);
                    _lockFrequencing = false;
                    SendMailHashError("MonitorStream (Isilon)end - Error", ex.ToString());
                }
            }
            // Releases the run lock only after every filer has been handled. The caller cannot
            // await this async void method, so this line is what allows SleepTimerElapsed to start
            // the next run.
            _lockFrequencing = false;
        }

        /// <summary>
        /// Builds the report XmlDocument for one filer by calling many REST endpoints one after
        /// another. For "today" it builds the full report with an isilon root holding a commandlist
        /// of sections. For any other frequency it builds the performance report, whose root
        /// element is commandlist itself. Each endpoint's body becomes the text of one element,
        /// tagged with its API version. Any exception ends the build and an empty XmlDocument is
        /// returned, which MonitorStream treats as no report.
        /// </summary>
        private static async Task<XmlDocument> Monitor(IsilonRestMonitorClientConfig.IsilonRestFiler filer, string baseAddress, string headerinfo, string frequency)
        {
            if (_debugParameter)
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service::Monitor (Name " + filer.Name + ", ip " + baseAddress + ", frequency " + frequency + ")", EventLogEntryType.Information, 0);
            }

            #region AMR report

            if (frequency.Equals("today"))
            {
                // The report records FileVersion from the file's version resource. The version
                // parsed from the assembly name below appears only in the log line.
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                string version = string.Empty;


                try
                {
                    #region Monitoring today execution

                    // get assembly version
                    version = assembly.FullName.Split(',')[1].Split('=')[1].Trim();

                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(
                        filer.Name + " trying to send an AMR with assembly Version " + version + ".",
                        EventLogEntryType.Information, 0);

                    // The declaration counts as a child node of the document. Together with the
                    // root appended at the very end, a finished document has two children, and
                    // MonitorStream relies on that count being above zero.
                    var doc = new XmlDocument();
                    XmlNode docNode = doc.CreateXmlDeclaration("1.0", null, null);
                    doc.AppendChild(docNode);

                    // The root's attributes identify the filer and the cluster. They use the
                    // values MonitorStream filled in from the config API where the configuration
                    // left them blank.
                    XmlNode docIsilon = doc.CreateElement("isilon");
                    XmlAttribute machineNodeId = doc.CreateAttribute("machineName");
                    machineNodeId.Value = filer.MachineName;
                    docIsilon.Attributes.Append(machineNodeId);
                    XmlAttribute nodeId = doc.CreateAttribute("filerName");
                    nodeId.Value = filer.Name;
                    docIsilon.Attributes.Append(nodeId);
                    XmlAttribute nameNodeId = doc.CreateAttribute("systemName");
                    nameNodeId.Value = filer.ClusterName;
                    docIsilon.Attributes.Append(nameNodeId);
                    XmlAttribute guidNodeId = doc.CreateAttribute("guid");
                    guidNodeId.Value = filer.ClusterGuid;
                    docIsilon.Attributes.Append(guidNodeId);
                    XmlAttribute assemblyVersionNodeId = doc.CreateAttribute("assemblyVersion");
                    assemblyVersionNodeId.Value = versionInfo.FileVersion;
                    docIsilon.Attributes.Append(assemblyVersionNodeId);
                    // Holds all report sections. It is attached to the root only after every
                    // section has been built, just before the document is returned.
                    XmlNode docCommandList = doc.CreateElement("commandlist");


                    // Groups the identity, config, owner and nodes sections, in that order.
                    XmlNode docCluster = doc.CreateElement("cluster");

                    #region cluster get config                                   

                    XmlNode docIdentity = doc.CreateElement("identity");

                    // Every section uses the same lookup. getMultipleApiUrlByName returns a string
                    // of the form primary#alternatives. The part before the first '#' is the
                    // preferred relative URL; the part after it is a list of XML elements, each
                    // carrying an alternative URL in a value attribute. The string must contain a
                    // '#'; otherwise reading element [1] throws and the whole report comes back
                    // empty.
                    var nodeIdentityCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("identity", _debugParameter, frequency);
                    // Split keeps empty parts, so "/a#" gives ["/a", ""]. Element [1] then exists
                    // but is empty, and the alternative step below is skipped.
                    var identityApilistValue = nodeIdentityCommand.Split('#');
                    var identityStatus = false;

                    // The primary URL is always tried before any alternative. UriBuilder combines
                    // the base address and the relative path into one absolute URI.
                    UriBuilder builder_docIdentity = new UriBuilder(baseAddress + identityApilistValue[0]);
                    string result_docIdentity = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_docIdentity.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    // Only the text "false" counts as failure in the daily report, so an empty
                    // body would be stored as empty element text.
                    if (result_docIdentity.ToLower() != "false")
                    {
                        // Version records which API version answered, taken from the URL by
                        // GetApiVersion. The body becomes the element text, so the JSON is stored
                        // XML-escaped rather than parsed.
                        XmlAttribute attribute_docIdentity = doc.CreateAttribute("Version");
                        attribute_docIdentity.Value = GetApiVersion(identityApilistValue[0]);
                        docIdentity.Attributes.Append(attribute_docIdentity);
                        docIdentity.InnerText = result_docIdentity;
                        identityStatus = true;
                    }
                    // Alternatives are tried only when the primary failed and an alternative list
                    // is present. An empty part after '#' means there are none.
                    if (!identityStatus && identityApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_docIdentity = new XmlDocument();
                       // Wrapping the list in a <command> element lets it parse as one document.
                       // Each child must be an element with a value attribute, for example <c
                       // value="/platform/1/cluster/identity"/>. Malformed XML throws and ends the
                       // whole report.
                       xmlDocCommand_docIdentity.LoadXml("<command>" + identityApilistValue[1] + "</command>");
                       // Enumerating an XmlNode walks its child nodes, so alternatives are tried
                       // in the order they appear and the first success wins.
                       foreach(XmlNode nodeItem in xmlDocCommand_docIdentity.SelectSingleNode("//command"))
                       {
                           // Alternative URLs are relative to the same baseAddress, so they reach
                           // whichever address MonitorStream ended up using.
                           UriBuilder builder_docIdentity_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_docIdentity = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_docIdentity_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_docIdentity.ToLower() != "false")
                            {
                                // The attribute is created only here or in the primary step, never
                                // in both, because this loop runs only after the primary failed.
                                // The element therefore carries at most one Version attribute.
                                XmlAttribute attribute_docIdentity = doc.CreateAttribute("Version");
                                attribute_docIdentity.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                docIdentity.Attributes.Append(attribute_docIdentity);
                                docIdentity.InnerText = result_docIdentity;
                                identityStatus = true;
                                // Stops at the first working alternative, so later alternatives
                                // are not called at all.
                                break;
                            }
                        }
                    }
                    // When every attempt failed the element is kept with the text "False" and no
                    // Version attribute. The receiver can thus tell that the endpoint was asked
                    // but gave no data.
                    if (!identityStatus)
                    {
                        docIdentity.InnerText = "False";
                    }
                    // The element is appended whether it holds data or "False", so every section
                    // name is always present in the output.
                    docCluster.AppendChild(docIdentity);

                    // The config section reuses the response MonitorStream already fetched instead
                    // of calling the API a second time. The path is looked up here only to derive
                    // the Version attribute.
                    string nodeConfigCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getApiUrlByName("config", _debugParameter, frequency);
                    XmlNode docConfig = doc.CreateElement("config");
                    // MonitorStream, the only caller, skips a filer whose config response is
                    // "false", so on this path the element always receives the config body.
                    if (headerinfo.ToLower() != "false")
                    {
                        XmlAttribute attribute = doc.CreateAttribute("Version");
                        attribute.Value = GetApiVersion(nodeConfigCommand);
                        docConfig.Attributes.Append(attribute);
                        docConfig.InnerText = headerinfo;
                    }
                    docCluster.AppendChild(docConfig);

                    XmlNode owner = doc.CreateElement("owner");
                    // owner uses the same primary-then-alternatives lookup as identity under its
                    // own key. Each section keeps its own status flag, so a failure here does not
                    // affect any other section.
                    var nodeOwnerCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("owner", _debugParameter, frequency);
                    var ownerApilistValue = nodeOwnerCommand.Split('#');
                    var ownerStatus = false;

                    UriBuilder builder_owner = new UriBuilder(baseAddress + ownerApilistValue[0]);
                    string result_owner = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_owner.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_owner.ToLower() != "false")
                    {
                        XmlAttribute attribute_owner = doc.CreateAttribute("Version");
                        attribute_owner.Value = GetApiVersion(ownerApilistValue[0]);
                        owner.Attributes.Append(attribute_owner);
                        owner.InnerText = result_owner;
                        ownerStatus = true;
                    }
                    if (!ownerStatus && ownerApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_owner = new XmlDocument();
                       xmlDocCommand_owner.LoadXml("<command>" + ownerApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_owner.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_owner_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_owner = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_owner_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_owner.ToLower() != "false")
                            {
                                XmlAttribute attribute_owner = doc.CreateAttribute("Version");
                                attribute_owner.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                owner.Attributes.Append(attribute_owner);
                                owner.InnerText = result_owner;
                                ownerStatus = true;
                                break;
                            }
                        }
                    }
                    if (!ownerStatus)
                    {
                        owner.InnerText = "False";
                    }
                    docCluster.AppendChild(owner);

                    //--------------------------------------------------------
                    XmlNode nodes = doc.CreateElement("nodes");
                    // nodes is the last member of the cluster group and uses the same lookup.
                    var nodeNodesCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("nodes", _debugParameter, frequency);
                    var nodesApilistValue = nodeNodesCommand.Split('#');
                    var nodesStatus = false;

                    UriBuilder builder_nodes = new UriBuilder(baseAddress + nodesApilistValue[0]);
                    string result_nodes = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_nodes.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_nodes.ToLower() != "false")
                    {
                        XmlAttribute attribute_nodes = doc.CreateAttribute("Version");
                        attribute_nodes.Value = GetApiVersion(nodesApilistValue[0]);
                        nodes.Attributes.Append(attribute_nodes);
                        nodes.InnerText = result_nodes;
                        nodesStatus = true;
                    }
                    if (!nodesStatus && nodesApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_nodes = new XmlDocument();
                       xmlDocCommand_nodes.LoadXml("<command>" + nodesApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_nodes.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_nodes_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_nodes = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_nodes_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_nodes.ToLower() != "false")
                            {
                                XmlAttribute attribute_nodes = doc.CreateAttribute("Version");
                                attribute_nodes.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                nodes.Attributes.Append(attribute_nodes);
                                nodes.InnerText = result_nodes;
                                nodesStatus = true;
                                break;
                            }
                        }
                    }
                    if (!nodesStatus)
                    {
                        nodes.InnerText = "False";
                    }
                    docCluster.AppendChild(nodes);


                    // The cluster group is the first section inside commandlist. Sections keep the
                    // order in which they are appended.
                    docCommandList.AppendChild(docCluster);
                    #endregion

                    #region dedupe


                    // The dedupe group holds settings and then summary. Both are always queried,
                    // whatever the filer's feature flags say.
                    XmlNode dedupe = doc.CreateElement("dedupe");
                    XmlNode settings = doc.CreateElement("settings");

                    // The key is "dedupe-settings", while the element is named just settings
                    // inside dedupe.
                    var nodeDedupeSettingsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("dedupe-settings", _debugParameter, frequency);
                    var settingsApilistValue = nodeDedupeSettingsCommand.Split('#');
                    var settingsStatus = false;

                    UriBuilder builder_settings = new UriBuilder(baseAddress + settingsApilistValue[0]);
                    string result_settings = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_settings.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_settings.ToLower() != "false")
                    {
                        XmlAttribute attribute_settings = doc.CreateAttribute("Version");
                        attribute_settings.Value = GetApiVersion(settingsApilistValue[0]);
                        settings.Attributes.Append(attribute_settings);
                        settings.InnerText = result_settings;
                        settingsStatus = true;
                    }
                    if (!settingsStatus && settingsApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_settings = new XmlDocument();
                       xmlDocCommand_settings.LoadXml("<command>" + settingsApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_settings.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_settings_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_settings = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_settings_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_settings.ToLower() != "false")
                            {
                                XmlAttribute attribute_settings = doc.CreateAttribute("Version");
                                attribute_settings.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                settings.Attributes.Append(attribute_settings);
                                settings.InnerText = result_settings;
                                settingsStatus = true;
                                break;
                            }
                        }
                    }
                    if (!settingsStatus)
                    {
                        settings.InnerText = "False";
                    }
                    dedupe.AppendChild(settings);

                    // The key is "dedupe-summary", while the element is named summary inside
                    // dedupe.
                    XmlNode summary = doc.CreateElement("summary");
                    var nodeDedupeSummaryCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("dedupe-summary", _debugParameter, frequency);
                    var summaryApilistValue = nodeDedupeSummaryCommand.Split('#');
                    var summaryStatus = false;

                    UriBuilder builder_summary = new UriBuilder(baseAddress + summaryApilistValue[0]);
                    string result_summary = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_summary.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_summary.ToLower() != "false")
                    {
                        XmlAttribute attribute_summary = doc.CreateAttribute("Version");
                        attribute_summary.Value = GetApiVersion(summaryApilistValue[0]);
                        summary.Attributes.Append(attribute_summary);
                        summary.InnerText = result_summary;
                        summaryStatus = true;
                    }
                    if (!summaryStatus && summaryApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_summary = new XmlDocument();
                       xmlDocCommand_summary.LoadXml("<command>" + summaryApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_summary.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_summary_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_summary = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_summary_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_summary.ToLower() != "false")
                            {
                                XmlAttribute attribute_summary = doc.CreateAttribute("Version");
                                attribute_summary.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                summary.Attributes.Append(attribute_summary);
                                summary.InnerText = result_summary;
                                summaryStatus = true;
                                break;
                            }
                        }
                    }
                    if (!summaryStatus)
                    {
                        summary.InnerText = "False";
                    }
                    dedupe.AppendChild(summary);

                    // dedupe follows the cluster group in the output.
                    docCommandList.AppendChild(dedupe);

                    #endregion

                    #region job

                    // The job group holds jobs, jobSummary and recent, all always queried.
                    XmlNode job = doc.CreateElement("job");
                    XmlNode jobs = doc.CreateElement("jobs");

                    var nodeJobsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("jobs", _debugParameter, frequency);
                    var jobsApilistValue = nodeJobsCommand.Split('#');
                    var jobsStatus = false;

                    UriBuilder builder_jobs = new UriBuilder(baseAddress + jobsApilistValue[0]);
                    string result_jobs = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_jobs.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_jobs.ToLower() != "false")
                    {
                        XmlAttribute attribute_jobs = doc.CreateAttribute("Version");
                        attribute_jobs.Value = GetApiVersion(jobsApilistValue[0]);
                        jobs.Attributes.Append(attribute_jobs);
                        jobs.InnerText = result_jobs;
                        jobsStatus = true;
                    }
                    if (!jobsStatus && jobsApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_jobs = new XmlDocument();
                       xmlDocCommand_jobs.LoadXml("<command>" + jobsApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_jobs.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_jobs_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_jobs = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_jobs_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_jobs.ToLower() != "false")
                            {
                                XmlAttribute attribute_jobs = doc.CreateAttribute("Version");
                                attribute_jobs.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                jobs.Attributes.Append(attribute_jobs);
                                jobs.InnerText = result_jobs;
                                jobsStatus = true;
                                break;
                            }
                        }
                    }
                    if (!jobsStatus)
                    {
                        jobs.InnerText = "False";
                    }
                    job.AppendChild(jobs);

                    XmlNode jobSummary = doc.CreateElement("jobSummary");
                    // The key here is "job-summary". The performance report uses a different key,
                    // "jobsummary", for its own job section.
                    var nodeJobsSummaryCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("job-summary", _debugParameter, frequency);
                    var jobSummaryApilistValue = nodeJobsSummaryCommand.Split('#');
                    var jobSummaryStatus = false;

                    UriBuilder builder_jobSummary = new UriBuilder(baseAddress + jobSummaryApilistValue[0]);
                    string result_jobSummary = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_jobSummary.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_jobSummary.ToLower() != "false")
                    {
                        XmlAttribute attribute_jobSummary = doc.CreateAttribute("Version");
                        attribute_jobSummary.Value = GetApiVersion(jobSummaryApilistValue[0]);
                        jobSummary.Attributes.Append(attribute_jobSummary);
                        jobSummary.InnerText = result_jobSummary;
                        jobSummaryStatus = true;
                    }
                    if (!jobSummaryStatus && jobSummaryApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_jobSummary = new XmlDocument();
                       xmlDocCommand_jobSummary.LoadXml("<command>" + jobSummaryApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_jobSummary.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_jobSummary_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_jobSummary = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_jobSummary_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_jobSummary.ToLower() != "false")
                            {
                                XmlAttribute attribute_jobSummary = doc.CreateAttribute("Version");
                                attribute_jobSummary.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                jobSummary.Attributes.Append(attribute_jobSummary);
                                jobSummary.InnerText = result_jobSummary;
                                jobSummaryStatus = true;
                                break;
                            }
                        }
                    }
                    if (!jobSummaryStatus)
                    {
                        jobSummary.InnerText = "False";
                    }
                    job.AppendChild(jobSummary);

                    XmlNode recent = doc.CreateElement("recent");
                    // recent completes the job group with the same lookup.
                    var nodeRecentCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("recent", _debugParameter, frequency);
                    var recentApilistValue = nodeRecentCommand.Split('#');
                    var recentStatus = false;

                    UriBuilder builder_recent = new UriBuilder(baseAddress + recentApilistValue[0]);
                    string result_recent = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_recent.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_recent.ToLower() != "false")
                    {
                        XmlAttribute attribute_recent = doc.CreateAttribute("Version");
                        attribute_recent.Value = GetApiVersion(recentApilistValue[0]);
                        recent.Attributes.Append(attribute_recent);
                        recent.InnerText = result_recent;
                        recentStatus = true;
                    }
                    if (!recentStatus && recentApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_recent = new XmlDocument();
                       xmlDocCommand_recent.LoadXml("<command>" + recentApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_recent.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_recent_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_recent = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_recent_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_recent.ToLower() != "false")
                            {
                                XmlAttribute attribute_recent = doc.CreateAttribute("Version");
                                attribute_recent.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                recent.Attributes.Append(attribute_recent);
                                recent.InnerText = result_recent;
                                recentStatus = true;
                                break;
                            }
                        }
                    }
                    if (!recentStatus)
                    {
                        recent.InnerText = "False";
                    }
                    job.AppendChild(recent);

                    // job follows dedupe in the output.
                    docCommandList.AppendChild(job);

                    #endregion

                    #region storagepool


                    // The storagepool group holds status, storagepools, nodePools and tiers, all
                    // always queried.
                    XmlNode storagepool = doc.CreateElement("storagepool");

                    XmlNode status = doc.CreateElement("status");

                    // The same key "status" is also read by the performance report, where its
                    // result goes into statisticsstoragepoolstatus. frequency is passed through in
                    // both places.
                    var nodeStatusCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("status", _debugParameter, frequency);
                    var statusApilistValue = nodeStatusCommand.Split('#');
                    var statusStatus = false;

                    UriBuilder builder_status = new UriBuilder(baseAddress + statusApilistValue[0]);
                    string result_status = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_status.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_status.ToLower() != "false")
                    {
                        XmlAttribute attribute_status = doc.CreateAttribute("Version");
                        attribute_status.Value = GetApiVersion(statusApilistValue[0]);
                        status.Attributes.Append(attribute_status);
                        status.InnerText = result_status;
                        statusStatus = true;
                    }

                    if (!statusStatus && statusApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_status = new XmlDocument();
                       xmlDocCommand_status.LoadXml("<command>" + statusApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_status.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_status_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_status = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_status_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_status.ToLower() != "false")
                            {
                                XmlAttribute attribute_status = doc.CreateAttribute("Version");
                                attribute_status.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                status.Attributes.Append(attribute_status);
                                status.InnerText = result_status;
                                statusStatus = true;
                                break;
                            }
                        }
                    }
                    if (!statusStatus)
                    {
                        status.InnerText = "False";
                    }
                    storagepool.AppendChild(status);

                    XmlNode storagepools = doc.CreateElement("storagepools");

                    // storagepools is the second member of the storagepool group.
                    var nodeStoragepoolsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("storagepools", _debugParameter, frequency);
                    var storagepoolsApilistValue = nodeStoragepoolsCommand.Split('#');
                    var storagepoolsStatus = false;

                    UriBuilder builder_storagepools = new UriBuilder(baseAddress + storagepoolsApilistValue[0]);
                    string result_storagepools = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_storagepools.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_storagepools.ToLower() != "false")
                    {
                        XmlAttribute attribute_storagepools = doc.CreateAttribute("Version");
                        attribute_storagepools.Value = GetApiVersion(storagepoolsApilistValue[0]);
                        storagepools.Attributes.Append(attribute_storagepools);
                        storagepools.InnerText = result_storagepools;
                        storagepoolsStatus = true;
                    }
                    if (!storagepoolsStatus && storagepoolsApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_storagepools = new XmlDocument();
                       xmlDocCommand_storagepools.LoadXml("<command>" + storagepoolsApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_storagepools.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_storagepools_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_storagepools = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_storagepools_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_storagepools.ToLower() != "false")
                            {
                                XmlAttribute attribute_storagepools = doc.CreateAttribute("Version");
                                attribute_storagepools.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                storagepools.Attributes.Append(attribute_storagepools);
                                storagepools.InnerText = result_storagepools;
                                storagepoolsStatus = true;
                                break;
                            }
                        }
                    }
                    if (!storagepoolsStatus)
                    {
                        storagepools.InnerText = "False";
                    }
                    storagepool.AppendChild(storagepools);


                    XmlNode nodePools = doc.CreateElement("nodePools");
                    // The key is "nodepools" and the element is nodePools. It is separate from the
                    // "network-pools" key used for networkpools further down.
                    var nodeNodePoolsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("nodepools", _debugParameter, frequency);
                    var nodePoolsApilistValue = nodeNodePoolsCommand.Split('#');
                    var nodePoolsStatus = false;

                    UriBuilder builder_nodePools = new UriBuilder(baseAddress + nodePoolsApilistValue[0]);
                    string result_nodePools = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_nodePools.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_nodePools.ToLower() != "false")
                    {
                        XmlAttribute attribute_nodePools = doc.CreateAttribute("Version");
                        attribute_nodePools.Value = GetApiVersion(nodePoolsApilistValue[0]);
                        nodePools.Attributes.Append(attribute_nodePools);
                        nodePools.InnerText = result_nodePools;
                        nodePoolsStatus = true;
                    }
                    if (!nodePoolsStatus && nodePoolsApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_nodePools = new XmlDocument();
                       xmlDocCommand_nodePools.LoadXml("<command>" + nodePoolsApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_nodePools.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_nodePools_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_nodePools = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_nodePools_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_nodePools.ToLower() != "false")
                            {
                                XmlAttribute attribute_nodePools = doc.CreateAttribute("Version");
                                attribute_nodePools.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                nodePools.Attributes.Append(attribute_nodePools);
                                nodePools.InnerText = result_nodePools;
                                nodePoolsStatus = true;
                                break;
                            }
                        }
                    }
                    if (!nodePoolsStatus)
                    {
                        nodePools.InnerText = "False";
                    }
                    storagepool.AppendChild(nodePools);

                    //tiers
                    XmlNode tiers = doc.CreateElement("tiers");
                    // tiers is the last member of the storagepool group.
                    var nodeTiersCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("tiers", _debugParameter, frequency);
                    var tiersApilistValue = nodeTiersCommand.Split('#');
                    var tiersStatus = false;

                    UriBuilder builder_tiers = new UriBuilder(baseAddress + tiersApilistValue[0]);
                    string result_tiers = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_tiers.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_tiers.ToLower() != "false")
                    {
                        XmlAttribute attribute_tiers = doc.CreateAttribute("Version");
                        attribute_tiers.Value = GetApiVersion(tiersApilistValue[0]);
                        tiers.Attributes.Append(attribute_tiers);
                        tiers.InnerText = result_tiers;
                        tiersStatus = true;
                    }
                    if (!tiersStatus && tiersApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_tiers = new XmlDocument();
                       xmlDocCommand_tiers.LoadXml("<command>" + tiersApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_tiers.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_tiers_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_tiers = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_tiers_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_tiers.ToLower() != "false")
                            {
                                XmlAttribute attribute_tiers = doc.CreateAttribute("Version");
                                attribute_tiers.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                tiers.Attributes.Append(attribute_tiers);
                                tiers.InnerText = result_tiers;
                                tiersStatus = true;
                                break;
                            }
                        }
                    }
                    if (!tiersStatus)
                    {
                        tiers.InnerText = "False";
                    }
                    storagepool.AppendChild(tiers);

                    // storagepool follows job in the output.
                    docCommandList.AppendChild(storagepool);

                    #endregion

                    #region policies


                    XmlNode policies = doc.CreateElement("policies");

                    // policies is a single section placed directly under commandlist, with no
                    // group element.
                    var nodePoliciesCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("policies", _debugParameter, frequency);
                    var policiesApilistValue = nodePoliciesCommand.Split('#');
                    var policiesStatus = false;

                    UriBuilder builder_policies = new UriBuilder(baseAddress + policiesApilistValue[0]);
                    string result_policies = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_policies.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_policies.ToLower() != "false")
                    {
                        XmlAttribute attribute_policies = doc.CreateAttribute("Version");
                        attribute_policies.Value = GetApiVersion(policiesApilistValue[0]);
                        policies.Attributes.Append(attribute_policies);
                        policies.InnerText = result_policies;
                        policiesStatus = true;
                    }
                    if (!policiesStatus && policiesApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_policies = new XmlDocument();
                       xmlDocCommand_policies.LoadXml("<command>" + policiesApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_policies.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_policies_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_policies = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_policies_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_policies.ToLower() != "false")
                            {
                                XmlAttribute attribute_policies = doc.CreateAttribute("Version");
                                attribute_policies.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                policies.Attributes.Append(attribute_policies);
                                policies.InnerText = result_policies;
                                policiesStatus = true;
                                break;
                            }
                        }
                    }
                    if (!policiesStatus)
                    {
                        policies.InnerText = "False";
                    }
                    docCommandList.AppendChild(policies);

                    #endregion

                    #region cloud
                    // Cloud sections are requested only when the filer's CloudPoolStatus is true.
                    // Otherwise the cloud element is missing from the report rather than present
                    // with "False" entries.
                    if (filer.CloudPoolStatus == true)
                    {

                        XmlNode cloud = doc.CreateElement("cloud");

                        XmlNode pools = doc.CreateElement("cloudpools");
                        // The element is named cloudpools although the local variable is pools. It
                        // is the first member of the cloud group.
                        var nodeCloudPoolsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("cloudpools", _debugParameter, frequency);
                        var cloudpoolsApilistValue = nodeCloudPoolsCommand.Split('#');
                        var cloudpoolsStatus = false;

                        UriBuilder builder_cloudpools = new UriBuilder(baseAddress + cloudpoolsApilistValue[0]);
                        string result_cloudpools = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_cloudpools.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_cloudpools.ToLower() != "false")
                        {
                            XmlAttribute attribute_cloudpools = doc.CreateAttribute("Version");
                            attribute_cloudpools.Value = GetApiVersion(cloudpoolsApilistValue[0]);
                            pools.Attributes.Append(attribute_cloudpools);
                            pools.InnerText = result_cloudpools;
                            cloudpoolsStatus = true;
                        }
                        if (!cloudpoolsStatus && cloudpoolsApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_cloudpools = new XmlDocument();
                           xmlDocCommand_cloudpools.LoadXml("<command>" + cloudpoolsApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_cloudpools.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_cloudpools_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_cloudpools = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_cloudpools_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_cloudpools.ToLower() != "false")
                                {
                                    XmlAttribute attribute_cloudpools = doc.CreateAttribute("Version");
                                    attribute_cloudpools.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    pools.Attributes.Append(attribute_cloudpools);
                                    pools.InnerText = result_cloudpools;
                                    cloudpoolsStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!cloudpoolsStatus)
                        {
                            pools.InnerText = "False";
                        }
                        cloud.AppendChild(pools);

                        XmlNode cloudJobs = doc.CreateElement("cloudJobs");
                        // The key is "cloudjobs" and the element is cloudJobs.
                        var nodeCloudJobsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("cloudjobs", _debugParameter, frequency);
                        var cloudjobsApilistValue = nodeCloudJobsCommand.Split('#');
                        var cloudjobsStatus = false;

                        UriBuilder builder_cloudJobs = new UriBuilder(baseAddress + cloudjobsApilistValue[0]);
                        string result_cloudJobs = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_cloudJobs.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_cloudJobs.ToLower() != "false")
                        {
                            XmlAttribute attribute_cloudJobs = doc.CreateAttribute("Version");
                            attribute_cloudJobs.Value = GetApiVersion(cloudjobsApilistValue[0]);
                            cloudJobs.Attributes.Append(attribute_cloudJobs);
                            cloudJobs.InnerText = result_cloudJobs;
                            cloudjobsStatus = true;
                        }
                        if (!cloudjobsStatus && cloudjobsApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_cloudJobs = new XmlDocument();
                           xmlDocCommand_cloudJobs.LoadXml("<command>" + cloudjobsApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_cloudJobs.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_cloudJobs_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_cloudJobs = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_cloudJobs_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_cloudJobs.ToLower() != "false")
                                {
                                    XmlAttribute attribute_cloudJobs = doc.CreateAttribute("Version");
                                    attribute_cloudJobs.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    cloudJobs.Attributes.Append(attribute_cloudJobs);
                                    cloudJobs.InnerText = result_cloudJobs;
                                    cloudjobsStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!cloudjobsStatus)
                        {
                            cloudJobs.InnerText = "False";
                        }
                        cloud.AppendChild(cloudJobs);

                        XmlNode cloudSettings = doc.CreateElement("cloudSettings");
                        // The key is "cloud-settings" and the element is cloudSettings.
                        var nodeCloudSettingsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("cloud-settings", _debugParameter, frequency);
                        var cloudSettingsApilistValue = nodeCloudSettingsCommand.Split('#');
                        var cloudSettingsStatus = false;

                        UriBuilder builder_cloudSettings = new UriBuilder(baseAddress + cloudSettingsApilistValue[0]);
                        string result_cloudSettings = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_cloudSettings.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_cloudSettings.ToLower() != "false")
                        {
                            XmlAttribute attribute_cloudSettings = doc.CreateAttribute("Version");
                            attribute_cloudSettings.Value = GetApiVersion(cloudSettingsApilistValue[0]);
                            cloudSettings.Attributes.Append(attribute_cloudSettings);
                            cloudSettings.InnerText = result_cloudSettings;
                            cloudSettingsStatus = true;
                        }
                        if (!cloudSettingsStatus && cloudSettingsApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_cloudSettings = new XmlDocument();
                           xmlDocCommand_cloudSettings.LoadXml("<command>" + cloudSettingsApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_cloudSettings.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_cloudSettings_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_cloudSettings = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_cloudSettings_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_cloudSettings.ToLower() != "false")
                                {
                                    XmlAttribute attribute_cloudSettings = doc.CreateAttribute("Version");
                                    attribute_cloudSettings.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    cloudSettings.Attributes.Append(attribute_cloudSettings);
                                    cloudSettings.InnerText = result_cloudSettings;
                                    cloudSettingsStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!cloudSettingsStatus)
                        {
                            cloudSettings.InnerText = "False";
                        }
                        cloud.AppendChild(cloudSettings);

                        XmlNode accounts = doc.CreateElement("accounts");
                        // accounts belongs to the cloud group and is requested only together with
                        // it.
                        var nodeAccountsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("accounts", _debugParameter, frequency);
                        var accountsApilistValue = nodeAccountsCommand.Split('#');
                        var accountsStatus = false;

                        UriBuilder builder_accounts = new UriBuilder(baseAddress + accountsApilistValue[0]);
                        string result_accounts = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_accounts.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_accounts.ToLower() != "false")
                        {
                            XmlAttribute attribute_accounts = doc.CreateAttribute("Version");
                            attribute_accounts.Value = GetApiVersion(accountsApilistValue[0]);
                            accounts.Attributes.Append(attribute_accounts);
                            accounts.InnerText = result_accounts;
                            accountsStatus = true;
                        }
                        if (!accountsStatus && accountsApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_accounts = new XmlDocument();
                           xmlDocCommand_accounts.LoadXml("<command>" + accountsApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_accounts.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_accounts_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_accounts = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_accounts_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_accounts.ToLower() != "false")
                                {
                                    XmlAttribute attribute_accounts = doc.CreateAttribute("Version");
                                    attribute_accounts.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    accounts.Attributes.Append(attribute_accounts);
                                    accounts.InnerText = result_accounts;
                                    accountsStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!accountsStatus)
                        {
                            accounts.InnerText = "False";
                        }
                        cloud.AppendChild(accounts);


                        XmlNode access = doc.CreateElement("access");
                        // access is the last member of the cloud group.
                        var nodeAccessCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("access", _debugParameter, frequency);
                        var accessApilistValue = nodeAccessCommand.Split('#');
                        var accessStatus = false;

                        UriBuilder builder_access = new UriBuilder(baseAddress + accessApilistValue[0]);
                        string result_access = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_access.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_access.ToLower() != "false")
                        {
                            XmlAttribute attribute_access = doc.CreateAttribute("Version");
                            attribute_access.Value = GetApiVersion(accessApilistValue[0]);
                            access.Attributes.Append(attribute_access);
                            access.InnerText = result_access;
                            accessStatus = true;
                        }
                        if (!accessStatus && accessApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_access = new XmlDocument();
                           xmlDocCommand_access.LoadXml("<command>" + accessApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_access.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_access_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_access = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_access_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_access.ToLower() != "false")
                                {
                                    XmlAttribute attribute_access = doc.CreateAttribute("Version");
                                    attribute_access.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    access.Attributes.Append(attribute_access);
                                    access.InnerText = result_access;
                                    accessStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!accessStatus)
                        {
                            access.InnerText = "False";
                        }
                        cloud.AppendChild(access);

                        // cloud is appended only inside this branch, so its position among the
                        // sections depends on CloudPoolStatus.
                        docCommandList.AppendChild(cloud);
                    }
                    #endregion

                    #region quota
                    // Quota sections are requested only when QuotaStatus is set; otherwise no
                    // quota element appears in the report.
                    if (filer.QuotaStatus)
                    {
                        XmlNode quota = doc.CreateElement("quota");
                        XmlNode quotas = doc.CreateElement("quotas");
                        // quotas is the first member of the quota group.
                        var nodeQuotasCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("quotas", _debugParameter, frequency);
                        var quotasApilistValue = nodeQuotasCommand.Split('#');
                        var quotasStatus = false;

                        UriBuilder builder_quotas = new UriBuilder(baseAddress + quotasApilistValue[0]);
                        string result_quotas = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_quotas.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_quotas.ToLower() != "false")
                        {
                            XmlAttribute attribute_quotas = doc.CreateAttribute("Version");
                            attribute_quotas.Value = GetApiVersion(quotasApilistValue[0]);
                            quotas.Attributes.Append(attribute_quotas);
                            quotas.InnerText = result_quotas;
                            quotasStatus = true;
                        }
                        if (!quotasStatus && quotasApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_quotas = new XmlDocument();
                           xmlDocCommand_quotas.LoadXml("<command>" + quotasApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_quotas.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_quotas_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_quotas = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_quotas_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_quotas.ToLower() != "false")
                                {
                                    XmlAttribute attribute_quotas = doc.CreateAttribute("Version");
                                    attribute_quotas.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    quotas.Attributes.Append(attribute_quotas);
                                    quotas.InnerText = result_quotas;
                                    quotasStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!quotasStatus)
                        {
                            quotas.InnerText = "False";
                        }
                        quota.AppendChild(quotas);

                        XmlNode quotaSummary = doc.CreateElement("quotasummary");
                        // The key is "quotas-summary", while the element is named quotasummary.
                        var nodeQuotaSummaryCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("quotas-summary", _debugParameter, frequency);
                        var quotaSummaryApilistValue = nodeQuotaSummaryCommand.Split('#');
                        var quotaSummaryStatus = false;

                        UriBuilder builder_quotaSummary = new UriBuilder(baseAddress + quotaSummaryApilistValue[0]);
                        string result_quotaSummary = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_quotaSummary.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_quotaSummary.ToLower() != "false")
                        {
                            XmlAttribute attribute_quotaSummary = doc.CreateAttribute("Version");
                            attribute_quotaSummary.Value = GetApiVersion(quotaSummaryApilistValue[0]);
                            quotaSummary.Attributes.Append(attribute_quotaSummary);
                            quotaSummary.InnerText = result_quotaSummary;
                            quotaSummaryStatus = true;
                        }
                        if (!quotaSummaryStatus && quotaSummaryApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_quotaSummary = new XmlDocument();
                           xmlDocCommand_quotaSummary.LoadXml("<command>" + quotaSummaryApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_quotaSummary.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_quotaSummary_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_quotaSummary = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_quotaSummary_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_quotaSummary.ToLower() != "false")
                                {
                                    XmlAttribute attribute_quotaSummary = doc.CreateAttribute("Version");
                                    attribute_quotaSummary.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    quotaSummary.Attributes.Append(attribute_quotaSummary);
                                    quotaSummary.InnerText = result_quotaSummary;
                                    quotaSummaryStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!quotaSummaryStatus)
                        {
                            quotaSummary.InnerText = "False";
                        }
                        quota.AppendChild(quotaSummary);

                        XmlNode reports = doc.CreateElement("reports");
                        // reports is the last member of the quota group.
                        var nodeReportsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("reports", _debugParameter, frequency);
                        var reportsApilistValue = nodeReportsCommand.Split('#');
                        var reportsStatus = false;

                        UriBuilder builder_reports = new UriBuilder(baseAddress + reportsApilistValue[0]);
                        string result_reports = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_reports.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_reports.ToLower() != "false")
                        {
                            XmlAttribute attribute_reports = doc.CreateAttribute("Version");
                            attribute_reports.Value = GetApiVersion(reportsApilistValue[0]);
                            reports.Attributes.Append(attribute_reports);
                            reports.InnerText = result_reports;
                            reportsStatus = true;
                        }
                        if (!reportsStatus && reportsApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_reports = new XmlDocument();
                           xmlDocCommand_reports.LoadXml("<command>" + reportsApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_reports.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_reports_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_reports = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_reports_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_reports.ToLower() != "false")
                                {
                                    XmlAttribute attribute_reports = doc.CreateAttribute("Version");
                                    attribute_reports.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    reports.Attributes.Append(attribute_reports);
                                    reports.InnerText = result_reports;
                                    reportsStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!reportsStatus)
                        {
                            reports.InnerText = "False";
                        }
                        quota.AppendChild(reports);
                        // quota is appended only inside this branch, like cloud above it.
                        docCommandList.AppendChild(quota);
                    }
                    #endregion

                    #region snapshot
                    // Snapshot sections are requested only when SnapshotStatus is true. This is
                    // the largest optional group, with seven endpoints.
                    if (filer.SnapshotStatus == true)
                    {
                        XmlNode snapshot = doc.CreateElement("snapshot");
                        XmlNode snapshots = doc.CreateElement("snapshots");
                        // snapshots is the first member of the snapshot group.
                        var nodeSnapshotsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("snapshots", _debugParameter, frequency);
                        var snapshotsApilistValue = nodeSnapshotsCommand.Split('#');
                        var snapshotsStatus = false;

                        UriBuilder builder_snapshots = new UriBuilder(baseAddress + snapshotsApilistValue[0]);
                        string result_snapshots = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_snapshots.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_snapshots.ToLower() != "false")
                        {
                            XmlAttribute attribute_snapshots = doc.CreateAttribute("Version");
                            attribute_snapshots.Value = GetApiVersion(snapshotsApilistValue[0]);
                            snapshots.Attributes.Append(attribute_snapshots);
                            snapshots.InnerText = result_snapshots;
                            snapshotsStatus = true;
                        }
                        if (!snapshotsStatus && snapshotsApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_snapshots = new XmlDocument();
                           xmlDocCommand_snapshots.LoadXml("<command>" + snapshotsApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_snapshots.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_snapshots_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_snapshots = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_snapshots_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_snapshots.ToLower() != "false")
                                {
                                    XmlAttribute attribute_snapshots = doc.CreateAttribute("Version");
                                    attribute_snapshots.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    snapshots.Attributes.Append(attribute_snapshots);
                                    snapshots.InnerText = result_snapshots;
                                    snapshotsStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!snapshotsStatus)
                        {
                            snapshots.InnerText = "False";
                        }
                        snapshot.AppendChild(snapshots);

                        XmlNode snapshotsSummary = doc.CreateElement("snapshotssummary");
                        // The key is "snapshots-summary" and the element is snapshotssummary.
                        var nodeSnapshotsSummaryCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("snapshots-summary", _debugParameter, frequency);
                        var snapshotsSummaryApilistValue = nodeSnapshotsSummaryCommand.Split('#');
                        var snapshotsSummaryStatus = false;

                        UriBuilder builder_snapshotsSummary = new UriBuilder(baseAddress + snapshotsSummaryApilistValue[0]);
                        string result_snapshotsSummary = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_snapshotsSummary.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_snapshotsSummary.ToLower() != "false")
                        {
                            XmlAttribute attribute_snapshotsSummary = doc.CreateAttribute("Version");
                            attribute_snapshotsSummary.Value = GetApiVersion(snapshotsSummaryApilistValue[0]);
                            snapshotsSummary.Attributes.Append(attribute_snapshotsSummary);
                            snapshotsSummary.InnerText = result_snapshotsSummary;
                            snapshotsSummaryStatus = true;
                        }
                        if (!snapshotsSummaryStatus && snapshotsSummaryApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_snapshotsSummary = new XmlDocument();
                           xmlDocCommand_snapshotsSummary.LoadXml("<command>" + snapshotsSummaryApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_snapshotsSummary.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_snapshotsSummary_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_snapshotsSummary = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_snapshotsSummary_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_snapshotsSummary.ToLower() != "false")
                                {
                                    XmlAttribute attribute_snapshotsSummary = doc.CreateAttribute("Version");
                                    attribute_snapshotsSummary.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    snapshotsSummary.Attributes.Append(attribute_snapshotsSummary);
                                    snapshotsSummary.InnerText = result_snapshotsSummary;
                                    snapshotsSummaryStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!snapshotsSummaryStatus)
                        {
                            snapshotsSummary.InnerText = "False";
                        }
                        snapshot.AppendChild(snapshotsSummary);

                        XmlNode schedules = doc.CreateElement("schedules");
                        // schedules belongs to the snapshot group.
                        var nodeSchedulesCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("schedules", _debugParameter, frequency);
                        var schedulesApilistValue = nodeSchedulesCommand.Split('#');
                        var schedulesStatus = false;

                        UriBuilder builder_schedules = new UriBuilder(baseAddress + schedulesApilistValue[0]);
                        string result_schedules = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_schedules.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_schedules.ToLower() != "false")
                        {
                            XmlAttribute attribute_schedules = doc.CreateAttribute("Version");
                            attribute_schedules.Value = GetApiVersion(schedulesApilistValue[0]);
                            schedules.Attributes.Append(attribute_schedules);
                            schedules.InnerText = result_schedules;
                            schedulesStatus = true;
                        }
                        if (!schedulesStatus && schedulesApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_schedules = new XmlDocument();
                           xmlDocCommand_schedules.LoadXml("<command>" + schedulesApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_schedules.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_schedules_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_schedules = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_schedules_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_schedules.ToLower() != "false")
                                {
                                    XmlAttribute attribute_schedules = doc.CreateAttribute("Version");
                                    attribute_schedules.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    schedules.Attributes.Append(attribute_schedules);
                                    schedules.InnerText = result_schedules;
                                    schedulesStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!schedulesStatus)
                        {
                            schedules.InnerText = "False";
                        }
                        snapshot.AppendChild(schedules);


                        XmlNode repstates = doc.CreateElement("repstates");
                        // repstates belongs to the snapshot group as well.
                        var nodeRepstatesCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("repstates", _debugParameter, frequency);
                        var repstatesApilistValue = nodeRepstatesCommand.Split('#');
                        var repstatesStatus = false;

                        UriBuilder builder_repstates = new UriBuilder(baseAddress + repstatesApilistValue[0]);
                        string result_repstates = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_repstates.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_repstates.ToLower() != "false")
                        {
                            XmlAttribute attribute_repstates = doc.CreateAttribute("Version");
                            attribute_repstates.Value = GetApiVersion(repstatesApilistValue[0]);
                            repstates.Attributes.Append(attribute_repstates);
                            repstates.InnerText = result_repstates;
                            repstatesStatus = true;
                        }
                        if (!repstatesStatus && repstatesApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_repstates = new XmlDocument();
                           xmlDocCommand_repstates.LoadXml("<command>" + repstatesApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_repstates.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_repstates_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_repstates = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_repstates_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_repstates.ToLower() != "false")
                                {
                                    XmlAttribute attribute_repstates = doc.CreateAttribute("Version");
                                    attribute_repstates.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    repstates.Attributes.Append(attribute_repstates);
                                    repstates.InnerText = result_repstates;
                                    repstatesStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!repstatesStatus)
                        {
                            repstates.InnerText = "False";
                        }
                        snapshot.AppendChild(repstates);

                        XmlNode pending = doc.CreateElement("pending");
                        // pending belongs to the snapshot group.
                        var nodePendingCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("pending", _debugParameter, frequency);
                        var pendingApilistValue = nodePendingCommand.Split('#');
                        var pendingStatus = false;

                        UriBuilder builder_pending = new UriBuilder(baseAddress + pendingApilistValue[0]);
                        string result_pending = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_pending.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_pending.ToLower() != "false")
                        {
                            XmlAttribute attribute_pending = doc.CreateAttribute("Version");
                            attribute_pending.Value = GetApiVersion(pendingApilistValue[0]);
                            pending.Attributes.Append(attribute_pending);
                            pending.InnerText = result_pending;
                            pendingStatus = true;
                        }
                        if (!pendingStatus && pendingApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_pending = new XmlDocument();
                           xmlDocCommand_pending.LoadXml("<command>" + pendingApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_pending.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_pending_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_pending = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_pending_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_pending.ToLower() != "false")
                                {
                                    XmlAttribute attribute_pending = doc.CreateAttribute("Version");
                                    attribute_pending.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    pending.Attributes.Append(attribute_pending);
                                    pending.InnerText = result_pending;
                                    pendingStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!pendingStatus)
                        {
                            pending.InnerText = "False";
                        }
                        snapshot.AppendChild(pending);

                        XmlNode changelists = doc.CreateElement("changelists");
                        // changelists belongs to the snapshot group.
                        var nodeChangelistsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("changelists", _debugParameter, frequency);
                        var changelistsApilistValue = nodeChangelistsCommand.Split('#');
                        var changelistsStatus = false;

                        UriBuilder builder_changelists = new UriBuilder(baseAddress + changelistsApilistValue[0]);
                        string result_changelists = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_changelists.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_changelists.ToLower() != "false")
                        {
                            XmlAttribute attribute_changelists = doc.CreateAttribute("Version");
                            attribute_changelists.Value = GetApiVersion(changelistsApilistValue[0]);
                            changelists.Attributes.Append(attribute_changelists);
                            changelists.InnerText = result_changelists;
                            changelistsStatus = true;
                        }
                        if (!changelistsStatus && changelistsApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_changelists = new XmlDocument();
                           xmlDocCommand_changelists.LoadXml("<command>" + changelistsApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_changelists.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_changelists_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_changelists = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_changelists_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_changelists.ToLower() != "false")
                                {
                                    XmlAttribute attribute_changelists = doc.CreateAttribute("Version");
                                    attribute_changelists.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    changelists.Attributes.Append(attribute_changelists);
                                    changelists.InnerText = result_changelists;
                                    changelistsStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!changelistsStatus)
                        {
                            changelists.InnerText = "False";
                        }
                        snapshot.AppendChild(changelists);

                        XmlNode aliases = doc.CreateElement("aliases");
                        // aliases is the last member of the snapshot group.
                        var nodeAliasesCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("aliases", _debugParameter, frequency);
                        var aliasesApilistValue = nodeAliasesCommand.Split('#');
                        var aliasesStatus = false;

                        UriBuilder builder_aliases = new UriBuilder(baseAddress + aliasesApilistValue[0]);
                        string result_aliases = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_aliases.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                        if (result_aliases.ToLower() != "false")
                        {
                            XmlAttribute attribute_aliases = doc.CreateAttribute("Version");
                            attribute_aliases.Value = GetApiVersion(aliasesApilistValue[0]);
                            aliases.Attributes.Append(attribute_aliases);
                            aliases.InnerText = result_aliases;
                            aliasesStatus = true;
                        }
                        if (!aliasesStatus && aliasesApilistValue[1] != "")
                        {
                           XmlDocument xmlDocCommand_aliases = new XmlDocument();
                           xmlDocCommand_aliases.LoadXml("<command>" + aliasesApilistValue[1] + "</command>");
                           foreach (XmlNode nodeItem in xmlDocCommand_aliases.SelectSingleNode("//command"))
                           {
                               UriBuilder builder_aliases_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                                result_aliases = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_aliases_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                                if (result_aliases.ToLower() != "false")
                                {
                                    XmlAttribute attribute_aliases = doc.CreateAttribute("Version");
                                    attribute_aliases.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                    aliases.Attributes.Append(attribute_aliases);
                                    aliases.InnerText = result_aliases;
                                    aliasesStatus = true;
                                    break;
                                }
                            }
                        }
                        if (!aliasesStatus)
                        {
                            aliases.InnerText = "False";
                        }
                        snapshot.AppendChild(aliases);
                        // snapshot is appended only inside this branch.
                        docCommandList.AppendChild(snapshot);
                    }
                    #endregion

                    #region unprovisioned
                    XmlNode unprovisioned = doc.CreateElement("unprovisioned");
                    // From here on every section is queried whatever the feature flags say, and
                    // each is appended directly under commandlist.
                    var nodeUnprovisionedCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("unprovisioned", _debugParameter, frequency);
                    var unprovisionedApilistValue = nodeUnprovisionedCommand.Split('#');
                    var unprovisionedStatus = false;

                    UriBuilder builder_unprovisioned = new UriBuilder(baseAddress + unprovisionedApilistValue[0]);
                    string result_unprovisioned = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_unprovisioned.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_unprovisioned.ToLower() != "false")
                    {
                        XmlAttribute attribute_unprovisioned = doc.CreateAttribute("Version");
                        attribute_unprovisioned.Value = GetApiVersion(unprovisionedApilistValue[0]);
                        unprovisioned.Attributes.Append(attribute_unprovisioned);
                        unprovisioned.InnerText = result_unprovisioned;
                        unprovisionedStatus = true;
                    }
                    if (!unprovisionedStatus && unprovisionedApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_unprovisioned = new XmlDocument();
                       xmlDocCommand_unprovisioned.LoadXml("<command>" + unprovisionedApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_unprovisioned.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_unprovisioned_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_unprovisioned = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_unprovisioned_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_unprovisioned.ToLower() != "false")
                            {
                                XmlAttribute attribute_unprovisioned = doc.CreateAttribute("Version");
                                attribute_unprovisioned.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                unprovisioned.Attributes.Append(attribute_unprovisioned);
                                unprovisioned.InnerText = result_unprovisioned;
                                unprovisionedStatus = true;
                                break;
                            }
                        }
                    }
                    if (!unprovisionedStatus)
                    {
                        unprovisioned.InnerText = "False";
                    }
                    docCommandList.AppendChild(unprovisioned);
                    #endregion

                    XmlNode zones = doc.CreateElement("zones");
                    // zones is a single section directly under commandlist.
                    var nodeZonesCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("zones", _debugParameter, frequency);
                    var zonesApilistValue = nodeZonesCommand.Split('#');
                    var zonesStatus = false;

                    UriBuilder builder_zones = new UriBuilder(baseAddress + zonesApilistValue[0]);
                    string result_zones = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_zones.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_zones.ToLower() != "false")
                    {
                        XmlAttribute attribute_zones = doc.CreateAttribute("Version");
                        attribute_zones.Value = GetApiVersion(zonesApilistValue[0]);
                        zones.Attributes.Append(attribute_zones);
                        zones.InnerText = result_zones;
                        zonesStatus = true;
                    }
                    if (!zonesStatus && zonesApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_zones = new XmlDocument();
                       xmlDocCommand_zones.LoadXml("<command>" + zonesApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_zones.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_zones_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_zones = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_zones_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_zones.ToLower() != "false")
                            {
                                XmlAttribute attribute_zones = doc.CreateAttribute("Version");
                                attribute_zones.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                zones.Attributes.Append(attribute_zones);
                                zones.InnerText = result_zones;
                                zonesStatus = true;
                                break;
                            }
                        }
                    }
                    if (!zonesStatus)
                    {
                        zones.InnerText = "False";
                    }
                    docCommandList.AppendChild(zones);

                    #region cluster SyncIQ settings

                    XmlNode syncsettings = doc.CreateElement("syncsettings");
                    // The key is "sync-settings" and the element is syncsettings.
                    var nodeSyncsettingsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("sync-settings", _debugParameter, frequency);
                    var syncsettingsApilistValue = nodeSyncsettingsCommand.Split('#');
                    var syncsettingsStatus = false;

                    UriBuilder builder_syncsettings = new UriBuilder(baseAddress + syncsettingsApilistValue[0]);
                    string result_syncsettings = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_syncsettings.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_syncsettings.ToLower() != "false")
                    {
                        XmlAttribute attribute_syncsettings = doc.CreateAttribute("Version");
                        attribute_syncsettings.Value = GetApiVersion(syncsettingsApilistValue[0]);
                        syncsettings.Attributes.Append(attribute_syncsettings);
                        syncsettings.InnerText = result_syncsettings;
                        syncsettingsStatus = true;
                    }
                    if (!syncsettingsStatus && syncsettingsApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_syncsettings = new XmlDocument();
                       xmlDocCommand_syncsettings.LoadXml("<command>" + syncsettingsApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_syncsettings.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_syncsettings_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_syncsettings = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_syncsettings_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_syncsettings.ToLower() != "false")
                            {
                                XmlAttribute attribute_syncsettings = doc.CreateAttribute("Version");
                                attribute_syncsettings.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                syncsettings.Attributes.Append(attribute_syncsettings);
                                syncsettings.InnerText = result_syncsettings;
                                syncsettingsStatus = true;
                                break;
                            }
                        }
                    }
                    if (!syncsettingsStatus)
                    {
                        syncsettings.InnerText = "False";
                    }
                    docCommandList.AppendChild(syncsettings);

                    #endregion

                    #region cluster SyncIQ policies

                    XmlNode syncpolicies = doc.CreateElement("syncpolicies");
                    // The key is "sync-policies" and the element is syncpolicies.
                    var nodeSyncpoliciesCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("sync-policies", _debugParameter, frequency);
                    var syncpoliciesApilistValue = nodeSyncpoliciesCommand.Split('#');
                    var syncpoliciesStatus = false;

                    UriBuilder builder_syncpolicies = new UriBuilder(baseAddress + syncpoliciesApilistValue[0]);
                    string result_syncpolicies = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_syncpolicies.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_syncpolicies.ToLower() != "false")
                    {
                        XmlAttribute attribute_syncpolicies = doc.CreateAttribute("Version");
                        attribute_syncpolicies.Value = GetApiVersion(syncpoliciesApilistValue[0]);
                        syncpolicies.Attributes.Append(attribute_syncpolicies);
                        syncpolicies.InnerText = result_syncpolicies;
                        syncpoliciesStatus = true;
                    }
                    if (!syncpoliciesStatus && syncpoliciesApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_syncpolicies = new XmlDocument();
                       xmlDocCommand_syncpolicies.LoadXml("<command>" + syncpoliciesApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_syncpolicies.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_syncpolicies_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_syncpolicies = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_syncpolicies_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_syncpolicies.ToLower() != "false")
                            {
                                XmlAttribute attribute_syncpolicies = doc.CreateAttribute("Version");
                                attribute_syncpolicies.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                syncpolicies.Attributes.Append(attribute_syncpolicies);
                                syncpolicies.InnerText = result_syncpolicies;
                                syncpoliciesStatus = true;
                                break;
                            }
                        }
                    }
                    if (!syncpoliciesStatus)
                    {
                        syncpolicies.InnerText = "False";
                    }
                    docCommandList.AppendChild(syncpolicies);

                    #endregion

                    #region cluster SyncIQ rules

                    XmlNode syncrules = doc.CreateElement("syncrules");
                    // The key is "sync-rules" and the element is syncrules.
                    var nodeSyncrulesCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("sync-rules", _debugParameter, frequency);
                    var syncrulesApilistValue = nodeSyncrulesCommand.Split('#');
                    var syncrulesStatus = false;

                    UriBuilder builder_syncrules = new UriBuilder(baseAddress + syncrulesApilistValue[0]);
                    string result_syncrules = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_syncrules.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_syncrules.ToLower() != "false")
                    {
                        XmlAttribute attribute_syncrules = doc.CreateAttribute("Version");
                        attribute_syncrules.Value = GetApiVersion(syncrulesApilistValue[0]);
                        syncrules.Attributes.Append(attribute_syncrules);
                        syncrules.InnerText = result_syncrules;
                        syncrulesStatus = true;
                    }
                    if (!syncrulesStatus && syncrulesApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_syncrules = new XmlDocument();
                       xmlDocCommand_syncrules.LoadXml("<command>" + syncrulesApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_syncrules.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_syncrules_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_syncrules = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_syncrules_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_syncrules.ToLower() != "false")
                            {
                                XmlAttribute attribute_syncrules = doc.CreateAttribute("Version");
                                attribute_syncrules.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                syncrules.Attributes.Append(attribute_syncrules);
                                syncrules.InnerText = result_syncrules;
                                syncrulesStatus = true;
                                break;
                            }
                        }
                    }
                    if (!syncrulesStatus)
                    {
                        syncrules.InnerText = "False";
                    }
                    docCommandList.AppendChild(syncrules);

                    #endregion

                    #region cluster network interfaces

                    XmlNode networkinterfaces = doc.CreateElement("networkinterfaces");
                    // The key is "network-interfaces" and the element is networkinterfaces.
                    var nodeNetworkInterfacesCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("network-interfaces", _debugParameter, frequency);
                    var networkinterfacesApilistValue = nodeNetworkInterfacesCommand.Split('#');
                    var networkinterfacesStatus = false;

                    UriBuilder builder_networkinterfaces = new UriBuilder(baseAddress + networkinterfacesApilistValue[0]);
                    string result_networkinterfaces = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networkinterfaces.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_networkinterfaces.ToLower() != "false")
                    {
                        XmlAttribute attribute_networkinterfaces = doc.CreateAttribute("Version");
                        attribute_networkinterfaces.Value = GetApiVersion(networkinterfacesApilistValue[0]);
                        networkinterfaces.Attributes.Append(attribute_networkinterfaces);
                        networkinterfaces.InnerText = result_networkinterfaces;
                        networkinterfacesStatus = true;
                    }
                    if (!networkinterfacesStatus && networkinterfacesApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_networkinterfaces = new XmlDocument();
                       xmlDocCommand_networkinterfaces.LoadXml("<command>" + networkinterfacesApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_networkinterfaces.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_networkinterfaces_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_networkinterfaces = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networkinterfaces_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_networkinterfaces.ToLower() != "false")
                            {
                                XmlAttribute attribute_networkinterfaces = doc.CreateAttribute("Version");
                                attribute_networkinterfaces.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                networkinterfaces.Attributes.Append(attribute_networkinterfaces);
                                networkinterfaces.InnerText = result_networkinterfaces;
                                networkinterfacesStatus = true;
                                break;
                            }
                        }
                    }
                    if (!networkinterfacesStatus)
                    {
                        networkinterfaces.InnerText = "False";
                    }
                    docCommandList.AppendChild(networkinterfaces);

                    #endregion

                    #region cluster SyncIQ reports

                    XmlNode syncreports = doc.CreateElement("syncreports");
                    // The key is "sync-reports" and the element is syncreports.
                    var nodeSyncreportsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("sync-reports", _debugParameter, frequency);
                    var syncreportsApilistValue = nodeSyncreportsCommand.Split('#');
                    var syncreportsStatus = false;

                    UriBuilder builder_syncreports = new UriBuilder(baseAddress + syncreportsApilistValue[0]);
                    string result_syncreports = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_syncreports.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_syncreports.ToLower() != "false")
                    {
                        XmlAttribute attribute_syncreports = doc.CreateAttribute("Version");
                        attribute_syncreports.Value = GetApiVersion(syncreportsApilistValue[0]);
                        syncreports.Attributes.Append(attribute_syncreports);
                        syncreports.InnerText = result_syncreports;
                        syncreportsStatus = true;
                    }
                    if (!syncreportsStatus && syncreportsApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_syncreports = new XmlDocument();
                       xmlDocCommand_syncreports.LoadXml("<command>" + syncreportsApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_syncreports.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_syncreports_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_syncreports = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_syncreports_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_syncreports.ToLower() != "false")
                            {
                                XmlAttribute attribute_syncreports = doc.CreateAttribute("Version");
                                attribute_syncreports.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                syncreports.Attributes.Append(attribute_syncreports);
                                syncreports.InnerText = result_syncreports;
                                syncreportsStatus = true;
                                break;
                            }
                        }
                    }
                    if (!syncreportsStatus)
                    {
                        syncreports.InnerText = "False";
                    }
                    docCommandList.AppendChild(syncreports);

                    #endregion

                    #region cluster SyncIQ jobs

                    XmlNode syncjobs = doc.CreateElement("syncjobs");
                    // The key is "sync-jobs" and the element is syncjobs.
                    var nodeSyncjobsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("sync-jobs", _debugParameter, frequency);
                    var syncjobsApilistValue = nodeSyncjobsCommand.Split('#');
                    var syncjobsStatus = false;

                    UriBuilder builder_syncjobs = new UriBuilder(baseAddress + syncjobsApilistValue[0]);
                    string result_syncjobs = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_syncjobs.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_syncjobs.ToLower() != "false")
                    {
                        XmlAttribute attribute_syncjobs = doc.CreateAttribute("Version");
                        attribute_syncjobs.Value = GetApiVersion(syncjobsApilistValue[0]);
                        syncjobs.Attributes.Append(attribute_syncjobs);
                        syncjobs.InnerText = result_syncjobs;
                        syncjobsStatus = true;
                    }
                    if (!syncjobsStatus && syncjobsApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_syncjobs = new XmlDocument();
                       xmlDocCommand_syncjobs.LoadXml("<command>" + syncjobsApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_syncjobs.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_syncjobs_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_syncjobs = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_syncjobs_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_syncjobs.ToLower() != "false")
                            {
                                XmlAttribute attribute_syncjobs = doc.CreateAttribute("Version");
                                attribute_syncjobs.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                syncjobs.Attributes.Append(attribute_syncjobs);
                                syncjobs.InnerText = result_syncjobs;
                                syncjobsStatus = true;
                                break;
                            }
                        }
                    }
                    if (!syncjobsStatus)
                    {
                        syncjobs.InnerText = "False";
                    }
                    docCommandList.AppendChild(syncjobs);

                    #endregion





                    XmlNode networkexternal = doc.CreateElement("networkexternal");
                    // The key is "network-external" and the element is networkexternal.
                    var nodeNetworkExternalCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("network-external", _debugParameter, frequency);
                    var networkexternalApilistValue = nodeNetworkExternalCommand.Split('#');
                    var networkexternalStatus = false;

                    UriBuilder builder_networkexternal = new UriBuilder(baseAddress + networkexternalApilistValue[0]);
                    string result_networkexternal = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networkexternal.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_networkexternal.ToLower() != "false")
                    {
                        XmlAttribute attribute_networkexternal = doc.CreateAttribute("Version");
                        attribute_networkexternal.Value = GetApiVersion(networkexternalApilistValue[0]);
                        networkexternal.Attributes.Append(attribute_networkexternal);
                        networkexternal.InnerText = result_networkexternal;
                        networkexternalStatus = true;
                    }
                    if (!networkexternalStatus && networkexternalApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_networkexternal = new XmlDocument();
                       xmlDocCommand_networkexternal.LoadXml("<command>" + networkexternalApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_networkexternal.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_networkexternal_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_networkexternal = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networkexternal_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_networkexternal.ToLower() != "false")
                            {
                                XmlAttribute attribute_networkexternal = doc.CreateAttribute("Version");
                                attribute_networkexternal.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                networkexternal.Attributes.Append(attribute_networkexternal);
                                networkexternal.InnerText = result_networkexternal;
                                networkexternalStatus = true;
                                break;
                            }
                        }
                    }
                    if (!networkexternalStatus)
                    {
                        networkexternal.InnerText = "False";
                    }
                    docCommandList.AppendChild(networkexternal);

                    XmlNode networkgroupnets = doc.CreateElement("networkgroupnets");
                    // The key is "network-groupnets" and the element is networkgroupnets.
                    var nodeNetworkGroupnetsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("network-groupnets", _debugParameter, frequency);
                    var networkgroupnetsApilistValue = nodeNetworkGroupnetsCommand.Split('#');
                    var networkgroupnetsStatus = false;

                    UriBuilder builder_networkgroupnets = new UriBuilder(baseAddress + networkgroupnetsApilistValue[0]);
                    string result_networkgroupnets = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networkgroupnets.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_networkgroupnets.ToLower() != "false")
                    {
                        XmlAttribute attribute_networkgroupnets = doc.CreateAttribute("Version");
                        attribute_networkgroupnets.Value = GetApiVersion(networkgroupnetsApilistValue[0]);
                        networkgroupnets.Attributes.Append(attribute_networkgroupnets);
                        networkgroupnets.InnerText = result_networkgroupnets;
                        networkgroupnetsStatus = true;
                    }
                    if (!networkgroupnetsStatus && networkgroupnetsApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_networkgroupnets = new XmlDocument();
                       xmlDocCommand_networkgroupnets.LoadXml("<command>" + networkgroupnetsApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_networkgroupnets.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_networkgroupnets_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_networkgroupnets = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networkgroupnets_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_networkgroupnets.ToLower() != "false")
                            {
                                XmlAttribute attribute_networkgroupnets = doc.CreateAttribute("Version");
                                attribute_networkgroupnets.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                networkgroupnets.Attributes.Append(attribute_networkgroupnets);
                                networkgroupnets.InnerText = result_networkgroupnets;
                                networkgroupnetsStatus = true;
                                break;
                            }
                        }
                    }
                    if (!networkgroupnetsStatus)
                    {
                        networkgroupnets.InnerText = "False";
                    }
                    docCommandList.AppendChild(networkgroupnets);

                    XmlNode networkpools = doc.CreateElement("networkpools");
                    // The key is "network-pools" and the element is networkpools, distinct from
                    // nodePools in the storagepool group.
                    var nodeNetworkPoolsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("network-pools", _debugParameter, frequency);
                    var networkpoolsApilistValue = nodeNetworkPoolsCommand.Split('#');
                    var networkpoolsStatus = false;

                    UriBuilder builder_networkpools = new UriBuilder(baseAddress + networkpoolsApilistValue[0]);
                    string result_networkpools = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networkpools.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_networkpools.ToLower() != "false")
                    {
                        XmlAttribute attribute_networkpools = doc.CreateAttribute("Version");
                        attribute_networkpools.Value = GetApiVersion(networkpoolsApilistValue[0]);
                        networkpools.Attributes.Append(attribute_networkpools);
                        networkpools.InnerText = result_networkpools;
                        networkpoolsStatus = true;
                    }
                    if (!networkpoolsStatus && networkpoolsApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_networkpools = new XmlDocument();
                       xmlDocCommand_networkpools.LoadXml("<command>" + networkpoolsApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_networkpools.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_networkpools_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_networkpools = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networkpools_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_networkpools.ToLower() != "false")
                            {
                                XmlAttribute attribute_networkpools = doc.CreateAttribute("Version");
                                attribute_networkpools.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                networkpools.Attributes.Append(attribute_networkpools);
                                networkpools.InnerText = result_networkpools;
                                networkpoolsStatus = true;
                                break;
                            }
                        }
                    }
                    if (!networkpoolsStatus)
                    {
                        networkpools.InnerText = "False";
                    }
                    docCommandList.AppendChild(networkpools);

                    XmlNode networksubnets = doc.CreateElement("networksubnets");
                    // The key is "network-subnets" and the element is networksubnets.
                    var nodeNetworkSubnetsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("network-subnets", _debugParameter, frequency);
                    var networksubnetsApilistValue = nodeNetworkSubnetsCommand.Split('#');
                    var networksubnetsStatus = false;

                    UriBuilder builder_networksubnets = new UriBuilder(baseAddress + networksubnetsApilistValue[0]);
                    string result_networksubnets = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networksubnets.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_networksubnets.ToLower() != "false")
                    {
                        XmlAttribute attribute_networksubnets = doc.CreateAttribute("Version");
                        attribute_networksubnets.Value = GetApiVersion(networksubnetsApilistValue[0]);
                        networksubnets.Attributes.Append(attribute_networksubnets);
                        networksubnets.InnerText = result_networksubnets;
                        networksubnetsStatus = true;
                    }
                    if (!networksubnetsStatus && networksubnetsApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_networksubnets = new XmlDocument();
                       xmlDocCommand_networksubnets.LoadXml("<command>" + networksubnetsApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_networksubnets.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_networksubnets_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_networksubnets = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networksubnets_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_networksubnets.ToLower() != "false")
                            {
                                XmlAttribute attribute_networksubnets = doc.CreateAttribute("Version");
                                attribute_networksubnets.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                networksubnets.Attributes.Append(attribute_networksubnets);
                                networksubnets.InnerText = result_networksubnets;
                                networksubnetsStatus = true;
                                break;
                            }
                        }
                    }
                    if (!networksubnetsStatus)
                    {
                        networksubnets.InnerText = "False";
                    }
                    docCommandList.AppendChild(networksubnets);

                    XmlNode networkrules = doc.CreateElement("networkrules");
                    // The key is "network-rules" and the element is networkrules.
                    var nodeNetworkRulesCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("network-rules", _debugParameter, frequency);
                    var networkrulesApilistValue = nodeNetworkRulesCommand.Split('#');
                    var networkrulesStatus = false;

                    UriBuilder builder_networkrules = new UriBuilder(baseAddress + networkrulesApilistValue[0]);
                    string result_networkrules = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networkrules.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_networkrules.ToLower() != "false")
                    {
                        XmlAttribute attribute_networkrules = doc.CreateAttribute("Version");
                        attribute_networkrules.Value = GetApiVersion(networkrulesApilistValue[0]);
                        networkrules.Attributes.Append(attribute_networkrules);
                        networkrules.InnerText = result_networkrules;
                        networkrulesStatus = true;
                    }
                    if (!networkrulesStatus && networkrulesApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_networkrules = new XmlDocument();
                       xmlDocCommand_networkrules.LoadXml("<command>" + networkrulesApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_networkrules.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_networkrules_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_networkrules = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_networkrules_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_networkrules.ToLower() != "false")
                            {
                                XmlAttribute attribute_networkrules = doc.CreateAttribute("Version");
                                attribute_networkrules.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                networkrules.Attributes.Append(attribute_networkrules);
                                networkrules.InnerText = result_networkrules;
                                networkrulesStatus = true;
                                break;
                            }
                        }
                    }
                    if (!networkrulesStatus)
                    {
                        networkrules.InnerText = "False";
                    }
                    docCommandList.AppendChild(networkrules);

                    XmlNode wormdomains = doc.CreateElement("wormdomains");
                    // The key is "worm-domains" and the element is wormdomains.
                    var nodeWormDomainsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("worm-domains", _debugParameter, frequency);
                    var wormdomainsApilistValue = nodeWormDomainsCommand.Split('#');
                    var wormdomainsStatus = false;

                    UriBuilder builder_wormdomains = new UriBuilder(baseAddress + wormdomainsApilistValue[0]);
                    string result_wormdomains = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_wormdomains.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_wormdomains.ToLower() != "false")
                    {
                        XmlAttribute attribute_wormdomains = doc.CreateAttribute("Version");
                        attribute_wormdomains.Value = GetApiVersion(wormdomainsApilistValue[0]);
                        wormdomains.Attributes.Append(attribute_wormdomains);
                        wormdomains.InnerText = result_wormdomains;
                        wormdomainsStatus = true;
                    }
                    if (!wormdomainsStatus && wormdomainsApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_wormdomains = new XmlDocument();
                       xmlDocCommand_wormdomains.LoadXml("<command>" + wormdomainsApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_wormdomains.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_wormdomains_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_wormdomains = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_wormdomains_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_wormdomains.ToLower() != "false")
                            {
                                XmlAttribute attribute_wormdomains = doc.CreateAttribute("Version");
                                attribute_wormdomains.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                wormdomains.Attributes.Append(attribute_wormdomains);
                                wormdomains.InnerText = result_wormdomains;
                                wormdomainsStatus = true;
                                break;
                            }
                        }
                    }
                    if (!wormdomainsStatus)
                    {
                        wormdomains.InnerText = "False";
                    }
                    docCommandList.AppendChild(wormdomains);

                    XmlNode healthcheckevaluations = doc.CreateElement("healthcheck");
                    // The key is "healthcheck-evaluations", while the element is named just
                    // healthcheck. It is the last section of the daily report.
                    var nodeHealthcheckEvaluationsCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("healthcheck-evaluations", _debugParameter, frequency);
                    var healthcheckApilistValue = nodeHealthcheckEvaluationsCommand.Split('#');
                    var healthcheckStatus = false;

                    UriBuilder builder_healthcheckevaluations = new UriBuilder(baseAddress + healthcheckApilistValue[0]);
                    string result_healthcheckevaluations = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_healthcheckevaluations.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_healthcheckevaluations.ToLower() != "false")
                    {
                        XmlAttribute attribute_healthcheckevaluations = doc.CreateAttribute("Version");
                        attribute_healthcheckevaluations.Value = GetApiVersion(healthcheckApilistValue[0]);
                        healthcheckevaluations.Attributes.Append(attribute_healthcheckevaluations);
                        healthcheckevaluations.InnerText = result_healthcheckevaluations;
                        healthcheckStatus = true;
                    }
                    if (!healthcheckStatus && healthcheckApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_healthcheckevaluations = new XmlDocument();
                       xmlDocCommand_healthcheckevaluations.LoadXml("<command>" + healthcheckApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_healthcheckevaluations.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_healthcheckevaluations_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_healthcheckevaluations = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_healthcheckevaluations_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_healthcheckevaluations.ToLower() != "false")
                            {
                                XmlAttribute attribute_healthcheckevaluations = doc.CreateAttribute("Version");
                                attribute_healthcheckevaluations.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                healthcheckevaluations.Attributes.Append(attribute_healthcheckevaluations);
                                healthcheckevaluations.InnerText = result_healthcheckevaluations;
                                healthcheckStatus = true;
                                break;
                            }
                        }
                    }
                    if (!healthcheckStatus)
                    {
                        healthcheckevaluations.InnerText = "False";
                    }
                    docCommandList.AppendChild(healthcheckevaluations);

                    // Attaching commandlist and then the root completes the tree. If an earlier
                    // step threw, the catch below returns an empty document and the half-built
                    // tree is dropped.
                    docIsilon.AppendChild(docCommandList);
                    doc.AppendChild(docIsilon);

                    if (_debugParameter)
                    {
                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("Monitor (Isilon) - get Name " + filer.Name + " for monitoring", EventLogEntryType.Information, 0);
                    }

                    return doc;
                    #endregion

                }
                catch (Exception ex)
                {
                    // Any failure ends up here, from a key without '#' to a malformed alternative
                    // list or a failed request that throws. The error is logged and control falls
                    // through to the empty-document return at the end, so the daily report for
                    // this filer is dropped as a whole rather than sent in part.
                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("Monitor (Isilon) Daily AMR Error {0}", ex), EventLogEntryType.Error, 0);
                }
            }
            #endregion
            else
            {
                if (_debugParameter)
                {
                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service::Monitor (Isilon) - Name: " + filer.Name, EventLogEntryType.Information, 0);
                }
                #region Performance report

                // Performance branch: fewer sections, node numbers taken from the config response,
                // and a stricter success test that also rejects empty bodies.
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                string version = string.Empty;
                // Holds the alternative URL being tried in the system and system-nodes blocks.
                string basecommand;
                try
                {
                    // Unlike the daily branch, this log line reports FileVersion, and version
                    // stays empty.
                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(filer.Name + " trying to send Performance AMR with assembly Version " + versionInfo.FileVersion + ".", EventLogEntryType.Information, 0);

                    var doc = new XmlDocument();
                    XmlNode docNode = doc.CreateXmlDeclaration("1.0", null, null);
                    doc.AppendChild(docNode);

                    // The performance report has no wrapping root. commandlist itself is the
                    // document element and carries the identifying attributes.
                    var docIsilon = doc.CreateElement("commandlist");
                    XmlAttribute machineNodeId = doc.CreateAttribute("machineName");
                    machineNodeId.Value = filer.MachineName;
                    docIsilon.Attributes.Append(machineNodeId);
                    XmlAttribute nodeId = doc.CreateAttribute("filerName");
                    nodeId.Value = filer.Name;
                    docIsilon.Attributes.Append(nodeId);
                    XmlAttribute nameNodeId = doc.CreateAttribute("systemName");
                    nameNodeId.Value = filer.ClusterName;
                    docIsilon.Attributes.Append(nameNodeId);
                    XmlAttribute guidNodeId = doc.CreateAttribute("guid");
                    guidNodeId.Value = filer.ClusterGuid;
                    docIsilon.Attributes.Append(guidNodeId);
                    XmlAttribute assemblyVersionNodeId = doc.CreateAttribute("assemblyVersion");
                    assemblyVersionNodeId.Value = versionInfo.FileVersion;
                    docIsilon.Attributes.Append(assemblyVersionNodeId);
                    
                    var nodeConfigCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getApiUrlByName("config", _debugParameter, frequency);
                    XmlNode docConfig = doc.CreateElement("statisticsconfig");
                    // Only emptiness is tested here, not the "false" marker. MonitorStream has
                    // already skipped filers whose config response was "false".
                    if (!string.IsNullOrEmpty(headerinfo))
                    {
                        XmlAttribute attribute = doc.CreateAttribute("Version");
                        attribute.Value = GetApiVersion(nodeConfigCommand);
                        docConfig.Attributes.Append(attribute);
                        docConfig.InnerText = headerinfo;
                    }
                    docIsilon.AppendChild(docConfig);

                    var devices = new List<string>();
                    // headerinfo is parsed again to collect node numbers. Each entry of its
                    // devices array contributes its lnn once, in first-seen order; for example lnn
                    // values 1, 2, 2, 5 give "1,2,5". A config response without a devices member
                    // makes the enumeration throw, and the performance report comes back empty.
                    JObject resultJson = JObject.Parse(headerinfo);
                    foreach (var item in resultJson.SelectToken("devices"))
                    {
                        var lnn = (string)item["lnn"];
                        //--Check
                         var guid = (string)item["guid"];
                        // List.Contains keeps duplicates out, so every node appears only once in
                        // the joined list.
                        if (!devices.Contains(lnn)) devices.Add(lnn);
                    }
                    var strlnn = String.Join(",", devices.ToArray());

                    XmlNode job = doc.CreateElement("statisticsjobsummary");
                    // The key is "jobsummary" here, not the daily report's "job-summary", and the
                    // element is statisticsjobsummary.
                    var jobNodeCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("jobsummary", _debugParameter, frequency);
                    var jobApilistValue = jobNodeCommand.Split('#');
                    var jobStatus = false;

                    UriBuilder builder_job = new UriBuilder(baseAddress + jobApilistValue[0]);
                    string result_job = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_job.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    // Performance calls also reject an empty body, which the daily report would
                    // have stored as empty text.
                    if (result_job != "" && result_job.ToLower() != "false")
                    {
                        XmlAttribute attribute_job = doc.CreateAttribute("Version");
                        attribute_job.Value = GetApiVersion(jobApilistValue[0]);
                        job.Attributes.Append(attribute_job);
                        job.InnerText = result_job;
                        jobStatus = true;
                    }
                    if (!jobStatus && jobApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_job = new XmlDocument();
                       xmlDocCommand_job.LoadXml("<command>" + jobApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_job.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_job_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_job = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_job_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_job != "" && result_job.ToLower() != "false")
                            {
                                XmlAttribute attribute_job = doc.CreateAttribute("Version");
                                attribute_job.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                job.Attributes.Append(attribute_job);
                                job.InnerText = result_job;
                                jobStatus = true;
                                break;
                            }
                        }
                    }
                    if (!jobStatus)
                    {
                        job.InnerText = "False";
                    }
                    docIsilon.AppendChild(job);

                    XmlNode system = doc.CreateElement("statisticssummarysystem");
                    // The key is "system" and the element is statisticssummarysystem.
                    var systemNodeCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("system", _debugParameter, frequency);
                    var systemApilistValue = systemNodeCommand.Split('#');

                    UriBuilder builder_system = new UriBuilder(baseAddress + systemApilistValue[0]);

                    var systemStatus = false;

                    string result_system = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_system.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_system != "" && result_system.ToLower() != "false")
                    {
                        system.InnerText = result_system;
                        XmlAttribute attribute_system = doc.CreateAttribute("Version");
                        attribute_system.Value = GetApiVersion(systemApilistValue[0]);
                        system.Attributes.Append(attribute_system);
                        systemStatus = true;
                    }
                    if (!systemStatus && systemApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_system = new XmlDocument();
                       xmlDocCommand_system.LoadXml("<command>" + systemApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_system.SelectSingleNode("//command"))
                       {
                           // The alternative URL is kept in basecommand before the request, and
                           // its Version is taken from the same value.
                           basecommand = nodeItem.Attributes["value"].Value;

                           UriBuilder builder_system_ = new UriBuilder(baseAddress + basecommand);
                            result_system = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_system_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_system != "" && result_system.ToLower() != "false")
                            {
                                XmlAttribute attribute_system = doc.CreateAttribute("Version");
                                attribute_system.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                system.Attributes.Append(attribute_system);
                                system.InnerText = result_system;
                                systemStatus = true;
                                break;
                            }
                        }
                    }
                    if (!systemStatus)
                    {
                        system.InnerText = "False";
                    }
                    docIsilon.AppendChild(system);

                    XmlNode systemNodes = doc.CreateElement("statisticssummarysystemnodes");
                    // The key is "system-nodes" and the element is statisticssummarysystemnodes.
                    var systemNodesNodeCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("system-nodes", _debugParameter, frequency);
                    var systemNodesApilistValue = systemNodesNodeCommand.Split('#');
                    var systemNodesStatus = false;

                    // The configured URL contains the literal "1,2,3" as a placeholder for the
                    // node list, and it is replaced by the numbers collected above; for example
                    // nodes 1, 2 and 5 give "1,2,5". A URL without that literal is used unchanged.
                    // The Version attribute is derived from the configured URL, not from the
                    // replaced one.
                    string commandResult = systemNodesApilistValue[0].Replace("1,2,3", strlnn);
                    UriBuilder builder_systemNodes = new UriBuilder(baseAddress + commandResult);

                    string result_systemNodes = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_systemNodes.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_systemNodes != "" && result_systemNodes.ToLower() != "false")
                    {
                        systemNodes.InnerText = result_systemNodes;
                        XmlAttribute attribute_systemNodes = doc.CreateAttribute("Version");
                        attribute_systemNodes.Value = GetApiVersion(systemNodesApilistValue[0]);
                        systemNodes.Attributes.Append(attribute_systemNodes);
                        systemNodesStatus = true;
                    }
                    if (!systemNodesStatus && systemNodesApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_systemNodes = new XmlDocument();
                       xmlDocCommand_systemNodes.LoadXml("<command>" + systemNodesApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_systemNodes.SelectSingleNode("//command"))
                       {
                           // Alternatives get the same placeholder replacement before they are
                           // requested.
                           basecommand = nodeItem.Attributes["value"].Value.Replace("1,2,3", strlnn);
                           UriBuilder builder_systemNodes_ = new UriBuilder(baseAddress + basecommand);
                            result_systemNodes = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_systemNodes_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_systemNodes != "" && result_systemNodes.ToLower() != "false")
                            {
                                XmlAttribute attribute_systemNodes = doc.CreateAttribute("Version");
                                attribute_systemNodes.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                systemNodes.Attributes.Append(attribute_systemNodes);
                                systemNodes.InnerText = result_systemNodes;
                                systemNodesStatus = true;
                                break;
                            }
                        }
                    }
                    if (!systemNodesStatus)
                    {
                        systemNodes.InnerText = "False";
                    }
                    docIsilon.AppendChild(systemNodes);

                    XmlNode status = doc.CreateElement("statisticsstoragepoolstatus");
                    // Uses the same "status" key as the daily storagepool group, stored here as
                    // statisticsstoragepoolstatus.
                    var statusNodeCommand = IsilonRestMonitorClientConfig.IsilonRestConfig.getMultipleApiUrlByName("status", _debugParameter, frequency);
                    var statusApilistValue = statusNodeCommand.Split('#');
                    var statusStatus = false;

                    UriBuilder builder_status = new UriBuilder(baseAddress + statusApilistValue[0]);

                    string result_status = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_status.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                    if (result_status != "" && result_status.ToLower() != "false")
                    {
                        XmlAttribute attribute_status = doc.CreateAttribute("Version");
                        attribute_status.Value = GetApiVersion(statusApilistValue[0]);
                        status.Attributes.Append(attribute_status);
                        status.InnerText = result_status;
                        statusStatus = true;
                    }
                    if (!statusStatus && statusApilistValue[1] != "")
                    {
                       XmlDocument xmlDocCommand_status = new XmlDocument();
                       xmlDocCommand_status.LoadXml("<command>" + statusApilistValue[1] + "</command>");
                       foreach (XmlNode nodeItem in xmlDocCommand_status.SelectSingleNode("//command"))
                       {
                           UriBuilder builder_status_ = new UriBuilder(baseAddress + nodeItem.Attributes["value"].Value);
                            result_status = await IsilonRestMonitorClientConfig.IsilonRestConfig.webResponse(builder_status_.Uri.ToString(), filer.User, filer.Password, _debugParameter);
                            if (result_status != "" && result_status.ToLower() != "false")
                            {
                                XmlAttribute attribute_status = doc.CreateAttribute("Version");
                                attribute_status.Value = GetApiVersion(nodeItem.Attributes["value"].Value);
                                status.Attributes.Append(attribute_status);
                                status.InnerText = result_status;
                                statusStatus = true;
                                break;
                            }
                        }
                    }
                    if (!statusStatus)
                    {
                        status.InnerText = "False";
                    }
                    docIsilon.AppendChild(status);

                    // commandlist becomes the document element after the declaration, with every
                    // section already inside it.
                    doc.AppendChild(docIsilon);


                    return doc;
                }
                catch (Exception ex)
                {
                    // Any failure, such as a missing devices array or a key without '#', lands
                    // here. Control then falls through to the empty-document return, so no
                    // performance report is sent for this filer.
                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("Monitor (Isilon) Performance AMR Error {0}", ex), EventLogEntryType.Error, 0);
                }
                #endregion
            }
            #region empty XmlDocument
            // Reached after either catch. An empty document has no child nodes, which
            // MonitorStream reads as nothing to send.
            return new XmlDocument();
            #endregion
        }

        #endregion

        #region Mail

        /// <summary>
        /// Compresses the saved report, encrypts the compressed file and mails the result as an
        /// attachment. It runs when EmailEncryptedRensaria is set, and the mail then goes to
        /// EmailRecipient, or when EmailEncryptedTo is set, and the mail goes there; with neither
        /// it does nothing. tmpFile is only read, so it stays in place for SendMailPlaintext.
        /// </summary>
        private static void SendMailEncrypted(string tmpFile, string isilonClusterName)
        {
            if (!IsilonRestMonitorClientConfig.IsilonRestConfig.EmailEncryptedRensaria && string.IsNullOrEmpty(IsilonRestMonitorClientConfig.IsilonRestConfig.EmailEncryptedTo))
            {
                return;
            }

            // New GUIDs keep repeated runs from reusing a name. The wmIsilon prefix is what
            // MonitorStream's cleanup matches; apart from that cleanup these files stay in the
            // temp folder.
            string compressFile = Path.GetTempPath() + "wmIsilon" + Guid.NewGuid() + ".cmp";
            string encryptedFile = Path.GetTempPath() + "wmIsilon" + Guid.NewGuid() + ".enc";

            // The report is compressed first. compressFile is then the input given to
            // Encryption.EncryptFile, and encryptedFile is what gets attached below.
            CompressFile(tmpFile, compressFile);
            IsilonRestMonitorClientConfig.Encryption.EncryptFile(compressFile, encryptedFile);

            // Objekt anlegen
            Chilkat.MailMan mailman = new Chilkat.MailMan();

            // freischalten
            if (!mailman.UnlockComponent(IsilonRestMonitorClientConfig.IsilonRestConfig.ChilkatUnlock))
            {
                // Without a successful unlock the mail object cannot send. The attempt is
                // abandoned with only an event-log entry, and the temporary files wait for the
                // cleanup.
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service - SendMailEncrypted - Chilkat unlock failed", EventLogEntryType.Error, 0);
                mailman.Dispose();
                return;
            }

            //  Setzen der smtp-Server 
            mailman.SmtpHost = IsilonRestMonitorClientConfig.IsilonRestConfig.EmailSmtp;

            // Nur nötig, falls der Server SMTP Authentifizierung braucht:
            if (!String.IsNullOrEmpty(IsilonRestMonitorClientConfig.IsilonRestConfig.EmailUser) &&
                !String.IsNullOrEmpty(IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPassword))
            {
                // Port and StartTLS are applied only together with credentials. Without both a
                // user and a password the mail object keeps its own defaults for them.
                mailman.SmtpUsername = IsilonRestMonitorClientConfig.IsilonRestConfig.EmailUser;
                mailman.SmtpPassword = IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPassword;
                mailman.SmtpPort = IsilonRestMonitorClientConfig.IsilonRestConfig.SmtpPort;
                mailman.StartTLS = IsilonRestMonitorClientConfig.IsilonRestConfig.StartTls;
            }

            // Erzeuge ein E-mail
            Chilkat.Email email = new Chilkat.Email();
            // The subject ends with the name built in MonitorStream: the filer name followed by
            // the report kind in parentheses.
            email.Subject = "Rensaria notification from " + isilonClusterName;
            email.Body = IsilonRestMonitorClientConfig.IsilonRestConfig.EMailBodyIntro;
            email.From = "IsilonRestMonitorClient (client), <" + IsilonRestMonitorClientConfig.IsilonRestConfig.EmailFrom + ">";
            // The recipient choice mirrors the test at the top: when the flag is set it wins over
            // the configured address.
            email.AddTo("Rensaria IsilonRestMonitorClient", IsilonRestMonitorClientConfig.IsilonRestConfig.EmailEncryptedRensaria ? IsilonRestMonitorClientConfig.IsilonRestConfig.EmailRecipient : IsilonRestMonitorClientConfig.IsilonRestConfig.EmailEncryptedTo);

            //	Fügen sie den attachment
            if (_debugParameter)
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service - SendMailEncrypted - Attach the monitoringfile:" + tmpFile, EventLogEntryType.Information, 0);
            }
            // Only the encrypted file is attached, never the plain report.
            email.AddFileAttachment(encryptedFile);

            IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service - SendMailEncrypted - Send the monitoringfile:" + tmpFile, EventLogEntryType.Information, 0);

            //	Email absenden.
            if (!mailman.SendEmail(email))
            {
                // On a failed send the encrypted file is deleted at once. The compressed file
                // stays until the next cleanup.
                File.Delete(encryptedFile);
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service - SendMailEncrypted - Chilkat SendEmail failed " + mailman.LastErrorText, EventLogEntryType.Error, 0);
                mailman.Dispose();
                return;
            }
            mailman.Dispose();

            IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service - SendMailEncrypted - Mail Sent from " + IsilonRestMonitorClientConfig.IsilonRestConfig.EmailFrom + 
                " to " + (IsilonRestMonitorClientConfig.IsilonRestConfig.EmailEncryptedRensaria ? 
                IsilonRestMonitorClientConfig.IsilonRestConfig.EmailRecipient : IsilonRestMonitorClientConfig.IsilonRestConfig.EmailEncryptedTo),
                EventLogEntryType.Information, 0);

            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);

            // The report kind is recognised by the word "Performance" in the name set by
            // MonitorStream. Split('(')[0] keeps the text before the parenthesis, so a name like
            // "fs01 (...)" logs as "fs01 " with its trailing space.
            if (isilonClusterName.Contains("Performance"))
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(isilonClusterName.Split('(')[0] + " successfully sent an Performance AMR with assembly Version " + versionInfo.FileVersion + ".", EventLogEntryType.Information, 0);
            }
            else
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(isilonClusterName.Split('(')[0] + " successfully sent an AMR with assembly Version " + versionInfo.FileVersion + ".", EventLogEntryType.Information, 0);
            }
        }

        /// <summary>
        /// Mails the report without encryption, either gzip-compressed or as the raw XML file,
        /// depending on CompressEmailAttchment. It is enabled by EmailPlaintextRensaria or
        /// EmailPlaintextTo in the same way as the encrypted variant. Without compression it moves
        /// tmpFile, so it must run after every other reader of that path.
        /// </summary>
        private static void SendMailPlaintext(string tmpFile, string isilonClusterName)
        {
            if (!IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPlaintextRensaria && string.IsNullOrEmpty(IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPlaintextTo))
            {
                return;
            }

            // Three names are prepared, but only the pair for the chosen mode is used. All of them
            // carry the wmIsilon prefix so that MonitorStream's cleanup finds them.
            string compressFile = Path.GetTempPath() + "wmIsilon" + Guid.NewGuid() + ".cmp";
            string compressTextFile = Path.GetTempPath() + "wmIsilon" + Guid.NewGuid() + ".txt";
            string plainTextFile = Path.GetTempPath() + "wmIsilon" + Guid.NewGuid() + ".plain.txt";

            if (IsilonRestMonitorClientConfig.IsilonRestConfig.CompressEmailAttchment)
            {
                CompressFile(tmpFile, compressFile);
                // The compressed file is renamed to a .txt name, so the attachment has a .txt
                // extension although its content is GZip data.
                File.Move(compressFile, compressTextFile);
            }
            else
            {
                // This is a move, not a copy, so tmpFile no longer exists after this line.
                File.Move(tmpFile, plainTextFile);
            }

            // Objekt anlegen
            Chilkat.MailMan mailman = new Chilkat.MailMan();

            // freischalten
            if (!mailman.UnlockComponent(IsilonRestMonitorClientConfig.IsilonRestConfig.ChilkatUnlock))
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service - SendMailPlaintext - Chilkat unlock failed", EventLogEntryType.Error, 0);
                mailman.Dispose();
                return;
            }

            //  Setzen der smtp-Server 
            mailman.SmtpHost = IsilonRestMonitorClientConfig.IsilonRestConfig.EmailSmtp;

            // Nur nötig, falls der Server SMTP Authentifizierung braucht:
            if (!String.IsNullOrEmpty(IsilonRestMonitorClientConfig.IsilonRestConfig.EmailUser) &&
                !String.IsNullOrEmpty(IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPassword))
            {
                mailman.SmtpUsername = IsilonRestMonitorClientConfig.IsilonRestConfig.EmailUser;
                mailman.SmtpPassword = IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPassword;
                mailman.SmtpPort = IsilonRestMonitorClientConfig.IsilonRestConfig.SmtpPort;
                mailman.StartTLS = IsilonRestMonitorClientConfig.IsilonRestConfig.StartTls;
            }

            // Erzeuge ein E-mail
            Chilkat.Email email = new Chilkat.Email();
            email.Subject = "Rensaria notification from " + isilonClusterName;
            email.Body = IsilonRestMonitorClientConfig.IsilonRestConfig.EMailBodyIntro;
            email.From = "IsilonRestMonitorClient (client), <" + IsilonRestMonitorClientConfig.IsilonRestConfig.EmailFrom + ">";
            // As in the encrypted variant, a set EmailPlaintextRensaria flag wins over the
            // configured EmailPlaintextTo address.
            email.AddTo("Rensaria IsilonRestMonitorClient", IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPlaintextRensaria ? IsilonRestMonitorClientConfig.IsilonRestConfig.EmailRecipient : IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPlaintextTo);

            //	Fügen sie den attachment
            if (_debugParameter)
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service - SendMailPlaintext - Attach the monitoringfile:" + tmpFile, EventLogEntryType.Information, 0);
            }
            // The attached file matches the branch taken at the top: the renamed .txt file when
            // compressing, the moved XML file otherwise.
            if (IsilonRestMonitorClientConfig.IsilonRestConfig.CompressEmailAttchment)
            {
                email.AddFileAttachment(compressTextFile);
            }
            else
            {
                email.AddFileAttachment(plainTextFile);
            }

            if (_debugParameter)
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service - SendMailPlaintext - Send the monitoringfile:" + tmpFile, EventLogEntryType.Information, 0);
            }

            //	Email absenden.
            if (!mailman.SendEmail(email))
            {
                // File.Delete does nothing for a path that does not exist, so both names can be
                // deleted whichever mode was used.
                File.Delete(compressTextFile);
                File.Delete(plainTextFile);
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service - SendMailPlaintext - Chilkat SendEmail failed " + mailman.LastErrorText, EventLogEntryType.Error, 0);
                mailman.Dispose();
                return;
            }
            mailman.Dispose();

            IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("IsilonRestMonitorClient Service - SendMailPlaintext - Mail Sent from " + IsilonRestMonitorClientConfig.IsilonRestConfig.EmailFrom + " to " + 
                (IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPlaintextRensaria ? 
                IsilonRestMonitorClientConfig.IsilonRestConfig.EmailRecipient : 
                IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPlaintextTo), EventLogEntryType.Information, 0);

            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);

            if (isilonClusterName.Contains("Performance"))
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(isilonClusterName.Split('(')[0] + " successfully sent an Performance AMR with assembly Version " + versionInfo.FileVersion + ".", EventLogEntryType.Information, 0);
            }
            else
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(isilonClusterName.Split('(')[0] + " successfully sent an AMR with assembly Version " + versionInfo.FileVersion + ".", EventLogEntryType.Information, 0);
            }
        }

        /// <summary>
        /// Mails an error report to a fixed recipient, at most once per distinct subject per
        /// calendar day. A fixed notice is appended to the body, so even a call without a body
        /// sends text.
        /// </summary>
        private static void SendMailHashError(string subject, string body = "")
        {
            body += "\r\n\r\n" + "This is an automatically generated e-mail from the WebMonitorServer application. Please don't reply on this e-mail.";
            string dateVar = DateTime.Now.ToString("yyyyMMdd");
            // The dedupe key is the subject followed by the date in yyyyMMdd form, so the same
            // subject may be mailed again once the date changes.
            string strMail = subject + " " + dateVar;
            // The same subject was already handled today, so nothing is sent.
            if (SendetErrorHashMails.ContainsKey(strMail))
            {
                return;
            }

            #region  Senden

            // Objekt anlegen
            Chilkat.MailMan mailman = new Chilkat.MailMan();

            // freischalten
            if (!mailman.UnlockComponent(IsilonRestMonitorClientConfig.IsilonRestConfig.ChilkatUnlock))
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("SendMailError - Chilkat unlock failed", EventLogEntryType.Error, 0);
                mailman.Dispose();
                return;
            }

            //  Setzen der smtp-Server 
            mailman.SmtpHost = IsilonRestMonitorClientConfig.IsilonRestConfig.EmailSmtp;

            // Nur nötig, falls der Server SMTP Authentifizierung braucht:
            if (!String.IsNullOrEmpty(IsilonRestMonitorClientConfig.IsilonRestConfig.EmailUser) &&
                !String.IsNullOrEmpty(IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPassword))
            {
                mailman.SmtpUsername = IsilonRestMonitorClientConfig.IsilonRestConfig.EmailUser;
                mailman.SmtpPassword = IsilonRestMonitorClientConfig.IsilonRestConfig.EmailPassword;
                mailman.SmtpPort = IsilonRestMonitorClientConfig.IsilonRestConfig.SmtpPort;
                mailman.StartTLS = IsilonRestMonitorClientConfig.IsilonRestConfig.StartTls;
            }

            // The key is recorded before sending, so a failed send is not retried until the date
            // changes. A failed unlock returns before this point and leaves the key free for a
            // later attempt.
            if (!SendetErrorHashMails.ContainsKey(strMail))
            {
                SendetErrorHashMails.Add(strMail, strMail);
            }

            // Erzeuge ein E-mail
            Chilkat.Email email = new Chilkat.Email();
            email.Subject = subject;
            email.Body = body;
            email.From = "IsilonRestMonitorClient (client), <" + IsilonRestMonitorClientConfig.IsilonRestConfig.EmailFrom + ">";
            // The recipient is fixed here, unlike the report mails, which take their recipients
            // from the configuration.
            email.AddTo("Rensaria IsilonRestMonitorClient", "error-report@mail.example");


            // Email absenden.
            if (!mailman.SendEmail(email))
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent("SendMailError - Chilkat SendEmail failed " + mailman.LastErrorText, EventLogEntryType.Error, 0);
                mailman.Dispose();
                return;
            }
            mailman.Dispose();

            #endregion
        }

        #endregion

        #region services


        /// <summary>
        /// Method to retrieve or create the temporary path to write log files.
        /// </summary>
        /// <returns>string</returns>
        public static string GetAppTempPath()
        {
            // Adds a backslash only when StartupPath lacks a trailing one; for example C:\App
            // gives C:\App\Isilon, and a drive root such as C:\ gives C:\Isilon.
            var path = Application.StartupPath + (Application.StartupPath.EndsWith("\\") ? "" : "\\") + "Isilon";
            if (!Directory.Exists(path))
            {
                // Creates the directory when missing, so callers always get an existing path.
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// Reads the whole source file into memory and writes it out as one GZip stream. The target
        /// file is created or overwritten.
        /// </summary>
        public static void CompressFile(string uncompressLocation, string compressLocation)
        {
            byte[] dataToCompress;
            using (FileStream sourceFile = new FileStream(uncompressLocation, FileMode.Open))
            {
                dataToCompress = new byte[sourceFile.Length];
                sourceFile.Read(dataToCompress, 0, (int)sourceFile.Length);
            }

            using (FileStream targetFile = new FileStream(compressLocation, FileMode.Create))
            {
                // The GZipStream is disposed inside the FileStream's using block, so it writes its
                // remaining data and trailer before the file is closed. Reversing the nesting
                // would leave a truncated archive.
                using (GZipStream compressionStream = new GZipStream(targetFile, CompressionMode.Compress))
                {
                    compressionStream.Write(dataToCompress, 0, dataToCompress.Length);
                }
            }
        }

        /// This RegEx checks only the syntax of the address, not if the address is actually valid
        public static bool IsValidIp(string addr)
        {
            System.Text.RegularExpressions.Regex rx =
                new System.Text.RegularExpressions.Regex("^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$");
            // An empty string is rejected before the regex is applied.
            return addr != "" && rx.IsMatch(addr);
        }

        private static string GetApiVersion(string value)
        {
            // Returns the third '/'-separated part of a relative API path. A leading '/' produces
            // an empty first part, so "/platform/3/cluster/config" gives "3". A path with fewer
            // than two slashes throws, which ends the report being built.
            return value.Split('/')[2];
        }
        #endregion

        #region TECHNICAL SUPPORT
        #region CODE
        /// <summary>
        /// Container disposed in Dispose; nothing in this class adds components to it.
        /// </summary>
        private System.ComponentModel.IContainer _components;

        /// <summary>
        /// Creates the timer without an interval and without enabling it, so nothing fires until
        /// OnStart configures it. Every tick is routed to SleepTimerElapsed.
        /// </summary>
        private void InitializeComponent()
        {
            this._sleepTimer = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this._sleepTimer)).BeginInit();
            //
            // _sleepTimer
            //
            this._sleepTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.SleepTimerElapsed);
            //
            // ServiceImplementation
            //
            this.ServiceName = "IsilonRestMonitorClient";
            ((System.ComponentModel.ISupportInitialize)(this._sleepTimer)).EndInit();

        }

        /// <summary>
        /// Scheduler tick, running on a thread-pool thread. It stops the timer, decides what is
        /// due, may start MonitorStream, and restarts the timer in its finally block. The first
        /// tick after start always runs the daily report. Later ticks start the daily report once
        /// per day after the configured time and a performance report once per quarter hour, each
        /// only while _lockFrequencing is clear.
        /// </summary>
        private void SleepTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_debugParameter)
            {
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(
                    $"SleepTimerElapsed (Isilon) - at:{DateTime.Now}", EventLogEntryType.Information, 0);
            }

            // Every exit from this try, including the early return for a stopping service, passes
            // through the finally block, which restarts the timer only while _stopService is
            // false.
            try
            {
                // Stop the service, if it is stopping.
                if (_stopService)
                    return;

                // Passivate the timer
                try
                {
                    // Stopping the timer first keeps the next tick from arriving while this one is
                    // still deciding. The finally block starts it again.
                    _sleepTimer.Stop();
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // Left at zero on the first tick, which does not use it.
                TimeSpan checkTimeToday = new TimeSpan();
                // ReportTimesValues[0] must have the form "HH:mm". A value without a colon throws
                // into the outer catch, and the tick does nothing except restart the timer.
                if (!_onStart)
                {
                    checkTimeToday = new TimeSpan(
                        Convert.ToInt16(IsilonRestMonitorClientConfig.IsilonRestConfig.ReportTimesValues[0].Split(':')[0]),
                        Convert.ToInt16(IsilonRestMonitorClientConfig.IsilonRestConfig.ReportTimesValues[0].Split(':')[1]),
                        0);

                    TimeSpan time = DateTime.Now.TimeOfDay;
                    // The daily report becomes due once the time of day reaches the configured
                    // time, and stays due until MonitorStream moves _lastTimestampToday to today.
                    // With 06:30, for example, ticks from 06:30 on start it, and a service started
                    // at 08:00 still runs it that same day.
                    if (time >= checkTimeToday)
                    {
                        #region monitor today

                        // Only the Date part of the marker matters here, so once any filer
                        // finishes a daily run, no further daily run starts until the next day.
                        if (_lastTimestampToday.Date < DateTime.Now.Date && _lockFrequencing == false)
                        {
                            try
                            {
                                // The lock is taken before MonitorStream is called. The call
                                // returns at MonitorStream's first await, and MonitorStream
                                // releases the lock itself when it finishes.
                                _lockFrequencing = true;
                                if (_debugParameter)
                                {
                                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(
                                        $"SleepTimerElapsed (Isilon) - TimeOfDay {DateTime.Now.TimeOfDay}",
                                        EventLogEntryType.Information, 0);
                                }
                                if (_debugParameter)
                                {
                                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(
                                        $"SleepTimerElapsed (Isilon) - last timestamp TODAY {_lastTimestampToday}", 
                                        EventLogEntryType.Information, 0);
                                }
                                if (_debugParameter)
                                {
                                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent($"SleepTimerElapsed (Isilon) - monitorStream >> TODAY {""}", EventLogEntryType.Information, 0);
                                }
                                // Not awaited, so this catch only sees exceptions thrown before
                                // MonitorStream's first await.
                                MonitorStream("today");
                            }
                            catch (Exception ex)
                            {
                                StringBuilder subject = new StringBuilder();
                                subject.AppendLine(ex.ToString());
                                _lockFrequencing = false;
                                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent($"MonitorStream (Isilon) - Error ({_minLockValue}) {subject}", EventLogEntryType.Error, 0);
                            }
                        }

                        #endregion
                    }

                    #region Performance

                    // A performance run is due when the stored next-quarter time lies earlier
                    // today. After a run at 23:45 or later it points at tomorrow, and this test
                    // stays false until midnight.
                    if (_lastTimestampFrequence.Date == DateTime.Now.Date)
                    {
                        // The lock test here also covers the case where a daily run was started
                        // earlier in this same tick and is still in progress.
                        if (_lastTimestampFrequence.TimeOfDay < DateTime.Now.TimeOfDay && _lockFrequencing == false)
                        {
                            //01:00:00 - 01:14:59
                            if (time >= new TimeSpan(time.Hours, 0, 0) && time <= new TimeSpan(time.Hours, 14, 59))
                            {
                                // The current quarter of the hour selects the frequency value; for
                                // example a tick at 10:37 falls into 30–44:59 and passes "30".
                                _minLockValue = 0;
                            }
                            //01:15:00 - 01:29:59
                            if (time >= new TimeSpan(time.Hours, 15, 0) && time <= new TimeSpan(time.Hours, 29, 59))
                            {
                                _minLockValue = 15;
                            }
                            //01:30:00 - 01:44:59
                            if (time >= new TimeSpan(time.Hours, 30, 0) && time <= new TimeSpan(time.Hours, 44, 59))
                            {
                                _minLockValue = 30;
                            }
                            //01:45:00 - 01:59:59
                            if (time >= new TimeSpan(time.Hours, 45, 0) && time <= new TimeSpan(time.Hours, 59, 59))
                            {
                                _minLockValue = 45;
                            }

                            // The lock is tested again just before it is taken.
                            if (_lockFrequencing == false)
                            {
                                try
                                {
                                    _lockFrequencing = true;

                                    if (_debugParameter)
                                    {
                                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("SleepTimerElapsed (Isilon) - TimeOfDay {0}", DateTime.Now.TimeOfDay), EventLogEntryType.Information, 0);
                                    }
                                    if (_debugParameter)
                                    {
                                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("SleepTimerElapsed (Isilon) - lock _lockFrequencing {0}", ""), EventLogEntryType.Information, 0);
                                    }
                                    if (_debugParameter)
                                    {
                                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("SleepTimerElapsed (Isilon) - monitorStream >> FREQUENCE >> {0}", _minLockValue), EventLogEntryType.Information, 0);
                                    }
                                    // Passed as a string; MonitorStream treats any integer string
                                    // as a request for the performance report.
                                    MonitorStream(_minLockValue.ToString());

                                }
                                catch (Exception ex)
                                {
                                    StringBuilder subject = new StringBuilder();
                                    subject.AppendLine(ex.ToString());
                                    _lockFrequencing = false;
                                    IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("MonitorStream (Isilon) - Error ({0}) {1}", _minLockValue, subject), EventLogEntryType.Error, 0);
                                }
                            }
                        }

                    }

                    #endregion

                    if (_debugParameter)
                    {
                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("SleepTimerElapsed (Isilon) - _lockFrequencing:{0}", _lockFrequencing), EventLogEntryType.Information, 0);
                    }
                }
                else
                {
                    // First tick after start: the schedule is ignored and the daily report runs at
                    // once. Only the flag changes here; MonitorStream later moves
                    // _lastTimestampToday forward, and the first performance run follows on a
                    // later tick.
                    _onStart = false;
                    if (_debugParameter)
                    {
                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("SleepTimerElapsed (Isilon) - TimeOfDay {0}", DateTime.Now.TimeOfDay), EventLogEntryType.Information, 0);
                    }
                    if (_debugParameter)
                    {
                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("SleepTimerElapsed (Isilon) - last timestamp TODAY {0}", _lastTimestampToday), EventLogEntryType.Information, 0);
                    }
                    if (_debugParameter)
                    {
                        IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent(string.Format("SleepTimerElapsed (Isilon) - monitorStream >> TODAY {0}", ""), EventLogEntryType.Information, 0);
                    }
                    // The lock is taken without testing it, which works because MonitorStream is
                    // only ever started from ticks and this is the first one.
                    _lockFrequencing = true;
                    MonitorStream("today");
                }
            }
            catch (Exception ex)
            {
                // Errors here, such as a malformed report time, end the tick with just the log
                // entry. The finally block still restarts the timer.
                IsilonRestMonitorClientConfig.IsilonRestConfig.WriteEvent($"SleepTimerElapsed (Isilon) - Error {ex}", EventLogEntryType.Error, 0);
                return;
            }
            finally
            {
                try
                {
                    if (!_stopService)
                    {
                        // Every later tick uses the 30-second interval, replacing the 2-second
                        // first interval set in OnStart. Exceptions while restarting are caught
                        // and ignored.
                        _sleepTimer.Interval = _sleepingTimeMs;
                        _sleepTimer.Start();
                    }
                }
                catch (Exception)
                {
                }
            }

        }
        #endregion
        #endregion
    }
}
