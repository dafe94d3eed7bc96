/*
 * Prepares the update of a person's home dispatch and provider unit, plus a flag saying whether
 * the change must still be sent on to Ross. PersonsObj must be set before the update runs, since
 * both the flag decision and the dispatch override read the person's stored Ross data through it.
 * FromRoss tells the editor that the change itself came from Ross.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace TorveLia
{
    public class PersonRossOrgs : TorveLia.ItemEditor
    {
        protected PersonsRossData _PersonsObj = null;
        protected bool _FromRoss = false;
        protected string _HomeDispatchID = null;
        protected string _ProviderID = null;
        protected string _NeedsRossUpdate = null;



        protected override string MySourceName
        {
            get { return "RossOrgs"; }
        }



        protected override string MyIDParameter
        {
            get { return "@PersonID"; }
        }



        public bool FromRoss
        { set { _FromRoss = value; } }



        public PersonsRossData PersonsObj
        { set { _PersonsObj = value; } }



        /// <summary>
        /// Empty strings are ignored here and in ProviderID, so a blank form value cannot clear an
        /// ID that was already set.
        /// </summary>
        public string HomeDispatchID
        {
            set
            { if (value != "") _HomeDispatchID = value; }
        }



        public string ProviderID
        {
            set
            { if (value != "") _ProviderID = value; }
        }



        protected override List<SelraLin.Parameter> SetUpdateParameters()
        {
            // Runs first so that _NeedsRossUpdate is filled in before it is added as a parameter.
            CheckNeedForRossUpdate();

            List<SelraLin.Parameter> pList = new List<SelraLin.Parameter>();
            pList.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _ItemID));

            // If qualified (RC code exists), prevent auto update of dispatch.
            if (!String.IsNullOrEmpty(_PersonsObj.RCID(_ItemID)) && !_FromRoss)
                _HomeDispatchID = _PersonsObj.HomeDispatchID(_ItemID);

            pList.Add(SetParam("@HomeDispatchID", DbType.Int32, ParameterDirection.Input, _HomeDispatchID));
            pList.Add(SetParam("@ProviderUnitID", DbType.Int32, ParameterDirection.Input, _ProviderID));
            pList.Add(SetParam("@NeedsRossUpdate", DbType.Boolean, ParameterDirection.Input, _NeedsRossUpdate));
            pList.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            pList.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return pList;
        }


        /// <summary>
        /// Checks run in order: a person who is not a Ross person, or who has no Ross record, gives
        /// False; an update already pending stays True; otherwise a change from Ross gives False
        /// and a local change gives True. Example: a Ross person with a record, no pending update
        /// and FromRoss false ends as True.
        /// </summary>
        private void CheckNeedForRossUpdate()
        {
            if (_PersonsObj.IsRossPerson(_ItemID) == "False")
                _NeedsRossUpdate = "False";
            else if (_PersonsObj.HasRossRecord(_ItemID) == "False")
                _NeedsRossUpdate = "False";
            else if (_PersonsObj.NeedsRossUpdate(_ItemID) == "True")
                _NeedsRossUpdate = "True";
            else if (_FromRoss)
                _NeedsRossUpdate = "False";
            else
                _NeedsRossUpdate = "True";
        }


        public override void FillRow(DataRow row)
        {
            //no custom fields
        }
    }
}
