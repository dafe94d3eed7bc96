/*
 * Base for editors that save or delete a single item through the stored procedure named by
 * MySourceName. Update and Delete build parameter lists, pass them to PassData.UpdateData with the
 * action "UPDATE" or "DELETE", then copy its ErrorCode and ErrorMessage into ReturnCode and
 * ErrorMessage. Subclasses extend SetUpdateParameters with their own fields and implement FillRow,
 * which ListSource uses to mirror a saved item into its cached table.
 */
using System;
using System.Collections.Generic;
using System.Data;

using SelraLin;

namespace TorveLia
{
    public abstract class ItemEditor : BaseObject
    {
        #region properties
        protected abstract string MySourceName { get; } //stored proc name
        protected abstract string MyIDParameter  { get; } //Name of the @XID paramter

        //Common properties
        protected string _ItemID = "0";
        /// <summary>
        /// Defaults to "0" until a caller assigns an id. ListSource uses it as the key when it
        /// replaces a cached row.
        /// </summary>
        public string ItemID
        {
            get { return _ItemID; }
            set { _ItemID = value; }
        }
        protected string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        protected int _ReturnCode;
        /// <summary>
        /// Read-only. Set only by Update or Delete, so it keeps the previous result (or 0) until
        /// one of them runs.
        /// </summary>
        public int ReturnCode
        {
            get { return _ReturnCode; }
        }
        protected string _ReturnMessage;
        public string ErrorMessage
        {
            get { return _ReturnMessage; }
        }

        #endregion properties

        #region functions
        /// <summary>
        /// Must copy this editor's values into the given row. The key column has already been set
        /// by the caller.
        /// </summary>
        public abstract void FillRow(DataRow row);

        #region Save functions
        /// <summary>
        /// The result is not thrown. Callers must check ReturnCode and ErrorMessage after the call.
        /// </summary>
        public virtual void Update()
        {
            List<Parameter> paramList = SetUpdateParameters();

            LORNEVO.PassData pass = new LORNEVO.PassData();
            pass.UpdateData("UPDATE", MySourceName, paramList);
            _ReturnCode = pass.ErrorCode;
            _ReturnMessage = pass.ErrorMessage;
        }
        public virtual void Insert()
        {
            // Inserts go through the same virtual Update path, so an override of Update also
            // changes insert behaviour.
            Update();
        }
        protected virtual List<Parameter> SetUpdateParameters()
        {
            List<Parameter> paramList = new List<Parameter>();

            // The base list holds only the two output parameters. Overrides should call base and
            // add their inputs to this list so the return values are still declared.
            paramList.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            paramList.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));
            return paramList;
        }
        #endregion save functions

        #region Delete
        public virtual void Delete(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                List<Parameter> paramList = SetDeleteParameters(id);

                LORNEVO.PassData pass = new LORNEVO.PassData();
                pass.UpdateData("DELETE", MySourceName, paramList);
                _ReturnCode = pass.ErrorCode;
                _ReturnMessage = pass.ErrorMessage;
            }
            else
            {
                // A null or empty id never reaches the database. It sets code 99 with a fixed
                // message instead.
                _ReturnCode = 99;
                _ReturnMessage = "Nothing to Delete.";
            }
        }
        protected virtual List<Parameter> SetDeleteParameters(string id)
        {
            List<Parameter> paramList = new List<Parameter>();
            // The id is passed as a string under the subclass's parameter name, ahead of the same
            // two output parameters that Update uses.
            paramList.Add(SetParam(this.MyIDParameter, DbType.String, ParameterDirection.Input, id));
            paramList.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            paramList.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));
            return paramList;

        }
        #endregion Delete
        #endregion functions

    }
}
