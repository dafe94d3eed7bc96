/*
 * Collects the fields of one outcome record through write-only properties and turns them into
 * parameter lists for the "RossOutcomes" source. SetUpdateParameters supplies the base editor's
 * update and adds output parameters for a return value and a message. SaveLastRossMessage instead
 * writes only the latest message for an existing outcome id, through its own PassData call. Fields
 * left unset go in as null, apart from the code described below.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORNEVO;
using SelraLin;

namespace TorveLia
{
    public class RossOutcome : ItemEditor
    {
        protected override string MySourceName { get { return "RossOutcomes"; } }
        protected override string MyIDParameter { get { return "@OutcomeID"; } }

        string _OutcomeCode = null;
        string _OutcomeName = null;
        string _Description = null;
        string _Instructions = null;
        string _RossCode = null;
        string _Message = null;

        public string OutcomeCode
        {
            set
            {
                _OutcomeCode = value;
            }
        }
        public string OutcomeName
        {
            set
            {
                _OutcomeName = value;
            }
        }
        public string Description
        {
            set
            {
                _Description = value;
            }
        }
        public string Instructions
        {
            set
            {
                _Instructions = value;
            }
        }
        public string RossCode
        {
            set
            {
                _RossCode = value;
            }
        }
        public string Message
        {
            set
            {
                _Message = value;
            }
        }

        protected override List<Parameter> SetUpdateParameters() 
        {
            List<Parameter> myParams = new List<Parameter>();

            myParams.Add(SetParam("@OutcomeCode", DbType.String, ParameterDirection.Input, _OutcomeCode));
            myParams.Add(SetParam("@OutcomeName", DbType.String, ParameterDirection.Input, _OutcomeName));
            myParams.Add(SetParam("@Description", DbType.String, ParameterDirection.Input, _Description));
            myParams.Add(SetParam("@Instructions", DbType.String, ParameterDirection.Input, _Instructions));
            // A null code leaves the parameter out altogether instead of sending null, unlike
            // every other field here.
            if (_RossCode != null)
            {
                myParams.Add(SetParam("@RossCode", DbType.String, ParameterDirection.Input, _RossCode));
            }
            myParams.Add(SetParam("@RossMessage", DbType.String, ParameterDirection.Input, _Message));

            // These output slots receive results; the given values only seed them, and 100 is
            // passed as the size of the message output.
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));
            return myParams;
        }
        public void SaveLastRossMessage(string oid)
        {
            List<Parameter> myParams = new List<Parameter>();
            // The id arrives as text but is declared as a 16-bit integer, a narrower type than the
            // 32-bit return value.
            myParams.Add(SetParam("@OutcomeID", DbType.Int16, ParameterDirection.Input, oid));
            myParams.Add(SetParam("@RossMessage", DbType.String, ParameterDirection.Input, _Message));
            myParams.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myParams.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));


            // Only _Message from this object is used, so any other fields set on it are ignored
            // here. The "SAVE" action is sent directly rather than through the editor's update
            // path.
            PassData pd = new PassData();
            pd.UpdateData("SAVE", "RossOutcomes", myParams);
        }

        public override void FillRow(DataRow row)
        {
        }
    }


}
