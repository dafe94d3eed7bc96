/*
 * Reshapes DataTables in place for personnel and training reports. It adds computed columns, fills
 * them by matching rows across tables, drops rows that have no match, removes duplicates and
 * builds small HTML fragments to show inside report cells. Most matching is done with nested loops
 * over the rows. Loops that delete rows step their index back after each removal so that the row
 * which moves into the freed slot is still checked. Some methods depend on others:
 * trimPersonsQualified reads the UnqualifiedReason column that addUnqualifiedReasons creates, so
 * addUnqualifiedReasons has to run on that table first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;

namespace TorveLia
{
    public partial class wfReportsMain : BasePage
    {
        /// <summary>
        /// Adds a string column named UserContact and fills it only in the last row, with a "Report
        /// Created by:" prefix and the text that ContactInfo returns for the session user. On an
        /// empty table the column is still added, but no row receives a value.
        /// </summary>
        public void addUserContact(DataTable dtPersons)
        {
            dtPersons.Columns.Add("UserContact", typeof(String));
            Users user = new Users();
            if (dtPersons.Rows.Count > 0)
            {
                dtPersons.Rows[dtPersons.Rows.Count - 1]["UserContact"] =
                    "Report Created by: " + user.ContactInfo(SessionUserID);
            }
        }

        /// <summary>
        /// For each training row, appends every equivalent course whose CourseID matches as "code -
        /// title - hazard". The match compares string forms, so an integer ID and a string ID with
        /// the same digits still match.
        /// </summary>
        public void addCourseEquivalents(DataTable dtTraining, DataTable dtEquivalents)
        {
            // The new column starts as DBNull, and DBNull converts to an empty string, so the
            // first += gives just the entry. Any later matches are appended straight after it with
            // no separator.
            dtTraining.Columns.Add("EquivalentCourses");

            foreach (DataRow dr in dtTraining.Rows)
            {
                bool isFound = false;
                foreach (DataRow dr2 in dtEquivalents.Rows)
                {
                    if (dr["CourseID"].ToString().Equals(dr2["CourseID"].ToString()))
                    {
                        if (!isFound)
                        {
                            isFound = true;
                        }
                        // Appends one entry for each matching equivalent row, in the order the
                        // rows appear in dtEquivalents.
                        dr["EquivalentCourses"] += dr2["CourseCode"].ToString()
                            + " - " + dr2["Title"].ToString()
                            + " - " + dr2["HazardType"].ToString();
                        
                    }
                }
                
            }
        }
        /// <summary>
        /// Annotates the appendix table with equivalent courses and marks every course that has at
        /// least one equivalent by putting "*" in front of its code. It then copies the starred
        /// codes back into the matching rows of dtTraining, so both tables change.
        /// </summary>
        public void addCourseEquivalents(
            DataTable dtTraining, 
            DataTable dtEquivalentsAppendix, 
            DataTable dtEquivalents) {

            // Starts as DBNull, so the first appended entry is not preceded by any text.
            dtEquivalentsAppendix.Columns.Add("EquivalentCourses");
            foreach (DataRow dr in dtEquivalentsAppendix.Rows)
            {
                bool isFound = false;
                foreach (DataRow dr2 in dtEquivalents.Rows)
                {
                    if (dr["CourseID"].ToString().Equals(dr2["CourseID"].ToString()))
                    {
                        if (!isFound)
                        {
                            isFound = true;
                        }
                        dr["EquivalentCourses"] += dr2["CourseCode"].ToString()
                            + " - " + dr2["Title"].ToString()
                            + " - " + dr2["HazardType"].ToString();
                        // The Contains check adds the star only once, even when several equivalent
                        // rows match the same appendix row. For example, "ABC-1" becomes "*ABC-1"
                        // and stays that way after later matches.
                        if (!dr["CourseCode"].ToString().Contains('*')) {
                            dr["CourseCode"] = "*" + dr["CourseCode"].ToString();
                        }
                    }
                }

            }

            // Runs as a separate pass after all starring is done, so every starred appendix code
            // is final before it is compared with the training codes.
            foreach (DataRow dr in dtEquivalentsAppendix.Rows)
            {
                foreach (DataRow dr2 in dtTraining.Rows)
                {
                    // A training code is replaced only when it equals the starred appendix code
                    // without its leading "*".
                    if (dr["CourseCode"].ToString().Contains('*') &&
                        dr["CourseCode"].ToString().Equals("*" + dr2["CourseCode"].ToString()))
                    {
                        // For example, appendix "*ABC-1" replaces training "ABC-1" with "*ABC-1".
                        // A training code that already carries the star no longer matches, because
                        // the comparison would need "**ABC-1".
                        dr2["CourseCode"] = dr["CourseCode"];
                    }
                }
            }
        }

        /// <summary>
        /// Builds a course appendix from the training rows and returns it. The training table is
        /// copied, person-specific columns are dropped, equivalents are added and codes are
        /// starred, and then duplicates are collapsed to one row per CourseCode.
        /// </summary>
        public DataTable addCourseEquivalentMasterReport(
            DataTable dtTraining,
            DataTable dtEquivalents)
        {
            // DataTable.Copy copies both structure and rows, so removing columns below does not
            // touch dtTraining. The later call does still star codes in dtTraining itself.
            DataTable dtEquivalentsAppendix = dtTraining.Copy();
            dtEquivalentsAppendix.TableName = "EquivalentsAppendix";
            // Columns.Remove throws an ArgumentException if a named column is missing, so
            // dtTraining must contain all ten of these columns.
            dtEquivalentsAppendix.Columns.Remove("PlannedDate");
            dtEquivalentsAppendix.Columns.Remove("PersonId");
            dtEquivalentsAppendix.Columns.Remove("CoursePriority");
            dtEquivalentsAppendix.Columns.Remove("CompletedDate");
            dtEquivalentsAppendix.Columns.Remove("Score");
            dtEquivalentsAppendix.Columns.Remove("Instructor");
            dtEquivalentsAppendix.Columns.Remove("CourseLocation");
            dtEquivalentsAppendix.Columns.Remove("Hours");
            dtEquivalentsAppendix.Columns.Remove("HostAgency");
            dtEquivalentsAppendix.Columns.Remove("Comments");
            addCourseEquivalents(dtTraining, dtEquivalentsAppendix, dtEquivalents);
            // Deduplicates after starring, so a course's rows share one starred code and collapse
            // to the first of them.
            return cleanTable(dtEquivalentsAppendix, "CourseCode");
        }

        /// <summary>
        /// Keeps the first row for each distinct value of colName and removes every later row with
        /// the same value. The table is changed in place and also returned.
        /// </summary>
        public DataTable cleanTable(DataTable dTable, String colName)
        {
            // Only the keys matter; the values are placeholders. Keys are the raw cell objects, so
            // equality follows the boxed value's own Equals and type: for example, int 5 and
            // string "5" are different keys.
            Hashtable table = new Hashtable();
            ArrayList rowList = new ArrayList();

            // Identify dups and add them to the list
            foreach (DataRow row in dTable.Rows)
            {
                // Duplicates are collected first and removed in a second loop, because removing
                // rows while a foreach runs over the same Rows collection would break that
                // enumeration.
                if (table.Contains(row[colName])) rowList.Add(row);
                else table.Add(row[colName], string.Empty);
            }

            // Remove the dup rows
            foreach (DataRow row in rowList) dTable.Rows.Remove(row);
            return dTable;
        }

        /// <summary>
        /// Every row gets the same value, the total number of rows. For example, three persons give
        /// PersonsCount = 3 on all three rows.
        /// </summary>
        private void addPersonCount(DataTable dtPersons)
        {
            dtPersons.Columns.Add("PersonsCount", typeof(int));
            foreach (DataRow dr in dtPersons.Rows)
            {
                dr["PersonsCount"] = dtPersons.Rows.Count;
            }
        }

        /// <summary>
        /// Adds a one-row "Titles" table to the DataSet holding the report heading. It throws if
        /// the DataSet already has a table with that name, so this must run only once per DataSet.
        /// </summary>
        private void setPersonnelTitles(DataSet ds)
        {
            ds.Tables.Add("Titles");
            DataColumn dc = ds.Tables["Titles"].Columns.Add("ReportTitle");

            // Filtering by organisations gives a heading chosen by report code. Otherwise the
            // heading names the selected station.
            if (rbView5FilterPersonsByOrgs.Checked)
            {
                DataRow dr = ds.Tables["Titles"].NewRow();
                // If ReportCode matches neither code, ReportTitle stays DBNull. The suffix below
                // then becomes the whole title, because DBNull adds as an empty string.
                if (ReportCode == PLCODE)
                {
                    dr["ReportTitle"] = "Personnel List";
                }
                else if (ReportCode == FQPLCODE)
                {
                    dr["ReportTitle"] = "Fully Qualified Personnel List";
                }
                if (cbView5RossSelected.Checked)
                {
                    dr["ReportTitle"] += " - Only Integration Persons";
                }

                ds.Tables["Titles"].Rows.Add(dr);

            }

            else
            {
                DataRow dr = ds.Tables["Titles"].NewRow();
                dr["ReportTitle"] = "Personnel List for " + ddlView5Stations.SelectedItem.Text;
                if (cbView5RossSelected.Checked)
                {
                    dr["ReportTitle"] += " - Only Integration Persons";
                }
                ds.Tables["Titles"].Rows.Add(dr);
            }
        }

        /// <summary>
        /// Adds fifteen count columns to each job and fills them from the three person tables, then
        /// removes jobs that appear in none of them. Each table is counted the same way: a row with
        /// an empty UnqualifiedReason counts as qualified, and otherwise each reason code found
        /// adds to its own counter.
        /// </summary>
        private void trimPersonsQualified(
            DataTable dtJobs,
            DataTable dtPersonsQualified,
            DataTable dtPersonsTraining,
            DataTable dtPersonsSkill)
        {
            dtJobs.Columns.Add("PersonsQualifiedCount", typeof(int));
            dtJobs.Columns.Add("PersonsQualifiedRTCount", typeof(int));
            dtJobs.Columns.Add("PersonsQualifiedFitnessCount", typeof(int));
            dtJobs.Columns.Add("PersonsQualifiedQualExpiredCount", typeof(int));
            dtJobs.Columns.Add("PersonsQualifiedPriorityCount", typeof(int));

            dtJobs.Columns.Add("PersonsTrainingCount", typeof(int));
            dtJobs.Columns.Add("PersonsTrainingRTCount", typeof(int));
            dtJobs.Columns.Add("PersonsTrainingFitnessCount", typeof(int));
            dtJobs.Columns.Add("PersonsTrainingQualExpiredCount", typeof(int));
            dtJobs.Columns.Add("PersonsTrainingPriorityCount", typeof(int));

            dtJobs.Columns.Add("PersonsSkillCount", typeof(int));
            dtJobs.Columns.Add("PersonsSkillRTCount", typeof(int));
            dtJobs.Columns.Add("PersonsSkillFitnessCount", typeof(int));
            dtJobs.Columns.Add("PersonsSkillQualExpiredCount", typeof(int));
            dtJobs.Columns.Add("PersonsSkillPriorityCount", typeof(int));

            for (int j = 0; j < dtJobs.Rows.Count; j++)
            {
                // Set when the job appears in any of the three tables. Matching only one table is
                // enough to keep the job.
                bool isJobFoundInPersonsTables = false;
                int personsQualifiedCount = 0;
                int personsQualifiedRTCount = 0;
                int personsQualifiedFitnessCount = 0;
                int personsQualifiedQualExpiredCount = 0;
                int personsQualifiedPriorityCount = 0;
                int personsTrainingCount = 0;
                int personsTrainingRTCount = 0;
                int personsTrainingFitnessCount = 0;
                int personsTrainingQualExpiredCount = 0;
                int personsTrainingPriorityCount = 0;
                int personsSkillCount = 0;
                int personsSkillRTCount = 0;
                int personsSkillFitnessCount = 0;
                int personsSkillQualExpiredCount = 0;
                int personsSkillPriorityCount = 0;

                for (int k = 0; k < dtPersonsQualified.Rows.Count; k++)
                {
                    // object.Equals on boxed cells needs both JobID columns to have the same data
                    // type. Otherwise equal numbers will not match.
                    if (dtJobs.Rows[j]["JobID"].Equals(dtPersonsQualified.Rows[k]["JobID"]))
                    {
                        isJobFoundInPersonsTables = true;
                        // A DBNull reason, such as on rows that addUnqualifiedReasons skipped,
                        // converts to an empty string and so counts as qualified here.
                        if (String.IsNullOrEmpty(dtPersonsQualified.Rows[k]["UnqualifiedReason"].ToString()))
                        {
                            personsQualifiedCount++;
                        }
                        else
                        {
                            // The reason codes are not exclusive. For example, a reason of "Q, F"
                            // adds one to both the expired and the fitness counters but nothing to
                            // the qualified count. "RT" contains none of Q, F or P, so it matches
                            // only its own pattern.
                            if (Regex.IsMatch(dtPersonsQualified.Rows[k]["UnqualifiedReason"].ToString(), "RT"))
                            {
                                personsQualifiedRTCount++;
                            }
                            if (Regex.IsMatch(dtPersonsQualified.Rows[k]["UnqualifiedReason"].ToString(), "Q"))
                            {
                                personsQualifiedQualExpiredCount++;
                            }
                            if (Regex.IsMatch(dtPersonsQualified.Rows[k]["UnqualifiedReason"].ToString(), "F"))
                            {
                                personsQualifiedFitnessCount++;
                            }
                            if (Regex.IsMatch(dtPersonsQualified.Rows[k]["UnqualifiedReason"].ToString(), "P"))
                            {
                                personsQualifiedPriorityCount++;
                            }
                        }

                    }
                }
                // The training table is counted the same way as the qualified table, into its own
                // set of counters.
                for (int k = 0; k < dtPersonsTraining.Rows.Count; k++)
                {
                    if (dtJobs.Rows[j]["JobID"].Equals(dtPersonsTraining.Rows[k]["JobID"]))
                    {
                        isJobFoundInPersonsTables = true;
                        if (String.IsNullOrEmpty(dtPersonsTraining.Rows[k]["UnqualifiedReason"].ToString()))
                        {
                            personsTrainingCount++;
                        }
                        else
                        {
                            if (Regex.IsMatch(dtPersonsTraining.Rows[k]["UnqualifiedReason"].ToString(), "RT"))
                            {
                                personsTrainingRTCount++;
                            }
                            if (Regex.IsMatch(dtPersonsTraining.Rows[k]["UnqualifiedReason"].ToString(), "Q"))
                            {
                                personsTrainingQualExpiredCount++;
                            }
                            if (Regex.IsMatch(dtPersonsTraining.Rows[k]["UnqualifiedReason"].ToString(), "F"))
                            {
                                personsTrainingFitnessCount++;
                            }
                            if (Regex.IsMatch(dtPersonsTraining.Rows[k]["UnqualifiedReason"].ToString(), "P"))
                            {
                                personsTrainingPriorityCount++;
                            }
                        }

                    }
                }
                // The skill table is counted the same way as the qualified table, into its own set
                // of counters.
                for (int k = 0; k < dtPersonsSkill.Rows.Count; k++)
                {
                    if (dtJobs.Rows[j]["JobID"].Equals(dtPersonsSkill.Rows[k]["JobID"]))
                    {
                        isJobFoundInPersonsTables = true;
                        if (String.IsNullOrEmpty(dtPersonsSkill.Rows[k]["UnqualifiedReason"].ToString()))
                        {
                            personsSkillCount++;
                        }
                        else
                        {
                            if (Regex.IsMatch(dtPersonsSkill.Rows[k]["UnqualifiedReason"].ToString(), "RT"))
                            {
                                personsSkillRTCount++;
                            }
                            if (Regex.IsMatch(dtPersonsSkill.Rows[k]["UnqualifiedReason"].ToString(), "Q"))
                            {
                                personsSkillQualExpiredCount++;
                            }
                            if (Regex.IsMatch(dtPersonsSkill.Rows[k]["UnqualifiedReason"].ToString(), "F"))
                            {
                                personsSkillFitnessCount++;
                            }
                            if (Regex.IsMatch(dtPersonsSkill.Rows[k]["UnqualifiedReason"].ToString(), "P"))
                            {
                                personsSkillPriorityCount++;
                            }
                        }

                    }
                }
                if (!isJobFoundInPersonsTables)
                {
                    // After RemoveAt the next job moves into index j. The j-- together with the
                    // loop's j++ makes that job the next one checked.
                    dtJobs.Rows.RemoveAt(j);
                    j--;
                }
                else
                {
                    dtJobs.Rows[j]["PersonsQualifiedCount"] = personsQualifiedCount;
                    dtJobs.Rows[j]["PersonsQualifiedRTCount"] = personsQualifiedRTCount;
                    dtJobs.Rows[j]["PersonsQualifiedFitnessCount"] = personsQualifiedFitnessCount;
                    dtJobs.Rows[j]["PersonsQualifiedQualExpiredCount"] = personsQualifiedQualExpiredCount;
                    dtJobs.Rows[j]["PersonsQualifiedPriorityCount"] = personsQualifiedPriorityCount;
                    dtJobs.Rows[j]["PersonsTrainingCount"] = personsTrainingCount;
                    dtJobs.Rows[j]["PersonsTrainingRTCount"] = personsTrainingRTCount;
                    dtJobs.Rows[j]["PersonsTrainingFitnessCount"] = personsTrainingFitnessCount;
                    dtJobs.Rows[j]["PersonsTrainingQualExpiredCount"] = personsTrainingQualExpiredCount;
                    dtJobs.Rows[j]["PersonsTrainingPriorityCount"] = personsTrainingPriorityCount;
                    dtJobs.Rows[j]["PersonsSkillCount"] = personsSkillCount;
                    dtJobs.Rows[j]["PersonsSkillRTCount"] = personsSkillRTCount;
                    dtJobs.Rows[j]["PersonsSkillFitnessCount"] = personsSkillFitnessCount;
                    dtJobs.Rows[j]["PersonsSkillQualExpiredCount"] = personsSkillQualExpiredCount;
                    dtJobs.Rows[j]["PersonsSkillPriorityCount"] = personsSkillPriorityCount;
                }

            }
        }

        /// <summary>
        /// Adds UnqualifiedReason and fills it with a comma-separated list of codes: Q for an
        /// expired qualification, F for fitness, P for a missing position priority and RT for
        /// required refresher training. Rows without a QualificationExpirationDate are skipped and
        /// keep DBNull.
        /// </summary>
        private void addUnqualifiedReasons(DataTable dtPersonsQualified, DataTable dtRefresherTraining, DataTable dtFitnessOverride)
        {
            dtPersonsQualified.Columns.Add("UnqualifiedReason");

            // Defaults to "N" when no property row exists. Only a value of "Y", in any letter
            // case, turns the fitness check off.
            String strFitnessOverride = "N";
            if (dtFitnessOverride.Rows.Count > 0)
            {
                strFitnessOverride = dtFitnessOverride.Rows[0]["PropertyValue"].ToString();
            }

            for (int i = 0; i < dtPersonsQualified.Rows.Count; i++)
            {
                if (!String.IsNullOrEmpty(dtPersonsQualified.Rows[i]["QualificationExpirationDate"].ToString()))
                {
                    // The value is parsed from its string form, so parsing follows the current
                    // culture's date format and throws a FormatException for text it cannot read.
                    DateTime qualExpirationDate = Convert.ToDateTime(dtPersonsQualified.Rows[i]["QualificationExpirationDate"].ToString());
                    if (qualExpirationDate < DateTime.Now)
                    {
                        // Q is always the first code, so plain assignment is used. When the
                        // qualification has not expired the cell stays DBNull, and the += appends
                        // below start from an empty string.
                        dtPersonsQualified.Rows[i]["UnqualifiedReason"] = "Q, ";
                    }


                    if (strFitnessOverride.ToUpper() != "Y")
                    {
                        DateTime? fitnessExpirationDate = null;
                        if (dtPersonsQualified.Rows[i]["FitnessExpirationDate"] != DBNull.Value)
                        {
                            fitnessExpirationDate = Convert.ToDateTime(dtPersonsQualified.Rows[i]["FitnessExpirationDate"].ToString());
                        }
                        string fitnessLevel = "N";
                        if (dtPersonsQualified.Rows[i]["FitnessLevel"] != DBNull.Value)
                        {
                            fitnessLevel = dtPersonsQualified.Rows[i]["FitnessLevel"].ToString();
                        }
                        int? jobFitnessSequence = null;
                        if (dtPersonsQualified.Columns.Contains("JobFitnessSequence"))
                        {
                            if (dtPersonsQualified.Rows[i]["JobFitnessSequence"] != DBNull.Value)
                            {
                                jobFitnessSequence = Convert.ToInt32(dtPersonsQualified.Rows[i]["JobFitnessSequence"].ToString());
                            }
                        }
                        int? pFitnessSequence = null;
                        if (dtPersonsQualified.Columns.Contains("FitnessSequence"))
                        {
                            if (dtPersonsQualified.Rows[i]["FitnessSequence"] != DBNull.Value)
                            {
                                pFitnessSequence = Convert.ToInt32(dtPersonsQualified.Rows[i]["FitnessSequence"].ToString());
                            }
                        }


                        // The fitness check is made only when both sequences and the fitness
                        // expiration date are all present. If any one is missing, F is never
                        // added, even for an expired fitness level.
                        if (pFitnessSequence.HasValue
                            && jobFitnessSequence.HasValue
                            && fitnessExpirationDate.HasValue)
                        {
                            // F is added when the job needs a lower sequence number than the
                            // person holds, or when the fitness level is not "N" and has expired.
                            // For example, job sequence 1 against person sequence 2 gives F
                            // whatever the dates are.
                            if ((jobFitnessSequence < pFitnessSequence
                                && jobFitnessSequence != null
                                && pFitnessSequence != null)
                                || (fitnessLevel.ToUpper() != "N"
                                && fitnessExpirationDate < DateTime.Now))
                            {
                                dtPersonsQualified.Rows[i]["UnqualifiedReason"] += "F, ";
                            }
                        }
                    }
                    if (dtPersonsQualified.Rows[i]["PositionPriority"] == DBNull.Value || String.IsNullOrEmpty(dtPersonsQualified.Rows[i]["PositionPriority"].ToString()))
                    {
                        dtPersonsQualified.Rows[i]["UnqualifiedReason"] += "P, ";
                    }

                    int qualificationID = Convert.ToInt32(dtPersonsQualified.Rows[i]["QualificationID"]);
                    // The loop breaks on the first matching QualificationID, so RT is added at
                    // most once even if several refresher rows match.
                    for (int k = 0; k < dtRefresherTraining.Rows.Count; k++)
                    {
                        int rid = Convert.ToInt32(dtRefresherTraining.Rows[k]["QualificationID"]);
                        if (qualificationID == rid)
                        {
                            dtPersonsQualified.Rows[i]["UnqualifiedReason"] += "RT, ";
                            break;
                        }
                    }
                    // Each code is appended with a trailing ", ", so stripping one final ", "
                    // gives a clean list: "Q, F, " becomes "Q, F". A row with no codes becomes an
                    // empty string.
                    dtPersonsQualified.Rows[i]["UnqualifiedReason"] = System.Text.RegularExpressions.Regex.Replace(dtPersonsQualified.Rows[i]["UnqualifiedReason"].ToString(), ", $", "").Trim();
                }
            }
        }

        /// <summary>
        /// Removes jobs that have no row in dtPersons. The inner loop stops at the first match,
        /// because one matching person is enough to keep the job.
        /// </summary>
        private void trimQualificationsExpireBy(DataTable dtJobs, DataTable dtPersons)
        {
            for (int j = 0; j < dtJobs.Rows.Count; j++)
            {
                bool isJobFoundInPersonsTable = false;
                for (int k = 0; k < dtPersons.Rows.Count; k++)
                {
                    if (dtJobs.Rows[j]["JobID"].Equals(dtPersons.Rows[k]["JobID"]))
                    {
                        isJobFoundInPersonsTable = true;
                        break;
                    }
                }
                if (!isJobFoundInPersonsTable)
                {
                    dtJobs.Rows.RemoveAt(j);
                    // Steps back so the job that moved into index j after the removal is not
                    // skipped.
                    j--;
                }
            }
        }

        /// <summary>
        /// Removes persons whose IsRossPerson flag is false. Rows where the flag is DBNull are
        /// kept.
        /// </summary>
        private void trimNonRossPersons(DataTable dtPersons)
        {
            for (int k = 0; k < dtPersons.Rows.Count; k++)
            {
                if (dtPersons.Rows[k]["IsRossPerson"] != null && dtPersons.Rows[k]["IsRossPerson"] != DBNull.Value)
                {
                    // Convert.ToBoolean accepts a boolean cell. If the column holds a string, it
                    // must read "True" or "False", or the call throws.
                    if (!Convert.ToBoolean(dtPersons.Rows[k]["IsRossPerson"]))
                    {
                        dtPersons.Rows.RemoveAt(k);
                        k--;
                    }
                }
            }
        }

        /// <summary>
        /// Counts persons for each position and copies that position's title, code and hazard type
        /// onto each matching person row. Positions with no persons are then removed.
        /// </summary>
        private void trimTargetPositions(DataTable dtPositions, DataTable dtPersons)
        {
            dtPositions.Columns.Add("PersonsCount", typeof(Int32));
            dtPersons.Columns.Add("JobTitle", typeof(string));
            dtPersons.Columns.Add("JobCode", typeof(string));
            dtPersons.Columns.Add("JobHazardType", typeof(string));

            for (int j = 0; j < dtPositions.Rows.Count; j++)
            {
                int personsCount = 0;
                for (int k = 0; k < dtPersons.Rows.Count; k++)
                {
                    if (dtPositions.Rows[j]["JobID"].Equals(dtPersons.Rows[k]["JobID"]))
                    {
                        personsCount++;
                        // If a person's JobID matched more than one position row, the last
                        // matching position's values would be the ones kept.
                        dtPersons.Rows[k]["JobTitle"] = dtPositions.Rows[j]["Title"];
                        dtPersons.Rows[k]["JobCode"] = dtPositions.Rows[j]["JobCode"];
                        dtPersons.Rows[k]["JobHazardType"] = dtPositions.Rows[j]["HazardType"];
                    }
                }
                // The count is written before a possible removal. For removed positions it is 0
                // and is thrown away with the row.
                dtPositions.Rows[j]["PersonsCount"] = personsCount;
                if (personsCount == 0)
                {
                    dtPositions.Rows.RemoveAt(j);
                    j--;
                }
            }
        }

        /// <summary>
        /// Adds EquivalentCourse to each training row as a list such as "A1 - Abc, B2 - Bcd", built
        /// from the equivalent rows with the same CourseId. A row with no equivalents gets an empty
        /// string.
        /// </summary>
        private void trimRequiredEquivalentCourses(DataTable dtTraining, DataTable dtEquivalentCourses)
        {
            dtTraining.Columns.Add("EquivalentCourse");

            for (int j = 0; j < dtTraining.Rows.Count; j++)
            {
                // IDs are parsed from their string form. A DBNull or empty CourseId makes
                // Convert.ToInt32 throw a FormatException.
                int curCourseId = Convert.ToInt32(dtTraining.Rows[j]["CourseId"].ToString());

                String curEquivalentCourse = "";
                for (int k = 0; k < dtEquivalentCourses.Rows.Count; k++)
                {
                    int equivlentCourseId = Convert.ToInt32(dtEquivalentCourses.Rows[k]["CourseId"].ToString());
                    if (curCourseId == equivlentCourseId)
                    {
                        curEquivalentCourse += dtEquivalentCourses.Rows[k]["CourseCode"].ToString() + " - " + dtEquivalentCourses.Rows[k]["CodeAbbrev"].ToString() + ", ";
                    }
                }
                // Removes only the final ", " left by the last appended entry.
                curEquivalentCourse = System.Text.RegularExpressions.Regex.Replace(curEquivalentCourse, ", $", "");
                dtTraining.Rows[j]["EquivalentCourse"] = curEquivalentCourse;
            }
        }

        /// <summary>
        /// Replaces the type text for JOB and TRNCODE experience rows. It also inserts an "Or" row
        /// between neighbouring rows that share a PositionJobId but belong to different
        /// PrereqGroups, so that alternative prerequisite groups are shown as choices.
        /// </summary>
        private void trimExperience(DataTable dtExperience)
        {
            for (int k = 0; k < dtExperience.Rows.Count; k++)
            {
                if (dtExperience.Rows[k]["ExperienceAbbr"].ToString().Equals("JOB", StringComparison.CurrentCultureIgnoreCase))
                {
                    dtExperience.Rows[k]["ExperienceType"] = "JOB Qualification Required";
                }
                else if (dtExperience.Rows[k]["ExperienceAbbr"].ToString().Equals(TRNCODE, StringComparison.CurrentCultureIgnoreCase))
                {
                    dtExperience.Rows[k]["ExperienceType"] = "Completed Position Performance (e.g., Completed Task Book) Required";
                }
                int curPositionJobId = Convert.ToInt32(dtExperience.Rows[k]["PositionJobId"].ToString());
                int curPrereqGroup = Convert.ToInt32(dtExperience.Rows[k]["PrereqGroup"].ToString());

                // Only neighbouring rows are compared. The input must therefore be ordered by
                // PositionJobId and then PrereqGroup for every group boundary to get an "Or" row.
                if (k + 1 < dtExperience.Rows.Count)
                {
                    int nextPositionJobId = Convert.ToInt32(dtExperience.Rows[k + 1]["PositionJobId"].ToString());
                    int nextPrereqGroup = Convert.ToInt32(dtExperience.Rows[k + 1]["PrereqGroup"].ToString());

                    if (curPositionJobId == nextPositionJobId
                        && curPrereqGroup != nextPrereqGroup)
                    {
                        // The separator copies only the target and position IDs. Its other columns
                        // stay DBNull, and its PositionJobId and PrereqGroup are never parsed,
                        // because the k++ below skips over it.
                        DataRow drOr = dtExperience.NewRow();
                        drOr["TargetID"] = dtExperience.Rows[k]["TargetID"];
                        drOr["PositionJobId"] = dtExperience.Rows[k]["PositionJobId"];
                        drOr["JobCode"] = "";
                        drOr["HazardType"] = "";
                        drOr["ExperienceType"] = "";
                        drOr["Title"] = "Or";
                        dtExperience.Rows.InsertAt(drOr, k + 1);
                        // For example, rows with (PositionJobId, PrereqGroup) of (10,1), (10,1),
                        // (10,2) get "Or" inserted before the third. The k++ plus the loop's k++
                        // move on to that original third row.
                        k++;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the first row for each JobId, PersonId and PrereqJobId triple and removes every
        /// later row with the same triple, comparing each row with all rows that follow it.
        /// </summary>
        private void trimSatisfactoryExperience(DataTable dtExperiences)
        {
            for (int j = 0; j < dtExperiences.Rows.Count; j++)
            {
                for (int k = j + 1; k < dtExperiences.Rows.Count; k++)
                {
                    if (dtExperiences.Rows[j]["JobId"].Equals(dtExperiences.Rows[k]["JobId"])
                        && dtExperiences.Rows[j]["PersonId"].Equals(dtExperiences.Rows[k]["PersonId"])
                        && dtExperiences.Rows[j]["PrereqJobId"].Equals(dtExperiences.Rows[k]["PrereqJobId"]))
                    {
                        // The k-- keeps the row that moved into index k from being skipped after
                        // the removal.
                        dtExperiences.Rows.RemoveAt(k);
                        k--;
                    }
                }
            }
        }

        /// <summary>
        /// Gives each person three HTML columns that list their target jobs' codes, hazards and
        /// priorities. Each entry is wrapped in its own div, so the three columns line up row by
        /// row in the order of dtTargets.
        /// </summary>
        private void editTaskBookTargets(
            DataTable dtPersons,
            DataTable dtTargets)
        {
            // Persons without any target row keep DBNull in these three columns.
            dtPersons.Columns.Add("TargetJobs", typeof(string));
            dtPersons.Columns.Add("TargetJobHazardType", typeof(string));
            dtPersons.Columns.Add("TargetJobPriority", typeof(string));

            foreach (DataRow dr in dtPersons.Rows)
            {
                string currentPersonId = dr["PersonId"].ToString();
                ArrayList jobs = new ArrayList();
                foreach (DataRow drt in dtTargets.Rows)
                {
                    if (currentPersonId.Equals(drt["PersonId"].ToString()))
                    {
                        String jobCode = drt["JobCode"].ToString();
                        String hazard = drt["HazardType"].ToString();
                        String targetPriority = drt["TargetPriority"].ToString();
                        TargetJobHolder job = new TargetJobHolder(jobCode, hazard, targetPriority);
                        jobs.Add(job);
                    }
                }

                if (jobs.Count > 0)
                {
                    // They start as null. Adding a string to a null string treats the null as
                    // empty, so the first += gives just the div.
                    string curTargets = null, curHazards = null, curPriorities = null;
                    for (int j = 0; j < jobs.Count; j++)
                    {
                        TargetJobHolder curJob = (TargetJobHolder)jobs[j];
                        curTargets += "<div>" + curJob.JobCode + "</div>";
                        curHazards += "<div>" + curJob.Hazard + "</div>";
                        curPriorities += "<div>" + curJob.Priority + "</div>";
                    }

                    dr["TargetJobs"] = curTargets;
                    dr["TargetJobHazardType"] = curHazards;
                    dr["TargetJobPriority"] = curPriorities;
                }
            }
        }

        /// <summary>
        /// Removes jobs that have no person row. The match compares string forms, so an integer
        /// JobID of 5 in one table matches a string "5" in the other.
        /// </summary>
        private void trimJobsWithNoPersons(DataTable dtJobs, DataTable dtPersons)
        {
            for (int j = 0; j < dtJobs.Rows.Count; j++)
            {
                bool isJobFound = false;
                for (int k = 0; k < dtPersons.Rows.Count; k++)
                {
                    if (dtJobs.Rows[j]["JobID"].ToString() == dtPersons.Rows[k]["JobID"].ToString())
                    {
                        isJobFound = true;
                        break;
                    }
                }
                if (!isJobFound)
                {
                    dtJobs.Rows.RemoveAt(j);
                    j--;
                }
            }
        }

        /// <summary>
        /// Writes the number of matching persons onto each job, then appends one blank job row with
        /// JobId 0 and a count of 0.
        /// </summary>
        private void addJobsWithTotalCountTable(
            DataTable dtJobs,
            DataTable dtPersons)
        {
            dtJobs.Columns.Add("PersonsCount", typeof(Int32));
            for (int j = 0; j < dtJobs.Rows.Count; j++)
            {
                int personsCount = 0;
                for (int k = 0; k < dtPersons.Rows.Count; k++)
                {
                    if (dtJobs.Rows[j]["JobID"].Equals(dtPersons.Rows[k]["JobID"]))
                    {
                        personsCount++;
                    }
                }
                dtJobs.Rows[j]["PersonsCount"] = personsCount;
            }

            // The blank row is added after counting, so it is never itself counted against
            // persons.
            DataRow dr = dtJobs.NewRow();
            dr["JobId"] = 0;
            dr["Title"] = "";
            dr["JobCode"] = "";
            dr["HazardType"] = "";
            dr["PersonsCount"] = 0;
            dtJobs.Rows.Add(dr);
        }

        /// <summary>
        /// Where the instructor name is exactly two spaces and the lead instructor name is not,
        /// copies the lead instructor's name, phone, email and fax into the instructor fields. Any
        /// other blank form, such as an empty string, is left as it is.
        /// </summary>
        protected void checkInstructor(DataTable dtPersons)
        {
            foreach (DataRow dr in dtPersons.Rows)
            {
                if (dr["InstructorName"].ToString() == "  " && dr["LeadInstructorName"].ToString() != "  ")
                {
                    dr["InstructorName"] = dr["LeadInstructorName"];
                    dr["InstructorWorkPhone"] = dr["LeadInstructorWorkPhone"];
                    dr["InstructorEmail"] = dr["LeadInstructorEmail"];
                    dr["InstructorFax"] = dr["LeadInstructorFax"];
                }
            }
        }

        /// <summary>
        /// Copies the current values of the three training officer text boxes into every row. All
        /// rows get the same officer.
        /// </summary>
        protected void addTrainingOfficerInformation(DataTable dtPersons)
        {
            dtPersons.Columns.Add("TrainingOfficerName", typeof(string));
            dtPersons.Columns.Add("TrainingOfficerEmail", typeof(string));
            dtPersons.Columns.Add("TrainingOfficerPhone", typeof(string));

            foreach (DataRow dr in dtPersons.Rows)
            {
                dr["TrainingOfficerName"] = txtView8TrainingOfficerName.Text;
                dr["TrainingOfficerEmail"] = txtView8TrainingOfficerEmail.Text;
                dr["TrainingOfficerPhone"] = txtView8TrainingOfficerPhone.Text;
            }
        }

        /// <summary>
        /// Builds an HTML table of each person's courses, showing one entry per course code with
        /// its latest completion date and four courses per table row. Persons with no courses keep
        /// DBNull.
        /// </summary>
        protected void addTrainingCourses(DataTable dtPersons, DataTable dtCourses)
        {
            dtPersons.Columns.Add("TrainingCourses", typeof(string));

            foreach (DataRow dr in dtPersons.Rows)
            {
                string currentPersonId = dr["PersonId"].ToString();
                List<TrainingCourseHolder> courses = new List<TrainingCourseHolder>();
                foreach (DataRow drt in dtCourses.Rows)
                {
                    if (currentPersonId.Equals(drt["PersonId"].ToString()))
                    {
                        string courseCode = drt["CourseCode"].ToString();
                        // A missing completion date becomes DateTime.MinValue. Any real date
                        // replaces it in the comparison below, and it is shown as a blank cell.
                        DateTime dateCompleted = DateTime.MinValue;
                        if (drt["CompletedDate"] != DBNull.Value) {
                            dateCompleted = Convert.ToDateTime(drt["CompletedDate"].ToString());
                        }
                        TrainingCourseHolder course = new TrainingCourseHolder(courseCode, dateCompleted);
                        bool isCourseFound = false;
                        // Course codes are compared exactly, including letter case. A repeated
                        // code replaces the kept entry only when it has a later date, so the
                        // latest completion wins.
                        for (int j = 0; j < courses.Count; j++) {
                            if (courses[j].CourseCode == course.CourseCode) {
                                isCourseFound = true;
                                if (courses[j].DateCompleted < course.DateCompleted) {
                                    courses[j] = course;
                                }
                                break;
                            }
                        }
                        if (courses.Count == 0 || !isCourseFound) {
                            courses.Add(course);
                        }
                    }
                }

                //Creates border-less tables to fit in the rows
                if (courses.Count > 0)
                {
                    string strCourses = null;
                    strCourses = "<table border=\"0\">";
                    for (int j = 0; j < courses.Count; j++)
                    {
                        TrainingCourseHolder curCourse = courses[j];
                        // Each course takes four cells: the code, a spacer, the date and a spacer.
                        // A row is opened at positions 0, 4, 8 and so on, and closed at positions
                        // 3, 7, 11 and so on.
                        if (j % 4 == 0)
                        {
                            strCourses += "<tr>";
                        }

                        if (curCourse.DateCompleted != DateTime.MinValue)
                        {
                            strCourses +=
                                 "<td>" + curCourse.CourseCode + "</td><td>&nbsp;&nbsp;&nbsp;&nbsp;</td><td>" + curCourse.DateCompleted.ToShortDateString() + "</td>" +
                                 "<td>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</td>";
                        }
                        else
                        {
                            strCourses +=
                                     "<td>" + curCourse.CourseCode + "</td><td>&nbsp;&nbsp;&nbsp;&nbsp;</td><td>&nbsp;</td>" +
                                     "<td>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</td>";
                        }

                        if (j % 4 == 3)
                        {
                            strCourses += "</tr>";
                        }
                    }

                    // Pads an unfinished last row with four empty cells for each missing course.
                    // For example, 6 courses leave 2 in the second row, and i runs 6 to 7 to 8,
                    // adding two padding groups.
                    if (courses.Count % 4 != 0)
                    {
                        int i = courses.Count;
                        while (i % 4 != 0)
                        {
                            strCourses += "<td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td>";
                            i++;
                        }
                    }

                    // A full last row already ends with "</tr>". A padded row does not, so it is
                    // closed here. For example, 8 courses need no closing tag, while 6 courses get
                    // one.
                    if (!Regex.IsMatch(strCourses,"</tr>$"))
                    {
                        strCourses += "</tr>";
                    }
                    strCourses += "</table>";
                    dr["TrainingCourses"] = strCourses;
                }
            }

        }
    }
}
