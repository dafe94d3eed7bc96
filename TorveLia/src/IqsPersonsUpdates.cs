/*
 * Extends the person list with a PendingRossUpdate text column filled from RossRequests, and
 * answers per person whether that text is present. It also sends a person's ROSS flags to the
 * UPDATEPERSON CompleteRossRequest call.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;

namespace TorveLia
{
    /// <summary>
    /// Helpful methods for accessing IqsPerson data source
    /// </summary>
    public class IqsPersonsUpdates : IqsPersons
    {
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();
            AddPendingRossUpdate(dt);
            return dt;
        }

        /// <summary>
        /// For each row with at least one pending request, type "0" gives the preregister message
        /// and type "1" the register message. Any other type leaves the column null, and the type
        /// is fetched up to twice per row.
        /// </summary>
        private void AddPendingRossUpdate(DataTable dt)
        {
            dt.Columns.Add("PendingRossUpdate", typeof(string));
            RossRequests rrs = new RossRequests();        
            for (int i = 0; i < dt.Rows.Count; i++)
            {            
                string id = dt.Rows[i]["PersonID"].ToString();
                if (rrs.PendingUpdatesForPerson(id) > 0)
                {
                    if (rrs.PendingUpdateTypeForPerson(id) == "0")
                    {
                        dt.Rows[i]["PendingRossUpdate"] = "This person has a pending ROSS Preregister update.";
                    }
                    else if (rrs.PendingUpdateTypeForPerson(id) == "1")
                    {
                        dt.Rows[i]["PendingRossUpdate"] = "This person has a pending ROSS Register update.";
                    }
                }
            }
        }

        /// <summary>
        /// True only when the row's PendingRossUpdate text is non-empty, which happens for pending
        /// updates of type "0" or "1".
        /// </summary>
        public bool bPendingRossUpdate(string id)
        {
            if (string.IsNullOrEmpty(GetItemPropertyValue(id, "PendingRossUpdate"))) return false;
            else return true;
        }
        
        // call to update person with flags
        public void UpdateRossPersonFlags(string pid, string bRecord, string bProfile, string bReplace)
        {

            // The three flags are passed as strings typed Boolean. The output parameters @RetValue
            // and @RetMessage (100 characters) are declared but not read after the call.
            List<SelraLin.Parameter> paramIn = new List<SelraLin.Parameter>();
            paramIn.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, pid));
            paramIn.Add(SetParam("@HasRossRecord", DbType.Boolean, ParameterDirection.Input, bRecord));
            paramIn.Add(SetParam("@NeedsRossUpdate", DbType.Boolean, ParameterDirection.Input, bProfile));
            paramIn.Add(SetParam("@ReplaceRossQuals", DbType.Boolean, ParameterDirection.Input, bReplace));
            paramIn.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            paramIn.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            LORNEVO.PassData pDataRead = new LORNEVO.PassData();
            pDataRead.UpdateData("UPDATEPERSON", "CompleteRossRequest", paramIn);

        }


    }
}
