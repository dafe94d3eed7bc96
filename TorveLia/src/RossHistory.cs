/*
 * Fetches a history list from the "RossTracker" source, filtered by a date range and a success
 * flag, and then adds derived columns to the returned table. The filters are held as strings and
 * set through write-only properties, which fall back to defaults on input that cannot be parsed.
 * The filters take effect only when SetParameters runs, so they must be set before that call.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SelraLin;

namespace TorveLia
{
    public class RossHistory : RossList
    {
        /// <summary>
        /// The defaults cover everything from a fixed early date through today, with successful
        /// entries included.
        /// </summary>
        string _StartDate = "1/1/2000";
        string _EndDate = DateTime.Now.ToShortDateString();
        string _ExcludeSuccess = "False";

        protected override string MySourceName { get { return "RossTracker"; } }
        protected override string MyKeyColumn { get { return "PersonID"; } }
        public string StartDate
        {
            set
            {
                DateTime dt;
                if (DateTime.TryParse(value, out dt))
                {
                    // A parseable start is stored as the caller's original text, whereas the end
                    // below is reformatted.
                    _StartDate = value;
                }
                else
                {
                    _StartDate = "1/1/2000";
                }
            }
        }
        public string EndDate
        {
            set
            {
                DateTime dt;
                if (DateTime.TryParse(value, out dt))
                {
                    // A parsed end is moved forward one day before it is stored. The initial field
                    // value holds today rather than tomorrow until this setter runs, while the
                    // fallback for bad input is tomorrow.
                    _EndDate = dt.AddDays(1).ToShortDateString();
                }
                else
                {
                    _EndDate = DateTime.Now.AddDays(1).ToShortDateString();
                }
            }
        }
        public bool ExcludeSuccess
        {
            set
            {
                if (value)
                    _ExcludeSuccess = "True";
                else
                    _ExcludeSuccess = "False";
            }
        }

     
        /// <summary>
        /// The derived columns are appended to the table the base fetch returns, and only then is
        /// the table handed back.
        /// </summary>
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            AddFullNameTag(dt);
            AddShortOrgPath(dt);
            AddUpdateType(dt);
            AddErrorMessage(dt);

            return dt;
        }

        /// <summary>
        /// Extends the base parameter list rather than replacing it. The dates go as strings into
        /// DateTime-typed parameters, and the flag goes as "True"/"False" text into a Boolean
        /// parameter.
        /// </summary>
        protected override List<Parameter> SetParameters()
        {
            List<Parameter> myParams = base.SetParameters();

            myParams.Add(SetParam("@StartDate", DbType.DateTime, ParameterDirection.Input, _StartDate));
            myParams.Add(SetParam("@EndDate", DbType.DateTime, ParameterDirection.Input, _EndDate));
            myParams.Add(SetParam("@ExcludeSuccess", DbType.Boolean, ParameterDirection.Input, _ExcludeSuccess));

            return myParams;
        }

    }

}
