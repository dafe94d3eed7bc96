<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wf63ImportExperience" Title="Import Experience" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<script type="text/javascript">
    function multiCommentDialog(btn, txtId, pnlId) { document.getElementById(pnlId).style.display = ""; document.getElementById(txtId).focus(); return false; }
    function multiFinishComments(max, btnId, txtId, pnlId) {
        var txt = document.getElementById(txtId);
        txt.value = txt.value.substring(0, max);
        document.getElementById(btnId).value = txt.value || "Comment";
        document.getElementById(pnlId).style.display = "none";
        return false;
    }
    function multiCancelComments(btnId, txtId, pnlId) { document.getElementById(pnlId).style.display = "none"; return false; }
    function assocIncident(ddl) {
        var type = ddl.parentNode.parentNode.getElementsByTagName("select")[0];
        if (window.incidentHazards && incidentHazards[ddl.value] !== undefined) type.value = incidentHazards[ddl.value];
    }
</script>
<asp:MultiView ID="mvFilter" runat="server">
    <asp:View ID="viewImportFile" runat="server">
        <p>Experience export file (tab-separated, .csv or .xls): <asp:FileUpload ID="fileImport" runat="server" />
            <asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="uploadPersons" /></p>
        <asp:PlaceHolder ID="phResults" runat="server" Visible="false">
            <p><asp:Label ID="lblRecordCount" runat="server" />
                <asp:Button ID="btnDownload" runat="server" Text="Import results report" OnClick="downloadReport" /></p>
        </asp:PlaceHolder>
        <h3>Import logs</h3>
        <p>From <asp:TextBox ID="txtStartDate" runat="server" Columns="10" /> to <asp:TextBox ID="txtEndDate" runat="server" Columns="10" />
            <asp:Button ID="btnViewLogs" runat="server" Text="View logs" OnClick="ViewRossExperienceLogs" /></p>
        <asp:PlaceHolder ID="phLogsGrid" runat="server" Visible="false">
            <asp:GridView ID="gridLogs" runat="server" AutoGenerateColumns="false" DataKeyNames="LogID" AllowPaging="true" PageSize="25" OnRowCommand="gridLogs_RowCommand">
                <PagerSettings Visible="false" />
                <EmptyDataTemplate>No imports in these dates.</EmptyDataTemplate>
                <Columns>
                    <asp:BoundField HeaderText="Imported" DataField="ImportedDate" />
                    <asp:BoundField HeaderText="By" DataField="ImportedBy" />
                    <asp:BoundField HeaderText="Imported records" DataField="SuccessCount" />
                    <asp:BoundField HeaderText="Records not imported" DataField="FailureCount" />
                    <asp:ButtonField CommandName="ViewReport" Text="Results report" />
                </Columns>
            </asp:GridView>
            <asp:Panel ID="pnlPaging" runat="server" CssClass="paging" Visible="false">
                <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" />
                Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /><asp:Label ID="lblPages" runat="server" />
                <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" />
                Rows per page <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
                    <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
                </asp:DropDownList>
            </asp:Panel>
        </asp:PlaceHolder>
    </asp:View>
    <asp:View ID="viewSelectIncidents" runat="server">
        <p>Match each incident of the file to an incident here, or create it with the chosen type.</p>
        <asp:GridView ID="gridIncidents" runat="server" AutoGenerateColumns="false" DataKeyNames="IncidentNumber" OnRowDataBound="gridIncidents_RowDataBound">
            <Columns>
                <asp:BoundField HeaderText="Incident" DataField="IncidentDisplayName" />
                <asp:TemplateField HeaderText="Initial Date"><ItemTemplate> <asp:Label ID="lblDate" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField HeaderText="File Type" DataField="RossIncidentType" />
                <asp:TemplateField HeaderText="Type"><ItemTemplate><asp:DropDownList ID="ddlIncidentType" runat="server" /> <asp:HiddenField ID="hfIncidentType" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Incident here"><ItemTemplate><asp:DropDownList ID="ddlAssocIncident" runat="server" onchange="assocIncident(this)" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <p><asp:Button ID="btnIncidentsNext" runat="server" Text="Next" OnClick="importIncidents" />
            <asp:Button ID="btnIncidentsCancel" runat="server" Text="Cancel" OnClick="cancelImport" /></p>
    </asp:View>
    <asp:View ID="viewSelectRecords" runat="server">
        <p>Persons in
            <asp:DropDownList ID="ddlNWCGFilter" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" />
            <asp:DropDownList ID="ddlOrgFilter1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" />
            <asp:DropDownList ID="ddlOrgFilter2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" />
            <asp:DropDownList ID="ddlOrgFilter3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" />
            <asp:DropDownList ID="ddlOrgFilter4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" />
            <asp:DropDownList ID="ddlOrgFilter5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" OnPreRender="ddlLevel5_PreRender" />
            <asp:Button ID="btnFilter" runat="server" Text="Filter" OnClick="filterPersons" /></p>
        <p><asp:Label ID="lblExperienceCount" runat="server" /> records can be imported.
            <asp:Button ID="btnSelectAll" runat="server" Text="Select all" OnClick="selectAllExperience" />
            <asp:Button ID="btnSelectNone" runat="server" Text="Select none" OnClick="selectNoExperience" /></p>
        <asp:GridView ID="gridExperience" runat="server" AutoGenerateColumns="false" DataKeyNames="RequestID" AllowSorting="true"
            OnRowDataBound="gridExperience_RowDataBound" OnSorting="gridExperience_Sorting" OnRowCreated="gridExperience_RowCreated">
            <Columns>
                <asp:TemplateField HeaderText="Import"><ItemTemplate><asp:CheckBox ID="chkInclude" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField HeaderText="Incident" DataField="IncidentDisplayName" SortExpression="IncidentDisplayName" />
                <asp:BoundField HeaderText="Person" DataField="PersonName" SortExpression="PersonName" />
                <asp:BoundField HeaderText="Status" DataField="ImportStatus" SortExpression="ImportStatus" />
                <asp:TemplateField HeaderText="Type" SortExpression="ExperienceTypeName"><ItemTemplate><asp:DropDownList ID="ddlExperienceType" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Position" SortExpression="JobDisplayName"><ItemTemplate><asp:DropDownList ID="ddlJob" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField HeaderText="Date" DataField="StartDate" DataFormatString="{0:MM/dd/yyyy}" SortExpression="ExperienceDate" />
                <asp:TemplateField HeaderText="Op. Periods"><ItemTemplate> <asp:TextBox ID="txtOps" runat="server" Columns="4" Text='<%# Eval("OperationalPeriod") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Evaluation"><ItemTemplate> <asp:DropDownList ID="ddlEvaluation" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="" /></asp:DropDownList></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Quality"><ItemTemplate> <asp:TextBox ID="txtQuality" runat="server" MaxLength="100" Text='<%# Eval("Quality") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Comments"><ItemTemplate> <asp:Button ID="btnComment" runat="server" Text="Comment" /> <asp:Panel ID="pnlComment" runat="server" style="display:none"> <asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" Rows="3" Text='<%# Eval("Comments") %>' /> <asp:Button ID="btnCommentOK" runat="server" Text="OK" /> <asp:Button ID="btnCommentCancel" runat="server" Text="Cancel" /> </asp:Panel></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <p><asp:Button ID="btnPerformImport" runat="server" Text="Import" OnClick="performFinalImport" />
            <asp:Button ID="btnRecordsCancel" runat="server" Text="Cancel" OnClick="cancelImport" /></p>
    </asp:View>
</asp:MultiView>
</asp:Content>
