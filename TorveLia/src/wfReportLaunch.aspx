<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfReportLaunch" Title="Reports Launcher" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
    <h3>Persons</h3>
    <ul class="report-list">
        <li><a href="wfr/wfReportsMain.aspx?RFID=1&amp;RC=PFE">Fitness Expiration</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=2&amp;RC=PMR">Person Master Record</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=2&amp;RC=UPI">Person Update Information</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=2&amp;RC=IQC">Incident Qualification Card</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=2&amp;RC=PWC">Person&#39;s Certifications</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=2&amp;RC=PTPREQ">Progression to Position Qualifications</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=2&amp;RC=RTM">Required Training Missing</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=2&amp;RC=PCQ">Check Qualifications</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=3&amp;RC=PI">Personnel by Incident</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=4&amp;RC=PNR">Persons Needing Review</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=5&amp;RC=PL">Personnel List</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=5&amp;RC=FQPL">Fully Qualified Personnel</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=14&amp;RC=PDP">Personnel by Dispatch and Provider</a></li>
    </ul>
    <h3>Qualifications and task books</h3>
    <ul class="report-list">
        <li><a href="wfr/wfReportsMain.aspx?RFID=6&amp;RC=PQ">Persons Qualified</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=6&amp;RC=PQS">Persons Qualified Summary</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=6&amp;RC=QEB">Qualifications Expiring By</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=6&amp;RC=PTP">Target Positions</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=6&amp;RC=PTB">Task Books</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=6&amp;RC=PTBE">Task Books Expiring By</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=6&amp;RC=OTB">Open Task Books</a></li>
    </ul>
    <h3>Training</h3>
    <ul class="report-list">
        <li><a href="wfr/wfReportsMain.aspx?RFID=7&amp;RC=TCC">Training Courses Completed</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=8&amp;RC=TNF">Training Nomination Form</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=9&amp;RC=TCR">Course Roster</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=9&amp;RC=TCA">Course Announcement</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=10&amp;RC=TCNP">Courses Needed for Position</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=11&amp;RC=IH">Instructor History</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=12&amp;RC=TND">Workforce Needs</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=12&amp;RC=TNS">Workforce Needs by Area</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=13&amp;RC=TRN">Refresher Training Needed</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=15&amp;RC=ICH">Instructor Course History</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=16&amp;RC=TCRH">Course Roster History</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=17&amp;RC=TC">Training Candidates</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=17&amp;RC=TCNT">Persons Not Taken Course</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=18&amp;RC=STL">Scheduled Training</a></li>
        <li><a href="wfr/wfReportsMain.aspx?RFID=20&amp;RC=OAS">Outside Agency Students</a></li>
    </ul>
    <h3>Administration</h3>
    <ul class="report-list">
        <li><a href="wfr/wfReportsMain.aspx?RFID=19&amp;RC=OLA">User OLAs</a></li>
    </ul>
</asp:Content>
