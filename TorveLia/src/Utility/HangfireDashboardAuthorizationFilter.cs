/*
 * Grants Hangfire dashboard access only to users whose role lookup in the repository succeeds.
 */
using Hangfire.Dashboard;
using TorveLia.IRWIN.Services;
using Microsoft.Owin;
using System;

namespace TorveLia.Utility
{
    public class HangfireDashboardAuthorizationFilter : IDashboardAuthorizationFilter
    {
        public bool Authorize(DashboardContext context)
        {
            var owinContext = new OwinContext(context.GetOwinEnvironment());
            IRWINRepository IRWINRepository = new IRWINRepository();
            var authorization = IRWINRepository.GetHFDashboardAuthorization(owinContext.Authentication.User.Identity.Name);

            // Access requires the RoleFound column for the OWIN user's name to be non-null and to
            // read "1"; DBNull or any other value denies.
            return authorization["RoleFound"] != DBNull.Value && authorization["RoleFound"].ToString().ToUpper() == "1" ? true : false;
        }
    }
}
