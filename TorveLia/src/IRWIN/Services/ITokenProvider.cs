/*
 * Contract for getting an IRWIN token or its value, and discarding the current one.
 */
using TorveLia.IRWIN.Models;

namespace TorveLia.IRWIN.Services
{
    public interface ITokenProvider
    {
        IRWINToken GetToken();
        void InvalidateCurrentToken();
        string GetTokenValue();
    }
}
