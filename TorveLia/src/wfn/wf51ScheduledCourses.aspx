<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfScheduledCourses" Title="Scheduled Courses" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Panel ID="pnlSearch" runat="server" CssClass="filters" DefaultButton="btnSearch">
        Hide courses starting before <asp:TextBox ID="txtHideBeforeDate" runat="server" Columns="10" AutoPostBack="true" OnTextChanged="txtHideBeforeDate_Changed" />
        <asp:ImageButton ID="imgBtnHideBeforeDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="cexHideBeforeDate" runat="server" TargetControlID="txtHideBeforeDate" PopupButtonID="imgBtnHideBeforeDate" />
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="txtSearch_Go" CausesValidation="false" />
        <asp:LinkButton ID="lnkSchedule" runat="server" OnClick="lnkSchedule_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Schedule a course</asp:LinkButton>
    </asp:Panel>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="ScheduledCourseID" AllowPaging="true" AllowSorting="true" PageSize="25"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting"
        OnRowCommand="GridView1_RowCommand">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkDetails" runat="server" CommandName="Details" Text="Details" CausesValidation="false" />
                    <asp:LinkButton ID="lnkStudents" runat="server" CommandName="SelectStudents" Text="Students" CausesValidation="false" />
                    <asp:LinkButton ID="lnkResults" runat="server" CommandName="PostResults" Text="Results" CausesValidation="false" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField HeaderText="Course" DataField="CourseCode" SortExpression="CourseCode" />
            <asp:BoundField HeaderText="Title" DataField="Title" SortExpression="Title" />
            <asp:BoundField HeaderText="Session" DataField="SessionNumber" SortExpression="SessionNumber" />
            <asp:BoundField HeaderText="Start" DataField="StartDate" DataFormatString="{0:d}" SortExpression="StartDate" />
            <asp:BoundField HeaderText="End" DataField="EndDate" DataFormatString="{0:d}" SortExpression="EndDate" />
            <asp:BoundField HeaderText="Location" DataField="FacilityName" SortExpression="FacilityName" />
            <asp:BoundField HeaderText="Lead Instructor" DataField="InstructorName" SortExpression="InstructorName" />
            <asp:BoundField HeaderText="Agency" DataField="Agency" SortExpression="Agency" />
            <asp:BoundField HeaderText="Students" DataField="StudentCount" SortExpression="StudentCount" />
            <asp:BoundField HeaderText="Size" DataField="Size" SortExpression="Size" />
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
        <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" CausesValidation="false" />
        Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /><asp:Label ID="lblPages" runat="server" />
        <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" CausesValidation="false" />
    </asp:Panel>
    <asp:Panel ID="pnlPageSize" runat="server" CssClass="paging"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
        <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
            <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
        </asp:DropDownList></asp:Panel>
</ContentTemplate></asp:UpdatePanel>
    <fieldset><legend>Export to calendar (.ics)</legend>
        From <asp:TextBox ID="txtStartDate" runat="server" Columns="10" />
        <asp:ImageButton ID="imgBtnStartDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="clndrExtStartDate" runat="server" TargetControlID="txtStartDate" PopupButtonID="imgBtnStartDate" />
        <asp:RequiredFieldValidator ID="rfvStartDate" runat="server" ControlToValidate="txtStartDate" ValidationGroup="Export" Display="None" ErrorMessage="Enter the first date." />
        <asp:RegularExpressionValidator ID="revStartDate" runat="server" ControlToValidate="txtStartDate" ValidationGroup="Export" Display="None" ValidationExpression="^\d{1,2}/\d{1,2}/\d{4}$" ErrorMessage="The first date is not a date (mm/dd/yyyy)." />
        <ajaxToolkit:ValidatorCalloutExtender ID="vceregStartDate" runat="server" TargetControlID="revStartDate" />
        <ajaxToolkit:ValidatorCalloutExtender ID="vceStartDate" runat="server" TargetControlID="rfvStartDate" />
        to <asp:TextBox ID="txtEndDate" runat="server" Columns="10" />
        <asp:ImageButton ID="imgBtnEndDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" OnClientClick="return false;" />
        <ajaxToolkit:CalendarExtender ID="clndrExtEndDate" runat="server" TargetControlID="txtEndDate" PopupButtonID="imgBtnEndDate" />
        <asp:RequiredFieldValidator ID="rfvEndDate" runat="server" ControlToValidate="txtEndDate" ValidationGroup="Export" Display="None" ErrorMessage="Enter the last date." />
        <asp:RegularExpressionValidator ID="revEndDate" runat="server" ControlToValidate="txtEndDate" ValidationGroup="Export" Display="None" ValidationExpression="^\d{1,2}/\d{1,2}/\d{4}$" ErrorMessage="The last date is not a date (mm/dd/yyyy)." />
        <ajaxToolkit:ValidatorCalloutExtender ID="vceEndDate" runat="server" TargetControlID="rfvEndDate" />
        <ajaxToolkit:ValidatorCalloutExtender ID="vceregEndDate" runat="server" TargetControlID="revEndDate" />
        <asp:Button ID="btnExportCourses" runat="server" Text="Export" ValidationGroup="Export" OnClick="ExportScheduledCourses" />
        <asp:ValidationSummary ID="vs1" runat="server" ValidationGroup="Export" />
    </fieldset>
</asp:Content>
