/*
 * Holds one station's name and five address fields, which callers set through write-only
 * properties and which leave the class only as stored-procedure parameters or as values written
 * into a DataRow. The two overrides give the ItemEditor base the source name and the name of the
 * ID parameter. SetUpdateParameters and FillRow read only the private fields, so a field that was
 * never set goes out as null.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TorveLia
{
    /// <summary>
    /// Editor for one row of the Stations source: name and postal address.
    /// </summary>
    public class Station : ItemEditor
    {
        /// <summary>
        /// Each field starts null and changes only through its matching setter below.
        /// </summary>
        private string _StationName;
        private string _AddressLine1;
        private string _AddressLine2;
        private string _City;
        private string _State;
        private string _PostalCode;

        #region Overrides

        protected override string MySourceName
        {
            get { return "Stations"; }
        }

        protected override string MyIDParameter
        {
            get { return "@StationID"; }
        }

        #endregion

        #region Property Members

        /// <summary>
        /// Setter-only, like the five properties below, so a value set here cannot be read back
        /// from outside the class.
        /// </summary>
        public string StationName
        {
            set { _StationName = value; }
        }

        public string AddressLine1
        {
            set { _AddressLine1 = value; }
        }

        public string AddressLine2
        {
            set { _AddressLine2 = value; }
        }

        public string City
        {
            set { _City = value; }
        }

        public string State
        {
            set { _State = value; }
        }

        public string PostalCode
        {
            set { _PostalCode = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the list in a fixed order: the item ID, the six station fields as inputs, then
        /// two outputs.
        /// </summary>
        protected override List<SelraLin.Parameter> SetUpdateParameters()
        {
            List<SelraLin.Parameter> parms = new List<SelraLin.Parameter>();

            // _ItemID is inherited from ItemEditor and is passed as the Int32 station key.
            parms.Add(SetParam("@StationID", DbType.Int32, ParameterDirection.Input, _ItemID));
            parms.Add(SetParam("@StationName", DbType.String, ParameterDirection.Input, _StationName));
            parms.Add(SetParam("@AddressLine1", DbType.String, ParameterDirection.Input, _AddressLine1));
            parms.Add(SetParam("@AddressLine2", DbType.String, ParameterDirection.Input, _AddressLine2));
            parms.Add(SetParam("@City", DbType.String, ParameterDirection.Input, _City));
            parms.Add(SetParam("@State", DbType.String, ParameterDirection.Input, _State));
            parms.Add(SetParam("@PostalCode", DbType.String, ParameterDirection.Input, _PostalCode));
            // Both output parameters start with placeholder values, and the message is the only
            // parameter that is given a size, 100.
            parms.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            parms.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));

            return parms;
        }

        /// <summary>
        /// The ID is not written, so the row's key column stays as the caller left it.
        /// </summary>
        public override void FillRow(DataRow row)
        {
            row["StationName"] = _StationName;
            row["AddressLine1"] = _AddressLine1;
            row["AddressLine2"] = _AddressLine2;
            row["City"] = _City;
            row["State"] = _State;
            row["PostalCode"] = _PostalCode;
        }

        #endregion
    }
}
