/*
 * Standard-level reference group sorted by Sequence, with a lookup from a CodeValue to its CodeID.
 */
using System;
using System.Data;
using System.Linq;

namespace TorveLia
{
    public class StandardLevels : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "StandardLevel"; }
        }

        override public string PageTitle
        {
            get { return "Standard Levels"; }
        }

        override protected string MySortOrder
        {
            get { return "Sequence"; }
        }

        public string GetIdForLevel(string cod)
        {
            // Single quotes are doubled so the value fits inside the quoted filter literal, so a'b
            // becomes a''b.
            string safeCod = cod == null ? null : cod.Replace("'", "''");
            string strFilter = "CodeValue = '" + safeCod + "'";
            DataRow[] dr = GetDataTable().Select(strFilter);

            // Only one exact match yields an ID, and no match or duplicate matches return "0".
            if (dr.Length == 1)
            {
                return dr[0]["CodeID"].ToString();
            }
            else return "0";
        }
    }
}
