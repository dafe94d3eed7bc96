/*
 * Builds the report-side data for a report page. There are two kinds of helper. One kind adds
 * small flag, count, date and e-mail tables to a report DataSet, creating each table by name the
 * first time and then reusing it. The other kind collects the filter controls into a Hashtable of
 * parameters. lbFinish_Click and CreateCSV clear ViewID, read ReportCode from the "RC" query
 * string, and pick a builder from the active filter view and that code. The builder assigns its
 * Hashtable to ReportParam, and the handler then calls togglePanels or toggleCSVPanels. The
 * builders read ReportCode, the Session keys PersonID and ScheduledCourseId, and the page
 * controls, so they depend on the handler having set ReportCode first.
 */
using System;
using System.Linq;
using System.Collections;
using LORNEVO;
using System.Collections.Generic;
using System.Data;

namespace TorveLia
{
    public partial class wfReportsMain : BasePage
    {
        /// <summary>
        /// Gets or creates the one-column "DisplayExperience" table and stores the flag in it. The
        /// table never holds more than one row through this method, and the first call's value
        /// wins. Calling with true and then false leaves the table holding true, because the second
        /// row is built but never attached.
        /// </summary>
        public void addExperienceTables(System.Data.DataSet ds, bool displayExperienceInfo)
        {
            DataTable dispExp = null;
            if (!ds.Tables.Contains("DisplayExperience"))
            {
                dispExp = new DataTable();
                dispExp.TableName = "DisplayExperience";
                dispExp.Columns.Add("DisplayExperience", typeof(bool));
                ds.Tables.Add(dispExp);
            }
            else
                dispExp = ds.Tables["DisplayExperience"];

            // NewRow only creates a detached row with the table's schema. The row joins the table
            // only if the table is still empty below.
            DataRow dispExpRow = dispExp.NewRow();
            if (displayExperienceInfo)
                dispExpRow["DisplayExperience"] = true;
            else
                dispExpRow["DisplayExperience"] = false;

            // Stops a second call from adding a second flag row, so the table keeps exactly one
            // row.
            if (dispExp.Rows.Count == 0)
            {
                dispExp.Rows.Add(dispExpRow);
            }
        }

        /// <summary>
        /// Works like addExperienceTables but uses the "DisplayCourseEquivalencies" table and
        /// column. Only the first flag written survives repeated calls.
        /// </summary>
        public void addCourseEquivalenciesTables(System.Data.DataSet ds, bool displayCourseEquivalenciesInfo)
        {
            DataTable dispCE = null;
            if (!ds.Tables.Contains("DisplayCourseEquivalencies"))
            {
                dispCE = new DataTable();
                dispCE.TableName = "DisplayCourseEquivalencies";
                dispCE.Columns.Add("DisplayCourseEquivalencies", typeof(bool));
                ds.Tables.Add(dispCE);
            }
            else
                dispCE = ds.Tables["DisplayCourseEquivalencies"];

            DataRow dispCERow = dispCE.NewRow();
            if (displayCourseEquivalenciesInfo)
                dispCERow["DisplayCourseEquivalencies"] = true;
            else
                dispCERow["DisplayCourseEquivalencies"] = false;

            if (dispCE.Rows.Count == 0)
            {
                dispCE.Rows.Add(dispCERow);
            }

        }

        /// <summary>
        /// Works like addExperienceTables but uses the "DisplayAttachments" table and column. It
        /// keeps a single flag row, and the first caller's value is the one that stays.
        /// </summary>
        public void addAttachmentsTables(System.Data.DataSet ds, bool displayAttachmentsInfo)
        {
            DataTable dispAtt = null;
            if (!ds.Tables.Contains("DisplayAttachments"))
            {
                dispAtt = new DataTable();
                dispAtt.TableName = "DisplayAttachments";
                dispAtt.Columns.Add("DisplayAttachments", typeof(bool));
                ds.Tables.Add(dispAtt);
            }
            else
                dispAtt = ds.Tables["DisplayAttachments"];

            DataRow dispAttRow = dispAtt.NewRow();
            if (displayAttachmentsInfo)
                dispAttRow["DisplayAttachments"] = true;
            else
                dispAttRow["DisplayAttachments"] = false;

            if (dispAtt.Rows.Count == 0)
            {
                dispAtt.Rows.Add(dispAttRow);
            }
        }

        /// <summary>
        /// Removes from dtPersons, in place, every person-course row whose pair of CourseID and
        /// PersonID also appears in dtCompletedTraining. Only courses listed in dtCourses are
        /// considered. The CourseID and PersonID columns of dtPersons, and CourseID of
        /// dtCompletedTraining, are read with Field&lt;int&gt;, so they must be int-typed with no
        /// DBNull values, or the query throws. Example: dtPersons has rows (course 5, person 1) and
        /// (5, 2), and person 2 completed course 5. Only (5, 1) remains.
        /// </summary>
        private void removePersonsWithCompletedCourses(DataTable dtCourses, DataTable dtPersons, DataTable dtCompletedTraining)
        {
            //loop through all courses
            for (int i = 0; i < dtCourses.Rows.Count; i++)
            {
                // Convert.ToInt32 accepts any convertible CourseID type here, unlike the
                // Field<int> reads against the other two tables.
                int courseId = Convert.ToInt32(dtCourses.Rows[i]["CourseID"]);

                //get all the persons who have completed this course
                List<object> completedPersonIdsList = dtCompletedTraining.AsEnumerable()
                    .Where(compCourseRow => compCourseRow.Field<int>("CourseID") == courseId)
                    .Select(compCourseRow => compCourseRow["PersonID"]).ToList();

                // If a person is listed twice as completing a course, the second pass finds
                // nothing left to remove, so duplicates do no harm.
                foreach (object personIdObj in completedPersonIdsList)
                {
                    // PersonID is read as object from the completed table and converted here, so
                    // that table's PersonID need not be int-typed.
                    int personId = Convert.ToInt32(personIdObj);
                    //remove the rows from the dtPersons table that have the courseId and personId in them
                    List<DataRow> personRows = dtPersons.AsEnumerable()
                        .Where(personCourseRow => personCourseRow.Field<int>("CourseID") == courseId && personCourseRow.Field<int>("PersonID") == personId).ToList();

                    // The matches were copied into a List first, so removing rows does not alter
                    // the collection being enumerated. Rows.Remove takes each row out of the table
                    // outright rather than marking it deleted.
                    foreach (DataRow personRow in personRows)
                    {
                        dtPersons.Rows.Remove(personRow);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a one-row "PersonCourseCount" table holding dtPersons.Rows.Count, the number of
        /// person-course rows rather than distinct persons. Three rows for two people gives 3. The
        /// count is fixed when the table is first created, and later calls leave it unchanged. If
        /// this runs after removePersonsWithCompletedCourses, the count excludes the removed rows.
        /// </summary>
        private void addTotalPersonCourseCount(DataSet ds, DataTable dtPersons)
        {
            if (!ds.Tables.Contains("PersonCourseCount"))
            {
                DataTable dtPersonCourseCount = new DataTable();
                dtPersonCourseCount.TableName = "PersonCourseCount";
                dtPersonCourseCount.Columns.Add("TotalCount", typeof(int));
                DataRow row = dtPersonCourseCount.NewRow();
                row["TotalCount"] = dtPersons.Rows.Count;
                dtPersonCourseCount.Rows.Add(row);
                ds.Tables.Add(dtPersonCourseCount);
            }
        }

        /// <summary>
        /// Adds the TotalCount and OutsideStudentCount columns to dtCourses and fills them per
        /// course from the matching dtPersons rows. Adding a column name the table already has
        /// throws, so this can run only once per dtCourses table. Example: course 7 has three rows
        /// with Orgs "Outside Student", "outside student" and "Staff". It gets TotalCount 3 and
        /// OutsideStudentCount 2.
        /// </summary>
        private void addTotalPersonCompletedCourseCount(DataSet ds, DataTable dtCourses, DataTable dtPersons)
        {
            //add columns to courses datatable to save numbers easier
            dtCourses.Columns.Add("TotalCount", typeof(int));   //total people who completed course
            dtCourses.Columns.Add("OutsideStudentCount", typeof(int));  //total people who completed course who are outside students

            //loop through all courses
            for (int i = 0; i < dtCourses.Rows.Count; i++)
            {
                // Each course row is updated by its index, so the loop writes both counts into the
                // same row it read the CourseID from.
                int courseId = Convert.ToInt32(dtCourses.Rows[i]["CourseID"]);

                //get all the persons who have completed this course
                List<DataRow> courseRows = dtPersons.AsEnumerable()
                    .Where(compCourseRow => compCourseRow.Field<int>("CourseID") == courseId).ToList();

                //save total count in dtCourses
                dtCourses.Rows[i]["TotalCount"] = courseRows.Count;

                //save outside student total count in dtCourses
                dtCourses.Rows[i]["OutsideStudentCount"] = courseRows.Count(c => c.Field<string>("Orgs").ToUpper() == "Outside Student".ToUpper());
            }
        }

        /// <summary>
        /// Adds a one-row "ReportDates" table holding the start and end dates exactly as the
        /// strings passed in, without parsing. If the table already exists, the first dates stay
        /// and these are ignored.
        /// </summary>
        private void addDateTable(DataSet ds, string startDate, string endDate)
        {
            if (!ds.Tables.Contains("ReportDates"))
            {
                DataTable dtDates = new DataTable();
                dtDates.TableName = "ReportDates";
                dtDates.Columns.Add("StartDate", typeof(string));
                dtDates.Columns.Add("EndDate", typeof(string));
                DataRow row = dtDates.NewRow();
                row["StartDate"] = startDate;
                row["EndDate"] = endDate;
                dtDates.Rows.Add(row);
                ds.Tables.Add(dtDates);
            }
        }

        /// <summary>
        /// Splits dtPersons into distinct people with an e-mail and people without, for a report
        /// that lists both, plus a DisplayEmail flag table. The three tables are created together
        /// only when none of them exists. Otherwise all three are fetched by name, so they are
        /// treated as a set. dtPersons must have PersonID, FullName and Email columns. The two
        /// person lists are filled only when displayEmail is true.
        /// </summary>
        public void addEmailTables(System.Data.DataSet ds, DataTable dtPersons, bool displayEmail)
        {
            DataTable dtEmail = null;
            DataTable dtPersonsWithEmailTable = null;
            DataTable dtPersonsWithNoEmailTable = null;

            if (!ds.Tables.Contains("PersonsWithEmail") && !ds.Tables.Contains("PersonsWithNoEmail") && !ds.Tables.Contains("DisplayEmail"))
            {
                dtPersonsWithEmailTable = new DataTable();
                dtPersonsWithEmailTable.TableName = "PersonsWithEmail";

                dtPersonsWithNoEmailTable = new DataTable();
                dtPersonsWithNoEmailTable.TableName = "PersonsWithNoEmail";

                //PersonID column can either be an integer (Person Master Record, Person Personnel Qualifications Requirements, Person Supervisors) or a string (Person Qualified)
                if (dtPersons.Columns["PersonID"].DataType == typeof(int))
                {
                    // The PersonID column type copies the source table. This keeps the primary-key
                    // lookups further down comparing int with int, or string with string.
                    dtPersonsWithEmailTable.Columns.Add("PersonID", typeof(int));
                    dtPersonsWithNoEmailTable.Columns.Add("PersonID", typeof(int));
                }
                else //we assume that the alternative is a string
                {
                    dtPersonsWithEmailTable.Columns.Add("PersonID", typeof(string));
                    dtPersonsWithNoEmailTable.Columns.Add("PersonID", typeof(string));
                }
                
                dtPersonsWithEmailTable.Columns.Add("NameAndEmail", typeof(string));
                dtPersonsWithEmailTable.Columns.Add("FullName", typeof(string));
                dtPersonsWithEmailTable.Columns.Add("EmailAddress", typeof(string));
                // With PersonID as the primary key, Rows.Contains(key) can reject a person already
                // added. A person who appears on several person-course rows is listed once.
                dtPersonsWithEmailTable.PrimaryKey = new DataColumn[] { dtPersonsWithEmailTable.Columns["PersonID"] }; //added primary key to only add Persons once

                dtPersonsWithNoEmailTable.Columns.Add("FullName", typeof(string));
                // The no-email table has the same PersonID key, so each person without an address
                // also appears once.
                dtPersonsWithNoEmailTable.PrimaryKey = new DataColumn[] { dtPersonsWithNoEmailTable.Columns["PersonID"] }; //added primary key to only add Persons once

                dtEmail = new DataTable();
                dtEmail.TableName = "DisplayEmail";
                dtEmail.Columns.Add("DisplayEmail", typeof(bool));
                ds.Tables.Add(dtPersonsWithEmailTable);
                ds.Tables.Add(dtPersonsWithNoEmailTable);
                ds.Tables.Add(dtEmail);
            }
            else
            {
                dtPersonsWithEmailTable = ds.Tables["PersonsWithEmail"];
                dtPersonsWithNoEmailTable = ds.Tables["PersonsWithNoEmail"];
                dtEmail = ds.Tables["DisplayEmail"];
            }


            // The flag row is prepared up front and attached at the end only if the flag table is
            // still empty.
            DataRow dispEmailRow = dtEmail.NewRow();
            if (displayEmail)
            {
                DataView view = new DataView(dtPersons, null, "FullName ASC", DataViewRowState.CurrentRows);

                foreach (DataRow dtr in view.Table.Rows)
                {
                    // A row counts as having an e-mail when Email is neither DBNull nor empty. A
                    // value of only spaces still counts as an address.
                    if (dtr["Email"] != DBNull.Value && dtr["Email"].ToString() != "")
                    {
                        // The lookup key is converted to the key column's type. For an int column,
                        // a string key would not match an existing int key.
                        object key;
                        //PersonID column can either be an integer (Person Master Record, Person Personnel Qualifications Requirements, Person Supervisors) or a string (Person Qualified)
                        if (view.Table.Columns["PersonID"].DataType == typeof(int))
                            key = Convert.ToInt32(dtr["PersonID"]);
                        else
                            key = dtr["PersonID"].ToString();

                        // The first row for a person wins. Later rows for the same PersonID, which
                        // may carry a different Email, are skipped.
                        if (!dtPersonsWithEmailTable.Rows.Contains(key))
                        {
                            DataRow personEmailRow = dtPersonsWithEmailTable.NewRow();
                            personEmailRow["PersonID"] = dtr["PersonID"];
                            personEmailRow["FullName"] = dtr["FullName"];
                            personEmailRow["EmailAddress"] = dtr["Email"];

                            //full name needs to be in format "First Middle Last"
                            string personFullName = dtr["FullName"].ToString().Trim();
                            // Splitting into at most two parts on the first comma turns "Last,
                            // First M" into "First M Last" after the swap and the Trim. A name
                            // without a comma stays as it is. For "A, B, C", the second part keeps
                            // its comma and the result is "B, C A".
                            string[] names = personFullName.Split(new string[] { "," }, 2, StringSplitOptions.RemoveEmptyEntries);
                            if (names.Length > 1)
                                personFullName = names[1] + " " + names[0];

                            // NameAndEmail ends in the form "First M Last (" + email + ");". The
                            // surrounding spaces of the name are trimmed, but the Email value is
                            // used as stored.
                            personEmailRow["NameAndEmail"] = personFullName.Trim() + " (" + dtr["Email"].ToString() + ");";

                            dtPersonsWithEmailTable.Rows.Add(personEmailRow);
                        }
                    }
                    else
                    {
                        object key;
                        //PersonID column can either be an integer (Person Master Record, Person Personnel Qualifications Requirements, Person Supervisors) or a string (Person Qualified)
                        if (view.Table.Columns["PersonID"].DataType == typeof(int))
                            key = Convert.ToInt32(dtr["PersonID"]);
                        else
                            key = dtr["PersonID"].ToString();

                        // The no-email list also keeps only the first row seen for each PersonID.
                        if (!dtPersonsWithNoEmailTable.Rows.Contains(key))
                        {
                            DataRow personNoEmailRow = dtPersonsWithNoEmailTable.NewRow();
                            // A DBNull PersonID is stored as 0, so several such people would
                            // collide on key 0 in this table.
                            if (dtr["PersonID"] != null && dtr["PersonID"] != DBNull.Value)
                                personNoEmailRow["PersonID"] = dtr["PersonID"];
                            else
                                personNoEmailRow["PersonID"] = 0;
                            personNoEmailRow["FullName"] = dtr["FullName"];

                            dtPersonsWithNoEmailTable.Rows.Add(personNoEmailRow);
                        }
                    }

                }
            // The flag is true only on this branch, which matches the lists having been filled.
            dispEmailRow["DisplayEmail"] = true;
            }
            else
                dispEmailRow["DisplayEmail"] = false;

            // As with the other flag tables, the first call decides the stored DisplayEmail value.
            if (dtEmail.Rows.Count == 0)
                dtEmail.Rows.Add(dispEmailRow);
        }


        #region Panel Button Clicks

        /// <summary>
        /// Runs the selected report. It clears ViewID, takes ReportCode from the "RC" query string,
        /// and dispatches on the active filter view. For most views, the builder runs only if
        /// ReportCode matches that view's codes. A missing or unmatched code leaves ReportParam as
        /// it was, and togglePanels still runs. Views 0 and 14 to 19 call their builder whatever
        /// the code.
        /// </summary>
        protected void lbFinish_Click(object sender, EventArgs e)
        {
            ViewID = "";
            ReportCode = Request.QueryString["RC"];

            // Each case number is the index of a view in mvFilter. Reordering the views in the
            // MultiView changes which builder runs.
            switch (mvFilter.ActiveViewIndex)
            {
                #region A/P: Fitness to Exceed Personal Fitness Level
                case 0: //Fitness to Exceed Personal Fitness Level
                    setFitnessToExpireParams();
                    break; //end case 0
                #endregion
                #region B/2-C/2: Person Master Record/Incident Qualification Card/Person's Certifications Needing Review/Person's Certifications/Person's Check Qualifications/Person Progression to Position Qualifications/Request to Master
                case 1: //Person Master Record/Incident Qualification Card/Person's Certifications Needing Review/Person's Certifications/Person's Check Qualifications/Person Progression to Position Qualifications/Request to Master
                    // With no selected person, the alert is raised and the method returns before
                    // togglePanels, so no report is shown.
                    if (lbSelectedPersons.Items.Count == 0)
                    {
                        CreateNotificationAlert("At least one person must be selected to run the report.");
                        return;
                    }
                    else
                    {
                        // Person Master Record and the UPICODE report share one builder. A view-1
                        // code outside these four branches builds no parameters.
                        if (ReportCode == PMRCODE || ReportCode == UPICODE)
                        {
                            setPersonMasterRecordParams(); ;
                        }
                        else if (ReportCode == IQCCODE)
                        {
                            setIncidentQualCardParams();
                        }
                        else if (ReportCode == PCCODE || ReportCode == PTPREQCODE || ReportCode == RTMCODE)
                        {
                            setPersonsCertificationsParams();
                        }
                        else if (ReportCode == PCQCODE)
                        {
                            setPersonsCheckQualificationsParams();
                        }
                    }
                    break; //end case 1
                #endregion
                #region D: Incident/Personnel
                case 2: //Incidents
                    if (ReportCode == PICODE)
                    {
                        setPersonsByIncidentsParams();
                    }
                    break; //end case 2
                #endregion
                #region E: Certifications Needing Review
                case 3:
                    if (ReportCode == PNRCODE)
                    {
                        setPersonsNeedingReviewParams();
                    }
                    break; //end case 3
                #endregion
                #region F/3-H/4: Personnel List/PQR with Filters/Fire Quals PQR with Filters
                case 4: //Personnel List/PQR with Filters/Fire Quals PQR with Filters
                    if (ReportCode == PLCODE || ReportCode == FQPLCODE)
                    {
                        setPersonnelListParams();
                    }
                    break; //end case 4
                #endregion
                #region B/5-G/5: Person Qualified/Person Qualified with Supervisors/Qualified Employees with Biographies/Qualified Employees without Biographies/Personnel Task Book/Progressions to Task Books/PTP Task Books/Obsolete Task Books
                case 5: //Person Qualified/Qualified Employees with Supervisors/Qualified Employees with Biographies/Qualified Employees without Biographies/Personnel Task Book/Progressions to Task Books/PTP Task Books/Obsolete Task Books
                    // Seven report codes share one builder. That builder looks at ReportCode again
                    // to decide whether to add the date range.
                    if (ReportCode == PQCODE ||
                        ReportCode == PQSCODE ||
                        ReportCode == QEBCODE ||
                        ReportCode == PTPCODE ||
                        ReportCode == PTBCODE ||
                        ReportCode == PTBECODE ||
                        ReportCode == OTBCODE)
                    {
                        setPersonsQualifiedParams();
                    }
                    break; //end case 5
                #endregion
                #region C/6: Course/Session Roster
                case 6: //Course/Session Roster
                    if (ReportCode == TCCCODE)
                    {
                        setTrainingCoursesParams();
                    }
                    break; //end case 6
                #endregion
                #region D/7: New User Form
                case 7:
                    // View 7 checks its own person list box, lbView8SelectedPersons, not
                    // lbSelectedPersons. An empty list raises the alert and returns before
                    // togglePanels.
                    if (lbView8SelectedPersons.Items.Count == 0)
                    {
                        CreateNotificationAlert("At least one person must be selected to run the report.");
                        return;
                    }
                    else
                    {
                        if (ReportCode == TNFCODE)
                        {
                            setTrainingFormParams();
                        }
                    }
                    break; //end case 7
                #endregion
                #region E/8: Course Roster/Detailed Course Roster
                case 8:
                    if (ReportCode == TCRCODE || ReportCode == TCACODE)
                    {
                        setTrainingCourseRosterParams();
                    }
                    break; //end case 8
                #endregion
                #region F/9: Training Courses Taken
                case 9:
                    if (ReportCode == TCNPCODE)
                    {
                        setTrainingCoursesNeededParams();
                    }
                    break; //end case 9
                #endregion
                #region G/10: Instructor History
                case 10:
                    if (ReportCode == IHCODE)
                    {
                        setInstructorHistoryParams();
                    }
                    break;
                #endregion
                #region H/11: New User Needs/Personnel Selected Training Needs
                case 11:
                    if (ReportCode == TNDCODE || ReportCode == TNSCODE)
                    {
                        setTrainingNeedsParams();
                    }
                    break; //end case 11
                #endregion 
                #region I/12: Training Refresher 
                case 12:
                    if (ReportCode == TRNCODE)
                    {
                        setTrainingRefresherParams();
                    }
                    break; //end case 12
                #endregion
                #region J/13: Personnel Dispatch Provider
                case 13:
                    if (ReportCode == PDPCODE)
                    {
                        setPersonDispatchProviderParams();
                    }
                    break;
                #endregion
                #region K: Instructor Assignments
                case 14: // K: Instructor Assignments
                    setInstructorParams();
                    break;
                #endregion
                #region L: Scheduled Course Roster
                case 15:
                    setScheduledCourseParams();
                    break;
                #endregion
                #region M: Training Candidates
                case 16:
                    setTrainingCandidatesParams();
                    break;
                #endregion
                #region N: Scheduled Training
                case 17: //N: Scheduled Training
                    setScheduledTrainingParams();
                    break; //end case 17
                #endregion
                #region O: OLA
                case 18:
                    setUserOlaParams();
                    break;
                #endregion
                #region P: Outside Agency Student
                case 19:
                    setOutsideAgencyStudentParams();
                    break;
                #endregion
            }//end switch

            // this function uses the query string to show the
            // desired table.
            togglePanels(ViewID, ReportCode);
            
        }

        /// <summary>
        /// The CSV path mirrors lbFinish_Click but handles only view 5 with PQCODE. For any other
        /// view or code, it calls toggleCSVPanels without building parameters.
        /// </summary>
        protected void CreateCSV(object sender, EventArgs e)
        {
            ViewID = "";
            ReportCode = Request.QueryString["RC"];

            switch (mvFilter.ActiveViewIndex)
            {
                #region B/5: Person Qualified
                case 5: //Person Qualified
                    if (ReportCode == PQCODE)
                    {
                        setPersonsQualifiedParams();
                    }
                    break; //end case 5
                #endregion
            }

            // this function uses the query string to show the
            // desired table.
            toggleCSVPanels(ViewID, ReportCode);
        }
        #endregion

        #region Set Report Parameters

        // A/P: Fitness to Exceed Personal Fitness Level
        private void setFitnessToExpireParams()
        {
            // Each builder fills a fresh Hashtable and assigns it to ReportParam. Any previous
            // parameters are replaced, not merged. Hashtable.Add throws on a repeated key, so each
            // key is added once. The date texts pass through CleanDateTime and the org drop-downs
            // through cleanOrgParam before use.
            Hashtable pH = new Hashtable();
            pH.Add("StartDate", CleanDateTime(txtStartDate.Text));
            pH.Add("EndDate", CleanDateTime(txtEndDate.Text));
            pH.Add("StateNWCG", cleanOrgParam(ddlView1StateNWCG));
            pH.Add("OrgLevel1", cleanOrgParam(ddlView1Org1));
            pH.Add("OrgLevel2", cleanOrgParam(ddlView1Org2));
            pH.Add("OrgLevel3", cleanOrgParam(ddlView1Org3));
            pH.Add("OrgLevel4", cleanOrgParam(ddlView1Org4));
            pH.Add("OrgLevel5", cleanOrgParam(ddlView1Org5));
            // getList reads the list box's values into an ArrayList. The same list goes to
            // BuildXMLforList under the element name and to isAllSelected with the list box for
            // the "all selected" flag.
            ArrayList orgList = getList(lbView1EmploymentStatus);
            pH.Add("EmploymentStatus", ReportData.BuildXMLforList(orgList, "EmploymentStatus"));
            pH.Add("AllStatusSelected", isAllSelected(orgList, lbView1EmploymentStatus));

            // This report takes RossPersonsOnly as the integer 1 or 0. The personnel list builder
            // passes its similar RossPersons filter as a bool instead.
            if (cbView1RossPersons.Checked)
                pH.Add("RossPersonsOnly", 1);
            else
                pH.Add("RossPersonsOnly", 0);

            ArrayList orgList2 = getList(lbView1TeamCrew);
            pH.Add("TeamCrew", ReportData.BuildXMLforList(orgList2, "TeamCrew"));
            pH.Add("AllTeamCrewSelected", isAllSelected(orgList2, lbView1TeamCrew));

            ReportParam = pH;
        }
        
        // B/2: Person Master Record
        private void setPersonMasterRecordParams()
        {
            // Collects person IDs for the master record. A PersonID left in Session by the Select
            // Person button goes first and is removed so it is used only once. The selected list
            // box values follow it. The ArrayList does not remove duplicates, so a person both in
            // Session and in the list box appears twice.
            Hashtable pH = new Hashtable();
            ArrayList personList = new ArrayList();
            
            //for the Select Person tooltip button
            if (Session["PersonID"] != null)
            {
                personList.Add(Session["PersonID"].ToString());
                Session.Remove("PersonID");

                //remove the display email if person master record is used with the Select Person button
                cbView2DisplayEmail.Checked = false;
            }

            foreach (System.Web.UI.WebControls.ListItem li in lbSelectedPersons.Items)
            {
                personList.Add(li.Value);
            }

            pH.Add("PersonID", ReportData.BuildXMLforList(personList, "PersonID"));
            ReportParam = pH;
        }

        // B/2: Person's Certifications Needing Review/Person's Certifications/ Request to Master
        private void setPersonsCertificationsParams()
        {
            // Builds only the PersonID list from the selected-persons box. It serves several
            // report codes without any per-code filters.
            Hashtable pH = new Hashtable();
            ArrayList personList = new ArrayList();

            foreach (System.Web.UI.WebControls.ListItem li in lbSelectedPersons.Items)
            {
                personList.Add(li.Value);
            }

            pH.Add("PersonID", ReportData.BuildXMLforList(personList, "PersonID"));
            ReportParam = pH;
        }

        // C/2: Incident Qualification Card
        private void setIncidentQualCardParams()
        {
            // Uses the same one-time Session PersonID handling as the master record builder but
            // leaves the e-mail checkbox alone. The approver name and title are passed as typed.
            // Only the approval date goes through CleanDateTime.
            Hashtable pH = new Hashtable();
            ArrayList personList = new ArrayList();

            //for the Select Person tooltip button
            if (Session["PersonID"] != null)
            {
                personList.Add(Session["PersonID"].ToString());
                Session.Remove("PersonID");
            }
            foreach (System.Web.UI.WebControls.ListItem li in lbSelectedPersons.Items)
            {
                personList.Add(li.Value);
            }

            pH.Add("PersonID", ReportData.BuildXMLforList(personList, "PersonID"));
            pH.Add("Approver", txtApprover.Text);
            pH.Add("ApproverTitle", txtApproverTitle.Text);
            pH.Add("ApprovalDate", CleanDateTime(txtApprovalDate.Text));
            ReportParam = pH;
        }

        // B/2: Person's Check Qualifications
        private void setPersonsCheckQualificationsParams()
        {
            // Like the certifications builder, sends only the selected persons' IDs as an XML
            // list.
            Hashtable pH = new Hashtable();
            ArrayList personList = new ArrayList();

            foreach (System.Web.UI.WebControls.ListItem li in lbSelectedPersons.Items)
            {
                personList.Add(li.Value);
            }

            pH.Add("PersonID", ReportData.BuildXMLforList(personList, "PersonID"));
            ReportParam = pH;
        }

        // D: Incidents
        private void setPersonsByIncidentsParams()
        {
            // Index i is used for both Rows and DataKeys, so the grid's rows and data keys must
            // stay in the same order. A row where getCheckBox returns null is skipped. If nothing
            // is checked, an empty list is still passed to BuildXMLforList.
            Hashtable pH = new Hashtable();
            ArrayList incList = new ArrayList();

            for (int i = 0; i < gridIncidents.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cb = getCheckBox(gridIncidents.Rows[i]);

                if (cb != null && cb.Checked == true)
                {
                    incList.Add(gridIncidents.DataKeys[i]["IncidentId"].ToString());
                }
            }

            pH.Add("IncidentID", ReportData.BuildXMLforList(incList, "IncidentID"));
            ReportParam = pH;
        }

        // E: Certifications Needing Review
        private void setPersonsNeedingReviewParams()
        {
            // Takes the organisation filters, the review date and the ROSS-only flag as 1 or 0. It
            // takes no list of persons or jobs.
            Hashtable pH = new Hashtable();
                pH.Add("StateNWCG", cleanOrgParam(ddlView4StateNWCG));
                pH.Add("OrgLevel1", cleanOrgParam(ddlView4Org1));
                pH.Add("OrgLevel2", cleanOrgParam(ddlView4Org2));
                pH.Add("OrgLevel3", cleanOrgParam(ddlView4Org3));
                pH.Add("OrgLevel4", cleanOrgParam(ddlView4Org4));
                pH.Add("OrgLevel5", cleanOrgParam(ddlView4Org5));
                pH.Add("ReviewDate", CleanDateTime(txtView4ReviewDate.Text));
            if (cbView4RossPersons.Checked)
                pH.Add("RossPersonsOnly", 1);
            else
                pH.Add("RossPersonsOnly", 0);
            ReportParam = pH;
        }

        // F: Personnel List/PQR with Filters
        private void setPersonnelListParams()
        {
            // Station is added only when filtering by stations is chosen. Otherwise the key is
            // absent from the Hashtable, not present with an empty value.
            Hashtable pH = new Hashtable(); 

            //Report Filters
            pH.Add("StateNWCG", cleanOrgParam(ddlView5StateNWCG));
            pH.Add("OrgLevel1", cleanOrgParam(ddlView5Org1));
            pH.Add("OrgLevel2", cleanOrgParam(ddlView5Org2));
            pH.Add("OrgLevel3", cleanOrgParam(ddlView5Org3));
            pH.Add("OrgLevel4", cleanOrgParam(ddlView5Org4));
            pH.Add("OrgLevel5", cleanOrgParam(ddlView5Org5));
            pH.Add("RossPersons", cbView5RossSelected.Checked);
            if (rbView5FilterPersonsByStations.Checked)
            {
                pH.Add("Station", ddlView5Stations.SelectedValue);
            }

            ArrayList orgList = getList(lbView5EmploymentStatus);
            pH.Add("EmploymentStatus", ReportData.BuildXMLforList(orgList, "EmploymentStatus"));
            pH.Add("AllStatusSelected", isAllSelected(orgList, lbView5EmploymentStatus));

            ArrayList orgList2 = getList(lbView5TeamCrew);
            pH.Add("TeamCrew", ReportData.BuildXMLforList(orgList2, "TeamCrew"));
            pH.Add("AllTeamCrewSelected", isAllSelected(orgList2, lbView5TeamCrew));

            ReportParam = pH;
        }

        // B/5: Person Qualified
        private void setPersonsQualifiedParams()
        {
            // Sends the org filters, the checked jobs and the employment-status and team/crew
            // lists. Only the QEBCODE and PTBECODE reports also get the date range, so this must
            // run after ReportCode has been read from the query string.
            Hashtable pH = new Hashtable();

            //Report Filters
            pH.Add("StateNWCG", cleanOrgParam(ddlView6StateNWCG));
            pH.Add("OrgLevel1", cleanOrgParam(ddlView6Org1));
            pH.Add("OrgLevel2", cleanOrgParam(ddlView6Org2));
            pH.Add("OrgLevel3", cleanOrgParam(ddlView6Org3));
            pH.Add("OrgLevel4", cleanOrgParam(ddlView6Org4));
            pH.Add("OrgLevel5", cleanOrgParam(ddlView6Org5));

            ArrayList jobList = new ArrayList();
            for (int i = 0; i < gridView6Jobs.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cb = getCheckBox(gridView6Jobs.Rows[i]);

                if (cb != null && cb.Checked == true)
                {
                    jobList.Add(gridView6Jobs.DataKeys[i]["JobId"].ToString());
                }
            }

            pH.Add("JobId", ReportData.BuildXMLforList(jobList, "JobId"));

            if (ReportCode == QEBCODE || ReportCode == PTBECODE)
            {
                pH.Add("StartDate", CleanDateTime(txtView6StartDate.Text));
                pH.Add("EndDate", CleanDateTime(txtView6EndDate.Text));
            }

            ArrayList orgList = getList(lbView6EmploymentStatus);
            pH.Add("EmploymentStatus", ReportData.BuildXMLforList(orgList, "EmploymentStatus"));
            pH.Add("AllStatusSelected", isAllSelected(orgList, lbView6EmploymentStatus));

            ArrayList orgList2 = getList(lbView6TeamCrew);
            pH.Add("TeamCrew", ReportData.BuildXMLforList(orgList2, "TeamCrew"));
            pH.Add("AllTeamCrewSelected", isAllSelected(orgList2, lbView6TeamCrew));

            ReportParam = pH;
        }

        // C/6: Course/Session Roster
        private void setTrainingCoursesParams()
        {
            // Sends the org filters, the checked courses by CourseId, and the start and end dates.
            Hashtable pH = new Hashtable();

            pH.Add("StateNWCG", cleanOrgParam(ddlView7StateNWCG));
            pH.Add("OrgLevel1", cleanOrgParam(ddlView7Org1));
            pH.Add("OrgLevel2", cleanOrgParam(ddlView7Org2));
            pH.Add("OrgLevel3", cleanOrgParam(ddlView7Org3));
            pH.Add("OrgLevel4", cleanOrgParam(ddlView7Org4));
            pH.Add("OrgLevel5", cleanOrgParam(ddlView7Org5));
            
            ArrayList courseList = new ArrayList();
            
            for (int i = 0; i < gridView7Courses.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cb = getCheckBox(gridView7Courses.Rows[i]);

                if (cb != null && cb.Checked == true)
                {
                    courseList.Add(gridView7Courses.DataKeys[i]["CourseId"].ToString());
                }
            }

            pH.Add("StartDate", CleanDateTime(txtView7StartDate.Text));
            pH.Add("EndDate", CleanDateTime(txtView7EndDate.Text));
            pH.Add("CourseId", ReportData.BuildXMLforList(courseList, "CourseId"));

            ReportParam = pH;
        }

        // D/7: New User Form
        private void setTrainingFormParams()
        {
            //get Person IDs
            Hashtable pH = new Hashtable();
            // Combines two selections. The persons come from the view-8 list box and the scheduled
            // courses come from the checked rows of the view-8 grid.
            ArrayList personList = new ArrayList();
            foreach (System.Web.UI.WebControls.ListItem li in lbView8SelectedPersons.Items)
            {
                personList.Add(li.Value);
            }
            pH.Add("PersonID", ReportData.BuildXMLforList(personList, "PersonID"));

            //get ScheduledCourse IDs
            ArrayList courseList = new ArrayList();

            for (int i = 0; i < gridView8ScheduledCourses.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cb = getCheckBox(gridView8ScheduledCourses.Rows[i]);

                if (cb != null && cb.Checked == true)
                {
                    courseList.Add(gridView8ScheduledCourses.DataKeys[i]["ScheduledCourseId"].ToString());
                }
            }
            pH.Add("ScheduledCourseId", ReportData.BuildXMLforList(courseList, "ScheduledCourseId"));
            ReportParam = pH;
        }

        // E/8: Course Roster/Detailed Course Roster
        private void setTrainingCourseRosterParams()
        {
            // A ScheduledCourseId left in Session is consumed once and placed ahead of any checked
            // grid rows. The same ID can appear twice if its row is also checked.
            Hashtable pH = new Hashtable();
            ArrayList courseList = new ArrayList();

            if (Session["ScheduledCourseId"] != null)
            {
                courseList.Add(Session["ScheduledCourseId"].ToString());
                Session.Remove("ScheduledCourseId");
            }


            for (int i = 0; i < gridView9ScheduledCourses.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cb = getCheckBox(gridView9ScheduledCourses.Rows[i]);

                if (cb != null && cb.Checked == true)
                {
                    courseList.Add(gridView9ScheduledCourses.DataKeys[i]["ScheduledCourseId"].ToString());
                }
            }

            pH.Add("ScheduledCourseId", ReportData.BuildXMLforList(courseList, "ScheduledCourseId"));
            ReportParam = pH;
        }

        // F/9: Training Courses Taken
        private void setTrainingCoursesNeededParams()
        {
            // Sends the org filters and the checked jobs. It uses neither dates nor persons.
            Hashtable pH = new Hashtable();

            pH.Add("StateNWCG", cleanOrgParam(ddlView10StateNWCG));
            pH.Add("OrgLevel1", cleanOrgParam(ddlView10Org1));
            pH.Add("OrgLevel2", cleanOrgParam(ddlView10Org2));
            pH.Add("OrgLevel3", cleanOrgParam(ddlView10Org3));
            pH.Add("OrgLevel4", cleanOrgParam(ddlView10Org4));
            pH.Add("OrgLevel5", cleanOrgParam(ddlView10Org5));

            ArrayList jobList = new ArrayList();
            for (int i = 0; i < gridView10Jobs.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cb = getCheckBox(gridView10Jobs.Rows[i]);

                if (cb != null && cb.Checked == true)
                {
                    jobList.Add(gridView10Jobs.DataKeys[i]["JobId"].ToString());
                }
            }

            pH.Add("JobId", ReportData.BuildXMLforList(jobList, "JobId"));

            ReportParam = pH;
        }

        // G/10: Instructor History
        private void setInstructorHistoryParams()
        {
            // Sends only the checked courses' CourseId values.
            Hashtable pH = new Hashtable();
            ArrayList courseList = new ArrayList();

            for (int i = 0; i < gridView11Courses.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cb = getCheckBox(gridView11Courses.Rows[i]);

                if (cb != null && cb.Checked == true)
                {
                    courseList.Add(gridView11Courses.DataKeys[i]["CourseId"].ToString());
                }
            }

            pH.Add("CourseId", ReportData.BuildXMLforList(courseList, "CourseId"));

            ReportParam = pH;
        }

        // M: Training Candidates
        private void setTrainingCandidatesParams()
        {
            // Sends the org filters and the checked course IDs from the view-17 grid.
            Hashtable pH = new Hashtable();

            pH.Add("StateNWCG", cleanOrgParam(ddlView17StateNWCG));
            pH.Add("OrgLevel1", cleanOrgParam(ddlView17Org1));
            pH.Add("OrgLevel2", cleanOrgParam(ddlView17Org2));
            pH.Add("OrgLevel3", cleanOrgParam(ddlView17Org3));
            pH.Add("OrgLevel4", cleanOrgParam(ddlView17Org4));
            pH.Add("OrgLevel5", cleanOrgParam(ddlView17Org5));

            ArrayList courseList = new ArrayList();

            for (int i = 0; i < gridView17Courses.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cb = getCheckBox(gridView17Courses.Rows[i]);

                if (cb != null && cb.Checked == true)
                {
                    courseList.Add(gridView17Courses.DataKeys[i]["CourseId"].ToString());
                }
            }

            pH.Add("CourseId", ReportData.BuildXMLforList(courseList, "CourseId"));
            ReportParam = pH;
        }

        // N: Scheduled Training
        private void setScheduledTrainingParams()
        {
            // Sends the checked course IDs with the start and end dates from the view-18 text
            // boxes.
            Hashtable pH = new Hashtable();
            ArrayList courseList = new ArrayList();

            for (int i = 0; i < gridView18Courses.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cb = getCheckBox(gridView18Courses.Rows[i]);

                if (cb != null && cb.Checked == true)
                {
                    courseList.Add(gridView18Courses.DataKeys[i]["CourseId"].ToString());
                }
            }

            pH.Add("CourseId", ReportData.BuildXMLforList(courseList, "CourseId"));
            pH.Add("StartDate", CleanDateTime(txtView18StartDate.Text));
            pH.Add("EndDate", CleanDateTime(txtView18EndDate.Text));

            ReportParam = pH;
        }

        //O: OLA
        private void setUserOlaParams()
        {
            // The parameter is the inverse of the checkbox. Ticking the inactive-users box sends
            // HideInactive false.
            Hashtable pH = new Hashtable();
            pH.Add("HideInactive", !cbView19InactiveUsers.Checked);

            ReportParam = pH;
        }

        //P: Outside Agency Student
        private void setOutsideAgencyStudentParams()
        {
            // Sends the checked agencies by AgencyId, with the start and end dates from the
            // view-20 text boxes.
            Hashtable pH = new Hashtable();
            ArrayList agencyList = new ArrayList();

            for (int i = 0; i < gridView20Agencies.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cb = getCheckBox(gridView20Agencies.Rows[i]);

                if (cb != null && cb.Checked == true)
                {
                    agencyList.Add(gridView20Agencies.DataKeys[i]["AgencyId"].ToString());
                }
            }

            pH.Add("AgencyId", ReportData.BuildXMLforList(agencyList, "AgencyId"));
            pH.Add("StartDate", CleanDateTime(txtView20StartDate.Text));
            pH.Add("EndDate", CleanDateTime(txtView20EndDate.Text));

            ReportParam = pH;
        }
        #endregion

    }
}
