/*
 * Checks whether a role holds a named permission on a page URL, against a role-page-permission
 * table. The table is fetched on first use and kept in a static field shared by every instance and
 * request. The first CheckPermission overload derives the URL from the request, with special cases
 * for some pages. It then matches either the bare path or the path with its query string. The
 * second overload matches one explicit URL only.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LORNEVO;
using System.Security.Policy;

namespace TorveLia
{
    public class PagePermissions : ListSource
    {
        /// <summary>
        /// The numeric values are not compared; ConvertPermissionEnum maps each member to the
        /// PermissionName text stored in the table.
        /// </summary>
        public enum Permission
        {
            View = 1,
            Edit = 2,
            QualLowerLevel = 3,
            InsertOnly = 4,
            OLAFilter = 5,
            Delete = 6
        }

        protected override string MySourceName { get { return "RolePagePermissions"; } }
        protected override string MyKeyColumn     { get { return "RolePagePermissionID"; } }
        /// <summary>
        /// Once set, FetchPermissions returns it without refetching; assigning null makes the next
        /// check reload it.
        /// </summary>
        public static DataView Permissions;


        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();
            return dt;
        }

        public DataView CreateIndexedTable()
        {
            DataTable dt = FetchDataTable();
            return new DataView(dt, null, "RoleName, PageURL, PermissionName", DataViewRowState.CurrentRows);
        }

        private DataView FetchPermissions(Page page)
        {
            if (Permissions != null)
            {
                return Permissions;
            }
            Permissions = CreateIndexedTable();
            return Permissions;
        }

        /// <summary>
        /// Doubles single quotes for a DataTable.Select string literal, so O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// A value with no case returns null, which concatenates as an empty string in the filter.
        /// </summary>
        private String ConvertPermissionEnum(Permission currentPermission)
        {
            switch (currentPermission)
            {
                case Permission.Edit:
                    return "Edit";

                case Permission.View:
                    return "View";

                case Permission.QualLowerLevel:
                    return "QualLowerLevel";

                case Permission.InsertOnly:
                    return "InsertOnly";

                case Permission.OLAFilter:
                    return "OLAFilter";
                case Permission.Delete:
                    return "Delete";
            }
            return null;
        }    
        /// <summary>
        /// When pathAndQuery is supplied, it is used unchanged as both the path and the
        /// path-with-query.
        /// </summary>
        public Boolean CheckPermission(Page page, string userRoleName, Permission currentPermission, string pathAndQuery = null)
        {
            DataView dv = FetchPermissions(page);

            string pageUrl;
            string pageUrlWithQueryString;
            if (pathAndQuery != null)
            {
                pageUrl = pathAndQuery;
                pageUrlWithQueryString = pathAndQuery;
            }
            else
            {
                pageUrl = page.Request.Url.LocalPath;
                if (page.Request.ApplicationPath != "/")
                {
                    // With application path "/App", a LocalPath of "/App/Forms/x.aspx" becomes
                    // "/Forms/x.aspx".
                    pageUrl = Regex.Replace(pageUrl, page.Request.ApplicationPath, "");
                }
                // With application path "/" this strips the leading slash, so "/x.aspx?a=1"
                // becomes "x.aspx?a=1"; the slash is restored below.
                pageUrlWithQueryString = Regex.Replace(page.Request.Url.PathAndQuery, "^" + page.Request.ApplicationPath, "");
                //certifications workaround
                if ((pageUrl.ToUpper().Contains("WFCERTIFICATIONS")) && (page.Request.QueryString["T"] != null))
                {
                    // Certification pages are compared with only their T parameter kept, dropping
                    // any other query values.
                    pageUrlWithQueryString = pageUrl + "?T=" + page.Request.QueryString["T"].ToString();
                }
                //autocomplete workaround
                if (pageUrl.ToUpper().Contains("/AUTOCOMPLETE"))
                {
                    // Drops the last path segment, so "/Forms/wfPage.aspx/AutoComplete" is checked
                    // as "/Forms/wfPage.aspx"; pageUrl itself keeps the segment.
                    pageUrlWithQueryString = pageUrl.Substring(0, pageUrl.LastIndexOf("/"));
                }
                //make sure starting slash exists
                if (pageUrlWithQueryString.IndexOf("/", 0, 1) != 0)
                {
                    pageUrlWithQueryString = "/" + pageUrlWithQueryString;
                }
                // wfCodeReference workaround
                if ((pageUrlWithQueryString.ToUpper().Contains("WFCODEREFERENCE")) && (page.Request.QueryString["R"] != null))
                {
                    // Keeps the query string only up to "&R"; when R is the first parameter, R alone
                    // is taken out, so "?R=1&CG=X" is checked as "?CG=X".
                    int iReturn = pageUrlWithQueryString.IndexOf("&R");
                    pageUrlWithQueryString = (iReturn >= 0) ? pageUrlWithQueryString.Substring(0, iReturn)
                        : Regex.Replace(pageUrlWithQueryString, @"\?R=[^&]*&?", "?");
                }
            }
            
            // Role and permission must match exactly, and PageURL may equal either the bare path
            // or the path-with-query form.
            DataRow[] dr = dv.Table.Select("RoleName = '" + EscapeFilterValue(userRoleName)
                + "' AND PermissionName = '" + ConvertPermissionEnum(currentPermission)
                + "' AND (PageURL = '" + EscapeFilterValue(pageUrl)
                + "' OR PageURL = '" + EscapeFilterValue(pageUrlWithQueryString) + "')");
            if (dr.Length > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Matches only the given URL after adding a leading slash; no application path or query
        /// string handling is applied.
        /// </summary>
        public Boolean CheckPermission(Page currentPage, string pageUrl, string userRoleName, Permission currentPermission)
        {
            DataView dv = FetchPermissions(currentPage);
            //make sure starting slash exists
            if (pageUrl.IndexOf("/", 0, 1) != 0)
            {
                pageUrl = "/" + pageUrl;
            }
            DataRow[] dr = dv.Table.Select("RoleName = '" + EscapeFilterValue(userRoleName)
                                            + "' AND PermissionName = '"
                                            + ConvertPermissionEnum(currentPermission)
                                            + "' AND (PageURL = '" + EscapeFilterValue(pageUrl)
                                            + "')");
            if (dr.Length > 0)
            {
                return true;
            }
            return false;
        }
    }
}
