<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfDeletePersons" Title="Delete Persons" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
    <div class="filters">
        <asp:DropDownList ID="ddlNWCGFilter" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter0_ItemSelected" OnPreRender="ddlNWCGFilter_PreRender" />
        <asp:DropDownList ID="ddlOrgFilter1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter1_ItemSelected" OnPreRender="ddlOrgFilter1_PreRender" />
        <asp:DropDownList ID="ddlOrgFilter2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter2_ItemSelected" OnPreRender="ddlOrgFilter2_PreRender" />
        <asp:DropDownList ID="ddlOrgFilter3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter3_ItemSelected" OnPreRender="ddlOrgFilter3_PreRender" />
        <asp:DropDownList ID="ddlOrgFilter4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter4_ItemSelected" OnPreRender="ddlOrgFilter4_PreRender" />
        <asp:DropDownList ID="ddlOrgFilter5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlFilter5_ItemSelected" OnPreRender="ddlOrgFilter5_PreRender" />
    </div>
    <asp:Panel ID="pnlSearch" runat="server" DefaultButton="btnSearch">
        <asp:TextBox ID="txtSearchPersons" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="searchPersons" />
        <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="clearSearch" />
    </asp:Panel>
    <table class="form">
        <tr><th>Persons</th><th></th><th>To be deleted</th></tr>
        <tr>
            <td><asp:ListBox ID="lstFiltered" runat="server" SelectionMode="Multiple" Rows="15" DataTextField="FullNameTag" DataValueField="PersonID" OnPreRender="lstFiltered_PreRender" /><br />
                <asp:Button ID="btnSelectAllFiltered" runat="server" Text="Select all" OnClick="btnSelectAllFiltered_Click" /></td>
            <td><asp:Button ID="btnAddPerson" runat="server" Text="Add &gt;" OnClick="btnAddPerson_Click" /><br />
                <asp:Button ID="btnRemoveSelected" runat="server" Text="&lt; Remove" OnClick="btnRemoveSelected_Click" /></td>
            <td><asp:ListBox ID="lstSelected" runat="server" SelectionMode="Multiple" Rows="15" /><br />
                <asp:Button ID="btnSelectAllSelected" runat="server" Text="Select all" OnClick="btnSelectAllSelected_Click" /></td>
        </tr>
    </table>
    <p><asp:Button ID="btnDelete" runat="server" Text="Delete the persons listed" OnClick="btnDelete_Click" OnClientClick="return confirm('Delete every person in the list to be deleted?');" /></p>
</asp:Content>
