/*
 * An IIdentity whose values are fixed at construction. Besides the standard name, authentication
 * type and authenticated flag, it carries a password and a barcode. UserHelper creates one for
 * each principal it sets, and reads Barcode to decide which value GetUserName returns.
 */
using System.Security.Principal;

namespace Syrenor.Zaldevex.Common.Infrastructure
{
    public class ZaldevexIdentity : IIdentity
    {
        private readonly string username;
        private readonly string authenticationType;
        private readonly bool isAuthenticated;
        private readonly string password;
        private readonly string barcode;

        /// <summary>
        /// Values are stored as given, with no checks, so a null name makes Name return null.
        /// </summary>
        public ZaldevexIdentity(string name, string authenticationType, bool isAuthenticated, string password,string barcode)
        {
            this.username = name;
            this.authenticationType = authenticationType;
            this.isAuthenticated = isAuthenticated;
            this.password = password;
            this.barcode = barcode;
        }

        public string Name
        {
            get
            {
                var result = this.username;
                return result;
            }
        }

        public string AuthenticationType
        {
            get 
            {
                var result = this.authenticationType;
                return result;
            }
        }

        public bool IsAuthenticated
        {
            get
            {
                var result = this.isAuthenticated;
                return result;
            }
        }

        public string Password 
        {
            get
            {
                var result = this.password;
                return result;
            }
        }

        /// <summary>
        /// Empty when the principal came from the CreateCurrentPrincipal overload without a
        /// barcode.
        /// </summary>
        public string Barcode
        {
            get
            {
                var result = this.barcode;
                return result;
            }
        }
    }
}
