/*
 * Supports the report selection page: it fills instructor lists and course grids from ReportData
 * and PassData queries, and handles select-all and select-none buttons for list boxes and for
 * checkbox columns in many grids. Sorting the agencies grid rebinds it, so checked rows are saved
 * by AgencyId before DataBind and restored afterwards. The nested structs are plain value holders
 * filled through their constructors.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;
using LORNEVO;

namespace TorveLia
{
    public partial class wfReportsMain : BasePage
    {
        private void populateInstructors(System.Web.UI.WebControls.ListBox lbInstructors)
        {

            ReportData repData = new ReportData();
            repData.ClassName = "Instructors";                      // Specifies stored proc/file name to use
            // Fetch must run before GetResults is read, and only the first table of the result is
            // used.
            repData.Fetch();
            DataSet data = repData.GetResults;
            DataView view = data.Tables[0].DefaultView;
            // Sorting on LastName orders the list box. Each item shows "Last, First M" with
            // InstructorId as its value; an empty MiddleInitial leaves a trailing space.
            view.Sort = "LastName";

            foreach (DataRowView rowView in view)
            {
                ListItem li = new ListItem();
                li.Value = rowView["InstructorId"].ToString();
                li.Text = rowView["LastName"].ToString() + ", " + rowView["FirstName"].ToString() + " " + rowView["MiddleInitial"].ToString();
                lbInstructors.Items.Add(li);
            }
        }

        private void populateHistoricalClasses(int courseId)
        {
            PassData pData = new PassData();
            System.Collections.Generic.List<SelraLin.Parameter> paramsList = new System.Collections.Generic.List<SelraLin.Parameter>();
            SelraLin.Parameter param1 = new SelraLin.Parameter();
            param1.ParameterName = "@CourseID";
            param1.ParameterType = DbType.Int32;
            param1.ParameterValue = courseId.ToString();
            paramsList.Add(param1);

            // Fetches past scheduled classes for one course. Sorting by EndDate DESC puts the most
            // recent class first in gridView16Classes.
            DataSet data = pData.GetData("FETCH", "HistoricalScheduledCourses", paramsList);
            DataView view = data.Tables[0].DefaultView;
            view.Sort = "EndDate DESC";
            gridView16Classes.DataSource = view;
            gridView16Classes.DataBind();

        }

        protected void sortAgenciesGridView(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e)
        {
            // used to store the checkbox info
            System.Collections.ArrayList indexList = new System.Collections.ArrayList();
            GridViewSortExpression = e.SortExpression;

            GridView myGridView = (GridView)sender;

            int TempPageIndex = myGridView.PageIndex;
            // The grid's DataSource must still hold a DataView here; only its Table is passed to
            // SortDataTable.
            DataView dv = (DataView)myGridView.DataSource;

            myGridView.DataSource = SortDataTable(dv.Table, false);
            // Going back to the first page shows the top of the newly sorted data.
            myGridView.PageIndex = 0;

            // Checks must be read before DataBind, which rebuilds the rows and their checkboxes.
            // They are then matched back by AgencyId, so a checked agency stays checked even if it
            // moves to another row.
            indexList = storeChecks(myGridView, "AgencyId");
            myGridView.DataBind();
            restoreChecks(indexList, myGridView, "AgencyId");
        }

        /// <summary>
        /// Returns the DataKeys value of each checked row as a string. DataKeys[j] lines up with
        /// Rows[j] on the current page, and rows without a checkbox are skipped. dataKeyName must
        /// be one of the grid's DataKeyNames.
        /// </summary>
        protected System.Collections.ArrayList storeChecks(GridView checkGrid, string dataKeyName)
        {
            System.Collections.ArrayList indexList = new System.Collections.ArrayList();

            for (int j = 0; j < checkGrid.Rows.Count; j++)
            {
                CheckBox cb = getCheckBox(checkGrid.Rows[j]);
                if (cb != null)
                {
                    if (cb.Checked == true)
                    {
                        indexList.Add(checkGrid.DataKeys[j][dataKeyName].ToString());
                    }
                }
            }
            return indexList;
        }


        private void populateRefresherCourses(GridView gridCourses)
        {
            ReportData repData = new ReportData();
            repData.ClassName = "RefresherCourses";                 // Specifies stored proc/file name to use
            repData.Fetch();
            DataSet data = repData.GetResults;
            DataView view = data.Tables[0].DefaultView;
            view.Sort = "CourseCode";
            // Same pattern as populateInstructors, but ordered by CourseCode and bound to the grid
            // that is passed in.
            gridCourses.DataSource = view;
            gridCourses.DataBind();
        }

        protected void restoreChecks(System.Collections.ArrayList checkList, GridView checkGrid, string dataKeyName)
        {
            // For each saved key, checks the first row with that key that has a checkbox. Keys not
            // on the current page are ignored, and the work grows with keys times rows.
            foreach (string indexValue in checkList)
            {
                for (int j = 0; j < checkGrid.Rows.Count; j++)
                {
                    if (checkGrid.DataKeys[j][dataKeyName].ToString() == indexValue)
                    {
                        CheckBox cb = getCheckBox(checkGrid.Rows[j]);
                        if (cb != null)
                        {
                            cb.Checked = true;
                            break;
                        }
                    }
                }
            }
        }



        protected void selectAllAvailablePersons(object sender, EventArgs e)
        {
            // Each button handler below passes one fixed control to a shared helper, so a new list
            // or grid needs its own handler.
            selectAllLB(lbPersons);
        }
        protected void selectAllSelectedPersons(object sender, EventArgs e)
        {
            selectAllLB(lbSelectedPersons);
        }
        protected void selectAllView8AvailablePersons(object sender, EventArgs e)
        {
            selectAllLB(lbView8AvailablePersons);
        }
        protected void selectAllView8SelectedPersons(object sender, EventArgs e)
        {
            selectAllLB(lbView8SelectedPersons);
        }

        /// <summary>
        /// Selects every item whatever its current state.
        /// </summary>
        private void selectAllLB(System.Web.UI.WebControls.ListBox lb)
        {
            foreach (ListItem li in lb.Items)
            {
                li.Selected = true;
            }
        }

        protected void selectAllView3Incidents(object sender, EventArgs e)
        {
            selectAllChecks(gridIncidents);
        }

        protected void selectAllView6Jobs(object sender, EventArgs e)
        {
            selectAllChecks(gridView6Jobs);
        }
        protected void selectAllView7Courses(object sender, EventArgs e)
        {
            selectAllChecks(gridView7Courses);
        }

        protected void selectAllView8ScheduledCourses(object sender, EventArgs e)
        {
            selectAllChecks(gridView8ScheduledCourses);
        }

        protected void selectAllView9ScheduledCourses(object sender, EventArgs e)
        {
            selectAllChecks(gridView9ScheduledCourses);
        }

        protected void selectAllView10Jobs(object sender, EventArgs e)
        {
            selectAllChecks(gridView10Jobs);
        }

        protected void selectAllView11Courses(object sender, EventArgs e)
        {
            selectAllChecks(gridView11Courses);
        }

        protected void selectAllView12Needs(object sender, EventArgs e)
        {
            selectAllChecks(gridView12Needs);
        }

        protected void selectAllView13Courses(object sender, EventArgs e)
        {
            selectAllChecks(gridView13Courses);
        }
        protected void selectAllView16Classes(object sender, EventArgs e)
        {
            selectAllChecks(gridView16Classes);
        }
        protected void selectAllView17Courses(object sender, EventArgs e)
        {
            selectAllChecks(gridView17Courses);
        }
        protected void selectAllView18Courses(object sender, EventArgs e)
        {
            selectAllChecks(gridView18Courses);
        }
        protected void selectAllView20Agencies(object sender, EventArgs e)
        {
            selectAllChecks(gridView20Agencies);
        }

        private void selectAllChecks(GridView checkGrid)
        {
            // Only rows bound on the grid's current page are touched; rows where getCheckBox
            // returns null are skipped.
            foreach (GridViewRow gvr in checkGrid.Rows)
            {
                CheckBox cb = getCheckBox(gvr);
                if (cb != null)
                {
                    cb.Checked = true;
                }
            }
        }

        protected void selectNoneView3Incidents(object sender, EventArgs e)
        {
            selectNoChecks(gridIncidents);
        }

        protected void selectNoneView6Jobs(object sender, EventArgs e)
        {
            selectNoChecks(gridView6Jobs);
        }
        protected void selectNoneView7Courses(object sender, EventArgs e)
        {
            selectNoChecks(gridView7Courses);
        }
        protected void selectNoneView8ScheduledCourses(object sender, EventArgs e)
        {
            selectNoChecks(gridView8ScheduledCourses);
        }

        protected void selectNoneView9ScheduledCourses(object sender, EventArgs e)
        {
            selectNoChecks(gridView9ScheduledCourses);
        }

        protected void selectNoneView10Jobs(object sender, EventArgs e)
        {
            selectNoChecks(gridView10Jobs);
        }

        protected void selectNoneView11Courses(object sender, EventArgs e)
        {
            selectNoChecks(gridView11Courses);
        }

        protected void selectNoneView12Needs(object sender, EventArgs e)
        {
            selectNoChecks(gridView12Needs);
        }

        protected void selectNoneView13Courses(object sender, EventArgs e)
        {
            selectNoChecks(gridView13Courses);
        }
        protected void selectNoneView16Classes(object sender, EventArgs e)
        {
            selectNoChecks(gridView16Classes);
        }
        protected void selectNoneView17Courses(object sender, EventArgs e)
        {
            selectNoChecks(gridView17Courses);
        }
        protected void selectNoneView18Courses(object sender, EventArgs e)
        {
            selectNoChecks(gridView18Courses);
        }
        protected void selectNoneView20Agencies(object sender, EventArgs e)
        {
            selectNoChecks(gridView20Agencies);
        }

        private void selectNoChecks(GridView checkGrid)
        {
            // Mirrors selectAllChecks but clears the boxes instead of setting them; rows without a
            // checkbox are skipped.
            foreach (GridViewRow gvr in checkGrid.Rows)
            {
                CheckBox cb = getCheckBox(gvr);
                if (cb != null)
                {
                    cb.Checked = false;
                }
            }
        }

        protected void filterAttachments(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Holds a job's code, hazard and priority, all as strings.
        /// </summary>
        struct TargetJobHolder
        {
            public string JobCode;
            public string Hazard;
            public string Priority;

            public TargetJobHolder(string m_jobCode, string m_hazard, string m_priority)
            {
                JobCode = m_jobCode;
                Hazard = m_hazard;
                Priority = m_priority;
            }
        };



        /// <summary>
        /// Holds a course code together with the date it was completed.
        /// </summary>
        struct TrainingCourseHolder
        {
            public string CourseCode;
            public DateTime DateCompleted;

            public TrainingCourseHolder(string m_courseCode, DateTime m_dateCompleted)
            {
                CourseCode = m_courseCode;
                DateCompleted = m_dateCompleted;
            }
        };



        /// <summary>
        /// Holds a qualification code, its hazard and its expiration date.
        /// </summary>
        struct QualsHolder
        {
            public string QualCode;
            public string Hazard;
            public DateTime ExpirationDate;
            public QualsHolder(string m_qualCode, string m_hazard, DateTime m_expirationDate)
            {
                QualCode = m_qualCode;
                Hazard = m_hazard;
                ExpirationDate = m_expirationDate;
            }
        };

        struct PersonHolder
        {
            public string Name;
            public string Orgs;
            public string EquivalentCompleted;
            public string PositionPriority;
            public string TargetPriority;

            /// <summary>
            /// Leaves EquivalentCompleted, PositionPriority and TargetPriority null, since a struct
            /// constructor must assign every field.
            /// </summary>
            public PersonHolder(string m_Name, string m_Orgs)
            {
                Name = m_Name;
                Orgs = m_Orgs;
                EquivalentCompleted = null;
                PositionPriority = null;
                TargetPriority = null;
            }

            public PersonHolder(string m_Name, string m_Orgs, string m_EquivalentCompleted, string m_PositionPriority, string m_TargetPriority)
            {
                Name = m_Name;
                Orgs = m_Orgs;
                EquivalentCompleted = m_EquivalentCompleted;
                PositionPriority = m_PositionPriority;
                TargetPriority = m_TargetPriority;
            }
        };

        /// <summary>
        /// Holds an instructor's name and contact fields, all as strings.
        /// </summary>
        struct InstructorHolder
        {
            public string InstructorName;
            public string WorkPhone;
            public string CellPhone;
            public string Fax;
            public string Email;

            public InstructorHolder(string m_InstructorName, string m_WorkPhone, string m_CellPhone, string m_Fax, string m_Email)
            {
                InstructorName = m_InstructorName;
                WorkPhone = m_WorkPhone;
                CellPhone = m_CellPhone;
                Fax = m_Fax;
                Email = m_Email;
            }
        };

        struct InstructorHistoryHolder
        {
            public DateTime DateTaught;
            /// <summary>
            /// Stored as a double, so fractional hours are kept.
            /// </summary>
            public double HoursTaught;
            public string InstructorLevel;

            public InstructorHistoryHolder(DateTime m_DateTaught, double m_HoursTaught, string m_InstructorLevel)
            {
                DateTaught = m_DateTaught;
                HoursTaught = m_HoursTaught;
                InstructorLevel = m_InstructorLevel;
            }
        };

    }
}
