/*
 * Read-only lookup over the "Certifiers" source, keyed by CertifierID. Each accessor takes an ID
 * and gets one column of the matching row through the base ListSource's GetItemPropertyValue.
 */
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// Summary description for Certifiers
    /// </summary>
    public class Certifiers : ListSource
	{
        protected override string MySourceName { get { return "Certifiers"; } }
        protected override string MyKeyColumn { get { return "CertifierID"; } }

        #region // Internal properties //

        #endregion

        #region // Properties //
        /// <summary>
        /// Reads the CertifierName column.
        /// </summary>
        public string Name(string id)
        {
            return GetItemPropertyValue(id, "CertifierName");
        }
        public string InactiveDate(string id)
        {
            return GetItemPropertyValue(id, "InactiveDate");
        }
        public string Comments(string id)
        {
            return GetItemPropertyValue(id, "Comments");
        }
        #endregion
    }
}
