/*
 * Tests for the common helpers. The e-mail tests send to a local maildev SMTP server and read each
 * message back through its HTTP API. The rest cover XML encoding, report criteria, image resizing
 * and conversion, address joining, text readers, file permissions and a WCF service proxy. Each
 * e-mail subject carries a new GUID, so ReadFromMailDev finds only the message from that test run.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.ServiceModel;
using System.Text.Json;
using Syrenor.Lib.Common;
using Syrenor.Lib.Common.Helpers;
using Syrenor.Lib.Common.Infrastructure;
using Syrenor.Lib.Common.ReportUtils;
using Xunit;
using ZaldevexBackup.ZaldevexOnlineService;

namespace Zaldevex.Tests
{
    /// <summary>
    /// 007's e-mail helpers through maildev (started by `bash run.sh test`), read back from its web
    /// API, its service proxy against the online-service stand-in, and 007's other helpers.
    /// </summary>
    public class LibCommonTests
    {
        [Fact]
        public void EmailHelperSendsThroughTheConfiguredServerCopyingTheAddressesAfterTheFirst()
        {
            string subject = "Overdue " + Guid.NewGuid();

            // The sender address comes from configuration, not from the arguments. The first
            // recipient in the semicolon list becomes To, and the rest are copied after the ccTo
            // address. urgent sets the priority header to high.
            EmailHelper.SendEmail("pupil@example.org;parent@example.org", subject, "<b>Due today</b>", true, urgent: true, ccTo: "teacher@example.org");

            var mail = ReadFromMailDev(subject);
            Assert.Equal(new[] { "library@example.org" }, Addresses(mail, "from"));
            Assert.Equal(new[] { "pupil@example.org" }, Addresses(mail, "to"));
            Assert.Equal(new[] { "teacher@example.org", "parent@example.org" }, Addresses(mail, "cc"));
            Assert.Equal("high", mail.GetProperty("headers").GetProperty("priority").GetString());
            Assert.Equal("<b>Due today</b>", mail.GetProperty("html").GetString().Trim());
        }

        [Fact]
        public void EmailHelperMsSendsOverTlsOffPort25FromTheReplyToWithTheAttachment()
        {
            string subject = "Stock report " + Guid.NewGuid();
            string file = Path.Combine(TestFiles.Folder, "stock.txt");
            File.WriteAllText(file, "12 copies");
            bool tls = false;
            // ServicePointManager is process-wide, so the previous callback is saved here and
            // restored in finally.
            var previous = ServicePointManager.ServerCertificateValidationCallback;
            // maildev's certificate is its SMTP library's own, made for localhost and signed by itself.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => tls = certificate.Subject == "CN=localhost";
            try
            {
                // A default SmtpClient reads the host and port from the application's mail
                // settings.
                using (var configured = new SmtpClient())
                {
                    new EmailHelperMs("library@example.org", "librarian", "secret", configured.Host, configured.Port)
                        .SendEmail("head@example.org", subject, "Attached", file, replyTo: "librarian@example.org");
                }
            }
            finally
            {
                ServicePointManager.ServerCertificateValidationCallback = previous;
            }

            var mail = ReadFromMailDev(subject);
            Assert.True(tls);
            // The message is sent from the reply-to address, not from the first constructor
            // argument. The attachment keeps the file's name.
            Assert.Equal(new[] { "librarian@example.org" }, Addresses(mail, "from"));
            Assert.Equal(new[] { "head@example.org" }, Addresses(mail, "to"));
            Assert.Equal(new[] { "stock.txt" }, mail.GetProperty("attachments").EnumerateArray().Select(a => a.GetProperty("filename").GetString()));
        }

        private static JsonElement ReadFromMailDev(string subject)
        {
            using (var web = new WebClient())
            {
                string json = web.DownloadString("http://127.0.0.1:1080/api/email?subject=" + Uri.EscapeDataString(subject));
                // Single requires exactly one message with this subject, which the GUID in the
                // subject ensures.
                return JsonDocument.Parse(json).RootElement.EnumerateArray().Single();
            }
        }

        private static string[] Addresses(JsonElement mail, string field)
        {
            // Each entry in the field is an object; only its address value is kept.
            return mail.GetProperty(field).EnumerateArray().Select(address => address.GetProperty("address").GetString()).ToArray();
        }

        [Fact]
        public void EncodeXmlEscapesItsFiveCharactersAndMarksLineBreaks()
        {
            // Apostrophe, comma, space, @ and & become numeric references. Angle brackets in the
            // input are left as they are, and a CRLF is replaced with the escaped text <cr><lf>.
            Assert.Equal("O&#39;Brien&#44;&#32;a&#64;b&#32;&#38;&#32;<c>&lt;cr&gt;&lt;lf&gt;", XmlHelper.EncodeXml("O'Brien, a@b & <c>\r\n"));
            // With the second argument true, line breaks are kept as they are.
            Assert.Equal("a\r\nb", XmlHelper.EncodeXml("a\r\nb", true));
        }

        [Fact]
        public void ReportCriteriaJoinLabelledEntriesAndShowNullText()
        {
            var builder = new ReportCriteriaBuilder();
            // With no entries, the builder shows "[not selected]".
            Assert.Equal("Search Criteria: [not selected]", builder.ToString());

            builder.AddString("Name", "Bob");
            builder.AddDate("From:", DateTime.MinValue, "any");
            builder.AddInt32("Qty", 5);

            // A label already ending in a colon gets no second one. DateTime.MinValue shows the
            // null text, and entries are separated by semicolons.
            Assert.Equal("Search Criteria:  Name: Bob;   From: any;   Qty: 5 ", builder.ToString());
        }

        [Fact]
        public void ResizeImageFitsTheLimitsKeepingTheRatioAndNeverEnlarges()
        {
            // Case 1: a height limit of 0 applies no height limit, so 1600×1200 scales to width
            // 400 → 400×300. Case 2: height binds, 300/2000 = 0.15 → 150×300. Case 3: already
            // smaller, so it is left as is.
            foreach (var (width, height, maxWidth, maxHeight, expected) in new[]
            {
                (1600, 1200, (short)400, (short)0, new Size(400, 300)),
                (1000, 2000, (short)400, (short)300, new Size(150, 300)),
                (100, 50, (short)400, (short)300, new Size(100, 50)),
            })
            {
                Image image = new Bitmap(width, height);
                Assert.Equal(expected, ImageHelper.ResizeImage(ref image, maxWidth, maxHeight).Size);
            }
        }

        [Fact]
        public void ImagesGoToBytesAndBackInTheFormatNamed()
        {
            var format = ImageHelper.GetImageFormat(" PNG ");
            byte[] bytes = ImageHelper.ConvertImageToByteArray(new Bitmap(30, 20), format);

            Assert.Equal(ImageFormat.Png, format);
            // The name is trimmed and matched without regard to case; "bmp" maps to JPEG, not BMP.
            Assert.Equal(ImageFormat.Jpeg, ImageHelper.GetImageFormat("bmp"));
            Assert.Equal(new Size(30, 20), ImageHelper.ConvertByteArrayToImage(bytes).Size);
        }

        [Fact]
        public void AddressesTextAndFilePermissions()
        {
            string file = Path.Combine(TestFiles.Folder, "permission.txt");
            File.WriteAllText(file, "");

            // Null and empty parts are skipped, and each kept part ends with CRLF.
            Assert.Equal("Narnia School\r\nHigh Street\r\nLondon\r\n", CustAddress.ConcatAddress("Narnia School", "High Street", null, "", "London", null, "", null));
            // The lines are joined with Environment.NewLine, which is normalised here so the check
            // works on any platform.
            Assert.Equal("one\ntwo", TextReaderUtils.GetTextReader(new[] { "one", "two" }).ReadToEnd().Replace(Environment.NewLine, "\n"));
            Assert.True(FilePermissionHelper.IsWriteable(file));
            Assert.False(FilePermissionHelper.IsWriteable(file + ".missing"));
            Assert.False(FilePermissionHelper.IsReadable(file + ".missing"));
        }

        [Fact]
        public void ServiceProxyPassesTheServiceFaultOnToTheCaller()
        {
            // The proxy is built from a named endpoint configuration and a pair of credentials.
            using (var proxy = new ServiceProxy<IZaldevexOnlineService>("BasicHttpBinding_IZaldevexOnlineService", "sample", "0000-0000"))
            {
                // The fault raised by the service reaches the caller as a FaultException, keeping
                // the service's message.
                var fault = Assert.ThrowsAny<FaultException>(() => proxy.CallService(online => online.HasAutomatedBackup()));
                Assert.Equal("Authentication Error", fault.Message);
            }
        }
    }
}
