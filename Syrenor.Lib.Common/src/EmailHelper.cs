/*
 * Sends mail through an SmtpClient made with its default constructor, so server and sender
 * settings are not set by these methods. The first overload builds a MailMessage from plain
 * arguments and disposes it afterwards. The second sends a message that the caller built and still
 * owns.
 */
using Microsoft.VisualBasic;
using NLog.Fluent;
using System;
using System.Collections.Generic;
using System.Net.Mail;

namespace Syrenor.Lib.Common
{
    public class EmailHelper
    {
        /// <summary>
        /// emailTo may hold several addresses separated by semicolons, but only the first stays in
        /// To and the rest are appended to ccTo. Example: "a@x;b@y;c@z" with ccTo "d@w" gives To
        /// "a@x" and ccTo "d@w;b@y;c@z". InStr returns the 1-based position 4, and Mid is also
        /// 1-based.
        /// </summary>
        public static void SendEmail(
        string emailTo,
        string subject,
        string emailBody,
        bool isHtml,
        bool urgent = false,
        IEnumerable<string>? attachments = null,
        string ccTo = "",
        string replyTo = "")
        {
            int num = Strings.InStr(emailTo, ";", CompareMethod.Binary);
            if (num != 0)
            {
                bool flag2 = string.IsNullOrEmpty(ccTo);
                if (flag2)
                {
                    ccTo = string.Empty;
                }

                bool flag3 = (ccTo ?? "") != (string.Empty ?? "");
                if (flag3)
                {
                    ccTo += ";";
                }

                ccTo += Strings.Mid(emailTo, num + 1);
                emailTo = Strings.Mid(emailTo, 1, num - 1);
            }

            MailMessage mailMessage = new MailMessage();
            try
            {
                // A replyTo address is used as Reply-To, Sender and From at once. Without one,
                // From is not set here.
                bool flag4 = !string.IsNullOrEmpty(replyTo);
                if (flag4)
                {
                    MailAddress mailAddress = new MailAddress(replyTo);
                    mailMessage.ReplyToList.Add(mailAddress);
                    mailMessage.Sender = mailAddress;
                    mailMessage.From = mailAddress;
                }

                mailMessage.To.Add(emailTo);
                mailMessage.Subject = subject;
                mailMessage.Body = emailBody;
                mailMessage.IsBodyHtml = isHtml;

                bool flag5 = !string.IsNullOrEmpty(ccTo);
                if (flag5)
                {
                    // The collection takes a list of addresses separated by commas.
                    mailMessage.CC.Add(ccTo.Replace(";", ","));
                }

                mailMessage.Priority = urgent ? MailPriority.High : MailPriority.Normal;

                if (attachments != null)
                {
                    // Each entry is a file path opened by the Attachment constructor. Disposing
                    // the message in the finally block also disposes these attachments.
                    foreach (string attachment in attachments)
                    {
                        mailMessage.Attachments.Add(new Attachment(attachment));
                    }
                }

                using SmtpClient smtpClient = new SmtpClient();
                smtpClient.Send(mailMessage);
            }
            finally
            {
                if (mailMessage != null)
                {
                    mailMessage.Dispose();
                }
            }
        }

        /// <summary>
        /// The caller keeps ownership of message and is responsible for disposing it.
        /// </summary>
        public static void SendEmail(MailMessage message)
        { 
            using SmtpClient smtpClient = new SmtpClient();
            smtpClient.Send(message);
        }
    }
}
