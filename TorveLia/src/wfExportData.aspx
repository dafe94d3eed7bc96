<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfExportData" Title="Export Data" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
    <asp:Panel ID="pnlFilter" runat="server" CssClass="filters">
        <asp:DropDownList ID="ddlStateNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="stateNWCGChanged" OnPreRender="ddlNWCG_PreRender" />
        <asp:DropDownList ID="ddlOrgLevel1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel1Changed" OnPreRender="ddlLevel1_PreRender" />
        <asp:DropDownList ID="ddlOrgLevel2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel2Changed" OnPreRender="ddlLevel2_PreRender" />
        <asp:DropDownList ID="ddlOrgLevel3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel3Changed" OnPreRender="ddlLevel3_PreRender" />
        <asp:DropDownList ID="ddlOrgLevel4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel4Changed" OnPreRender="ddlLevel4_PreRender" />
        <asp:DropDownList ID="ddlOrgLevel5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="orgLevel5Changed" OnPreRender="ddlLevel5_PreRender" />
    </asp:Panel>
    <asp:GridView ID="gridViewPersons" runat="server" AutoGenerateColumns="false" DataKeyNames="PersonId">
        <Columns>
            <asp:TemplateField HeaderText="Export"><ItemTemplate><asp:CheckBox ID="cbPerson" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="FullNameTag" HeaderText="Name" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnViewSelectAllPersons" runat="server" Text="Select all" OnClick="selectAllPersons" />
    <asp:Button ID="btnViewSelectNonePersons" runat="server" Text="Select none" OnClick="selectNonePersons" />
    <div>
        <asp:CheckBox ID="cbPersonOrg" runat="server" Text="Person and organization" Checked="true" />
        <asp:CheckBox ID="cbQualifications" runat="server" Text="Qualifications" />
        <asp:CheckBox ID="cbTraining" runat="server" Text="Training" />
        <asp:CheckBox ID="cbExperience" runat="server" Text="Experience" />
        <asp:CheckBox ID="cbTargetPositions" runat="server" Text="Target positions" />
        <asp:CheckBox ID="cbTaskBooks" runat="server" Text="Task books" />
    </div>
    <asp:Button ID="lbExport" runat="server" Text="Export" OnClick="lbExport_Click" />
</asp:Content>
