/*
 * Supplies the base editor with the parameters for setting one of a person's four organisation
 * columns to a new ID: Column picks the column by name and NewID gives the value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace TorveLia
{
    public class PersonItem : TorveLia.ItemEditor
    {

        private string _ColumnID;
        private string _NewID;



        protected override string MySourceName
        {
            get { return "PersonItem"; }
        }



        protected override string MyIDParameter
        {
            get { return "@PersonID"; }
        }


        /// <summary>
        /// Only the four listed names map to IDs 1 to 4; any other name leaves the previous column
        /// ID in place, which is null if Column was never set.
        /// </summary>
        public string Column
        {
            set 
            {
                switch (value)
                {
                    case "Dispatch":
                        _ColumnID = "1";
                        break;
                    case "Provider":
                        _ColumnID = "2";
                        break;
                    case "Employment":
                        _ColumnID = "3";
                        break;
                    case "JetPort":
                        _ColumnID = "4";
                        break;
                }
            }
        }



        public string NewID
        { set { _NewID = value; } }



        /// <summary>
        /// The person, column and new ID go in as inputs, followed by a return code output seeded
        /// with 0 and a message output sized to 100 characters.
        /// </summary>
        protected override List<SelraLin.Parameter> SetUpdateParameters()
        {
            List<SelraLin.Parameter> pList = new List<SelraLin.Parameter>();
            pList.Add(SetParam("@PersonID", DbType.Int32, ParameterDirection.Input, _ItemID));
            pList.Add(SetParam("@ColumnID", DbType.Int32, ParameterDirection.Input, _ColumnID));
            pList.Add(SetParam("@NewID", DbType.Int32, ParameterDirection.Input, _NewID));
            pList.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            pList.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return pList;
        }


        public override void FillRow(DataRow row)
        {
            //no custom fields
        }
    }
}
