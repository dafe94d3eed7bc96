/*
 * Builds request URLs for each IRWIN area from the current environment's base URL and path
 * settings, and splits such URLs back into area number, area name and action. The environment is
 * read once in the constructor, so `BuildUrl` and `GetURLInfo` both work from that single
 * snapshot. `BuildUrl` joins the environment fields with an action suffix from `GetActionPath`,
 * while `GetURLInfo` parses a URL back out and never throws.
 */
using TorveLia.IRWIN.Models;
using System;

namespace TorveLia.IRWIN.Services
{
    public class IrwinUrlBuilder
    {
        /// <summary>
        /// These suffixes go after an area path; `GetActionPath` picks one, and query is the
        /// fallback for any action.
        /// </summary>
        private const string QUERY = "/query";
        private const string ADDFEATURES = "/addFeatures";
        private const string UPDATEFEATURES = "/updateFeatures";
        private const string DELETEFEATURES = "/deleteFeatures";
        private IRWINEnvironmentService environmentService;
        private IRWINEnvironment currentEnvironment;

        public IrwinUrlBuilder(IRWINEnvironmentService environmentService)
        {
            this.environmentService = environmentService;
            // Fetched only here, so a change to the current environment after construction is not
            // seen by this instance.
            this.currentEnvironment = this.environmentService.GetCurrentEnvironment();
        }

        /// <summary>
        /// Takes the Area and Action and builds a url
        /// example /Incidents/query
        /// </summary>
        /// <param name="area"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public string BuildUrl(IRWINArea area, IRWINAction action = IRWINAction.Query)
        {
            string url = "";
            switch (area)
            {
                case IRWINArea.Token:
                    // Token URLs take no action suffix, so the action argument is ignored for this
                    // area.
                    url = this.currentEnvironment.BaseUrl + this.currentEnvironment.TokenPath;
                    break;
                case IRWINArea.Incidents:
                    // Incidents use `IncidentPath`, while person, experience, capability,
                    // capability type and conflict URLs use `ResourcePath`; each joins base, path,
                    // area segment and action suffix.
                    url = $"{currentEnvironment.BaseUrl}{currentEnvironment.IncidentPath}{currentEnvironment.Incident}{GetActionPath(action)}";
                    break;
                case IRWINArea.Persons:
                    url = $"{currentEnvironment.BaseUrl}{currentEnvironment.ResourcePath}{currentEnvironment.Person}{GetActionPath(action)}";
                    break;
                case IRWINArea.Experience:
                    url = $"{currentEnvironment.BaseUrl}{currentEnvironment.ResourcePath}{currentEnvironment.Experience}{GetActionPath(action)}";
                    break;
                case IRWINArea.Capabilities:
                    url = $"{currentEnvironment.BaseUrl}{currentEnvironment.ResourcePath}{currentEnvironment.Capability}{GetActionPath(action)}";
                    break;
                case IRWINArea.CapabilityTypes:
                    url = $"{currentEnvironment.BaseUrl}{currentEnvironment.ResourcePath}{currentEnvironment.CapabilityType}{GetActionPath(action)}";
                    break;
                case IRWINArea.ResourceConflicts:
                    url = $"{currentEnvironment.BaseUrl}{currentEnvironment.ResourcePath}{currentEnvironment.ResourceConflict}{GetActionPath(action)}";
                    break;
                case IRWINArea.Features:
                    // Features gets the resource service root with no area segment or action
                    // suffix.
                    url = currentEnvironment.BaseUrl + currentEnvironment.ResourcePath;
                    break;
                default:
                    // Any area not listed yields just the base URL.
                    url = currentEnvironment.BaseUrl;
                    break;
            }

            return url;
        }

        /// <summary>
        /// Returns the Action Postfix
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        private string GetActionPath(IRWINAction action)
        {
            string path = "";
            switch (action)
            {
                case IRWINAction.Add:
                    path = ADDFEATURES;
                    break;
                case IRWINAction.Update:
                    path = UPDATEFEATURES;
                    break;
                case IRWINAction.Delete:
                    path = DELETEFEATURES;
                    break;
                // Query and any unlisted action share the default branch, so an unknown action
                // builds a query URL.
                case IRWINAction.Query:
                default:
                    path = QUERY;
                    break;
            }

            return path;
        }

        /// <summary>
        /// Takes an IRWIN URL and returns an URLInfo class (see below)
        /// </summary>
        /// <param name="urlstr"></param>
        /// <returns></returns>
        public URLInfo GetURLInfo(string urlstr)
        {
            var info = new URLInfo();
            // `URL` is set before parsing, so it is returned even when every later step fails; a
            // null input gives `AreaNum` 0 and null `AreaName` and `ActionType`.
            info.URL = urlstr;

            try
            {
                if (urlstr != null)
                {
                    // Throws for a relative or malformed string; the outer catch then returns
                    // `info` with only `URL` set.
                    Uri myUri = new Uri(urlstr);
                    string[] parts = myUri.Segments;

                    // Get the AreaNum, AreaName and Query/Action type from the URL
                    // Each Area has Query and Feature Calls
                    try
                    {
                        // The area number is the second-to-last path segment; for a path ending
                        // "/svc/3/query", the segments end in "3/", "query", so trimming gives 3.
                        // With fewer than two segments or a non-numeric segment, the inner catch
                        // leaves `AreaNum` 0 and `AreaName` null.
                        int areaNum = Convert.ToInt32(parts[parts.Length - 2].TrimEnd('/'));
                        info.AreaNum = areaNum;
                        info.AreaName = currentEnvironment.GetAreaName(areaNum, urlstr);
                    }
                    catch
                    {
                        // Intentionally left blank
                    }

                    try
                    {
                        // Uses a case-sensitive replace on the last segment, so "addFeatures"
                        // becomes "add" and "query" stays "query".
                        info.ActionType = parts[parts.Length - 1].Replace("Features", "");     // Query  or  Feature(s)
                    }
                    catch
                    {
                        //intentionally left blank
                    }
                }

            }
            catch
            {
                //intentionally left blank
            }


            return info;
        }

        /// <summary>
        /// Used incase we need to find out what is happening within a URL 
        /// </summary>
        public struct URLInfo
        {
            /// <summary>
            /// Every field falls back to its default when the related parsing step fails.
            /// </summary>
            public string URL;
            public int AreaNum;
            public string AreaName;
            public string ActionType;
        }

    }
}
