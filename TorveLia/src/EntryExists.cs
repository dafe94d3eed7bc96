/*
 * Asks the database, through PassData stored-procedure calls, whether a table holds a row whose
 * given field has a given value, and optionally what that row's primary key is. Both methods are
 * static and keep no state: each builds a list of string parameters naming table, field and value,
 * runs one FETCH call, and reads only the first row of the first returned table. Both treat a
 * result with no tables, or an empty first table, as not found.
 */
using System;
using System.Collections.Generic;
using LORNEVO;
using SelraLin;
using System.Data;

namespace TorveLia
{
    public class EntryExists
    {

        #region Constructor
        public EntryExists()
        {
        }
        #endregion

        #region CHECK IF IN SOURCE TABLE
        /// <summary>
        /// Returns true only when the first row's RecordExists column converts to a number above
        /// zero; for example RecordExists = 2 gives true and 0 gives false. The value goes through
        /// ToString and then Convert.ToInt32, so it must be an integer in text form.
        /// </summary>
        public static bool doesEntryExist(string tableName, string fieldName, string fieldValue, string tableCodeField, string codeAbbrev)
        {
            PassData pass = new PassData();

            List<SelraLin.Parameter> Parameters = new List<SelraLin.Parameter>();

            Parameter param = new Parameter();
            param.ParameterName = "@tableName";
            param.ParameterType = System.Data.DbType.String;
            param.ParameterValue = tableName;
            Parameters.Add(param);

            param = new Parameter();
            param.ParameterName = "@field";
            param.ParameterType = System.Data.DbType.String;
            param.ParameterValue = fieldName;
            Parameters.Add(param);

            param = new Parameter();
            param.ParameterName = "@value";
            param.ParameterType = System.Data.DbType.String;
            param.ParameterValue = fieldValue;
            Parameters.Add(param);

            DataSet dataSet = null;
            // The code-lookup procedure runs only when both tableCodeField and codeAbbrev are
            // non-null; if just one of them is given, both are ignored and the plain EntryExists
            // procedure runs with three parameters.
            if (tableCodeField != null && codeAbbrev != null)
            {
                param = new Parameter {
                    ParameterName = "@tableCodeField",
                    ParameterType = System.Data.DbType.String,
                    ParameterValue = tableCodeField
                };
                Parameters.Add(param);

                param = new Parameter {
                    ParameterName = "@codeAbbr",
                    ParameterType = System.Data.DbType.String,
                    ParameterValue = codeAbbrev
                };
                Parameters.Add(param);

                dataSet = pass.GetData("FETCH", "EntryExistsWithCodeLookup", Parameters);
            } else {
                dataSet = pass.GetData("FETCH", "EntryExists", Parameters);
            }

            if (dataSet.Tables.Count > 0)
            {
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    int itemCount = Convert.ToInt32(dataSet.Tables[0].Rows[0]["RecordExists"].ToString());
                    if (itemCount > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first column of the first row as an int, or null when the call returns no
        /// table or an empty one. primaryKey is sent as a fourth string parameter to
        /// EntryExistsGetPrimaryKey; which column comes back first is decided by that procedure.
        /// </summary>
        public static int? ifEntryExistGetId(string tableName, string fieldName, string fieldValue, string primaryKey)
        {

            PassData pass = new PassData();

            List<SelraLin.Parameter> Parameters = new List<SelraLin.Parameter>();

            Parameter param = new Parameter();
            param.ParameterName = "@tableName";
            param.ParameterType = System.Data.DbType.String;
            param.ParameterValue = tableName;
            Parameters.Add(param);

            param = new Parameter();
            param.ParameterName = "@field";
            param.ParameterType = System.Data.DbType.String;
            param.ParameterValue = fieldName;
            Parameters.Add(param);

            param = new Parameter();
            param.ParameterName = "@value";
            param.ParameterType = System.Data.DbType.String;
            param.ParameterValue = fieldValue;
            Parameters.Add(param);

            param = new Parameter();
            param.ParameterName = "@primaryKey";
            param.ParameterType = System.Data.DbType.String;
            param.ParameterValue = primaryKey;
            Parameters.Add(param);

            DataSet dataSet = pass.GetData("FETCH", "EntryExistsGetPrimaryKey", Parameters);

            if (dataSet.Tables.Count > 0)
            {
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    int itemId = Convert.ToInt32(dataSet.Tables[0].Rows[0][0].ToString());
                    return itemId;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
