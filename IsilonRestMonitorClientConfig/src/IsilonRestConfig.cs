/*
 * Holds the process-wide settings of the client-config program and the helpers that use them.
 * GetConfig reads the main XML file beside the executable into static properties and builds the
 * Filer list of IsilonRestFiler objects, decrypting stored passwords through Encryption.Decrypt.
 * Filer credentials then feed getToken and webResponse, which call the REST API with Basic
 * authentication and retry failed requests. getApiUrlByName and getMultipleApiUrlByName look up
 * command URLs in one of two command XML files, and WriteAPIResponse keeps only the current day's
 * folder of saved responses. Every helper reports through WriteEvent, which never throws.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Security.Cryptography;
using System.Security.Principal;

namespace IsilonRestMonitorClientConfig
{
    /// <summary>
    /// Static holder of the configuration. Its properties stay unset or null until GetConfig has
    /// run, so callers must load the configuration before they read them.
    /// </summary>
    public class IsilonRestConfig
    {
        public static string ChilkatUnlock = "CHILKAT_UNLOCK_CODE_PLACEHOLDER";
        /// <summary>
        /// Fallback recipient that GetConfig assigns to EmailRecipient when the EmailRecipient node
        /// is missing or empty.
        /// </summary>
        public const string EmailRensaria = "alerts@notify.example";
        /// <summary>
        /// Set to the commandPin value attribute by GetConfig, or to an empty string when the node
        /// or its value is missing.
        /// </summary>
        public static string CommandPin { get; set; }

        public static string EmailSmtp { get; set; }
        public static string EmailUser { get; set; }
        public static string EmailPassword { get; set; }
        public static string EmailFrom { get; set; }
        public static string EmailPlaintextTo { get; set; }
        public static string EmailPlaintextCc { get; set; }
        public static bool EmailPlaintextRensaria { get; set; }
        public static string EmailEncryptedTo { get; set; }
        public static string EmailEncryptedCc { get; set; }
        public static bool EmailEncryptedRensaria { get; set; }
        /// <summary>
        /// Fixed text kept as a static field rather than read from the configuration file.
        /// </summary>
        public static string EMailBodyIntro = "This is an automatically generated e-mail from the IsilonRestMonitorClientConfig application. Please don't reply on this e-mail.";

        /// <summary>
        /// Defaults of 2 and 10 come from GetConfig, which reads both from the email section and
        /// not from the config section.
        /// </summary>
        public static int MinutesToPause { get; set; }
        public static int SleepAfterWalk { get; set; }
        public static bool CleanUpTempfiles { get; set; }

        /// <summary>
        /// Comma-separated times from the configuration, split without trimming, so "04:00, 16:00"
        /// yields "04:00" and " 16:00" with a leading space.
        /// </summary>
        public static string[] ReportTimesValues { get; set; }
        /// <summary>
        /// Holds IsilonRestFiler objects. It is replaced only when a FilerList node exists, so
        /// without one it keeps its previous value, which is null on first load.
        /// </summary>
        public static ArrayList Filer { get; set; }     //Liste der Filer
        public static ArrayList Oids { get; set; }
        public static ArrayList CommandList { get; set; }
        /// <summary>
        /// Each path is the startup folder plus the file name, with a backslash added only when one
        /// is missing: "C:\App" and "C:\App\" both give "C:\App\IsilonMonitor.xml".
        /// </summary>
        public static string FilenameAppConfig = System.Windows.Forms.Application.StartupPath + (System.Windows.Forms.Application.StartupPath.EndsWith("\\") ? "" : "\\") + "IsilonMonitor.xml";
        public static string FilenameAppOidList = System.Windows.Forms.Application.StartupPath + (System.Windows.Forms.Application.StartupPath.EndsWith("\\") ? "" : "\\") + "IsilonOidList.xml";
        public static string FilenameAppCliCommandList = System.Windows.Forms.Application.StartupPath + (System.Windows.Forms.Application.StartupPath.EndsWith("\\") ? "" : "\\") + "IsilonCliCommandList.xml";
        public static string Isiloncommand = System.Windows.Forms.Application.StartupPath + (System.Windows.Forms.Application.StartupPath.EndsWith("\\") ? "" : "\\") + "Isiloncommand.xml";
        public static string isiloncommandfrequence = System.Windows.Forms.Application.StartupPath + (System.Windows.Forms.Application.StartupPath.EndsWith("\\") ? "" : "\\") + "isiloncommandfrequence.xml";

        public static string HostIpPort { get; set; }
        public static int SmtpPort { get; set; }
        public static bool StartSsl { get; set; }
        public static string ClusterGuid { get; set; }
        public static string EmailRecipient { get; set; }
        public static bool StartTls { get; set; }
        public static bool CompressEmailAttchment { get; set; }

        /// <summary>
        /// Each property is first set to a default and is overwritten only when its node exists
        /// and, for most of them, its value attribute is non-empty. A node that is present but has
        /// no value attribute throws inside the try block.
        /// </summary>
        public static void GetConfig()
        {
            WriteEvent("GetConfig:" + FilenameAppConfig, EventLogEntryType.Information, 0);

            // When the file is missing, the method only logs and returns, leaving every property
            // at its previous value.
            if (File.Exists(FilenameAppConfig))
            {
                XmlDocument doc = new XmlDocument();
                // Load runs outside the try block, so malformed XML propagates to the caller
                // without the "read ConfigFile" log entry.
                doc.Load(FilenameAppConfig);
                try
                {
                    CommandPin = "";
                    // Both a missing node and an empty value leave CommandPin as an empty string.
                    if (doc.SelectSingleNode("//config/commandPin") != null)
                        CommandPin = String.IsNullOrEmpty(doc.SelectSingleNode("//config/commandPin").Attributes["value"].Value) ? "" : doc.SelectSingleNode("//config/commandPin").Attributes["value"].Value;

                    // Used as the default when the host_IpPort node is missing or its value is
                    // empty.
                    HostIpPort = "https://#:8080";
                    if (doc.SelectSingleNode("//config/host_IpPort") != null)
                        HostIpPort = String.IsNullOrEmpty(doc.SelectSingleNode("//config/host_IpPort").Attributes["value"].Value) ? HostIpPort : doc.SelectSingleNode("//config/host_IpPort").Attributes["value"].Value;

                    // Fixed default cluster identifier, replaced only by a non-empty ClusterGuid
                    // value.
                    ClusterGuid = "000c2985d07936dd6b5c1b0536378b0b0798";
                    if (doc.SelectSingleNode("//config/ClusterGuid") != null)
                        ClusterGuid = String.IsNullOrEmpty(doc.SelectSingleNode("//config/ClusterGuid").Attributes["value"].Value) ? ClusterGuid : doc.SelectSingleNode("//config/ClusterGuid").Attributes["value"].Value;

                    // Convert.ToInt32 throws FormatException on a non-numeric value such as "25a",
                    // which aborts the whole load.
                    SmtpPort = 25;
                    if (doc.SelectSingleNode("//email/SmtpPort") != null)
                        SmtpPort = String.IsNullOrEmpty(doc.SelectSingleNode("//email/SmtpPort").Attributes["value"].Value) ? SmtpPort : Convert.ToInt32(doc.SelectSingleNode("//email/SmtpPort").Attributes["value"].Value);

                    // There is no empty-value guard here: an existing StartSsl node with value ""
                    // makes Convert.ToBoolean throw FormatException.
                    StartSsl = false;
                    if (doc.SelectSingleNode("//email/StartSsl") != null)
                        StartSsl = Convert.ToBoolean(doc.SelectSingleNode("//email/StartSsl").Attributes["value"].Value);

                    // These nodes are required. A missing smtp, user, password, from, to, cc or
                    // rensaria node returns null, and dereferencing it throws; the catch block
                    // below logs and rethrows, leaving the properties assigned so far set.
                    EmailSmtp = doc.SelectSingleNode("//email/smtp").Attributes["value"].Value;
                    EmailUser = String.IsNullOrEmpty(doc.SelectSingleNode("//email/user").Attributes["value"].Value) ? "" : doc.SelectSingleNode("//email/user").Attributes["value"].Value;
                    // An empty password stays empty. Any other value goes through
                    // Encryption.Decrypt, which returns its input unchanged when the value cannot
                    // be decoded or decrypted.
                    EmailPassword = String.IsNullOrEmpty(doc.SelectSingleNode("//email/password").Attributes["value"].Value) ? "" : Encryption.Decrypt(doc.SelectSingleNode("//email/password").Attributes["value"].Value);
                    EmailFrom = doc.SelectSingleNode("//email/from").Attributes["value"].Value;
                    EmailPlaintextCc = doc.SelectSingleNode("//email/plaintext/cc").Attributes["value"].Value;
                    EmailPlaintextTo = doc.SelectSingleNode("//email/plaintext/to").Attributes["value"].Value;
                    // Convert.ToBoolean accepts "true" or "false" in any letter case and throws on
                    // other text, including an empty string.
                    EmailPlaintextRensaria = Convert.ToBoolean(doc.SelectSingleNode("//email/plaintext/rensaria").Attributes["value"].Value);
                    EmailEncryptedCc = doc.SelectSingleNode("//email/encrypted/cc").Attributes["value"].Value;
                    EmailEncryptedTo = doc.SelectSingleNode("//email/encrypted/to").Attributes["value"].Value;
                    EmailEncryptedRensaria = Convert.ToBoolean(doc.SelectSingleNode("//email/encrypted/rensaria").Attributes["value"].Value);

                    // Defaults to true. Like StartSsl, an existing node with an empty value
                    // throws.
                    CleanUpTempfiles = true;
                    if (doc.SelectSingleNode("//email/cleanUpTempfiles") != null)
                        CleanUpTempfiles = Convert.ToBoolean(doc.SelectSingleNode("//email/cleanUpTempfiles").Attributes["value"].Value);

                    // The pause and sleep values are whole numbers read from the email section. An
                    // empty value keeps the defaults of 2 and 10.
                    MinutesToPause = 2;
                    if (doc.SelectSingleNode("//email/minutesToPause") != null)
                        MinutesToPause = String.IsNullOrEmpty(doc.SelectSingleNode("//email/minutesToPause").Attributes["value"].Value) ? MinutesToPause : Convert.ToInt32(doc.SelectSingleNode("//email/minutesToPause").Attributes["value"].Value);

                    SleepAfterWalk = 10;
                    if (doc.SelectSingleNode("//email/SleepAfterWalk") != null)
                        SleepAfterWalk = String.IsNullOrEmpty(doc.SelectSingleNode("//email/SleepAfterWalk").Attributes["value"].Value) ? SleepAfterWalk : Convert.ToInt32(doc.SelectSingleNode("//email/SleepAfterWalk").Attributes["value"].Value);

                    // An empty value falls back to "04:00".Split(','), a one-element array that
                    // equals the default.
                    ReportTimesValues = new string[] { "04:00" };
                    if (doc.SelectSingleNode("//email/reportTimesValues") != null)
                        ReportTimesValues = String.IsNullOrEmpty(doc.SelectSingleNode("//email/reportTimesValues").Attributes["value"].Value) ? "04:00".Split(',') : doc.SelectSingleNode("//email/reportTimesValues").Attributes["value"].Value.Split(',');

                    // Recipient defaults to the EmailRensaria constant and is replaced only by a
                    // non-empty EmailRecipient value.
                    EmailRecipient = EmailRensaria;
                    if (doc.SelectSingleNode("//email/EmailRecipient") != null)
                        EmailRecipient = String.IsNullOrEmpty(doc.SelectSingleNode("//email/EmailRecipient").Attributes["value"].Value) ? EmailRecipient : doc.SelectSingleNode("//email/EmailRecipient").Attributes["value"].Value;

                    // Unlike StartSsl, StartTLS and CompressAttchment skip empty values and keep
                    // their defaults of false and true.
                    StartTls = false;
                    if (doc.SelectSingleNode("//email/StartTLS") != null)
                        StartTls = String.IsNullOrEmpty(doc.SelectSingleNode("//email/StartTLS").Attributes["value"].Value) ? StartTls : Convert.ToBoolean(doc.SelectSingleNode("//email/StartTLS").Attributes["value"].Value);

                    CompressEmailAttchment = true;
                    if (doc.SelectSingleNode("//email/CompressAttchment") != null)
                        CompressEmailAttchment = String.IsNullOrEmpty(doc.SelectSingleNode("//email/CompressAttchment").Attributes["value"].Value) ? CompressEmailAttchment : Convert.ToBoolean(doc.SelectSingleNode("//email/CompressAttchment").Attributes["value"].Value);

                    // The presence check is made anywhere under a config element, and the list is
                    // then read from the first config node's FilerList child.
                    if (doc.SelectSingleNode("//config/FilerList") != null)
                    {
                        XmlNode fl = doc.SelectSingleNode("//config");
                        if (fl != null)
                        {
                            // A fresh list is built on every load, so a repeated GetConfig never
                            // appends duplicates of earlier entries.
                            Filer = new ArrayList();
                            foreach (XmlNode itemInFilerList in fl.SelectSingleNode("FilerList"))
                            {
                                // Every child of FilerList must carry all nine attributes; a
                                // missing one throws. Serial number, cluster name and machine name
                                // start empty, and each empty status flag becomes false.
                                IsilonRestFiler rfo = new IsilonRestFiler(
                                    itemInFilerList.Attributes["name"].Value,
                                    itemInFilerList.Attributes["ip"].Value,
                                    itemInFilerList.Attributes["ipSecondary"].Value,
                                    itemInFilerList.Attributes["username"].Value,
                                    Encryption.Decrypt(itemInFilerList.Attributes["password"].Value),
                                    itemInFilerList.Attributes["guid"].Value,
                                    "",
                                    "",
                                    "",
                                    Convert.ToBoolean(String.IsNullOrEmpty(itemInFilerList.Attributes["cloudPoolStatus"].Value) ? "false" : itemInFilerList.Attributes["cloudPoolStatus"].Value),
                                    Convert.ToBoolean(String.IsNullOrEmpty(itemInFilerList.Attributes["quotaStatus"].Value) ? "false" : itemInFilerList.Attributes["quotaStatus"].Value),
                                    Convert.ToBoolean(String.IsNullOrEmpty(itemInFilerList.Attributes["snapshotStatus"].Value) ? "false" : itemInFilerList.Attributes["snapshotStatus"].Value)
                                    );

                                // Entries keep document order, and duplicate names or IPs are
                                // added as they appear.
                                Filer.Add(rfo);
                            }
                        }
                    }

                }

                catch (Exception ex)
                {
                    // Logs the full exception text, including its stack trace, before rethrowing
                    // to the caller.
                    WriteEvent(string.Format("Exception - read ConfigFile:{0}", ex), EventLogEntryType.Error, 0);
                    throw ex;
                }
            }
            else
            {
                // Logged as an error, but the missing file is not raised to the caller.
                WriteEvent("Filename:" + FilenameAppConfig + " Not Exists", EventLogEntryType.Error, 0);
            }
        }

        //Get a multi-user writable directory
        public static string GetTemporaryFile()
        {
            // Each call yields a unique name in the user's temp folder built from a new GUID, for
            // example "wmIsilon" followed by the GUID and ".txt". The file itself is not created.
            return Path.GetTempPath() + "wmIsilon" + Guid.NewGuid() + ".txt";
        }

        //Event log
        public static void WriteEvent(string sEntry, EventLogEntryType eEventType, int eventId)
        {
            // Creates a new EventLog per call and disposes it in the finally block, so no handle
            // outlives a single write.
            EventLog appEventlog = new EventLog();
            try
            {
                //We're not Anonymous and can write to the event log
                if (EventLog.SourceExists("IsilonRestMonitorClientConfig Log"))
                {
                    // Entries always go under the "IsilonRestMonitorClientConfig Log" source,
                    // which is created in the Application log the first time it is missing.
                    appEventlog.Source = "IsilonRestMonitorClientConfig Log";
                    appEventlog.WriteEntry(sEntry, eEventType, eventId);
                }
                else
                {
                    //Needs to be elevated to create
                    EventLog.CreateEventSource("IsilonRestMonitorClientConfig Log", "Application");

                    // Writes the entry right after the source is created in the same call, so the
                    // first message is not lost.
                    appEventlog.Source = "IsilonRestMonitorClientConfig Log";
                    appEventlog.WriteEntry(sEntry, eEventType, eventId);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Any failure, such as missing rights to check or create the source, is swallowed,
                // so logging never interrupts the caller.
                appEventlog.Dispose();
            }
        }

        /// <summary>
        /// Performs at most three GET requests to hostUrl and returns the first successful body.
        /// When all three fail, it returns the string "False", so callers must tell that sentinel
        /// apart from real content.
        /// </summary>
        public static async Task<string> webResponse(string hostUrl, string user, string password, bool _debugParameter)
        {
            try
            {
                if (_debugParameter)
                {
                    WriteEvent("Getting api response for " + hostUrl, EventLogEntryType.Information, 0);
                }

                // A new HttpClient with Basic credentials is built per call and disposed when the
                // method returns.
                using (var clientApi = new HttpClient())
                {
                    clientApi.DefaultRequestHeaders.Accept.Clear();

                    // Basic credentials are "user:password" encoded as ASCII and then Base64. For
                    // example, user "a" with password "b" gives the header value "YTpi".
                    var byteArray = Encoding.ASCII.GetBytes(user + ":" + password);
                    clientApi.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(
                        "Basic", Convert.ToBase64String(byteArray));

                    HttpResponseMessage objResponse = await clientApi.GetAsync(hostUrl);

                    // Only a 2xx status counts as success. Other statuses lead to a retry, while
                    // network errors throw and land in the catch block.
                    if (objResponse.IsSuccessStatusCode)
                    {
                        if (_debugParameter)
                        {
                            WriteEvent("Got success response for api : " + hostUrl, EventLogEntryType.Information, 0);
                            Console.WriteLine("Success");
                        }
                        // The body is read synchronously through Result after the awaited request
                        // has completed.
                        return objResponse.Content.ReadAsStringAsync().Result;
                    }
                    else
                    {
                        if (_debugParameter)
                        {
                            WriteEvent("Got Failure response for api : " + hostUrl + ", retrying first for same api.", EventLogEntryType.Error, 0);
                        }
                        // Second attempt with the same client and headers, made only after a
                        // non-success status.
                        objResponse = await clientApi.GetAsync(hostUrl);

                        if (objResponse.IsSuccessStatusCode)
                        {
                            if (_debugParameter)
                            {
                                WriteEvent("Got success response for api : " + hostUrl, EventLogEntryType.Information, 0);
                                Console.WriteLine("Success");
                            }
                            return objResponse.Content.ReadAsStringAsync().Result;
                        }
                        else
                        {
                            if (_debugParameter)
                            {
                                WriteEvent("Got Failure response for api : " + hostUrl + ", retrying second time for same api.", EventLogEntryType.Error, 0);
                            }
                            // Third and last attempt; its outcome decides what the method returns.
                            objResponse = await clientApi.GetAsync(hostUrl);

                            if (objResponse.IsSuccessStatusCode)
                            {
                                if (_debugParameter)
                                {
                                    WriteEvent("Got success response for api : " + hostUrl, EventLogEntryType.Information, 0);
                                    Console.WriteLine("Success");
                                }
                                return objResponse.Content.ReadAsStringAsync().Result;
                            }
                            else
                            {
                                if (_debugParameter)
                                {
                                    WriteEvent(string.Format("Got Failure response for api : {0}. Tried two times but getting status : {1}", hostUrl, objResponse.IsSuccessStatusCode), EventLogEntryType.Error, 0);
                                }
                                // IsSuccessStatusCode is false on this branch, so the returned
                                // text is always "False".
                                return objResponse.IsSuccessStatusCode.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs only the message and rethrows with the original stack trace, so callers
                // still see exceptions such as timeouts or DNS failures.
                WriteEvent("MonitorStream (Isilon) - For " + hostUrl + " webResponse method error : " + ex.Message, EventLogEntryType.Error, 0);
                throw;
            }
        }

        /// <summary>
        /// Saves a response document under a folder named for the current day inside isilonAPILogs
        /// beside the executable. Writing a day's first response removes every earlier day's
        /// folder.
        /// </summary>
        public static void WriteAPIResponse(XmlDocument doc, string nodename, string nodePath)
        {
            try
            {
                // The folder sits next to the executable, so the process needs write access to its
                // install directory.
                string isilonAPILogFolderPath = Path.GetDirectoryName(Application.ExecutablePath) + "/isilonAPILogs";
                DirectoryInfo isilonAPILogs = new DirectoryInfo(isilonAPILogFolderPath);
                if (!Directory.Exists(isilonAPILogFolderPath))
                {
                    Directory.CreateDirectory(isilonAPILogFolderPath);
                }

                // Every subfolder whose name differs from today's "dd-MMM-yyyy" name is deleted
                // recursively, which keeps only the current day's responses.
                if (isilonAPILogs.GetDirectories().Length > 0)
                {
                    foreach (DirectoryInfo dir in isilonAPILogs.GetDirectories())
                    {
                        // The name uses the current culture's month abbreviation, so a change of
                        // culture also causes today's folder to be treated as stale and deleted.
                        if (!dir.Name.Equals(DateTime.Now.ToString("dd-MMM-yyyy")))
                        {
                            dir.Delete(true);
                        }
                    }
                }

                // nodePath may contain several segments; CreateDirectory builds every missing
                // level.
                if (!Directory.Exists(isilonAPILogFolderPath + "/" + DateTime.Now.ToString("dd-MMM-yyyy") + "/" + nodePath))
                {
                    Directory.CreateDirectory(isilonAPILogFolderPath + "/" + DateTime.Now.ToString("dd-MMM-yyyy") + "/" + nodePath);
                }

                string filepath = isilonAPILogFolderPath + "/" + DateTime.Now.ToString("dd-MMM-yyyy") + "/" + nodePath;
                // Copies the XmlDocument into an XElement through an XmlNodeReader so it can be
                // saved with LINQ to XML.
                XElement xelement = XElement.Load(new XmlNodeReader(doc));
                // The file name holds only nodename, so a second response for the same node and
                // day overwrites the first.
                xelement.Save(filepath + "/wmIsilon -" + nodename + "CDATA-guid.xml");

            }

            catch (Exception ex)
            {
                // Any I/O or XML error is logged with the node name and rethrown.
                WriteEvent("MonitorStream (Isilon) - node " + nodename + " WriteAPIResponse method error : " + ex.Message, EventLogEntryType.Error, 0);
                throw;
            }

        }

        /// <summary>
        /// Removes every dated subfolder of isilonAPILogs recursively but leaves files in its root
        /// and the folder itself. A missing folder is a no-op.
        /// </summary>
        public static void DeleteFolder()
        {
            try
            {
                string isilonAPILogFolderPath = Path.GetDirectoryName(Application.ExecutablePath) + "/isilonAPILogs";
                if (Directory.Exists(isilonAPILogFolderPath))
                {
                    DirectoryInfo isilonAPILogs = new DirectoryInfo(isilonAPILogFolderPath);
                    if (isilonAPILogs.GetDirectories().Length > 0)
                    {
                        foreach (DirectoryInfo di in isilonAPILogs.GetDirectories())
                        {
                            di.Delete(true);
                        }
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Requests /platform/1/auth/id with Basic credentials and returns the first value of the
        /// second response header as the token. It retries once when fewer than two headers arrive
        /// and returns an empty string when the retry also falls short.
        /// </summary>
        public static async Task<string> getToken(string user, string password, string filerAccessIp)
        {
            try
            {
                using (var clientApi = new HttpClient())
                {
                    clientApi.DefaultRequestHeaders.Accept.Clear();
                    var byteArray = Encoding.ASCII.GetBytes(user + ":" + password);
                    clientApi.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(
                        "Basic", Convert.ToBase64String(byteArray));

                    HttpResponseMessage response = await clientApi.GetAsync(filerAccessIp + "/platform/1/auth/id");
                    var data = await response.Content.ReadAsStringAsync();

                    // The token is chosen by its position in the header collection and not by
                    // header name, so it depends on the order in which headers are received.
                    var headers = response.Headers.Select(x => x).ToList();

                    if (headers.Count > 1)
                    {
                        // The header value is cast to a string array, and its first element is
                        // returned.
                        return ((string[])headers[1].Value)[0];

                    }
                    else
                    {
                        //we need to try second time for same api as first time response was not proper.
                        clientApi.DefaultRequestHeaders.Accept.Clear();
                        var byteArray1 = Encoding.ASCII.GetBytes(user + ":" + password);
                        clientApi.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(
                            "Basic", Convert.ToBase64String(byteArray1));

                        // The second attempt reuses the same client, whose authorization header
                        // has just been reset to the same credentials.
                        response = await clientApi.GetAsync(filerAccessIp + "/platform/1/auth/id");
                        var data1 = await response.Content.ReadAsStringAsync();

                        var headers1 = response.Headers.Select(x => x).ToList();

                        if (headers1.Count > 1)
                        {
                            return ((string[])headers1[1].Value)[0];
                        }
                        // An empty string means no token could be read after two attempts;
                        // exceptions still propagate through the catch block.
                        return "";
                    }
                }

            }
            catch (Exception ex)
            {
                WriteEvent("MonitorStream (Isilon) - getToken method error : " + ex.Message, EventLogEntryType.Error, 0);
                throw;
            }


        }

        /// <summary>
        /// Looks up the URL for a command name and returns the value attribute of the first
        /// matching child of the first CommandList node, or an empty string when the file is
        /// missing or nothing matches.
        /// </summary>
        public static string getApiUrlByName(string nodeName, bool _debugParameter,string _frequency)
        {
            string filename = string.Empty;
            // Only the exact, case-sensitive text "today" selects the Isiloncommand file; any
            // other frequency reads the isiloncommandfrequence file. A null _frequency throws.
            if (_frequency.Equals("today"))
                filename = Isiloncommand;
            else
                filename = isiloncommandfrequence;

            string result = "";
            if (_debugParameter)
            {
                WriteEvent("GetConfig:" + filename, EventLogEntryType.Information, 0);
            }

            if (File.Exists(filename))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filename);

                // Every child of CommandList must have a name attribute; a child without one,
                // including a comment node, throws on the comparison.
                foreach (XmlNode x in doc.SelectSingleNode("//CommandList"))
                {
                    // The comparison is ordinal and case-sensitive, and with duplicate names the
                    // first entry wins.
                    if (x.Attributes["name"].Value == nodeName)
                    {
                        result = x.Attributes["value"].Value;
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same lookup as getApiUrlByName, but it also returns the matched element's inner XML so
        /// callers can read several parts from one entry.
        /// </summary>
        public static string getMultipleApiUrlByName(string nodeName, bool _debugParameter, string _frequency)
        {
            string filename = string.Empty;
            if (_frequency.Equals("today"))
                filename = Isiloncommand;
            else
                filename = isiloncommandfrequence;

            string result = "";
            if (_debugParameter)
            {
                WriteEvent("GetConfig:" + filename, EventLogEntryType.Information, 0);
            }

            if (File.Exists(filename))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filename);

                foreach (XmlNode x in doc.SelectSingleNode("//CommandList"))
                {
                    if (x.Attributes["name"].Value == nodeName)
                    {
                        // Joins the value and inner XML with "#": a value "/a" with inner "<p/>"
                        // gives "/a#<p/>". Callers splitting on "#" must allow for a "#" inside
                        // either part.
                        result = x.Attributes["value"].Value + "#" + x.InnerXml;
                        return result;
                    }
                }
            }
            return result;
        }

    }

    #region Class Dummy
    /// <summary>
    /// Plain holder of one command's name, value, frequency and version strings, assigned as
    /// passed.
    /// </summary>
    public class IsilonCommand
    {
        public string Name;
        public string Value;
        public string Frequency;
        public string Version;

        public IsilonCommand(string name, string value, string frequency, string version)
        {
            this.Name = name;
            this.Value = value;
            this.Frequency = frequency;
            this.Version = version;
        }
    }

    /// <summary>
    /// Per-filer connection and status data. GetConfig fills the connection fields and the three
    /// status flags, while serial number, cluster name and machine name start empty.
    /// </summary>
    public class IsilonRestFiler
    {
        //Namen werden aktuell nicht verarbeitet
        public string Name;

        //Hardware Felder
        public string Ip;
        public string IpSecondary;
        public string User;
        public string Password;

        public string SerialNumber;

        //andere Felder
        public string ClusterName;
        public string ClusterGuid;
        public string MachineName;
        public bool CloudPoolStatus;
        public bool QuotaStatus;
        public bool SnapshotStatus;

        /// <summary>
        /// Stores each argument unchanged, with no validation; the password arrives already
        /// decrypted.
        /// </summary>
        public IsilonRestFiler(string name, string ip, string ipSecondary, string user, string password, string clusterGuid, string serialNumber, string clusterName, string machineName,
            bool cloudPoolStatus, bool quotaStatus, bool snapshotStatus)
        {
            this.Name = name;
            this.Ip = ip;
            this.IpSecondary = ipSecondary;
            this.User = user;
            this.Password = password;
            this.ClusterGuid = clusterGuid;


            //Aus Kommando auslesen
            this.SerialNumber = serialNumber;

            //Aus Kommando und interne Berechnung auslesen
            this.ClusterName = clusterName;
            this.MachineName = machineName;
            this.CloudPoolStatus = cloudPoolStatus;
            this.QuotaStatus = quotaStatus;
            this.SnapshotStatus = snapshotStatus;
        }
    }

    /// <summary>
    /// Simple key and value string pair, assigned as passed.
    /// </summary>
    public class ListItem
    {
        public string Key;
        public string Value;

        public ListItem(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }
    }

    /// <summary>
    /// Two schemes live here. EncryptFile and DecryptFile use a fixed byte key and IV on whole
    /// files, while Encrypt and Decrypt derive key and IV from CryptoKey for Base64 strings such as
    /// the configuration passwords.
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// Password source for the string methods. Changing it makes every value encrypted earlier
        /// fall back to being returned unchanged by Decrypt.
        /// </summary>
        private const string CryptoKey = "CRYPTO_KEY_PLACEHOLDER";

        /// <summary>
        /// Writes an encrypted copy of inputFile to outputFile, which is created or overwritten. A
        /// missing input is logged and skipped, and other errors are logged and not thrown.
        /// </summary>
        public static void EncryptFile(string inputFile, string outputFile)
        {
            if (!File.Exists(inputFile))
            {
                IsilonRestConfig.WriteEvent("Encryption - filename:" + inputFile + " does not exists", EventLogEntryType.Error, 0);
                return;
            }

            try
            {
                UnicodeEncoding UE = new UnicodeEncoding();
                // Key and IV are the ASCII bytes of the same literal; DecryptFile depends on that
                // equality.
                byte[] key = Encoding.ASCII.GetBytes("PLACEHOLDER_KEY!");
                byte[] IV = Encoding.ASCII.GetBytes("PLACEHOLDER_KEY!");
                // The output file is created before the input is opened, so a failure opening the
                // input can leave an empty or partial output.
                FileStream fsCrypt = new FileStream(outputFile, FileMode.Create);
                //The symmetric algorithm which is supposed to encrypt
                RijndaelManaged RMCrypto = new RijndaelManaged();
                //The result vector
                CryptoStream cs = new CryptoStream(fsCrypt, RMCrypto.CreateEncryptor(key, IV), CryptoStreamMode.Write);

                FileStream fsIn = new FileStream(inputFile, FileMode.Open);
                int data;
                // Copies one byte at a time. Closing the CryptoStream afterwards writes the final
                // padded block, which is why it must close before fsCrypt.
                while ((data = fsIn.ReadByte()) != -1)
                    cs.WriteByte((byte)data);


                fsIn.Close();
                cs.Close();
                fsCrypt.Close();

            }
            catch (Exception ex)
            {
                IsilonRestConfig.WriteEvent(string.Format("Encryption failed:{0}", ex), EventLogEntryType.Error, 0);
            }
        }

        /// <summary>
        /// Reverses EncryptFile into outputFile. Missing input or a decryption error, such as wrong
        /// padding, is logged and not thrown.
        /// </summary>
        public static void DecryptFile(string inputFile, string outputFile)
        {
            if (!File.Exists(inputFile))
            {
                IsilonRestConfig.WriteEvent("Encryption - filename:" + inputFile + " does not exists", EventLogEntryType.Error, 0);
                return;
            }
            try
            {
                UnicodeEncoding UE = new UnicodeEncoding();
                byte[] key = Encoding.ASCII.GetBytes("PLACEHOLDER_KEY!");
                // The decryptor gets key in place of IV; it matches EncryptFile only because both
                // literals are identical.
                byte[] IV = Encoding.ASCII.GetBytes("PLACEHOLDER_KEY!");
                
                RijndaelManaged RMCrypto = new RijndaelManaged();
                using (FileStream fsCrypt = new FileStream(inputFile, FileMode.Open))
                using (CryptoStream cs = new CryptoStream(fsCrypt,RMCrypto.CreateDecryptor(key, key),CryptoStreamMode.Read))
                using (FileStream fsOut = new FileStream(outputFile, FileMode.Create))
                {
                    int data;
                    // Reads decrypted bytes until the CryptoStream reports end of data, after it
                    // has stripped the padding.
                    while ((data = cs.ReadByte()) != -1)
                        fsOut.WriteByte((byte)data);

                    fsOut.Close();
                    cs.Close();
                    fsCrypt.Close();
                }
            }
            catch (Exception ex)
            {
                IsilonRestConfig.WriteEvent(string.Format("Decryption failed:{0}", ex), EventLogEntryType.Error, 0);
            }
        }
        /// <summary>
        /// Base64 text in, Unicode plaintext out. Salt, key and IV are derived exactly as in
        /// Encrypt, so any Encrypt output round-trips here.
        /// </summary>
        public static string Decrypt(string textToBeDecrypted)
        {
            RijndaelManaged RijndaelCipher = new RijndaelManaged();

            string plainText;
            try
            {

                // Text that is not valid Base64 throws here and is returned unchanged by the catch
                // block.
                byte[] encryptedData = Convert.FromBase64String(textToBeDecrypted);
                // The salt is the ASCII text of CryptoKey's length in decimal, so it changes only
                // when the key's length changes.
                byte[] Salt = Encoding.ASCII.GetBytes(CryptoKey.Length.ToString());

                // Two successive GetBytes calls continue one derived stream: the first 32 bytes
                // form the key and the next 16 form the IV, so the call order must match Encrypt.
                PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(CryptoKey, Salt);
                // Rijndael with a 16-byte IV means a 128-bit block, so ciphertext lengths are
                // multiples of 16.
                ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));


                MemoryStream memoryStream = new MemoryStream(encryptedData);
                //Create a CryptoStream using the memory stream and the CSP DecryptorTransform
                CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);
                //By default, the largest possible decrypted text is going to be shorter than the encrypted text
                //Create a byte array to hold the decrypted text
                byte[] plainTextBytes = new byte[encryptedData.Length];

                //Read the unencrypted bytes from the cryptoStream and put in plainTextBytes
                int DecryptedCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                //Release the resources held by the MemoryStream and CryptoStream
                memoryStream.Close();
                cryptoStream.Close();
                //Convert the decrypted data from a byte array to a string
                plainText = Encoding.Unicode.GetString(plainTextBytes, 0, DecryptedCount);
            }
            catch
            {
                // Any failure, such as bad Base64 or padding from a different key, returns the
                // input unchanged, so callers cannot tell decrypted text from an unencrypted
                // value.
                plainText = textToBeDecrypted;
            }
            //Return the decrypted data as a string
            return plainText;
        }

        /// <summary>
        /// Returns Base64 of the Unicode bytes encrypted with the derived key. For example, a
        /// 10-character string is 20 bytes, is padded to 32, and becomes a 44-character Base64
        /// string.
        /// </summary>
        public static string Encrypt(string textToBeEncrypted)
        {
            //Create an instance of the RijndaelManaged class
            RijndaelManaged RijndaelCipher = new RijndaelManaged();

            //Get an array of bytes that represents the plain text that is to be encrypted
            byte[] plainText = Encoding.Unicode.GetBytes(textToBeEncrypted);

            //The salt that will be used to increase the strength of the encryption
            byte[] Salt = Encoding.ASCII.GetBytes(CryptoKey.Length.ToString());

            //The PasswordDeriveBytes class uses a non-standard derivation function
            //to derive a key from a password and salt.  The derivation function is parameterized
            //by a hash name, iteration count and salt. The standard only specifies certain derivation
            //functions, and therefore the provider must implement the ones it supports
            //The PasswordDeriveBytes class implements a PBKDF1 key derivation function, as specified in the
            //PKCS documentation. It supports all parameters specified within the specification.
            //For example, it allows you to set the hash name parameter to SHA-512.

            //However, the standard only specifies PBKDF1, which derives key material of length MD5DigestSize,
            //or 128 bits, regardless of the hash function or parameters specified. Therefore,
            //PasswordDeriveBytes will only derive 128 bits and zero will be appended to any material it generates.
            //To generate more material, use the GetBytes method.

            //The Microsoft version of PBKDF1 is limited to deriving material of length PRUNERS_MD5DigestSize
            //(equal to 128 bits). If a derived key of length greater than PRUNERS_MD5DigestSize is requested,
            //the GetBytes method throws an exception.

            //Create a PasswordDeriveBytes class using the key and salt specified above
            PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(CryptoKey, Salt);

            //Create a symmetric encryptor using the derived key and Initialization Vector (IV)
            ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

            //Create a memory stream which to write encrypted rensarian to
            MemoryStream encryptedStream = new MemoryStream();

            //Create a CryptoStream for performing the encrypted and link it to the memory stream
            CryptoStream encryptStream = new CryptoStream(encryptedStream, Encryptor, CryptoStreamMode.Write);

            //Write the encrypted rensarian to the memory stream
            encryptStream.Write(plainText, 0, plainText.Length);
            // FlushFinalBlock adds the padding and must run before ToArray, or the last block
            // would be missing from the result.
            encryptStream.FlushFinalBlock();

            //Move the encrypted rensarian from the memory stream to a byte array
            byte[] cipherText = encryptedStream.ToArray();
            //Close the memory stream
            encryptedStream.Close();
            // Both streams are closed only after ToArray has copied the bytes, since the result no
            // longer depends on them.
            encryptStream.Close();
            //Convert the encrypted byte array to a base64 encoded string
            return Convert.ToBase64String(cipherText);

        }

    }

    /// <summary>
    /// Status text for one battery entry, kept as a string.
    /// </summary>
    public class ObjBatteryStatusData
    {
        public string Status { get; set; }
    }
    /// <summary>
    /// One timestamped battery sample; the list's element type is untyped.
    /// </summary>
    public class ObjBatteryStatus
    {
        public DateTime Timestamp { get; set; }
        public ArrayList BatteryStatusNodeAll { get; set; }
    }
    /// <summary>
    /// Untyped list of battery samples.
    /// </summary>
    public class ObjBatteryStatusTimestamp
    {
        public ArrayList ObjBatteryStatus { get; set; }
    }
    /// <summary>
    /// One protocol statistics row, with every numeric figure held as a string just as it arrives.
    /// </summary>
    public class ObjStatisticsProtocolNodeAllData
    {
        public string Ops { get; set; }
        public string In { get; set; }
        public string Out { get; set; }
        public string TimeAvg { get; set; }
        public string TimeStdDev { get; set; }
        public string Node { get; set; }
        public string Proto { get; set; }
        public string Class { get; set; }
        public string Op { get; set; }
    }
    /// <summary>
    /// Identifies the cluster and machine for a batch of protocol rows. Timestamp here is a string,
    /// unlike the DateTime in ObjBatteryStatus.
    /// </summary>
    public class ObjStatisticsProtocolNodeAll
    {
        public string SerialNumber { get; set; }
        public string ClusterName { get; set; }
        public string ClusterGuid { get; set; }
        public string MachineName { get; set; }
        public string Timestamp { get; set; }
        public ArrayList StatisticsProtocolNodeNodeAll { get; set; }
    }

    /// <summary>
    /// Untyped list of protocol statistics batches.
    /// </summary>
    public class ObjStatisticsProtocolNodeAllTimestamp
    {
        public ArrayList ObjStatisticsProtocolNodeAll { get; set; }
    }
    #endregion

}
