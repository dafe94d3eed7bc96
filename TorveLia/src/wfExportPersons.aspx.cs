/*
 * Lets a user pick one person from a filtered drop-down, then either view that person's master
 * record report or transfer the person out. Transferring checks the assignment service, fetches
 * the person's data, and writes it to encrypted XML. It packs that XML, a PDF of the master record
 * and the person's attachments into one zip. It then deletes the person and redirects to a
 * download page. The six filter drop-downs are handed to the base page through overridden
 * properties. The base page's filtering hooks refill or clear the person list, and the blank first
 * item in that list is what both buttons test for "nothing selected".
 */
using LORNEVO;
using SelraLin;
using TorveLia.IRWIN.Services;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Ionic.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using Parameter = SelraLin.Parameter;

namespace TorveLia
{
    /// <summary>
    /// Page class whose person list and buttons share one piece of state: the selected value of
    /// ddlFilteredPersons, which every action reads and which the transfer removes after deleting
    /// the person.
    /// </summary>
    public class wfExportPersons : BasePage
    {
        protected UpdatePanel UpdatePanel1;
        protected DropDownList ddlNWCGFilter;
        protected AjaxControlToolkit.ListSearchExtender lseFilter0;
        protected HtmlTableCell availablePersonsCell;
        protected DropDownList ddlFilteredPersons;
        protected AjaxControlToolkit.ListSearchExtender lseFilteredPersons;
        protected DropDownList ddlOrgFilter1;
        protected AjaxControlToolkit.ListSearchExtender lseFilter1;
        protected DropDownList ddlOrgFilter2;
        protected AjaxControlToolkit.ListSearchExtender lseFilter2;
        protected DropDownList ddlOrgFilter3;
        protected AjaxControlToolkit.ListSearchExtender lseFilter3;
        protected DropDownList ddlOrgFilter4;
        protected AjaxControlToolkit.ListSearchExtender lseFilter4;
        protected DropDownList ddlOrgFilter5;
        protected AjaxControlToolkit.ListSearchExtender lseFilter5;
        protected Button btnRunPMR;
        protected Button btnTransferPersons;
        protected Button btnInvisible;

        /// <summary>
        /// These six property overrides give the base page the concrete drop-downs it filters with;
        /// the same controls are read again in GetIqsPersonsUpdates to build the cache lookup.
        /// </summary>
        protected override DropDownList MyNWCGFilter
        {
            get { return ddlNWCGFilter; }
        }

        protected override DropDownList MyOrgFilter1
        {
            get { return ddlOrgFilter1; }
        }

        protected override DropDownList MyOrgFilter2
        {
            get { return ddlOrgFilter2; }
        }

        protected override DropDownList MyOrgFilter3
        {
            get { return ddlOrgFilter3; }
        }

        protected override DropDownList MyOrgFilter4
        {
            get { return ddlOrgFilter4; }
        }

        protected override DropDownList MyOrgFilter5
        {
            get { return ddlOrgFilter5; }
        }

        /// <summary>
        /// Filters are set up only on the first request; on postbacks the drop-downs keep their
        /// items and selections through view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                SetupOrgFilters();
            }
        }

        /// <summary>
        /// Moves keyboard focus to the person list once filtering finishes, so the user can type to
        /// search it through its list search extender.
        /// </summary>
        protected override void FinishFiltering()
        {
            ddlFilteredPersons.Focus();
        }

        /// <summary>
        /// Hook from the base page: applying an organization filter rebuilds the person list from
        /// the current filter selections.
        /// </summary>
        protected override void ApplyOrgFilter()
        {
            RefreshFilteredPersonsList();
        }

        /// <summary>
        /// Hook from the base page: empties the person list without rebinding it, so neither button
        /// can find a selected person until the list is refilled.
        /// </summary>
        protected override void ClearFilteredValues()
        {
            ddlFilteredPersons.Items.Clear();
        }

        /// <summary>
        /// Rebinds the person list from the cached source, sorted by name and narrowed by the base
        /// page's FilterExpression, and resets the selection.
        /// </summary>
        private void RefreshFilteredPersonsList()
        {
            FilteredListSource personsView = GetIqsPersonsUpdates();
            DataView dv = personsView.GetDataView();

            // Sort and RowFilter are set on the DataView before binding, so the list shows only
            // matching rows in name order.
            dv.Sort = "FullName ASC";
            dv.RowFilter = FilterExpression;

            ddlFilteredPersons.DataSource = dv;
            ddlFilteredPersons.DataBind();

            // The empty item at index 0 makes SelectedValue "" until the user picks a person;
            // runPMRReport and btnTransferPersons_Click both do nothing while it is "".
            ddlFilteredPersons.Items.Insert(0, new ListItem("", "")); 
            ddlFilteredPersons.SelectedIndex = -1;

            btnTransferPersons.Enabled = false; // disable the transfer out button when the list is in a refreshed state
        }

        /// <summary>
        /// Reads the current value of the NWCG filter and the five organization filters and passes
        /// them to the base page's cached list lookup.
        /// </summary>
        private FilteredListSource GetIqsPersonsUpdates()
        {
            string nwcgVal = ddlNWCGFilter.SelectedValue;
            string orgVal1 = ddlOrgFilter1.SelectedValue;
            string orgVal2 = ddlOrgFilter2.SelectedValue;
            string orgVal3 = ddlOrgFilter3.SelectedValue;
            string orgVal4 = ddlOrgFilter4.SelectedValue;
            string orgVal5 = ddlOrgFilter5.SelectedValue;

            // The list name and all six filter values are passed together, so each distinct filter
            // combination gets its own cached result.
            return GetCacheFilteredList("EligibleTransferPersons", nwcgVal, orgVal1, orgVal2, orgVal3, orgVal4, orgVal5);
        }

        protected void lstFiltered_PreRender(object sender, EventArgs e)
        {
            if (ddlFilteredPersons.Items.Count > 0)
            {
                FilteredListSource personsView = GetIqsPersonsUpdates();
                DataView dv = personsView.GetDataView();
            }
        }

        /// <summary>
        /// Builds the master record report for the selected person and hands it to the shared
        /// report display page through session state.
        /// </summary>
        protected void runPMRReport(object sender, EventArgs e)
        {
            if (ddlFilteredPersons.SelectedValue != "")
            {
                ReportDocument pmrReport = createPMRReport(ddlFilteredPersons.SelectedValue);
                Session["ReportDoc"] = pmrReport;
                // The display page is expected to read the report from Session["ReportDoc"], so
                // the session value must be set before this redirect.
                Response.Redirect("~/wfr/wfReportsDisplay.aspx");
            }
        }

        /// <summary>
        /// Fills a ReportDocument with the person's master record data and the layout file named in
        /// the "PMR" report XML; both the report button and the transfer use it.
        /// </summary>
        private ReportDocument createPMRReport(string personId)
        {
            wfReportsMain rep = new wfReportsMain();

            // Initialize the param list for the xml output               
            ArrayList prmList = new ArrayList();
            prmList.Add(personId);
            rep.ReportParam = new Hashtable();
            // The person id is wrapped as an XML list under the "PersonID" key of ReportParam, so
            // a single id goes through the same list format as several.
            rep.ReportParam.Add("PersonID", ReportData.BuildXMLforList(prmList, "PersonID"));

            rep.checkPMRCheckboxes();
            DataSet ds = rep.getData("PersonsMasterRecord");

            XmlDocument xDoc = rep.getReportXmlDocument("PMR");
            string reportName = rep.getReportName(xDoc);
            string reportFullpath = rep.getReportPath(Request, reportName);

            // Temporary object
            ReportDocument tempRpt = ReportFactory.CreateReportForCrystalReportViewer<ReportDocument>(this);
            // The layout is loaded first and the data set bound after it, so the returned report
            // is ready to view or export.
            tempRpt.Load(reportFullpath);
            tempRpt.SetDataSource(ds);

            return tempRpt;
        }

        /// <summary>
        /// Transfers the selected person out in a fixed order: assignment check, data fetch, XML,
        /// PDF, attachments, zip, and only then deletion and download. Any early return leaves the
        /// person's record untouched.
        /// </summary>
        protected void btnTransferPersons_Click(object sender, EventArgs e)
        {
            if (ddlFilteredPersons.SelectedValue != "")
            {
                PassData pd = new PassData();
                List<Parameter> parmsArray = new List<Parameter>();
                Parameter newParm = new Parameter();

                // The stored procedure gets its input as one XML-typed parameter; its value is set
                // further down, after the assignment check passes.
                newParm.ParameterName = "@ptxtXmlIn";
                newParm.ParameterType = DbType.Xml;

                //store the selected personId in an array
                ArrayList tempArrayList = new ArrayList();
                tempArrayList.Add(ddlFilteredPersons.SelectedValue);

                // instantiate the service...
                var tokenProvider = new ApplicationTokenProvider();
                // The control service is created with the current user's id taken from the
                // session.
                IControlService myControlService = new IRWINControlServiceFactory(Convert.ToInt32(Session["UserID"]), tokenProvider, null, null, null, null).CreateControlService();

                // check with control team to see if persons being "Exported" are on assignment(through the irwin control service)
                foreach (String personId in tempArrayList)
                {
                    // The first person found on assignment stops the whole transfer with an alert,
                    // before any data is fetched or deleted.
                    if (myControlService.IsPersonOnAssignment(Convert.ToInt32(personId)))
                    {
                        this.CreateNotificationAlert("The person cannot currently be on assignment. Please try to transfer the person after they have returned from assignment.");
                        return;
                    }
                }

                // The id list XML is wrapped in a PERSONID root element, so the procedure receives
                // a single well-formed XML value.
                newParm.ParameterValue = "<PERSONID>" + ReportData.BuildXMLforList(tempArrayList, "PersonID") + "</PERSONID>";
                parmsArray.Add(newParm);

                // The result is expected to hold the eight tables that createXmlFromDataSet names,
                // in that order, with the person rows in table 0.
                DataSet ds = pd.GetData("FETCH", "ExportPerson", parmsArray);

                if (ds != null && ds.Tables[0] != null)
                {
                    // No person rows means nothing to transfer, so the method alerts and returns
                    // before any file is built.
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        this.CreateNotificationAlert("There must be one person included in a transfer out.");
                        return;
                    }
                }

                // The XML file is built first; the report, attachments and zip follow, and
                // deletion happens only after all of them are done.
                byte[] transferFile = createXmlFromDataSet(ds);
                // The zip and the XML inside it share one base name made of month-day-year and the
                // hour (24-hour, no leading zero), minutes and seconds, joined with hyphens.
                string downloadFileName = "TorveLiaTransfer_" + System.DateTime.Now.ToString("MM-dd-yyyy") + "_" + System.DateTime.Now.ToString("H-mm-ss") + ".zip";
                string transferFileName = "TorveLiaTransfer_" + System.DateTime.Now.ToString("MM-dd-yyyy") + "_" + System.DateTime.Now.ToString("H-mm-ss") + ".xml";

                ExportFile transfer = new ExportFile();
                transfer.FileName = transferFileName;
                transfer.FileContents = transferFile;

                // The same report the report button shows is exported to a PDF stream, which the
                // zip stores through ExportFile.FileStream rather than FileContents.
                ReportDocument pmrReport = createPMRReport(ddlFilteredPersons.SelectedValue);
                Stream stream = pmrReport.ExportToStream(ExportFormatType.PortableDocFormat);

                ExportFile data = new ExportFile();
                data.FileName = "Persons Master Record.pdf";
                data.FileStream = stream;

                // get the attached PDF's if any
                List<ExportFile> personAttachments = getPersonsAttachments(ddlFilteredPersons.SelectedValue);

                // Compress the transfer and PMR files in one zip file for the download
                byte[] downloadFile = CompressFile(transfer, data, personAttachments);

                // The person is deleted only when a zip was produced; the else branch tells the
                // user the record was kept.
                if (downloadFile != null)
                {
                    // deletePersons reads the list's selected item, so it must run before the
                    // redirect and while the selection is still set.
                    deletePersons();
                    Session["fileName"] = downloadFileName;
                    Session["fileContents"] = downloadFile;
                    Session["mimeType"] = "application/zip";
                    Response.Redirect("~/wfDownloadFile.aspx");
                }
                else
                {
                    this.CreateNotificationAlert("There was an error transferring out the person. The person's record was not deleted.");
                }
            }
        }

        /// <summary>
        /// Collects every attachment of the person as name-plus-bytes, downloading each file's
        /// contents one by one.
        /// </summary>
        private List<ExportFile> getPersonsAttachments(string personId)
        {
            List<ExportFile> personAttachments = new List<ExportFile>();

            // use Person Attachments so that we only get the Attachments related to this person
            PersonFiles pf = new PersonFiles();
            // Setting MasterKey to the person id limits the attachment grid to that person's rows.
            pf.MasterKey = personId;
            DataView pfGrid = pf.GetGridDataView();
            DataTable personAttachmentsDatable = pfGrid.Table;

            // need to loop thru the Person Attachment row by row so that we can then use the person attachment info
            //  to grab the actual attachment (so that you can actually download it)
            foreach (DataRow row in personAttachmentsDatable.Rows)
            {
                // Only the file name and attachment id are taken from the grid row; the contents
                // come from a separate download per attachment.
                string fileName = row["Filename"].ToString();
                string personAttachmentId = row["PersonFileID"].ToString();

                PersonFile persAttachment = new PersonFile();
                persAttachment.ItemID = personAttachmentId;
                // DownloadFile fills persAttachment.FileContents, which is read on the next lines;
                // an empty grid yields an empty list.
                persAttachment.DownloadFile();

                ExportFile pfData = new ExportFile();
                pfData.FileName = fileName;
                pfData.FileContents = persAttachment.FileContents;

                personAttachments.Add(pfData);
            }
            return personAttachments;
        }

        /// <summary>
        /// Builds a zip in memory holding the transfer XML, the report PDF and the attachments, and
        /// returns its bytes.
        /// </summary>
        private byte[] CompressFile(ExportFile transferFile, ExportFile pmrReportFile, List<ExportFile> attachments)
        {
            // The archive is written into this memory stream and returned as a byte array, so
            // nothing is written to disk.
            MemoryStream ms = new MemoryStream();

            using (ZipFile zipFile = new ZipFile())
            {
                // transfer file
                ZipEntry transfer = zipFile.AddEntry(transferFile.FileName, transferFile.FileContents);
                // Each entry's comment is set to its file name.
                transfer.Comment = transferFile.FileName;
                transfer.FileName = transferFile.FileName;

                // pmr file
                ZipEntry pmrReport = zipFile.AddEntry(pmrReportFile.FileName, pmrReportFile.FileStream);
                pmrReport.Comment = pmrReportFile.FileName;
                pmrReport.FileName = pmrReportFile.FileName;

                foreach (ExportFile attach in attachments)
                {
                    if (!string.IsNullOrEmpty(attach.FileName) || attach.FileContents != null)
                    {
                        string tempName = attach.FileName;
                        int i = 1;
                        // Avoids duplicate entry names by prefixing a counter. For example, if
                        // "report.pdf" is already in the zip, the loop tries "1_report.pdf". If
                        // that name is free, it becomes the attachment's name and the loop ends;
                        // otherwise it tries "2_report.pdf", and so on.
                        while (zipFile.ContainsEntry(tempName))
                        {
                            tempName = i.ToString() + "_" + attach.FileName;
                            if (!zipFile.ContainsEntry(tempName))
                            {
                                attach.FileName = tempName; 
                            }
                            i++;
                        }

                        // The attachment is added under its possibly renamed FileName, which is
                        // also written back to the ExportFile object.
                        ZipEntry attachment = zipFile.AddEntry(attach.FileName, attach.FileContents);
                        attachment.Comment = attach.FileName;
                        attachment.FileName = attach.FileName;
                    }
                }

                // Save has to run inside the using block, before the ZipFile is disposed, and only
                // then are the stream's bytes copied out.
                zipFile.Save(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Turns the fetched data set into nested XML, encrypts the text and returns it as UTF-8
        /// bytes; returns null when the set has no tables.
        /// </summary>
        private byte[] createXmlFromDataSet(DataSet ds)
        {
            if (ds.Tables.Count > 0)
            {
                //Name the Tables that will be used for the DataSets
                ds.Tables[0].TableName = "Person";
                // The table names set here become the XML element names, so the table order
                // returned by the procedure is fixed: Person, Fitness, Qualifications, Experience,
                // Training, TaskBooks, TargetPositions, EquivalentCourses.
                ds.Tables[1].TableName = "Fitness";
                ds.Tables[2].TableName = "Qualifications";
                ds.Tables[3].TableName = "Experience";
                ds.Tables[4].TableName = "Training";
                ds.Tables[5].TableName = "TaskBooks";
                ds.Tables[6].TableName = "TargetPositions";
                ds.Tables[7].TableName = "EquivalentCourses";
                //Substitute Training Tables with wanted, then unwanted classes.
                substituteEquivalentCourses(ds.Tables[4], ds.Tables[7]);
                //Remove the EquivalentCourses
                ds.Tables.RemoveAt(7);

                //Create a stream to later grab as a byte array
                var xmlOutput = new MemoryStream();

                //Instantiate the XML writer
                var xmlWriter = new XmlTextWriter(xmlOutput, System.Text.Encoding.UTF8);

                //Write the XML document
                xmlWriter.WriteStartDocument();
                // Raw newlines and tab whitespace give one element per line with nesting shown by
                // tabs.
                xmlWriter.WriteRaw(Environment.NewLine);
                // The document declares an "IQSPerson" doctype with a SYSTEM identifier, while its
                // root element is "Persons".
                xmlWriter.WriteDocType("IQSPerson", "SYSTEM", null, null);
                xmlWriter.WriteRaw(Environment.NewLine);
                xmlWriter.WriteStartElement("Persons");
                xmlWriter.WriteRaw(Environment.NewLine);

                //Write out the version
                xmlWriter.WriteStartElement("VersionID");
                // A fixed "6.0" VersionID element is written once, before any person.
                xmlWriter.WriteValue("6.0");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine);

                //Write out each record within the Person table looking for people
                for (int persRow = 0; persRow < ds.Tables[0].Rows.Count; persRow++)
                {
                    // Each person's id is used to pick out that person's rows from every other
                    // table.
                    String persId = ds.Tables[0].Rows[persRow]["PersonID"].ToString();

                    // Write the Person Tag of the Person record
                    xmlWriter.WriteWhitespace("\t");
                    // Each Person element holds one child per Person column, then the person's
                    // rows from the other tables nested inside it.
                    xmlWriter.WriteStartElement(ds.Tables[0].TableName);
                    xmlWriter.WriteRaw(Environment.NewLine);

                    // Write all the information of the Person table
                    foreach (DataColumn dc in ds.Tables[0].Columns)
                    {
                        xmlWriter.WriteWhitespace("\t\t");
                        xmlWriter.WriteStartElement(dc.ColumnName);
                        xmlWriter.WriteString(ds.Tables[0].Rows[persRow][dc.ColumnName].ToString());
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteRaw(Environment.NewLine);
                    }

                    // Start the search for the tables containing information about the person
                    for (int table = 1; table < ds.Tables.Count; table++)
                    {
                        // Every child table is scanned in full for every person, so with P persons
                        // and R child rows the loop makes P times R comparisons.
                        for (int row = 0; row < ds.Tables[table].Rows.Count; row++)
                        {
                            // Ids are compared as text ignoring case. The child rows are read from
                            // a "PersonId" column, while table 0 uses "PersonID".
                            if (persId.Equals(ds.Tables[table].Rows[row]["PersonId"].ToString(), System.StringComparison.CurrentCultureIgnoreCase))
                            {
                                xmlWriter.WriteWhitespace("\t\t");
                                xmlWriter.WriteStartElement(ds.Tables[table].TableName);
                                xmlWriter.WriteRaw(Environment.NewLine);

                                foreach (DataColumn dc in ds.Tables[table].Columns)
                                {
                                    xmlWriter.WriteWhitespace("\t\t\t");
                                    xmlWriter.WriteStartElement(dc.ColumnName);
                                    xmlWriter.WriteString(ds.Tables[table].Rows[row][dc.ColumnName].ToString());
                                    xmlWriter.WriteEndElement();
                                    xmlWriter.WriteRaw(Environment.NewLine);
                                }

                                // End the Table Tag
                                xmlWriter.WriteWhitespace("\t\t");
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteRaw(Environment.NewLine);
                            }
                        }
                    }

                    //End the Person Tag of the Person record
                    xmlWriter.WriteWhitespace("\t");
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteRaw(Environment.NewLine);
                }
                //End the XML Documents tags
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                xmlWriter.Close();

                // Encode the bytes to avoid UTF8 encoding issues on output
                UTF8Encoding encoder = new UTF8Encoding();
                // The UTF-8 bytes are decoded back to a string because the encryption call takes
                // and returns text; its result is encoded to UTF-8 bytes again on return.
                string docString = encoder.GetString(xmlOutput.ToArray());

                // Encrypt the XML file
                string workingString = RijndaelSimple.Encrypt(docString, "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 256);

                // Re-encode the bytes
                return encoder.GetBytes(workingString);
            }
            else
            {
                // A set with no tables gives null instead of bytes.
                return null;
            }
        }

        /// <summary>
        /// Replaces each training row whose CourseID matches one or more equivalent-course rows
        /// with one new row per match, then drops the CourseID column.
        /// </summary>
        private void substituteEquivalentCourses(DataTable dtTraining, DataTable dtEqCourses)
        {
            // Rows.Count is read again on every pass, so rows appended below are visited later
            // too.
            for (int trainingRow = 0; trainingRow < dtTraining.Rows.Count; trainingRow++)
            {
                bool found = false;

                for (int eqCourseRow = 0; eqCourseRow < dtEqCourses.Rows.Count; eqCourseRow++)
                {
                    // A training row with CourseID 12 and two equivalent rows with CourseID 12
                    // gets two new rows appended and its own row removed, a net gain of one row.
                    if (dtTraining.Rows[trainingRow]["CourseID"].ToString().Equals(dtEqCourses.Rows[eqCourseRow]["CourseID"].ToString()))
                    {
                        found = true;

                        //Create a row for the new datatable
                        DataRow newCourseRow = dtTraining.NewRow();
                        // The new row keeps the person's own dates, priority, score, location,
                        // hours, host agency and comments from the training record.
                        newCourseRow["PersonId"] = dtTraining.Rows[trainingRow]["PersonId"];
                        newCourseRow["PlannedDate"] = dtTraining.Rows[trainingRow]["PlannedDate"];
                        newCourseRow["CompletedDate"] = dtTraining.Rows[trainingRow]["CompletedDate"];
                        // The course description fields come from the equivalent course instead.
                        // CourseID is left unset on the new row, so when the loop reaches it, it
                        // matches only an equivalent course whose CourseID text is empty.
                        newCourseRow["CourseCode"] = dtEqCourses.Rows[eqCourseRow]["CourseCode"];
                        newCourseRow["CourseHazardType"] = dtEqCourses.Rows[eqCourseRow]["CourseHazardType"];
                        newCourseRow["CourseTitle"] = dtEqCourses.Rows[eqCourseRow]["CourseTitle"];
                        newCourseRow["CourseHours"] = dtEqCourses.Rows[eqCourseRow]["CourseHours"];
                        newCourseRow["CourseType"] = dtEqCourses.Rows[eqCourseRow]["CourseType"];
                        newCourseRow["CourseRefresher"] = dtEqCourses.Rows[eqCourseRow]["CourseRefresher"];
                        newCourseRow["CourseRefresherPeriod"] = dtEqCourses.Rows[eqCourseRow]["CourseRefresherPeriod"];
                        newCourseRow["CourseActiveDate"] = dtEqCourses.Rows[eqCourseRow]["CourseActiveDate"];
                        newCourseRow["CourseInactiveDate"] = dtEqCourses.Rows[eqCourseRow]["CourseInactiveDate"];
                        newCourseRow["CourseStandardLevel"] = dtEqCourses.Rows[eqCourseRow]["CourseStandardLevel"];
                        newCourseRow["CoursePriority"] = dtTraining.Rows[trainingRow]["CoursePriority"];
                        newCourseRow["Score"] = dtTraining.Rows[trainingRow]["Score"];
                        newCourseRow["CourseLocation"] = dtTraining.Rows[trainingRow]["CourseLocation"];
                        newCourseRow["Hours"] = dtTraining.Rows[trainingRow]["Hours"];
                        newCourseRow["HostAgency"] = dtTraining.Rows[trainingRow]["HostAgency"];
                        newCourseRow["Comments"] = dtTraining.Rows[trainingRow]["Comments"];

                        //Insert into Datatable
                        dtTraining.Rows.Add(newCourseRow);
                    }
                }

                //Flag this row for removal
                if (found)
                {
                    // The original row is removed only after all its replacements are added, since
                    // they copy values from it.
                    dtTraining.Rows.RemoveAt(trainingRow);
                    // Removal shifts later rows up by one, so the index steps back to look at the
                    // row that moved into this slot.
                    trainingRow--; //The indices of the rows will need to be reset
                }
            }

            // We dont need to output CourseID since this column is only for 
            // finding "redundant" courses across agency lines.
            dtTraining.Columns.Remove("CourseID");
        }

        /// <summary>
        /// Deletes the selected person's record and removes that person from the drop-down.
        /// </summary>
        protected void deletePersons()
        {
            PersonDetails delPerson = new PersonDetails();

            // Converting the selected value to an int throws on a non-numeric value, before Delete
            // runs.
            int selIndex = Convert.ToInt32(ddlFilteredPersons.SelectedValue);
            delPerson.Delete(ddlFilteredPersons.SelectedValue);

            // The item is removed by SelectedIndex, so this must run while the deleted person is
            // still selected.
            ddlFilteredPersons.Items.RemoveAt(ddlFilteredPersons.SelectedIndex);
        }
    }

    /// <summary>
    /// Carries one file for the zip under the name it will have there, with its data as either a
    /// byte array or a stream.
    /// </summary>
    public class ExportFile
    {
        /// <summary>
        /// Used as the zip entry name; CompressFile may change it to a numbered form to keep names
        /// unique.
        /// </summary>
        public string FileName { get; set; }
        public byte[] FileContents { get; set; }
        /// <summary>
        /// Only the master record PDF uses this stream; the transfer XML and the attachments use
        /// FileContents.
        /// </summary>
        public Stream FileStream { get; set; }

    }
}
