<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfJobs" Title="Jobs" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p>
        Code or title: <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="txtSearch_Go" CausesValidation="false" />
        <asp:LinkButton ID="lnkAdd" runat="server" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" />Add a job</asp:LinkButton>
    </p>
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="25"
        DataKeyNames="JobID" OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound"
        OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting" OnRowEditing="GridView1_RowEditing"
        OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this job?');" /></ItemTemplate>
                <EditItemTemplate><asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
                    <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" /></EditItemTemplate>
                <FooterTemplate><asp:LinkButton ID="lnkInsert" runat="server" OnClick="GridView1_RowInserting" Text="Add" />
                    <asp:LinkButton ID="lnkCancelInsert" runat="server" OnClick="GridView1_RowCancelingInsert" Text="Cancel" CausesValidation="false" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Code" SortExpression="JobCode">
                <ItemTemplate><asp:Label ID="lblJobCode" runat="server" Text='<%# Eval("JobCode") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtJobCode" runat="server" MaxLength="20" Text='<%# Bind("JobCode") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtJobCode" runat="server" MaxLength="20" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Hazard" SortExpression="HazardAbbr">
                <ItemTemplate><%# Eval("HazardAbbr") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlHazard" runat="server" DataSourceID="srcHazardTypes" DataTextField="CodeAbbrev" DataValueField="CodeID" SelectedValue='<%# Bind("HazardTypeID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlHazard" runat="server" DataSourceID="srcHazardTypes" DataTextField="CodeAbbrev" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Title" SortExpression="Title">
                <ItemTemplate><%# Eval("Title") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtTitle" runat="server" MaxLength="200" Text='<%# Bind("Title") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtTitle" runat="server" MaxLength="200" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Fitness" SortExpression="FitnessSequence">
                <ItemTemplate><%# Eval("FitnessLevel") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlFitness" runat="server" DataSourceID="srcFitnessLevels" DataTextField="CodeValue" DataValueField="CodeID" SelectedValue='<%# Bind("FitnessLevelID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlFitness" runat="server" DataSourceID="srcFitnessLevels" DataTextField="CodeValue" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Cert. period (years)" SortExpression="CertPeriod">
                <ItemTemplate><%# Eval("CertPeriod") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtCertPeriod" runat="server" Columns="3" Text='<%# Bind("CertPeriod") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtCertPeriod" runat="server" Columns="3" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Function" SortExpression="FunctionalAbbr">
                <ItemTemplate><%# Eval("FunctionalAbbr") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlFunction" runat="server" DataSourceID="srcFunctionalAreas" DataTextField="CodeAbbrev" DataValueField="CodeID" SelectedValue='<%# Bind("FunctionalAreaID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlFunction" runat="server" DataSourceID="srcFunctionalAreas" DataTextField="CodeAbbrev" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Active" SortExpression="ActiveDate">
                <ItemTemplate><%# Eval("ActiveDate", "{0:d}") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtActiveDate" runat="server" Columns="10" Text='<%# Bind("ActiveDate", "{0:d}") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtActiveDate" runat="server" Columns="10" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Inactive" SortExpression="InactiveDate">
                <ItemTemplate><%# Eval("InactiveDate", "{0:d}") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtInactiveDate" runat="server" Columns="10" Text='<%# Bind("InactiveDate", "{0:d}") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtInactiveDate" runat="server" Columns="10" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Standard" SortExpression="StandardAbbr">
                <ItemTemplate><%# Eval("StandardAbbr") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlStandard" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" SelectedValue='<%# Bind("StandardLevelID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlStandard" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
        <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" CausesValidation="false" />
        Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /> <asp:Label ID="lblPages" runat="server" />
        <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" CausesValidation="false" />
    </asp:Panel>
    <asp:Panel ID="pnlPageSize" runat="server"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
        <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
            <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
        </asp:DropDownList></asp:Panel>
    <asp:ObjectDataSource ID="srcHazardTypes" runat="server" TypeName="TorveLia.HazardTypes" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcFitnessLevels" runat="server" TypeName="TorveLia.FitnessLevels" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcFunctionalAreas" runat="server" TypeName="TorveLia.FunctionalAreas" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcStandardLevels" runat="server" TypeName="TorveLia.StandardLevels" SelectMethod="GetDataView" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
