using TorveLia.IRWIN.Models;
using System.Net.Http;

namespace TorveLia.IRWIN.Services
{

    public abstract class TokenProviderBase : ITokenProvider
    {
        /// <summary>
        /// Marking this as abstract means that this class 
        /// cannot be used on its own, it must be inheritted
        /// </summary>
        /// <returns></returns>
        public abstract IRWINToken GetToken();
        /// <summary>
        /// Returns a valid token code value, or null if the token object does not exist.
        /// </summary>
        /// <returns></returns>
        public virtual string GetTokenValue()
        {
            IRWINToken token = this.GetToken();
            // Returns null when the derived GetToken gives no token.
            if (token != null)
            {
                return token.Token;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates a token through the IRWINRestService
        /// </summary>
        /// <returns></returns>
        protected virtual IRWINToken CreateToken()
        {
            // Passes this provider into the REST service; a subclass's CreateToken that calls back
            // into GetToken could loop.
            var irwinRestService = new IRWINRestService(new HttpClient(), 0, this, null, null);
            return irwinRestService.GetAuthorizationToken();
        }

        /// <summary>
        /// Invalidates the current token
        /// Useful if this is provided and the token has been revoked externally
        /// Force the system object to refresh it's own token
        /// </summary>
        public virtual void InvalidateCurrentToken()
        {
            // Intentionally left blank
        }
    }

}
