/*
 * Resolves outcome ids from the cached "RossOutcomes" table in three ways: by outcome code, by
 * remote code plus message, or by exception code plus message. When no stored row fits, a lookup
 * creates a new outcome record, replaces _DataTable with a fresh fetch and returns the id the
 * update reported. Some matches also record the latest message on the matched outcome through
 * RossOutcome.SaveLastRossMessage. Filters are DataTable.Select expressions with single quotes
 * doubled.
 */
using System;
using System.Data;

namespace TorveLia
{
    public class RossOutcomes : ListSource
    {
        protected override string MySourceName { get { return "RossOutcomes"; } }
        protected override string MyKeyColumn { get { return "OutcomeID"; } }

        public string IdForOutcome(string cod)
        {
            string filter = "OutcomeCode = '" + EscapeFilterValue(cod) + "'";

            DataRow[] foundRows;
            foundRows = GetDataTable().Select(filter);
            // Only exactly one row counts as a match; both zero rows and duplicate rows give "0".
            if (foundRows.Length == 1)
            {
                return foundRows[0]["OutcomeID"].ToString();
            }
            else
            {
                // no match exception
                return "0";
            }

        }

        public string IdForRossCode(string cod, string msg)
        {
            string filter = "RossCode = '" + EscapeFilterValue(cod) + "'";

            DataRow[] foundRows;
            foundRows = GetDataTable().Select(filter);
            // A sole exact-match row wins at once; with several rows, each row, the exact one
            // included, is checked in order below.
            if (foundRows.Length == 1 && foundRows[0]["MatchType"].ToString() == "1")
            {
                // exact ross code match
                string id = foundRows[0]["OutcomeID"].ToString();
                RossOutcome o = new RossOutcome();
                o.Message = msg;
                o.SaveLastRossMessage(id);
                return id;
            }
            else
            {
                // first look to see if contains one of the matcher strings
                if (foundRows.Length > 0)
                {
                    // Rows are tried in table order and the first fit wins. Type 1 always fits.
                    // Type 2 fits when the message contains the row's match string. Type 3 fits
                    // only when its stored message equals the incoming message with quotes and
                    // angle brackets stripped, and it returns without saving the message. For
                    // example, with rows [type 3 "x", type 2 "timeout"] and message "request
                    // timeout", the first row fails, the second matches, the message is saved and
                    // the second row's id is returned.
                    foreach (DataRow dr in foundRows)
                    {

                        if (dr["MatchType"].ToString() == "1" || (dr["MatchType"].ToString() == "2" && msg.Contains(dr["MatchString"].ToString())))
                        {
                            string id = dr["OutcomeID"].ToString();
                            RossOutcome o = new RossOutcome();
                            o.Message = msg;
                            o.SaveLastRossMessage(id);
                            return id;
                        }
                        if (dr["MatchType"].ToString() == "3" && dr["RossMessage"].ToString() == RemoveProblemChars(msg))
                        {
                            return dr["OutcomeID"].ToString();
                        }

                    }
                }

                // otherwise create a new code
                RossOutcome newOutcome = new RossOutcome();
                newOutcome.OutcomeCode = "NEW";
                newOutcome.OutcomeName = "Click to view";
                newOutcome.Description = "New Error";
                newOutcome.Instructions = "Please contact your IQS regional representative for assistance.";
                newOutcome.RossCode = cod;
                // The message is stored stripped, the same form the type 3 and exception
                // comparisons use.
                newOutcome.Message = RemoveProblemChars(msg);
                newOutcome.Update();

                // Replaces the cached table with a fresh fetch so that later filters can find the
                // new row.
                _DataTable = FetchDataTable();

                // The id returned is the editor's ReturnCode after Update, converted to text.
                return newOutcome.ReturnCode.ToString();
            }
        }

        public string IdForException(string cod, string msg)
        {
            string id = IdForOutcome(cod);
            // A known code saves the message and returns its id. "ex_Unknown" is handled like an
            // unmatched code even when a row exists for it, so distinct unknown messages are
            // resolved by message below.
            if (id != "0" && cod != "ex_Unknown")
            {
                RossOutcome o = new RossOutcome();
                o.Message = msg;
                o.SaveLastRossMessage(id);
                return id;
            }
            else
            {
                // see if an iqs message code already exists for this message
                string filter = "OutcomeCode LIKE 'ex_NEW%'";

                DataRow[] foundRows;
                foundRows = GetDataTable().Select(filter);
                if (foundRows.Length > 0)
                {
                    foreach (DataRow dr in foundRows)
                    {
                        if (dr["RossMessage"].ToString() == RemoveProblemChars(msg))
                        {
                            return dr["OutcomeID"].ToString();
                        }

                    }
                }

                // otherwise create a new code
                RossOutcome newOutcome = new RossOutcome();
                // No remote code is set, so that parameter is left out of the update.
                newOutcome.OutcomeCode = "ex_NEW";
                newOutcome.OutcomeName = "Click to view";
                newOutcome.Description = "New Exception";
                newOutcome.Instructions = "Please contact your IQS regional representative for assistance.";
                newOutcome.Message = RemoveProblemChars(msg);
                newOutcome.Update();

                _DataTable = FetchDataTable();

                return newOutcome.ReturnCode.ToString();
            }
        }

        private string RemoveProblemChars(string msg)
        {
            // Removes double quotes, single quotes and angle brackets; for example, "can't <x>"
            // becomes "cant x". A null message throws here.
            return msg.Replace("\"", "").Replace("'", "").Replace("<", "").Replace(">", "");
        }

        private string EscapeFilterValue(string value)
        {
            // Doubling quotes keeps a code such as o'x from ending the quoted literal early: it
            // becomes 'o''x'. Null passes through unchanged and concatenates as an empty literal.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Each accessor reads one named column of the row for the given id through
        /// GetItemPropertyValue.
        /// </summary>
        public string OutcomeCode(string id)
        {
            return GetItemPropertyValue(id, "OutcomeCode");
        }
        public string OutcomeName(string id)
        {
            return GetItemPropertyValue(id, "OutcomeName");
        }
        public string OutcomeDescription(string id)
        {
            return GetItemPropertyValue(id, "OutcomeDescription");
        }
        public string Instructions(string id)
        {
            return GetItemPropertyValue(id, "Instructions");
        }
        public string ResolutionCode(string id)
        {
            return GetItemPropertyValue(id, "ResolutionCode");
        }
    }

}
