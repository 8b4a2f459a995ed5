// Replacement for the Chilkat mail component (no registry serves it): only the members the
// service calls. SendEmail hands the mail on to System.Net.Mail. The component's licence check
// stays in force: UnlockComponent answers false for every code.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace Chilkat
{
    public class MailMan : IDisposable
    {
        /// <summary>Set only by a test's own call; no start, setting or file sets it.</summary>
        public static bool UnlockedByTest;

        private bool _unlocked;

        public string SmtpHost { get; set; }
        public string SmtpUsername { get; set; }
        public string SmtpPassword { get; set; }
        public int SmtpPort { get; set; } = 25;
        public bool StartTLS { get; set; }
        public string LastErrorText { get; private set; } = "";

        public bool UnlockComponent(string unlockCode)
        {
            return _unlocked = UnlockedByTest;
        }

        public bool SendEmail(Email email)
        {
            if (!_unlocked)
            {
                LastErrorText = "The component is not unlocked.";
                return false;
            }
            try
            {
                using (var client = new SmtpClient(SmtpHost, SmtpPort))
                using (var message = email.ToMailMessage())
                {
                    client.EnableSsl = StartTLS;
                    if (!string.IsNullOrEmpty(SmtpUsername))
                        client.Credentials = new NetworkCredential(SmtpUsername, SmtpPassword);
                    client.Send(message);
                }
                LastErrorText = "";
                return true;
            }
            catch (Exception ex)
            {
                LastErrorText = ex.ToString();
                return false;
            }
        }

        public void Dispose()
        {
        }
    }

    public class Email
    {
        private readonly List<MailAddress> _to = new List<MailAddress>();
        private readonly List<string> _attachments = new List<string>();

        public string Subject { get; set; }
        public string Body { get; set; }
        /// <summary>Given as "Name, &lt;address&gt;".</summary>
        public string From { get; set; }

        public void AddTo(string name, string address)
        {
            _to.Add(new MailAddress(address, name));
        }

        public void AddFileAttachment(string path)
        {
            _attachments.Add(path);
        }

        internal MailMessage ToMailMessage()
        {
            var message = new MailMessage { From = new MailAddress(From), Subject = Subject, Body = Body };
            _to.ForEach(message.To.Add);
            _attachments.ForEach(path => message.Attachments.Add(new Attachment(path)));
            return message;
        }
    }
}
