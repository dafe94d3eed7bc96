/*
 * Reshapes DataTables that the report page has already loaded, in place, for rendering. Each
 * method adds computed text or HTML columns, removes rows that fail a filter or repeat a key, or
 * clamps counts. The filters delete by index and step the index back so the row that shifts into
 * the freed slot is still checked. Several methods read page state (ddlQualificationLevel,
 * SessionQLAJobs, CanQualLowerLevel, Session), and the Display* methods add one-row flag tables to
 * a DataSet. Adding a column whose name already exists throws DuplicateNameException, so each
 * column-adding method can run only once per table.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace TorveLia
{
    public partial class wfReportsMain : BasePage
    {
        /// <summary>
        /// Gives each person row an HTML table of the qualification rows whose PersonId string
        /// matches, four qualifications per table row. Each qualification takes six cells: code,
        /// spacer, hazard, spacer, expiration date or blank, spacer. Persons with no matching
        /// qualifications keep DBNull in the new column. The scan is persons times qualifications,
        /// with no index.
        /// </summary>
        protected void addQualifications(DataTable dtPersons, DataTable dtQuals)
        {
            dtPersons.Columns.Add("Qualifications", typeof(string));
            foreach (DataRow drowPerson in dtPersons.Rows)
            {
                string personID = drowPerson["PersonId"].ToString();
                ArrayList holders = new ArrayList();
                foreach (DataRow drowQual in dtQuals.Rows)
                {
                    if (personID.Equals(drowQual["PersonId"].ToString()))
                    {
                        string qualCode = drowQual["QualCode"].ToString();
                        string hazard = drowQual["HazardType"].ToString();
                        DateTime expDate = DateTime.MinValue;
                        if (drowQual["ExpirationDate"] != DBNull.Value)
                        {
                            // Parses the value's string form with the current culture rather than
                            // casting the stored DateTime directly.
                            expDate = Convert.ToDateTime(drowQual["ExpirationDate"].ToString());
                        }

                        QualsHolder qualHolder = new QualsHolder(qualCode, hazard, expDate);
                        holders.Add(qualHolder);
                    }
                }
                if (holders.Count > 0)
                {
                    string qualHtml = null;
                    qualHtml = "<table border=\"0\">";
                    for (int i = 0; i < holders.Count; i++)
                    {
                        QualsHolder qualCell = (QualsHolder)holders[i];
                        if (i % 4 == 0)
                        {
                            qualHtml += "<tr>";
                        }
                        if (qualCell.ExpirationDate != DateTime.MinValue)
                        {
                            qualHtml += "<td>" + qualCell.QualCode + "</td><td>&nbsp;&nbsp;&nbsp;&nbsp;</td><td>" + qualCell.Hazard + "</td><td>&nbsp;&nbsp;&nbsp;&nbsp;</td><td>" + qualCell.ExpirationDate.ToShortDateString() + "</td><td>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</td>";
                        }
                        else
                        {
                            qualHtml += "<td>" + qualCell.QualCode + "</td><td>&nbsp;&nbsp;&nbsp;&nbsp;</td><td>" + qualCell.Hazard + "</td><td>&nbsp;&nbsp;&nbsp;&nbsp;</td><td>&nbsp;</td><td>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</td>";
                        }
                        if (i % 4 == 3)
                        {
                            qualHtml += "</tr>";
                        }
                    }
                    // Pads the last, partly filled row. Each loop step adds four empty cells and
                    // raises x until it reaches a multiple of 4. With 6 qualifications, x goes 6
                    // to 7 to 8, so two steps add eight empty cells.
                    if (holders.Count % 4 != 0)
                    {
                        int x = holders.Count;
                        while (x % 4 != 0)
                        {
                            qualHtml += "<td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td>";
                            x++;
                        }
                    }
                    // The HTML ends in "</tr>" only when the count is a multiple of 4, because the
                    // last index then satisfies i % 4 == 3. Otherwise the open row is closed here,
                    // so every <tr> has a matching </tr>.
                    if (!System.Text.RegularExpressions.Regex.IsMatch(qualHtml, "</tr>$"))
                    {
                        qualHtml += "</tr>";
                    }
                    qualHtml += "</table>";
                    drowPerson["Qualifications"] = qualHtml;
                }
            }
        }

        /// <summary>
        /// Keeps only rows whose QualificationLevelID, compared as a string with current-culture
        /// case-insensitive matching, equals ddlQualificationLevel.SelectedValue. An empty table is
        /// left as is.
        /// </summary>
        private void trimQualificationLevels(DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (!dt.Rows[i]["QualificationLevelID"].ToString().Equals(ddlQualificationLevel.SelectedValue, StringComparison.CurrentCultureIgnoreCase))
                {
                    dt.Rows.RemoveAt(i);
                    // Steps back after RemoveAt because the next row shifts into index i. Without
                    // this, the row after each removed row would be skipped.
                    i--;
                }
            }
        }

        /// <summary>
        /// Filters only when CanQualLowerLevel(null) is true. Then it keeps just the rows whose
        /// JobID string SessionQLAJobs.Contains reports as present. Otherwise the table is
        /// untouched.
        /// </summary>
        private void trimLowerLevelQuals(DataTable dt)
        {
            if (CanQualLowerLevel(null))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (!SessionQLAJobs.Contains(dt.Rows[i]["JobID"].ToString()))
                    {
                        dt.Rows.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Removes from dtQuals every row whose QualificationID also appears in dtInValidQuals.
        /// Both values go through Convert.ToInt32, so a DBNull id throws.
        /// </summary>
        private void trimRefresherQuals(DataTable dtQuals, DataTable dtInValidQuals)
        {
            for (int i = 0; i < dtQuals.Rows.Count; i++)
            {
                int qualID = Convert.ToInt32(dtQuals.Rows[i]["QualificationID"]);
                for (int j = 0; j < dtInValidQuals.Rows.Count; j++)
                {
                    int expQualID = Convert.ToInt32(dtInValidQuals.Rows[j]["QualificationID"]);
                    if (qualID == expQualID)
                    {
                        dtQuals.Rows.RemoveAt(i);
                        i--;
                        // After a removal, the inner scan must stop: row i now refers to a
                        // different row, and the outer loop rechecks that index.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Drops person/course rows already covered by completed training, first from dtTraining
        /// and then from dtEquivalentTraining with identical logic. A non-refresher completion
        /// always removes every matching row. A refresher completion removes them only while
        /// CompletedDate plus RefresherPeriod months is still today or later.
        /// </summary>
        private void filterPersonsNeedingTraining(DataTable dtPersons, DataTable dtTraining, DataTable dtEquivalentTraining)
        {
            foreach (DataRow drowTraining in dtTraining.Rows)
            {
                int personID = Convert.ToInt32(drowTraining["PersonID"].ToString());
                int courseID = Convert.ToInt32(drowTraining["CourseID"].ToString());
                // Convert.ToBoolean on the string form accepts only "True" or "False" in any
                // letter case, and throws on anything else.
                bool isRefresher = Convert.ToBoolean(drowTraining["IsRefresher"].ToString());
                DateTime completedDate = Convert.ToDateTime(drowTraining["CompletedDate"].ToString());
                if (drowTraining["RefresherPeriod"] != DBNull.Value)
                {
                    int refreshPeriod = Convert.ToInt32(drowTraining["RefresherPeriod"].ToString());
                    // The completion date becomes a due date. Completed 15 March with a 24-month
                    // period gives 15 March two years on. AddMonths clamps to month end, so 31
                    // January plus 1 gives the last day of February.
                    completedDate = completedDate.AddMonths(refreshPeriod);
                }

                for (int i = 0; i < dtPersons.Rows.Count; i++)
                {
                    int personTrainingID = Convert.ToInt32(dtPersons.Rows[i]["PersonID"].ToString());
                    int personCourseID = Convert.ToInt32(dtPersons.Rows[i]["CourseID"].ToString());
                    if (personID == personTrainingID && courseID == personCourseID)
                    {
                        if (isRefresher)
                        {
                            // A refresher counts as current while its due date has not passed. If
                            // RefresherPeriod is DBNull, the completion date itself is compared,
                            // so a past completion leaves the person listed.
                            if (completedDate >= DateTime.Now)
                            {
                                dtPersons.Rows.RemoveAt(i);
                                i--;
                            }
                        }
                        else
                        {
                            dtPersons.Rows.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
            // Same matching as above, driven by equivalent-course completions. A person removed by
            // direct training is simply no longer found here.
            foreach (DataRow drowTraining in dtEquivalentTraining.Rows)
            {
                int personID = Convert.ToInt32(drowTraining["PersonID"].ToString());
                int courseID = Convert.ToInt32(drowTraining["CourseID"].ToString());
                bool isRefresher = Convert.ToBoolean(drowTraining["IsRefresher"].ToString());
                DateTime completedDate = Convert.ToDateTime(drowTraining["CompletedDate"].ToString());
                if (drowTraining["RefresherPeriod"] != DBNull.Value)
                {
                    int refreshPeriod = Convert.ToInt32(drowTraining["RefresherPeriod"].ToString());
                    completedDate = completedDate.AddMonths(refreshPeriod);
                }

                for (int i = 0; i < dtPersons.Rows.Count; i++)
                {
                    int personTrainingID = Convert.ToInt32(dtPersons.Rows[i]["PersonID"].ToString());
                    int personCourseID = Convert.ToInt32(dtPersons.Rows[i]["CourseID"].ToString());
                    if (personID == personTrainingID && courseID == personCourseID)
                    {
                        if (isRefresher)
                        {
                            if (completedDate >= DateTime.Now)
                            {
                                dtPersons.Rows.RemoveAt(i);
                                i--;
                            }
                        }
                        else
                        {
                            dtPersons.Rows.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds per-course summary columns and fills them from the person rows whose JobID and
        /// CourseId strings both match the course row. TotalPersons gets the match count. The five
        /// text columns get parallel stacks of &lt;div&gt; elements, one entry per matched person,
        /// in dtPersons order.
        /// </summary>
        private void addPersonsNeedingCourse(DataTable dtCourses, DataTable dtPersons)
        {
            dtCourses.Columns.Add("Persons", typeof(string));
            dtCourses.Columns.Add("PersonOrgs", typeof(string));
            dtCourses.Columns.Add("EquivalentCoursesCompleted", typeof(string));
            dtCourses.Columns.Add("PositionPriority", typeof(string));
            dtCourses.Columns.Add("TargetPriority", typeof(string));
            dtCourses.Columns.Add("TotalPersons", typeof(int));
            foreach (DataRow drowCourses in dtCourses.Rows)
            {
                drowCourses["TotalPersons"] = 0;
                string courseID = drowCourses["CourseId"].ToString();
                string requiredJobID = drowCourses["JobID"].ToString();
                ArrayList holders = new ArrayList();
                foreach (DataRow drowPerson in dtPersons.Rows)
                {
                    if (requiredJobID.Equals(drowPerson["JobID"].ToString()) && courseID.Equals(drowPerson["CourseId"].ToString()))
                    {
                        string name = drowPerson["FullName"].ToString();
                        string orgs = drowPerson["Orgs"].ToString();
                        string equivalentCompleted = drowPerson["CourseEquivalentCompleted"].ToString();
                        string posPriority = drowPerson["PositionPriority"].ToString();
                        string targetPriority = drowPerson["TargetPriority"].ToString();

                        PersonHolder personHolder = new PersonHolder(name, orgs, equivalentCompleted, posPriority, targetPriority);
                        holders.Add(personHolder);
                    }
                }
                // Set even when nothing matched, so a course with no candidates shows 0 while its
                // five text columns stay DBNull.
                drowCourses["TotalPersons"] = holders.Count;

                if (holders.Count > 0)
                {
                    // These start as null. C# string concatenation treats null as empty, so the
                    // first += yields just the new <div>.
                    string persons = null;
                    string orgs = null;
                    string equivalents = null;
                    string posPriorities = null;
                    string targetPriorities = null;
                    for (int i = 0; i < holders.Count; i++)
                    {
                        PersonHolder personHolder = (PersonHolder)holders[i];
                        persons += "<div>" + personHolder.Name + "</div>";
                        orgs += "<div>" + personHolder.Orgs + "</div>";
                        if (!string.IsNullOrEmpty(personHolder.EquivalentCompleted))
                        {
                            equivalents += "<div>" + personHolder.EquivalentCompleted + "</div>";
                        }
                        else
                        {
                            // A non-breaking space keeps an empty value from collapsing its <div>.
                            // Entry n then lines up with entry n in Persons and PersonOrgs.
                            equivalents += "<div>&nbsp;</div>";
                        }
                        if (!string.IsNullOrEmpty(personHolder.PositionPriority))
                        {
                            posPriorities += "<div>" + personHolder.PositionPriority + "</div>";
                        }
                        else
                        {
                            posPriorities += "<div>&nbsp;</div>";
                        }
                        if (!string.IsNullOrEmpty(personHolder.TargetPriority))
                        {
                            targetPriorities += "<div>" + personHolder.TargetPriority + "</div>";
                        }
                        else
                        {
                            targetPriorities += "<div>&nbsp;</div>";
                        }
                    }
                    drowCourses["Persons"] = persons;
                    drowCourses["PersonOrgs"] = orgs;
                    drowCourses["EquivalentCoursesCompleted"] = equivalents;
                    drowCourses["PositionPriority"] = posPriorities;
                    drowCourses["TargetPriority"] = targetPriorities;
                }
            }
        }

        /// <summary>
        /// Copies instructor contact fields onto each history row whose InstructorId string
        /// matches. If several instructor rows match, the last one scanned wins. With no match, the
        /// five new columns stay DBNull.
        /// </summary>
        private void setInstructorDetails(DataTable dtHistory, DataTable dtInstructors)
        {
            dtHistory.Columns.Add("InstructorName", typeof(string));
            dtHistory.Columns.Add("WorkPhone", typeof(string));
            dtHistory.Columns.Add("CellPhone", typeof(string));
            dtHistory.Columns.Add("Fax", typeof(string));
            dtHistory.Columns.Add("Email", typeof(string));

            foreach (DataRow drowHistory in dtHistory.Rows)
            {
                string instructorID = drowHistory["InstructorId"].ToString();
                ArrayList holders = new ArrayList();
                foreach (DataRow drowInstructor in dtInstructors.Rows)
                {
                    if (instructorID.Equals(drowInstructor["InstructorId"].ToString()))
                    {
                        string name = drowInstructor["InstructorName"].ToString();
                        string workPhone = drowInstructor["WorkPhone"].ToString();
                        string cellPhone = drowInstructor["CellPhone"].ToString();
                        string fax = drowInstructor["Fax"].ToString();
                        string email = drowInstructor["Email"].ToString();

                        drowHistory["InstructorName"] = name;
                        drowHistory["WorkPhone"] = workPhone;
                        drowHistory["CellPhone"] = cellPhone;
                        drowHistory["Fax"] = fax;
                        drowHistory["Email"] = email;
                    }
                }
            }
        }

        /// <summary>
        /// Clamps each of the eight count columns to 0 when it is DBNull or negative, and leaves
        /// positive values unchanged. For example, -3 becomes 0 and 5 stays 5. Values are read
        /// through their string form, so a non-integer string would throw FormatException.
        /// </summary>
        private void trimWorkforceNeeds(DataTable dtNeeds)
        {
            for (int i = 0; i < dtNeeds.Rows.Count; i++)
            {
                if (dtNeeds.Rows[i]["TotalNeeds"] == DBNull.Value || Convert.ToInt32(dtNeeds.Rows[i]["TotalNeeds"].ToString()) < 0)
                {
                    dtNeeds.Rows[i]["TotalNeeds"] = 0;
                }
                if (dtNeeds.Rows[i]["Qualified"] == DBNull.Value || Convert.ToInt32(dtNeeds.Rows[i]["Qualified"].ToString()) < 0)
                {
                    dtNeeds.Rows[i]["Qualified"] = 0;
                }
                if (dtNeeds.Rows[i]["Qualified1Priority"] == DBNull.Value || Convert.ToInt32(dtNeeds.Rows[i]["Qualified1Priority"].ToString()) < 0)
                {
                    dtNeeds.Rows[i]["Qualified1Priority"] = 0;
                }
                if (dtNeeds.Rows[i]["TraineeQualified"] == DBNull.Value || Convert.ToInt32(dtNeeds.Rows[i]["TraineeQualified"].ToString()) < 0)
                {
                    dtNeeds.Rows[i]["TraineeQualified"] = 0;
                }
                if (dtNeeds.Rows[i]["PositionTarget"] == DBNull.Value || Convert.ToInt32(dtNeeds.Rows[i]["PositionTarget"].ToString()) < 0)
                {
                    dtNeeds.Rows[i]["PositionTarget"] = 0;
                }
                if (dtNeeds.Rows[i]["PositionTarget1Priority"] == DBNull.Value || Convert.ToInt32(dtNeeds.Rows[i]["PositionTarget1Priority"].ToString()) < 0)
                {
                    dtNeeds.Rows[i]["PositionTarget1Priority"] = 0;
                }
                if (dtNeeds.Rows[i]["AdditionalNeeded"] == DBNull.Value || Convert.ToInt32(dtNeeds.Rows[i]["AdditionalNeeded"].ToString()) < 0)
                {
                    dtNeeds.Rows[i]["AdditionalNeeded"] = 0;
                }
                if (dtNeeds.Rows[i]["MaxNeeded"] == DBNull.Value || Convert.ToInt32(dtNeeds.Rows[i]["MaxNeeded"].ToString()) < 0)
                {
                    dtNeeds.Rows[i]["MaxNeeded"] = 0;
                }
            }
        }

        /// <summary>
        /// Merges history rows sharing CourseID and InstructorID into the first such row.
        /// DateTaught, HoursTaught and InstructorLevel are stacked as &lt;div&gt; lists in new
        /// *Html columns, and the merged rows are deleted. Rows A(course 5, instructor 2), B(course
        /// 7) and C(course 5, instructor 2) become A carrying two dates and B; C is removed.
        /// </summary>
        private void trimHistory(DataTable dtHistory)
        {
            dtHistory.Columns.Add("DateTaughtHtml", typeof(string));
            dtHistory.Columns.Add("HoursTaughtHtml", typeof(string));
            dtHistory.Columns.Add("InstructorLevelHtml", typeof(string));
            for (int i = 0; i < dtHistory.Rows.Count; i++)
            {
                int historyID = Convert.ToInt32(dtHistory.Rows[i]["InstructorHistoryID"].ToString());
                int courseID = Convert.ToInt32(dtHistory.Rows[i]["CourseID"].ToString());
                int instructorID = Convert.ToInt32(dtHistory.Rows[i]["InstructorID"].ToString());
                // ToShortDateString uses the current culture's short date pattern.
                string dateHtml = "<div>" + Convert.ToDateTime(dtHistory.Rows[i]["DateTaught"].ToString()).ToShortDateString() + "</div>";
                string hoursHtml = "<div>" + dtHistory.Rows[i]["HoursTaught"].ToString() + "</div>";
                string levelHtml = "<div>" + dtHistory.Rows[i]["InstructorLevel"].ToString() + "</div>";
                for (int j = 0; j < dtHistory.Rows.Count; j++)
                {
                    int trainHistoryID = Convert.ToInt32(dtHistory.Rows[j]["InstructorHistoryID"].ToString());
                    int trainCourseID = Convert.ToInt32(dtHistory.Rows[j]["CourseID"].ToString());
                    int trainInstructorID = Convert.ToInt32(dtHistory.Rows[j]["InstructorID"].ToString());
                    // The history ID check keeps row i from matching itself. Earlier rows have
                    // already absorbed their matches, so every removal happens after index i, and
                    // i stays valid.
                    if (trainCourseID == courseID && trainInstructorID == instructorID && trainHistoryID != historyID)
                    {
                        dateHtml += "<div>" + Convert.ToDateTime(dtHistory.Rows[j]["DateTaught"].ToString()).ToShortDateString() + "</div>";
                        hoursHtml += "<div>" + dtHistory.Rows[j]["HoursTaught"].ToString() + "</div>";
                        levelHtml += "<div>" + dtHistory.Rows[j]["InstructorLevel"].ToString() + "</div>";
                        dtHistory.Rows.RemoveAt(j);
                        j--;
                    }
                }
                dtHistory.Rows[i]["DateTaughtHtml"] = dateHtml;
                dtHistory.Rows[i]["HoursTaughtHtml"] = hoursHtml;
                dtHistory.Rows[i]["InstructorLevelHtml"] = levelHtml;
            }
            // The source columns can be dropped only after the loop, because the loop reads them
            // for every row.
            dtHistory.Columns.Remove("DateTaught");
            dtHistory.Columns.Remove("HoursTaught");
            dtHistory.Columns.Remove("InstructorLevel");
        }

        /// <summary>
        /// Adds three columns to each person row, stacking JobCode, HazardType and TargetPriority
        /// from every priority row with the same CourseID and PersonID as &lt;div&gt; lists. The
        /// priority JobCode ends up in the TargetPosition column. Persons without a match are
        /// assigned null.
        /// </summary>
        private void setPlannedPriorities(DataTable dtPersons, DataTable dtPriorities)
        {
            dtPersons.Columns.Add("TargetPosition", typeof(string));
            dtPersons.Columns.Add("HazardType", typeof(string));
            dtPersons.Columns.Add("TargetPriority", typeof(string));

            foreach (DataRow drowPerson in dtPersons.Rows)
            {
                int courseID = Convert.ToInt32(drowPerson["CourseID"].ToString());
                int personID = Convert.ToInt32(drowPerson["PersonID"].ToString());
                string jobCode = null;
                string hazardType = null;
                string priority = null;
                for (int i = 0; i < dtPriorities.Rows.Count; i++)
                {
                    if (courseID == Convert.ToInt32(dtPriorities.Rows[i]["CourseID"].ToString()) && personID == Convert.ToInt32(dtPriorities.Rows[i]["PersonID"].ToString()))
                    {
                        jobCode += "<div>" + dtPriorities.Rows[i]["JobCode"].ToString() + "</div>";
                        hazardType += "<div>" + dtPriorities.Rows[i]["HazardType"].ToString() + "</div>";
                        priority += "<div>" + dtPriorities.Rows[i]["TargetPriority"].ToString() + "</div>";
                    }
                }
                drowPerson["TargetPosition"] = jobCode;
                drowPerson["HazardType"] = hazardType;
                drowPerson["TargetPriority"] = priority;
            }
        }

        /// <summary>
        /// Removes a person row when any completed-course row has the same CourseID and PersonID.
        /// The break ends the inner scan because row i has changed.
        /// </summary>
        private void trimCandidatesCompletedCourse(DataTable dtPersons, DataTable dtCompletedCourses)
        {
            for (int i = 0; i < dtPersons.Rows.Count; i++)
            {
                int courseID = Convert.ToInt32(dtPersons.Rows[i]["CourseID"].ToString());
                int personID = Convert.ToInt32(dtPersons.Rows[i]["PersonID"].ToString());
                for (int j = 0; j < dtCompletedCourses.Rows.Count; j++)
                {
                    if (courseID == Convert.ToInt32(dtCompletedCourses.Rows[j]["CourseID"].ToString()) && personID == Convert.ToInt32(dtCompletedCourses.Rows[j]["PersonID"].ToString()))
                    {
                        dtPersons.Rows.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Collapses target rows sharing CourseID and PersonID into the first one, overwriting its
        /// JobCode and HazardType with stacked &lt;div&gt; lists. The stacked priorities go into
        /// TargetPriorityHtml, and the TargetPriority column is dropped. Three rows for one person
        /// and course leave one row with three &lt;div&gt; entries per column.
        /// </summary>
        private void trimTargets(DataTable dtTargets)
        {
            dtTargets.Columns.Add("TargetPriorityHtml", typeof(string));
            for (int i = 0; i < dtTargets.Rows.Count; i++)
            {
                int courseID = Convert.ToInt32(dtTargets.Rows[i]["CourseID"].ToString());
                int personID = Convert.ToInt32(dtTargets.Rows[i]["PersonID"].ToString());
                string jobCode = null;
                string hazardType = null;
                string priority = null;
                int targetCount = 0;
                for (int j = 0; j < dtTargets.Rows.Count; j++)
                {
                    if (courseID == Convert.ToInt32(dtTargets.Rows[j]["CourseID"].ToString()) && personID == Convert.ToInt32(dtTargets.Rows[j]["PersonID"].ToString()))
                    {
                        // The first match is row i itself, since earlier duplicates were already
                        // removed. Only the second and later matches are deleted.
                        targetCount++;
                        jobCode += "<div>" + dtTargets.Rows[j]["JobCode"].ToString() + "</div>";
                        hazardType += "<div>" + dtTargets.Rows[j]["HazardType"].ToString() + "</div>";
                        priority += "<div>" + dtTargets.Rows[j]["TargetPriority"].ToString() + "</div>";
                        if (targetCount > 1)
                        {
                            dtTargets.Rows.RemoveAt(j);
                            j--;
                        }
                    }
                }
                // These are written after the inner loop, so the scan above still read this row's
                // own JobCode and HazardType unchanged.
                dtTargets.Rows[i]["JobCode"] = jobCode;
                dtTargets.Rows[i]["HazardType"] = hazardType;
                dtTargets.Rows[i]["TargetPriorityHtml"] = priority;
            }
            dtTargets.Columns.Remove("TargetPriority");
        }

        /// <summary>
        /// Removes rows from both the planned table and the target table when the same PersonID and
        /// CourseID appears in dtCourseEquivalents. The two tables are filtered independently with
        /// identical logic.
        /// </summary>
        private void trimCandidateCourses(DataTable dtPersonsPlanned, DataTable dtPersonsTargets, DataTable dtCourseEquivalents)
        {
            for (int i = 0; i < dtPersonsPlanned.Rows.Count; i++)
            {
                int personID = Convert.ToInt32(dtPersonsPlanned.Rows[i]["PersonID"]);
                int courseID = Convert.ToInt32(dtPersonsPlanned.Rows[i]["CourseID"]);

                for (int j = 0; j < dtCourseEquivalents.Rows.Count; j++)
                {
                    int completedPersonID = Convert.ToInt32(dtCourseEquivalents.Rows[j]["PersonID"]);
                    int completedCourseID = Convert.ToInt32(dtCourseEquivalents.Rows[j]["CourseID"]);
                    if (personID == completedPersonID && courseID == completedCourseID)
                    {
                        dtPersonsPlanned.Rows.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }

            for (int i = 0; i < dtPersonsTargets.Rows.Count; i++)
            {
                int personID = Convert.ToInt32(dtPersonsTargets.Rows[i]["PersonID"]);
                int courseID = Convert.ToInt32(dtPersonsTargets.Rows[i]["CourseID"]);
                for (int j = 0; j < dtCourseEquivalents.Rows.Count; j++)
                {
                    int completedPersonID = Convert.ToInt32(dtCourseEquivalents.Rows[j]["PersonID"]);
                    int completedCourseID = Convert.ToInt32(dtCourseEquivalents.Rows[j]["CourseID"]);
                    if (personID == completedPersonID && courseID == completedCourseID)
                    {
                        dtPersonsTargets.Rows.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For each row, first deletes later rows with the same PersonID and CourseID. It then
        /// deletes the row itself if that pair appears in dtPersonCourses, or else in
        /// dtPersonEquivalentCourses. Each person/course pair is thus kept at most once, and only
        /// when neither table lists it.
        /// </summary>
        private void trimPersons(DataTable dtPersons, DataTable dtPersonCourses, DataTable dtPersonEquivalentCourses)
        {
            for (int i = 0; i < dtPersons.Rows.Count; i++)
            {
                int personID = Convert.ToInt32(dtPersons.Rows[i]["PersonID"]);
                int courseID = Convert.ToInt32(dtPersons.Rows[i]["CourseID"]);
                bool removed = false;
                for (int j = 0; j < dtPersons.Rows.Count; j++)
                {
                    int personPersonID = Convert.ToInt32(dtPersons.Rows[j]["PersonID"]);
                    int personCourseID = Convert.ToInt32(dtPersons.Rows[j]["CourseID"]);
                    // The i != j test spares the row being processed. Earlier duplicates were
                    // already removed on previous passes, so j never deletes below i.
                    if (personID == personPersonID && courseID == personCourseID && i != j)
                    {
                        dtPersons.Rows.RemoveAt(j);
                        j--;
                    }
                }
                for (int j = 0; j < dtPersonCourses.Rows.Count; j++)
                {
                    int personCoursePersonID = Convert.ToInt32(dtPersonCourses.Rows[j]["PersonID"]);
                    int personCourseCourseID = Convert.ToInt32(dtPersonCourses.Rows[j]["CourseID"]);
                    if (personID == personCoursePersonID && courseID == personCourseCourseID)
                    {
                        dtPersons.Rows.RemoveAt(i);
                        i--;
                        removed = true;
                        break;
                    }
                }
                // Row i is gone, so the equivalent-course check would test a different row.
                // Skipping to the next pass avoids that.
                if (removed)
                {
                    continue;
                }
                for (int j = 0; j < dtPersonEquivalentCourses.Rows.Count; j++)
                {
                    int personCoursePersonID = Convert.ToInt32(dtPersonEquivalentCourses.Rows[j]["PersonID"]);
                    int personCourseCourseID = Convert.ToInt32(dtPersonEquivalentCourses.Rows[j]["CourseID"]);
                    if (personID == personCoursePersonID && courseID == personCourseCourseID)
                    {
                        dtPersons.Rows.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets PersonCount to the number of dtPersonCourse rows with the same CourseID string. It
        /// counts rows, not distinct persons, and gives 0 when nothing matches.
        /// </summary>
        private void addPersonCourseCount(DataTable dtCourses, DataTable dtPersonCourse)
        {
            dtCourses.Columns.Add("PersonCount", typeof(int));
            for (int i = 0; i < dtCourses.Rows.Count; i++)
            {
                int count = 0;
                for (int j = 0; j < dtPersonCourse.Rows.Count; j++)
                {
                    if (dtCourses.Rows[i]["CourseID"].ToString() == dtPersonCourse.Rows[j]["CourseID"].ToString())
                    {
                        count++;
                    }
                }
                dtCourses.Rows[i]["PersonCount"] = count;
            }
        }

        /// <summary>
        /// Sets StudentCount to the number of dtPersonCourse rows sharing the ScheduledCourseID
        /// string, using the same counting as addPersonCourseCount.
        /// </summary>
        private void addPersonScheduledCourseCount(DataTable dtScheduledCourses, DataTable dtPersonCourse)
        {
            dtScheduledCourses.Columns.Add("StudentCount", typeof(int));
            for (int i = 0; i < dtScheduledCourses.Rows.Count; i++)
            {
                int count = 0;
                for (int j = 0; j < dtPersonCourse.Rows.Count; j++)
                {
                    if (dtScheduledCourses.Rows[i]["ScheduledCourseID"].ToString() == dtPersonCourse.Rows[j]["ScheduledCourseID"].ToString())
                    {
                        count++;
                    }
                }
                dtScheduledCourses.Rows[i]["StudentCount"] = count;
            }
        }

        /// <summary>
        /// Reads the IsDuplicate flag from Session once and removes it, so a later call without a
        /// new flag marks certificates as not duplicate. It then stamps the same value on every
        /// certificate row.
        /// </summary>
        private void setCertificateDuplicates(DataTable dtCerts)
        {
            bool isDuplicate = false;
            if (Session["IsDuplicate"] != null)
            {
                isDuplicate = (bool)Session["IsDuplicate"];
                Session.Remove("IsDuplicate");
            }

            dtCerts.Columns.Add("Duplicate", typeof(bool));
            foreach (DataRow drowCert in dtCerts.Rows)
            {
                drowCert["Duplicate"] = isDuplicate;
            }
        }

        /// <summary>
        /// Fills Completed for each required-training row with the short date of a matching
        /// completion, checking direct completions first and then equivalent courses. If neither is
        /// found, it writes "Missing". A DataColumn built without a type holds strings.
        /// </summary>
        private void addCompletedTraining(DataTable dtRequiredTraining, DataTable dtCompletedTraining, DataTable dtEquivalentCourses)
        {
            dtRequiredTraining.Columns.Add(new DataColumn("Completed"));

            foreach (DataRow drowRequiredTraining in dtRequiredTraining.Rows)
            {
                bool foundTraining = false;
                int courseID = Convert.ToInt32(drowRequiredTraining["CourseId"].ToString());
                int personID = Convert.ToInt32(drowRequiredTraining["PersonId"].ToString());

                foreach (DataRow drowCompletedTraining in dtCompletedTraining.Rows)
                {
                    int compCourseID = Convert.ToInt32(drowCompletedTraining["CourseId"].ToString());
                    int compPersonID = Convert.ToInt32(drowCompletedTraining["PersonId"].ToString());
                    if (courseID == compCourseID && personID == compPersonID)
                    {
                        DateTime completedString = Convert.ToDateTime(drowCompletedTraining["CompletedDate"].ToString());
                        drowRequiredTraining["Completed"] = completedString.ToShortDateString();
                        foundTraining = true;
                        // Only the first matching completion row is used, in dtCompletedTraining
                        // order.
                        break;
                    }
                }

                if (!foundTraining)
                {
                    // Equivalence rows whose CourseId is the required course name an
                    // EquivalentCourseId the person may have completed instead. For required
                    // course 10 with an equivalence row (CourseId 10, EquivalentCourseId 12), a
                    // completion of course 12 by the same person supplies the date.
                    foreach (DataRow drowEquivalent in dtEquivalentCourses.Rows)
                    {
                        int equalCourseID = Convert.ToInt32(drowEquivalent["EquivalentCourseId"].ToString());
                        int reqCourseID = Convert.ToInt32(drowEquivalent["CourseId"].ToString());

                        if (reqCourseID == courseID)
                        {
                            foreach (DataRow drowTraining in dtCompletedTraining.Rows)
                            {
                                // equalPersonID holds the completed row's CourseId, which is
                                // compared with the equivalent course, and equalsPersonID holds
                                // its PersonId.
                                int equalPersonID = Convert.ToInt32(drowTraining["CourseId"].ToString());
                                int equalsPersonID = Convert.ToInt32(drowTraining["PersonId"].ToString());
                                if (equalCourseID == equalPersonID && personID == equalsPersonID)
                                {
                                    DateTime completedString = Convert.ToDateTime(drowTraining["CompletedDate"].ToString());
                                    drowRequiredTraining["Completed"] = completedString.ToShortDateString();
                                    foundTraining = true;
                                    break;
                                }
                            }
                            // Stops scanning further equivalences once one supplied a date, so the
                            // first one found wins.
                            if (foundTraining)
                                break;
                        }
                    }
                }

                if (!foundTraining)
                {
                    drowRequiredTraining["Completed"] = "Missing";
                }
            }
        }

        /// <summary>
        /// Builds three display strings per scheduled course: Dates from the start and end dates
        /// plus optional times, Location from facility and address, and InstructorInfo from name
        /// and work phone.
        /// </summary>
        private void combineTrainingAnnouncementFields(DataTable dtCourses)
        {
            dtCourses.Columns.Add("Location");
            dtCourses.Columns.Add("Dates");
            dtCourses.Columns.Add("InstructorInfo");
            foreach (DataRow drowCourse in dtCourses.Rows)
            {
                DateTime startDate = Convert.ToDateTime(drowCourse["StartDate"]);
                DateTime endDate = Convert.ToDateTime(drowCourse["EndDate"]);

                string startTime = null;
                string endTime = null;

                if (drowCourse["StartTime"] != null && drowCourse["StartTime"] != DBNull.Value)
                {
                    startTime = drowCourse["StartTime"].ToString();
                }

                if (drowCourse["EndTime"] != null && drowCourse["EndTime"] != DBNull.Value)
                {
                    endTime = drowCourse["EndTime"].ToString();
                }

                string dates = "";

                // Only the month is compared, and the year shown is always the end date's year.
                // Same-month courses print "MMMM dd - dd, year", and others repeat the end month
                // name. Month names follow the current culture.
                if (startDate.Month == endDate.Month)
                {
                    dates = startDate.ToString("MMMM dd") + " - " + endDate.ToString("dd") + ", " + endDate.Year;
                }
                else
                {
                    dates = startDate.ToString("MMMM dd") + " - " + endDate.ToString("MMMM dd") + ", " + endDate.Year;
                }

                // Times are appended only when both are present. A course with only a start time
                // shows dates alone.
                if (!string.IsNullOrEmpty(startTime) && !string.IsNullOrEmpty(endTime))
                {
                    dates += " " + startTime + " - " + endTime;
                }

                drowCourse["Dates"] = dates;

                string location = "";

                if (drowCourse["FacilityName"] != null && drowCourse["FacilityName"] != DBNull.Value)
                {
                    location = drowCourse["FacilityName"].ToString();
                }
                if (drowCourse["Address"] != null && drowCourse["Address"] != DBNull.Value)
                {
                    // The line break is inserted only between two present values, so a lone
                    // address has no leading newline.
                    if (!string.IsNullOrEmpty(location))
                    {
                        location += Environment.NewLine;
                    }
                    location += drowCourse["Address"].ToString();
                }

                drowCourse["Location"] = location;

                string instructor = "";
                if (drowCourse["InstructorName"] != null && drowCourse["InstructorName"] != DBNull.Value)
                {
                    instructor = drowCourse["InstructorName"].ToString();
                }
                if (drowCourse["InstructorWorkPhone"] != null && drowCourse["InstructorWorkPhone"] != DBNull.Value)
                {
                    instructor += " " + drowCourse["InstructorWorkPhone"].ToString();
                }
                // Trim removes the leading space left when a work phone exists without a name.
                drowCourse["InstructorInfo"] = instructor.Trim();
            }
        }

        /// <summary>
        /// Makes sure ds has a DisplayPersonsInfo table with one Boolean column, creating it if
        /// absent. A row is added only while the table is empty, so the first call's flag stays and
        /// later calls change nothing.
        /// </summary>
        public void addPersonInfoTables(DataSet ds, bool displayPersonsInfo)
        {
            DataTable dtDisplayPersonsInfo = null;
            if (!ds.Tables.Contains("DisplayPersonsInfo"))
            {
                dtDisplayPersonsInfo = new DataTable();
                dtDisplayPersonsInfo.TableName = "DisplayPersonsInfo";
                dtDisplayPersonsInfo.Columns.Add("DisplayPersonsInfo", typeof(Boolean));
                ds.Tables.Add(dtDisplayPersonsInfo);
            }
            else
            {
                dtDisplayPersonsInfo = ds.Tables["DisplayPersonsInfo"];
            }

            DataRow dr = dtDisplayPersonsInfo.NewRow();
            if (displayPersonsInfo)
            {
                dr["DisplayPersonsInfo"] = true;
            }
            else
            {
                dr["DisplayPersonsInfo"] = false;
            }

            // If the table already has a row, the new row from NewRow is never added and is
            // discarded.
            if (dtDisplayPersonsInfo.Rows.Count == 0)
            {
                dtDisplayPersonsInfo.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Same create-or-reuse pattern for a DisplayQualifications table. Only the flag passed on
        /// the first call that finds the table empty is stored.
        /// </summary>
        public void addQualificationsTables(DataSet ds, bool displayQualificationsInfo)
        {
            DataTable dtDisplayQualificationsInfo = null;
            if (!ds.Tables.Contains("DisplayQualifications"))
            {
                dtDisplayQualificationsInfo = new DataTable();
                dtDisplayQualificationsInfo.TableName = "DisplayQualifications";
                dtDisplayQualificationsInfo.Columns.Add("DisplayQualifications", typeof(Boolean));
                ds.Tables.Add(dtDisplayQualificationsInfo);
            }
            else
            {
                dtDisplayQualificationsInfo = ds.Tables["DisplayQualifications"];
            }

            DataRow dr = dtDisplayQualificationsInfo.NewRow();
            if (displayQualificationsInfo)
            {
                dr["DisplayQualifications"] = true;
            }
            else
            {
                dr["DisplayQualifications"] = false;
            }

            if (dtDisplayQualificationsInfo.Rows.Count == 0)
            {
                dtDisplayQualificationsInfo.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Same pattern for DisplayTargetPositions. Later calls leave the first stored flag
        /// unchanged.
        /// </summary>
        public void addTargetPositionTables(DataSet ds, bool displayTargetPositionInfo)
        {
            DataTable dtDisplayTargetPositionInfo = null;
            if (!ds.Tables.Contains("DisplayTargetPositions"))
            {
                dtDisplayTargetPositionInfo = new DataTable();
                dtDisplayTargetPositionInfo.TableName = "DisplayTargetPositions";
                dtDisplayTargetPositionInfo.Columns.Add("DisplayTargetPositions", typeof(Boolean));
                ds.Tables.Add(dtDisplayTargetPositionInfo);
            }
            else
            {
                dtDisplayTargetPositionInfo = ds.Tables["DisplayTargetPositions"];
            }

            DataRow dr = dtDisplayTargetPositionInfo.NewRow();
            if (displayTargetPositionInfo)
            {
                dr["DisplayTargetPositions"] = true;
            }
            else
            {
                dr["DisplayTargetPositions"] = false;
            }

            if (dtDisplayTargetPositionInfo.Rows.Count == 0)
            {
                dtDisplayTargetPositionInfo.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Same pattern for DisplayTaskBooks, holding a single Boolean row once added.
        /// </summary>
        public void addTaskBooksTables(DataSet ds, bool displayTaskBooksInfo)
        {
            DataTable dtDisplayTaskBooksInfo = null;
            if (!ds.Tables.Contains("DisplayTaskBooks"))
            {
                dtDisplayTaskBooksInfo = new DataTable();
                dtDisplayTaskBooksInfo.TableName = "DisplayTaskBooks";
                dtDisplayTaskBooksInfo.Columns.Add("DisplayTaskBooks", typeof(Boolean));
                ds.Tables.Add(dtDisplayTaskBooksInfo);
            }
            else
            {
                dtDisplayTaskBooksInfo = ds.Tables["DisplayTaskBooks"];
            }

            DataRow dr = dtDisplayTaskBooksInfo.NewRow();
            if (displayTaskBooksInfo)
            {
                dr["DisplayTaskBooks"] = true;
            }
            else
            {
                dr["DisplayTaskBooks"] = false;
            }

            if (dtDisplayTaskBooksInfo.Rows.Count == 0)
            {
                dtDisplayTaskBooksInfo.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Same pattern for DisplayTraining. The table and its single row persist in ds, so
        /// repeated calls neither add rows nor update the flag.
        /// </summary>
        public void addTrainingTables(DataSet ds, bool displayTrainingInfo)
        {
            DataTable dtDisplayTrainingInfo = null;
            if (!ds.Tables.Contains("DisplayTraining"))
            {
                dtDisplayTrainingInfo = new DataTable();
                dtDisplayTrainingInfo.TableName = "DisplayTraining";
                dtDisplayTrainingInfo.Columns.Add("DisplayTraining", typeof(Boolean));
                ds.Tables.Add(dtDisplayTrainingInfo);
            }
            else
            {
                dtDisplayTrainingInfo = ds.Tables["DisplayTraining"];
            }

            DataRow dr = dtDisplayTrainingInfo.NewRow();
            if (displayTrainingInfo)
            {
                dr["DisplayTraining"] = true;
            }
            else
            {
                dr["DisplayTraining"] = false;
            }

            if (dtDisplayTrainingInfo.Rows.Count == 0)
            {
                dtDisplayTrainingInfo.Rows.Add(dr);
            }
        }
    }
}
