/*
 * Sends mail through an SMTP server whose address, port, login and default sender are given once
 * to the constructor and kept in instance fields, so one instance can send many messages with the
 * same settings. SendEmail builds a MailMessage from its arguments, moves extra recipients to CC
 * and adds attachments. It then sends with explicit credentials and disposes the message whether
 * or not sending succeeds.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace Syrenor.Lib.Common
{
    public class EmailHelperMs
    {
        private string _emailFrom;

        private string _smtpUserId;

        private string _smtpPassword;

        private string _smtpServerName;

        private int _smtpServerPort;

        public string Email_From
        {
            get
            {
                return _emailFrom;
            }
            set
            {
                _emailFrom = value;
            }
        }

        public string SMTP_UserId
        {
            get
            {
                return _smtpUserId;
            }
            set
            {
                _smtpUserId = value;
            }
        }

        public string SMTP_Password
        {
            get
            {
                return _smtpPassword;
            }
            set
            {
                _smtpPassword = value;
            }
        }

        public string SMTP_Server_Name
        {
            get
            {
                return _smtpServerName;
            }
            set
            {
                _smtpServerName = value;
            }
        }

        public int SMTP_Server_Port
        {
            get
            {
                return _smtpServerPort;
            }
            set
            {
                _smtpServerPort = value;
            }
        }

        /// <summary>
        /// Stores the values as given, without checks. A malformed sender address only fails later,
        /// when SendEmail builds the message.
        /// </summary>
        public EmailHelperMs(string emailFrom, string smtpUserId, string smtpPassword, string smtpServerName, int smtpServerPort)
        {
            Email_From = emailFrom;
            SMTP_UserId = smtpUserId;
            SMTP_Password = smtpPassword;
            SMTP_Server_Name = smtpServerName;
            SMTP_Server_Port = smtpServerPort;
        }

        /// <summary>
        /// Only the first semicolon-separated address in emailTo stays as the recipient, and the
        /// rest go to CC after any ccTo entries. Example: "a@x;b@y" with ccTo "c@z" gives To "a@x"
        /// and CC "c@z,b@y" once semicolons become commas. attachmentFilename and every path in
        /// additionalFileList are opened as files.
        /// </summary>
        public void SendEmail(
            string emailTo,
            string subject,
            string emailBody,
            string attachmentFilename = "",
            bool isUrgent = false,
            string ccTo = "",
            bool isHtml = false,
            string replyTo = "",
            List<string> additionalFileList = null)
        {
            int num = Strings.InStr(emailTo, ";", CompareMethod.Binary);
            if (num != 0)
            {
                bool flag2 = string.IsNullOrEmpty(ccTo);
                if (flag2)
                {
                    ccTo = string.Empty;
                }

                bool flag3 = !(ccTo == string.Empty);
                if (flag3)
                {
                    ccTo += ";";
                }

                ccTo += Strings.Mid(emailTo, num + 1);
                emailTo = Strings.Mid(emailTo, 1, num - 1);
            }

            // Email_From is the sender by default. A non-empty replyTo below replaces it and also
            // becomes Sender and Reply-To.
            MailMessage mailMessage = new MailMessage(Email_From, emailTo, subject, emailBody);
            try
            {
                bool flag4 = !((replyTo ?? "") == string.Empty);
                if (flag4)
                {
                    MailAddress mailAddress = new MailAddress(replyTo);
                    mailMessage.ReplyToList.Add(mailAddress);
                    mailMessage.Sender = mailAddress;
                    mailMessage.From = mailAddress;
                }

                bool flag5 = isUrgent;
                if (flag5)
                {
                    mailMessage.Priority = MailPriority.High;
                }
                else
                {
                    mailMessage.Priority = MailPriority.Normal;
                }

                mailMessage.IsBodyHtml = isHtml;

                bool flag6 = !string.IsNullOrEmpty(ccTo);
                if (flag6)
                {
                    // The collection takes a list of addresses separated by commas.
                    mailMessage.CC.Add(ccTo.Replace(";", ","));
                }

                // A null or empty name means there is no main attachment. The additional files are
                // added after it, in list order.
                if (!string.IsNullOrEmpty(attachmentFilename))
                {
                    mailMessage.Attachments.Add(new Attachment(attachmentFilename));
                }

                if (additionalFileList != null)
                {
                    foreach (string additionalFilename in additionalFileList)
                    {
                        mailMessage.Attachments.Add(new Attachment(additionalFilename));
                    }
                }

                using SmtpClient smtpClient = new SmtpClient(SMTP_Server_Name, SMTP_Server_Port);
                // Credentials are always sent, built from the stored user id and password, and the
                // process's default credentials are never used.
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = new NetworkCredential(SMTP_UserId, SMTP_Password);
                // TLS is on for every port except 25. For example, port 587 sends with EnableSsl
                // true, while port 25 sends with it false.
                smtpClient.EnableSsl = SMTP_Server_Port != 25;
                smtpClient.Send(mailMessage);
            }
            finally
            {
                // Disposing the message also disposes its attachments, which releases the files
                // opened above even when Send throws.
                if (mailMessage != null)
                {
                    mailMessage.Dispose();
                }
            }
        }
    }
}
