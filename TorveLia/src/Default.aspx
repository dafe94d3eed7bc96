<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.Default" Title="My Persons" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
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
        <asp:CheckBox ID="chkRoss" runat="server" Text="ROSS persons only" AutoPostBack="true" OnCheckedChanged="txtSearch_Go" />
    </div>
    <asp:Panel ID="pnlSearch" runat="server" DefaultButton="btnSearch">
        <asp:DropDownList ID="ddlSearchField" runat="server">
            <asp:ListItem>All</asp:ListItem><asp:ListItem>Name</asp:ListItem><asp:ListItem>Team/Crew</asp:ListItem><asp:ListItem>OrgPath</asp:ListItem>
        </asp:DropDownList>
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="txtSearch_Go" />
    </asp:Panel>
    <cc:MultiHeaderGridView ID="gvMyPersons" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="25"
        DataKeyNames="PersonID" SetHeaderText1="true" HeaderText1="Alerts" StartCol1="0" ColumnCount1="3"
        SetHeaderText2="true" HeaderText2="Certifications" StartCol2="6" ColumnCount2="5" DisplayCertificationsLinks="true"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="gvMyPersons_RowDataBound" OnRowCommand="GridView1_RowCommand"
        OnSorting="GridView1_Sorting" OnPageIndexChanging="GridView1_PageIndexChanging">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField HeaderText="F"><ItemTemplate><asp:Label ID="lblAlertF" runat="server" Text='<%# Eval("AlertF") %>' Visible="false" /><asp:Image ID="imgAlertF" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="RT"><ItemTemplate><asp:Label ID="lblAlertRT" runat="server" Text='<%# Eval("AlertRT") %>' Visible="false" /><asp:Image ID="imgAlertRT" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Q"><ItemTemplate><asp:Label ID="lblAlertQ" runat="server" Text='<%# Eval("AlertQ") %>' Visible="false" /><asp:Image ID="imgAlertQ" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Name" SortExpression="FullName"><ItemTemplate><asp:Label ID="lblPersonID" runat="server" Text='<%# Eval("PersonID") %>' Visible="false" /><asp:LinkButton ID="lnkName" runat="server" Text='<%# Eval("FullName") %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="TeamCrew" HeaderText="Team/Crew" SortExpression="TeamCrew" />
            <asp:BoundField DataField="OrgPath" HeaderText="Org Path" SortExpression="OrgPath" />
            <asp:TemplateField HeaderText="Quals"><ItemTemplate><asp:LinkButton ID="lnkQuals" runat="server" Text="Quals" CommandName="Quals" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Training"><ItemTemplate><asp:LinkButton ID="lnkTraining" runat="server" Text="Training" CommandName="Training" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Experience"><ItemTemplate><asp:LinkButton ID="lnkExperience" runat="server" Text="Experience" CommandName="Experience" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Targets"><ItemTemplate><asp:LinkButton ID="lnkTargets" runat="server" Text="Targets" CommandName="Targets" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Task Books"><ItemTemplate><asp:LinkButton ID="lnkTaskBooks" runat="server" Text="Task Books" CommandName="TaskBooks" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </cc:MultiHeaderGridView>
    <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
        <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" />
        Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /> of <asp:Label ID="lblPages" runat="server" />
        <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" />
        <asp:Panel ID="pnlPageSize" runat="server"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
            </asp:DropDownList></asp:Panel>
    </asp:Panel>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
