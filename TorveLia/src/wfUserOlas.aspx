<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfUserOlas" Title="User OLAs" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p>User: <asp:DropDownList ID="ddlUser" runat="server" AutoPostBack="true" DataTextField="Name" DataValueField="UserID" OnSelectedIndexChanged="ddlUser_Selected" />
        <ajaxToolkit:ListSearchExtender ID="lseUser" runat="server" TargetControlID="ddlUser" />
        <asp:LinkButton ID="lnkAdd" runat="server" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" />Add an OLA</asp:LinkButton></p>
    <asp:ObjectDataSource ID="srcNWCG" runat="server" TypeName="TorveLia.OrgFilters" SelectMethod="GetDataView0" />
    <asp:ObjectDataSource ID="srcLevel1" runat="server" TypeName="TorveLia.OrgFilters" SelectMethod="GetDataView1" />
    <asp:ObjectDataSource ID="srcLevel2" runat="server" TypeName="TorveLia.OrgFilters" SelectMethod="GetDataView2" />
    <asp:ObjectDataSource ID="srcLevel3" runat="server" TypeName="TorveLia.OrgFilters" SelectMethod="GetDataView3" />
    <asp:ObjectDataSource ID="srcLevel4" runat="server" TypeName="TorveLia.OrgFilters" SelectMethod="GetDataView4" />
    <asp:ObjectDataSource ID="srcLevel5" runat="server" TypeName="TorveLia.OrgFilters" SelectMethod="GetDataView5" />
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="UserOlaID" AllowPaging="true" AllowSorting="true" PageSize="25"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging"
        OnSorting="GridView1_Sorting" OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit"
        OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" /></ItemTemplate>
                <EditItemTemplate><asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
                    <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" /></EditItemTemplate>
                <FooterTemplate><asp:LinkButton ID="lnkInsert" runat="server" OnClick="GridView1_RowInserting" Text="Save" />
                    <asp:LinkButton ID="lnkCancelInsert" runat="server" OnClick="GridView1_RowCancelingInsert" Text="Cancel" CausesValidation="false" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Default">
                <ItemTemplate><asp:CheckBox ID="chkIsDefault" runat="server" Enabled="false" Checked='<%# Convert.ToBoolean(Eval("IsDefault")) %>' /></ItemTemplate>
                <EditItemTemplate><asp:CheckBox ID="optDefault" runat="server" Checked='<%# Convert.ToBoolean(Eval("IsDefault")) %>' /></EditItemTemplate>
                <FooterTemplate><asp:CheckBox ID="optDefault" runat="server" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="State-NWCG" SortExpression="NWCGAbbr">
                <ItemTemplate><asp:Label ID="lblNWCG" runat="server" Text='<%# Eval("NWCGAbbr") %>' /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlNWCG" runat="server" DataSourceID="srcNWCG" DataTextField="Abbreviation" DataValueField="OrgID"
                    SelectedValue='<%# Eval("StateNWCGID") %>' OnPreRender="ddlNWCG_PreRender" /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlNWCG" runat="server" DataSourceID="srcNWCG" DataTextField="Abbreviation" DataValueField="OrgID" OnPreRender="ddlNWCG_PreRender" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Org Level 1" SortExpression="Level1Abbr">
                <ItemTemplate><asp:Label ID="lblLevel1" runat="server" Text='<%# Eval("Level1Abbr") %>' /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlLevel1" runat="server" DataSourceID="srcLevel1" DataTextField="Abbreviation" DataValueField="OrgID"
                    SelectedValue='<%# Eval("OrgLevel1ID") %>' OnPreRender="ddlLevel1_PreRender" /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlLevel1" runat="server" DataSourceID="srcLevel1" DataTextField="Abbreviation" DataValueField="OrgID" OnPreRender="ddlLevel1_PreRender" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Org Level 2" SortExpression="Level2Abbr">
                <ItemTemplate><asp:Label ID="lblLevel2" runat="server" Text='<%# Eval("Level2Abbr") %>' /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlLevel2" runat="server" DataSourceID="srcLevel2" DataTextField="Abbreviation" DataValueField="OrgID"
                    SelectedValue='<%# Eval("OrgLevel2ID") %>' OnPreRender="ddlLevel2_PreRender" /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlLevel2" runat="server" DataSourceID="srcLevel2" DataTextField="Abbreviation" DataValueField="OrgID" OnPreRender="ddlLevel2_PreRender" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Org Level 3" SortExpression="Level3Abbr">
                <ItemTemplate><asp:Label ID="lblLevel3" runat="server" Text='<%# Eval("Level3Abbr") %>' /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlLevel3" runat="server" DataSourceID="srcLevel3" DataTextField="Abbreviation" DataValueField="OrgID"
                    SelectedValue='<%# Eval("OrgLevel3ID") %>' OnPreRender="ddlLevel3_PreRender" /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlLevel3" runat="server" DataSourceID="srcLevel3" DataTextField="Abbreviation" DataValueField="OrgID" OnPreRender="ddlLevel3_PreRender" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Org Level 4" SortExpression="Level4Abbr">
                <ItemTemplate><asp:Label ID="lblLevel4" runat="server" Text='<%# Eval("Level4Abbr") %>' /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlLevel4" runat="server" DataSourceID="srcLevel4" DataTextField="Abbreviation" DataValueField="OrgID"
                    SelectedValue='<%# Eval("OrgLevel4ID") %>' OnPreRender="ddlLevel4_PreRender" /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlLevel4" runat="server" DataSourceID="srcLevel4" DataTextField="Abbreviation" DataValueField="OrgID" OnPreRender="ddlLevel4_PreRender" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Org Level 5" SortExpression="Level5Abbr">
                <ItemTemplate><asp:Label ID="lblLevel5" runat="server" Text='<%# Eval("Level5Abbr") %>' /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlLevel5" runat="server" DataSourceID="srcLevel5" DataTextField="Abbreviation" DataValueField="OrgID"
                    SelectedValue='<%# Eval("OrgLevel5ID") %>' OnPreRender="ddlLevel5_PreRender" /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlLevel5" runat="server" DataSourceID="srcLevel5" DataTextField="Abbreviation" DataValueField="OrgID" OnPreRender="ddlLevel5_PreRender" /></FooterTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
        <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" CausesValidation="false" />
        Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /> <asp:Label ID="lblPages" runat="server" />
        <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" CausesValidation="false" />
        <asp:Panel ID="pnlPageSize" runat="server"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
            </asp:DropDownList></asp:Panel>
    </asp:Panel>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
