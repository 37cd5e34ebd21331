// A stand-in for the vendor's online service: hosts OnlineService with BasicHttpBinding at the
// address its settings name, until the process is ended.
using System;
using System.Configuration;
using System.IdentityModel.Selectors;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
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
            // Mono's listener answers a call without credentials with 401 itself, then waits up to
            // a second on a pool thread for the call's body, which another pool thread reads, and
            // else closes the connection on which the client sends the call again with them. A
            // fresh pool has a thread per core: too few for a few sign-ins at once.
            ThreadPool.SetMinThreads(64, 64);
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
            host.Open();
            Console.WriteLine("ZaldevexOnlineService stand-in listening on " + address);
            Thread.Sleep(Timeout.Infinite);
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
