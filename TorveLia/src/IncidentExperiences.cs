/*
 * Supplies the experience rows for one incident as a detail list. The master key is sent as
 * @IncidentID together with the user ID, and each fetched table goes through AddFullNameTag before
 * it is returned.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Collections.Generic;
using SelraLin;
using Parameter = SelraLin.Parameter;

namespace TorveLia
{
    /// <summary>
    /// Summary description for IncidentExperiences
    /// </summary>
    public class IncidentExperiences : DetailListSource
    {
        protected override string MySourceName { get { return "IncidentExperience"; } }
        protected override string MyKeyColumn { get { return "ExperienceID"; } }
        protected override string MyMasterKeyParameter { get { return "@IncidentID"; } }

        private string _UserID;

        #region // Properties //
        public string UserID { get { return _UserID; } set { _UserID = value; } }
        #endregion

        protected override DataTable FetchDataTable()
        {
            // The base fetch runs first, so AddFullNameTag gets the table that the stored
            // procedure returned.
            DataTable result = base.FetchDataTable();
            AddFullNameTag(result);
            return result;
        }

        /// <summary>
        /// Replaces the default parameters so the user ID is always sent along with the incident
        /// ID.
        /// </summary>
        protected override List<Parameter> SetParameters()
        {
            var parms = new List<Parameter>();
            parms.Add(SetParam("@IncidentID", DbType.Int32, ParameterDirection.Input, MasterKey));
            parms.Add(SetParam("@UserID", DbType.Int32, ParameterDirection.Input, _UserID));

            return parms;
        }
    }
}
