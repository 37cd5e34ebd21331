// A stand-in for the vendor's online service: hosts OnlineService with BasicHttpBinding at the
// address its settings name, until the process is ended.
using System;
using System.Configuration;
using System.IdentityModel.Selectors;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Text;
using System.Threading;
using ZaldevexBackup.ZaldevexOnlineService;

namespace ZaldevexOnlineService
{
    public static class Program
    {
        public static void Main()
        {
            var address = new Uri(ConfigurationManager.AppSettings["Address"]);
            // The client sends its user name and serial number as HTTP basic credentials.
            var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportCredentialOnly);
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
            // Listens on the address's own host only, not on every interface.
            binding.HostNameComparisonMode = HostNameComparisonMode.Exact;

            var host = new ServiceHost(typeof(OnlineService), address);
            host.AddServiceEndpoint(typeof(IZaldevexOnlineService), binding, "");
            // Mono reads the credentials from the service behaviours, where host.Credentials is not.
            var credentials = new ServiceCredentials();
            credentials.UserNameAuthentication.UserNamePasswordValidationMode = UserNamePasswordValidationMode.Custom;
            credentials.UserNameAuthentication.CustomUserNamePasswordValidator = new TransportValidator();
            host.Description.Behaviors.Add(credentials);
            // Mono sends a fault's own message only with the exception detail, so "Authentication
            // Error" reaches the client.
            var debug = host.Description.Behaviors.Find<ServiceDebugBehavior>();
            if (debug == null)
            {
                debug = new ServiceDebugBehavior();
                host.Description.Behaviors.Add(debug);
            }
            debug.IncludeExceptionDetailInFaults = true;
            OnlineService.IssueSasData();
            host.Open();
            WarmUp(address);
            Console.WriteLine("ZaldevexOnlineService stand-in listening on " + address);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Under Mono a fresh listener at times drops the connection on which a client sends its
        /// credentials after the first 401, so the program makes two such calls of its own before
        /// it says it listens.
        /// </summary>
        private static void WarmUp(Uri address)
        {
            for (var i = 0; i < 2; i++)
            {
                var request = (HttpWebRequest)WebRequest.Create(address);
                request.Method = "POST";
                request.ContentType = "text/xml; charset=utf-8";
                request.Headers["SOAPAction"] = "\"http://tempuri.org/IZaldevexOnlineService/GetCustomer\"";
                request.Credentials = new NetworkCredential(ConfigurationManager.AppSettings["UserName"], ConfigurationManager.AppSettings["SerialNumber"]);
                var body = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><GetCustomer xmlns=\"http://tempuri.org/\" /></s:Body></s:Envelope>");
                try
                {
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                    request.GetResponse().Close();
                }
                catch (WebException)
                {
                }
            }
        }

        /// <summary>
        /// The transport takes basic credentials only through a validator. It lets every pair
        /// through: the operations check them, so that a mismatch reaches the client as a fault.
        /// </summary>
        private sealed class TransportValidator : UserNamePasswordValidator
        {
            public override void Validate(string userName, string password)
            {
            }
        }
    }
}
