<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfPostRT" Title="Post Training" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<script type="text/javascript">
    function postCheckAll(on) {
        var boxes = document.querySelectorAll('input[id*="_lstPersons_"]');
        for (var i = 0; i < boxes.length; i++) boxes[i].checked = on;
        return false;
    }
</script>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <div class="filters">
        <asp:DropDownList ID="ddlNWCGFilter" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter0_ItemSelected" OnPreRender="ddlNWCGFilter_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter0" runat="server" TargetControlID="ddlNWCGFilter" />
        <asp:DropDownList ID="ddlOrgFilter1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter1_ItemSelected" OnPreRender="ddlOrgFilter1_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter1" runat="server" TargetControlID="ddlOrgFilter1" />
        <asp:DropDownList ID="ddlOrgFilter2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter2_ItemSelected" OnPreRender="ddlOrgFilter2_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter2" runat="server" TargetControlID="ddlOrgFilter2" />
        <asp:DropDownList ID="ddlOrgFilter3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter3_ItemSelected" OnPreRender="ddlOrgFilter3_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter3" runat="server" TargetControlID="ddlOrgFilter3" />
        <asp:DropDownList ID="ddlOrgFilter4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter4_ItemSelected" OnPreRender="ddlOrgFilter4_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter4" runat="server" TargetControlID="ddlOrgFilter4" />
        <asp:DropDownList ID="ddlOrgFilter5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter5_ItemSelected" OnPreRender="ddlOrgFilter5_PreRender" />
        <ajaxToolkit:ListSearchExtender ID="lseFilter5" runat="server" TargetControlID="ddlOrgFilter5" />
    </div>
    <asp:ValidationSummary ID="vs1" runat="server" />
    <table class="form">
        <tr><td>Course</td><td><asp:DropDownList ID="ddlCourse" runat="server" DataSourceID="srcCourses" DataTextField="CourseHazardTitle" DataValueField="CourseID" AppendDataBoundItems="true"><asp:ListItem Value="" Text="" /></asp:DropDownList>
            <ajaxToolkit:ListSearchExtender ID="lseCourse" runat="server" TargetControlID="ddlCourse" /></td></tr>
        <tr><td>Completed</td><td><asp:TextBox ID="txtCompletedDate" runat="server" Columns="10" MaxLength="10" />
            <asp:ImageButton ID="imgBtnDate" runat="server" ImageUrl="~/Images/Calendar.gif" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
            <ajaxToolkit:CalendarExtender ID="cexCompletedDate" runat="server" TargetControlID="txtCompletedDate" PopupButtonID="imgBtnDate" />
            <asp:CompareValidator ID="cvCompletedDate" runat="server" ControlToValidate="txtCompletedDate" Operator="LessThanEqual" Type="Date" Display="Dynamic" Text="*" ErrorMessage="The completed date cannot be in the future." /></td></tr>
        <tr><td>Instructor</td><td><asp:DropDownList ID="ddlInstructor" runat="server" DataTextField="FullName" DataValueField="InstructorID" AppendDataBoundItems="true" OnInit="LoadInstructors"><asp:ListItem Value="" Text="" /></asp:DropDownList>
            <ajaxToolkit:ListSearchExtender ID="lseInstructor" runat="server" TargetControlID="ddlInstructor" />
            Level <asp:DropDownList ID="ddlInstructorLevel" runat="server" DataSourceID="srcInstructorLevels" DataTextField="CodeValue" DataValueField="CodeID" AppendDataBoundItems="true"><asp:ListItem Value="" Text="" /></asp:DropDownList></td></tr>
        <tr><td>Hours</td><td><asp:TextBox ID="txtHours" runat="server" Columns="6" MaxLength="6" />
            <asp:RangeValidator ID="rvHours" runat="server" ControlToValidate="txtHours" Type="Double" MinimumValue="0" MaximumValue="999" Display="Dynamic" Text="*" ErrorMessage="Hours must be a number from 0 to 999." />
            <ajaxToolkit:ValidatorCalloutExtender ID="vceHours" runat="server" TargetControlID="rvHours" /></td></tr>
        <tr><td>Location</td><td><asp:DropDownList ID="ddlLocation" runat="server" DataSourceID="srcLocations" DataTextField="FacilityName" DataValueField="LocationID" AppendDataBoundItems="true"><asp:ListItem Value="" Text="" /></asp:DropDownList>
            <ajaxToolkit:ListSearchExtender ID="lseLocation" runat="server" TargetControlID="ddlLocation" /></td></tr>
        <tr><td>Agency</td><td><asp:DropDownList ID="ddlAgency" runat="server" DataSourceID="srcAgencies" DataTextField="AgencyName" DataValueField="AgencyID" AppendDataBoundItems="true"><asp:ListItem Value="" Text="" /></asp:DropDownList>
            <ajaxToolkit:ListSearchExtender ID="lseAgency" runat="server" TargetControlID="ddlAgency" /></td></tr>
    </table>
    <p><asp:Button ID="btnHistory" runat="server" Text="Save instructor history" OnClick="btnHistory_Click" /></p>
    <p><asp:Button ID="btnSelectAll" runat="server" Text="Select all" CausesValidation="false" UseSubmitBehavior="false" OnClientClick="return postCheckAll(true);" />
        <asp:Button ID="btnClearAll" runat="server" Text="Clear all" CausesValidation="false" UseSubmitBehavior="false" OnClientClick="return postCheckAll(false);" /></p>
    <asp:CheckBoxList ID="lstPersons" runat="server" DataTextField="FullNameTag" DataValueField="PersonID" RepeatColumns="3" />
    <p><asp:Button ID="btnUpdate" runat="server" Text="Post training to selected persons" Visible="false" OnClick="btnUpdate_Click" /></p>
    <asp:ObjectDataSource ID="srcCourses" runat="server" TypeName="TorveLia.Courses" SelectMethod="SortedDataView" />
    <asp:ObjectDataSource ID="srcLocations" runat="server" TypeName="TorveLia.TrainingLocations" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcAgencies" runat="server" TypeName="TorveLia.Agencies" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcInstructorLevels" runat="server" TypeName="TorveLia.InstructorLevels" SelectMethod="GetDataView" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
