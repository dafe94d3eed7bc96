/*
 * Shows national news text downloaded from the URL in the NationalNewsUrl app setting, reusing a
 * cached copy for up to two hours before downloading again; any error leaves the news label empty.
 */
#region NameSpaces

using System;
using System.Net;
using System.Web;

#endregion

namespace TorveLia
{
    public partial class NationalNews : System.Web.UI.Page
    {
        #region Properties

        #region StyleSheet

        // This is Done Because To Disable The Property
        public override string StyleSheetTheme
        {
            get
            {
                // Always null, so the page applies no stylesheet theme whatever is assigned.
                return null;
            }
            set
            {
                base.StyleSheetTheme = value;
            }
        }
        #endregion

        #endregion

        #region Events Methods
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.Header.DataBind();
            try
            {
                // Both cache keys are needed; losing either one forces a fresh download.
                if (Cache["NationalNews"] == null || Cache["NationalNewsLoadTime"] == null)
                {
                    LoadNews();
                }
                else if (((DateTime)Cache["NationalNewsLoadTime"]).AddHours(2) < DateTime.Now)
                {
                    // Example: if the news was loaded at 10:00, a request at 12:01 downloads it
                    // again, while one at 11:59 uses the cache.
                    LoadNews();
                }
                else
                {
                    lblNews.Text = Cache["NationalNews"].ToString();
                }
            }
            catch (Exception)
            {
                lblNews.Text =  "";
            }        
        }
        #endregion

        #region Other Methods
        private void LoadNews()
        {
            WebClient wc = new WebClient();
            lblNews.Text = wc.DownloadString(System.Configuration.ConfigurationManager.AppSettings["NationalNewsUrl"]);
            Cache["NationalNews"] = lblNews.Text;
            // The load time is taken after the download finishes, so the two-hour window starts
            // then.
            Cache["NationalNewsLoadTime"] = DateTime.Now;
        }
        #endregion
    }
}
