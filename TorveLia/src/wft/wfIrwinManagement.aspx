<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfIrwinManagement" Title="IRWIN Management" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:Panel ID="pnlNoIrwin" runat="server" Visible="false"><p>IRWIN is not set up.</p></asp:Panel>
<asp:Panel ID="pnlIrwin" runat="server">
<asp:HiddenField ID="hfSystemID" runat="server" /><asp:HiddenField ID="hfUserID" runat="server" />
<ajaxToolkit:TabContainer ID="tcIrwin" runat="server">
    <ajaxToolkit:TabPanel ID="tabPendingReq" runat="server" HeaderText="Pending requests"><ContentTemplate>
    <asp:UpdatePanel ID="upPendingReq" runat="server"><ContentTemplate>
        <div class="filters">
            From <asp:TextBox ID="txtReqStartDate" runat="server" Columns="10" />
            <asp:ImageButton ID="imgbtnReqStartDate" runat="server" ImageUrl="~/Images/Calendar.png" AlternateText="Calendar" OnClientClick="return false;" />
            <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtReqStartDate" PopupButtonID="imgbtnReqStartDate" />
            to <asp:TextBox ID="txtReqEndDate" runat="server" Columns="10" />
            <asp:ImageButton ID="imgbtnReqEndDate" runat="server" ImageUrl="~/Images/Calendar.png" AlternateText="Calendar" OnClientClick="return false;" />
            <ajaxToolkit:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="txtReqEndDate" PopupButtonID="imgbtnReqEndDate" />
            <asp:TextBox ID="txtReqSearch" runat="server" />
            <asp:Button ID="btnReqSearch" runat="server" Text="Search" OnClick="btnPendingReq_Click" />
            <asp:Button ID="btnReqGenerateCSV" runat="server" Text="CSV" OnClick="btnReqGenerateCsv_Click" />
        </div>
        <asp:GridView ID="grdPendingReq" runat="server" AutoGenerateColumns="false" DataKeyNames="RequestID" AllowPaging="true" AllowSorting="true" PageSize="25"
            OnRowCreated="grdPendingReq_RowCreated" OnPageIndexChanging="grdPendingReq_PageIndexChanging" OnSelectedIndexChanged="grdPendingReq_SelectedIndexChanged" OnSorting="grdPendingReq_Sorting">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" CommandName="Select" Text="Details" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="RequestDate" HeaderText="Date/Time" SortExpression="RequestDate" />
                <asp:BoundField DataField="UserName" HeaderText="User" SortExpression="UserName" />
                <asp:BoundField DataField="PersonName" HeaderText="Person" SortExpression="PersonName" />
                <asp:BoundField DataField="RequestArea" HeaderText="Type" SortExpression="RequestArea" />
                <asp:BoundField DataField="RequestType" HeaderText="Action" SortExpression="RequestType" />
            </Columns>
        </asp:GridView>
        <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
            <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" />
            Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /><asp:Label ID="lblPages" runat="server" />
            <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" />
        </asp:Panel>
        <asp:Panel ID="pnlPageSize" runat="server" CssClass="paging"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem></asp:DropDownList></asp:Panel>
        <p><asp:Label ID="lblRequestDate" runat="server" /><br /><asp:Label ID="lblReqUserName" runat="server" /><br /><asp:Label ID="lblReqPersonName" runat="server" /><br />
           <asp:Label ID="lblReqOrgs" runat="server" /><br /><asp:Label ID="lblReqArea" runat="server" /><br /><asp:Label ID="lblReqType" runat="server" /><asp:Label ID="lblReqOtherInfo" runat="server" /></p>
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tabHistory" runat="server" HeaderText="History"><ContentTemplate>
    <asp:UpdatePanel ID="upHistory" runat="server"><ContentTemplate>
        <div class="filters">
            From <asp:TextBox ID="txtStartDate" runat="server" Columns="10" />
            <asp:ImageButton ID="imgBtnStartDate" runat="server" ImageUrl="~/Images/Calendar.png" AlternateText="Calendar" OnClientClick="return false;" />
            <ajaxToolkit:CalendarExtender ID="cexStartDate" runat="server" TargetControlID="txtStartDate" PopupButtonID="imgBtnStartDate" />
            to <asp:TextBox ID="txtEndDate" runat="server" Columns="10" />
            <asp:ImageButton ID="imgBtnEndDate" runat="server" ImageUrl="~/Images/Calendar.png" AlternateText="Calendar" OnClientClick="return false;" />
            <ajaxToolkit:CalendarExtender ID="cexEndDate" runat="server" TargetControlID="txtEndDate" PopupButtonID="imgBtnEndDate" />
            <asp:TextBox ID="txtSearch" runat="server" />
            <asp:CheckBox ID="chkExcludeSuccess" runat="server" Text="Errors only" />
            <asp:Button ID="btnSearchH" runat="server" Text="Search" OnClick="btnHistory_Click" />
            <asp:Button ID="btnGenerateCSV" runat="server" Text="CSV" OnClick="btnGenerateCsv_Click" />
        </div>
        <asp:GridView ID="grdHistory" runat="server" AutoGenerateColumns="false" DataKeyNames="LogID" AllowPaging="true" AllowSorting="true" PageSize="25"
            OnRowCreated="grdHistory_RowCreated" OnPageIndexChanging="grdHistory_PageIndexChanging" OnSelectedIndexChanged="grdHistory_SelectedIndexChanged" OnSorting="grdHistory_Sorting">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkSelectH" runat="server" CommandName="Select" Text="Details" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="OperationDate" HeaderText="Date/Time" SortExpression="OperationDate" />
                <asp:BoundField DataField="UserName" HeaderText="User" SortExpression="UserName" />
                <asp:BoundField DataField="PersonName" HeaderText="Person" SortExpression="PersonName" />
                <asp:BoundField DataField="IRWINArea" HeaderText="Type" SortExpression="IRWINArea" />
                <asp:BoundField DataField="IRWINAction" HeaderText="Action" SortExpression="IRWINAction" />
                <asp:BoundField DataField="Outcome" HeaderText="Outcome" SortExpression="Outcome" />
            </Columns>
        </asp:GridView>
        <asp:Panel ID="pnlPagingH" runat="server" CssClass="paging">
            <asp:LinkButton ID="lnkPreviousH" runat="server" Text="&lt; Previous" OnClick="lnkPreviousH_Click" />
            Page <asp:DropDownList ID="ddlPageH" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageH_Selected" /><asp:Label ID="lblPagesH" runat="server" />
            <asp:LinkButton ID="lnkNextH" runat="server" Text="Next &gt;" OnClick="lnkNextH_Click" />
        </asp:Panel>
        <asp:Panel ID="pnlPageSizeH" runat="server" CssClass="paging"><asp:Label ID="lblPageSizeH" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSizeH" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSizeH_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem></asp:DropDownList></asp:Panel>
        <p><asp:Label ID="lblOperationDate" runat="server" /><br /><asp:Label ID="lblUserName" runat="server" /><br /><asp:Label ID="lblPersonName" runat="server" /><br />
           <asp:Label ID="lblJobCode" runat="server" /><br /><asp:Label ID="lblArea" runat="server" /><br /><asp:Label ID="lblType" runat="server" /></p>
        <asp:GridView ID="gridIntegrationSentInfo" runat="server" AutoGenerateColumns="true" />
        <asp:Label ID="lblOutcome" runat="server" /><asp:Label ID="lblPayloadJson" runat="server" />
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tabHistoryBP" runat="server" HeaderText="Background runs"><ContentTemplate>
    <asp:UpdatePanel ID="upHistoryBP" runat="server"><ContentTemplate>
        <div class="filters">
            From <asp:TextBox ID="txtStartDateBP" runat="server" Columns="10" />
            <asp:ImageButton ID="imgBtnStartDateBP" runat="server" ImageUrl="~/Images/Calendar.png" AlternateText="Calendar" OnClientClick="return false;" />
            <ajaxToolkit:CalendarExtender ID="cexStartDateBP" runat="server" TargetControlID="txtStartDateBP" PopupButtonID="imgBtnStartDateBP" />
            to <asp:TextBox ID="txtEndDateBP" runat="server" Columns="10" />
            <asp:ImageButton ID="imgBtnEndDateBP" runat="server" ImageUrl="~/Images/Calendar.png" AlternateText="Calendar" OnClientClick="return false;" />
            <ajaxToolkit:CalendarExtender ID="cexEndDateBP" runat="server" TargetControlID="txtEndDateBP" PopupButtonID="imgBtnEndDateBP" />
            <asp:TextBox ID="txtSearchBP" runat="server" />
            <asp:CheckBox ID="chkExcludeSuccessBP" runat="server" Text="Errors only" />
            <asp:Button ID="btnHistoryBP" runat="server" Text="Search" OnClick="btnHistoryBP_Click" />
            <asp:Button ID="btnGenerateCSVBP" runat="server" Text="CSV" OnClick="btnGenerateCsvBP_Click" />
        </div>
        <asp:GridView ID="grdHistoryBP" runat="server" AutoGenerateColumns="false" DataKeyNames="HFLogID" AllowPaging="true" AllowSorting="true" PageSize="25"
            OnRowCreated="grdHistoryBP_RowCreated" OnPageIndexChanging="grdHistoryBP_PageIndexChanging" OnSelectedIndexChanged="grdHistoryBP_SelectedIndexChanged" OnSorting="grdHistoryBP_Sorting">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkSelectBP" runat="server" CommandName="Select" Text="Details" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="StartDateTime" HeaderText="Started" SortExpression="StartDateTime" />
                <asp:BoundField DataField="DisplayJobName" HeaderText="Job" SortExpression="DisplayJobName" />
                <asp:BoundField DataField="HFArea" HeaderText="Type" SortExpression="HFArea" />
                <asp:BoundField DataField="HFAction" HeaderText="Action" SortExpression="HFAction" />
                <asp:BoundField DataField="TotalRecords" HeaderText="Records" SortExpression="TotalRecords" />
                <asp:BoundField DataField="TotalSuccessRecords" HeaderText="Succeeded" SortExpression="TotalSuccessRecords" />
                <asp:BoundField DataField="TotalErrorRecords" HeaderText="Failed" SortExpression="TotalErrorRecords" />
            </Columns>
        </asp:GridView>
        <asp:Panel ID="pnlPagingBP" runat="server" CssClass="paging">
            <asp:LinkButton ID="lnkPreviousBP" runat="server" Text="&lt; Previous" OnClick="lnkPreviousBP_Click" />
            Page <asp:DropDownList ID="ddlPageBP" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageBP_Selected" /><asp:Label ID="lblPagesBP" runat="server" />
            <asp:LinkButton ID="lnkNextBP" runat="server" Text="Next &gt;" OnClick="lnkNextBP_Click" />
        </asp:Panel>
        <asp:Panel ID="pnlPageSizeBP" runat="server" CssClass="paging"><asp:Label ID="lblPageSizeBP" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSizeBP" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSizeBP_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem></asp:DropDownList></asp:Panel>
        <p><asp:Label ID="lblStartDateTimeBP" runat="server" /><br /><asp:Label ID="lblEndDateTimeBP" runat="server" /><br /><asp:Label ID="lblDurationBP" runat="server" /><br />
           <asp:Label ID="lblJobNameBP" runat="server" /><br /><asp:Label ID="lblAreaBP" runat="server" /><br /><asp:Label ID="lblTypeBP" runat="server" /><br />
           <asp:Label ID="lblTotalRecordsBP" runat="server" /><br /><asp:Label ID="lblTotalSuccessRecordsBP" runat="server" /><br /><asp:Label ID="lblTotalErrorRecordsBP" runat="server" /></p>
        <asp:GridView ID="GridViewBP" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="OperationDate" HeaderText="Date/Time" />
                <asp:BoundField DataField="PersonName" HeaderText="Person" />
                <asp:BoundField DataField="IRWINArea" HeaderText="Type" />
                <asp:BoundField DataField="IRWINAction" HeaderText="Action" />
                <asp:BoundField DataField="Outcome" HeaderText="Outcome" />
            </Columns>
        </asp:GridView>
        <asp:GridView ID="GridViewImportExperience" runat="server" AutoGenerateColumns="true" />
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tabQuarantinedPersons" runat="server" HeaderText="Quarantined persons"><ContentTemplate>
    <asp:UpdatePanel ID="updatePanelQuarantined" runat="server"><ContentTemplate>
        <asp:GridView ID="gridViewQuarantinedPersons" runat="server" AutoGenerateColumns="false" DataKeyNames="PersonID">
            <Columns>
                <asp:HyperLinkField DataTextField="FullName" HeaderText="Person" DataNavigateUrlFields="PersonID" DataNavigateUrlFormatString="~/wfn/wfPersonOrgIrwinConflicts.aspx?PersonID={0}" />
                <asp:BoundField DataField="Orgs" HeaderText="Orgs" />
                <asp:BoundField DataField="IRWINGlobalID" HeaderText="IRWIN id" />
                <asp:BoundField DataField="IRWINUpdatedDate" HeaderText="Updated" />
            </Columns>
        </asp:GridView>
        <asp:Label ID="lblCounter1" runat="server" />
    </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
</ajaxToolkit:TabContainer>
</asp:Panel>
</asp:Content>
