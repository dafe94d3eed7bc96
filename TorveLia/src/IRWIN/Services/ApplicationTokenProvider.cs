using TorveLia.IRWIN.Models;
using System;
using System.Runtime.Caching;

namespace TorveLia.IRWIN.Services
{
    public class ApplicationTokenProvider : TokenProviderBase
    {
        /// <summary>
        /// The default MemoryCache is shared across the process, so every instance of this provider
        /// sees the same token.
        /// </summary>
        private MemoryCache cache = MemoryCache.Default;
        const string TOKENSESSION = "IRWINToken";

        /// <summary>
        /// The memory cache can go away every time the threadpool resets, 
        /// but if it does that will force a reauthentication in these circum stances.
        /// </summary>
        /// <returns></returns>
        public override IRWINToken GetToken()
        {
            // The item is read twice; it can expire between the two reads, so the cast below may
            // receive null.
            if (cache.Get(TOKENSESSION) != null)
            {
                IRWINToken irwintoken = (IRWINToken)cache.Get(TOKENSESSION);
                // handles expired tokens 
                if (IRWINToken.IsValid(irwintoken))
                {
                    return irwintoken;
                }
                else
                {
                    return CreateToken();
                }
            }
            else
            {
                return CreateToken();
            }
        }

        /// <summary>
        /// Sets the cache and creates a token
        /// </summary>
        /// <returns></returns>
        protected override IRWINToken CreateToken()
        {
            IRWINToken token = base.CreateToken();

            // sets the cache token session out for the length of the tokens expiration time
            cache.Set(TOKENSESSION, token, new DateTimeOffset(token.ExpirationDateUTC));

            return token;
        }

        /// <summary>
        /// Sets the expiration of the token to zero
        /// </summary>
        public override void InvalidateCurrentToken()
        {
            if (cache.Get(TOKENSESSION) != null)
            {
                IRWINToken irwintoken = (IRWINToken)cache.Get(TOKENSESSION);
                // Changes the cached object in place, without re-adding it, so the next GetToken
                // sees it as invalid through IsValid and makes a new one.
                irwintoken.Expires = 0; // will create a new token next time it is requested
            }
        }
    }
}
