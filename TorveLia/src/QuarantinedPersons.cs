/*
 * Loads the QuarantinedPersons source keyed by PersonID and returns the base table unchanged.
 * SetParameters adds the session's user id as @UserID when the code runs inside a web request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using SelraLin;
using LORNEVO;

namespace TorveLia
{
    public class QuarantinedPersons : ListSource
    {
        #region variables
        private int _PersonId = 0;
        #endregion

        protected override string MySourceName
        {
            get { return "QuarantinedPersons"; }
        }

        protected override string MyKeyColumn
        {
            get { return "PersonID"; }
        }

        #region setters
        public int PersonId
        {
            set { _PersonId = value; }
        }
        #endregion

        protected override DataTable FetchDataTable()
        {
            DataTable dtMain = base.FetchDataTable();
            return dtMain;
        }

        protected override List<Parameter> SetParameters()
        {
            // The user id is the only parameter this class adds to the base list.
            List<Parameter> l = base.SetParameters();
            // Outside a web request, no user parameter is sent.
            if (HttpContext.Current != null)
            {
                // Requires Session["UserID"] to be set during a request. A missing value throws
                // here.
                l.Add(SetParam("@UserID", DbType.Int32, ParameterDirection.Input, HttpContext.Current.Session["UserID"].ToString()));
            }
            return l;
        }
    }
}
