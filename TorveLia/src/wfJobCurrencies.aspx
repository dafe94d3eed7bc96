<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfJobCurrencies" Title="Job Currencies" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p>Job: <asp:DropDownList ID="ddlJob" runat="server" AutoPostBack="true" DataTextField="JobHazardTitle" DataValueField="JobID" OnSelectedIndexChanged="ddlJob_Selected" />
        <ajaxToolkit:ListSearchExtender ID="lseJob" runat="server" TargetControlID="ddlJob" />
        <asp:LinkButton ID="lnkAdd" runat="server" Visible="false" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add a job that keeps it current</asp:LinkButton></p>
    <asp:ValidationSummary ID="vs1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="25"
        DataKeyNames="JobCurrencyID" OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound"
        OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting" OnRowEditing="GridView1_RowEditing"
        OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this currency rule?');" /></ItemTemplate>
                <EditItemTemplate><asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
                    <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" /></EditItemTemplate>
                <FooterTemplate><asp:LinkButton ID="lnkInsert" runat="server" Text="Add" OnClick="GridView1_RowInserting" />
                    <asp:LinkButton ID="lnkCancelInsert" runat="server" Text="Cancel" OnClick="GridView1_RowCancelingInsert" CausesValidation="false" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Kept current by" SortExpression="JobHazardTitle">
                <ItemTemplate><%# Eval("JobHazardTitle") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlJob" runat="server" DataSourceID="srcJobs" DataTextField="JobHazardTitle" DataValueField="JobID" SelectedValue='<%# Eval("MaintainingJobID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlJob" runat="server" DataSourceID="srcJobs" DataTextField="JobHazardTitle" DataValueField="JobID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Standard" SortExpression="StandardLevel">
                <ItemTemplate><%# Eval("StandardLevel") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlStandard" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" SelectedValue='<%# Eval("StandardLevelID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlStandard" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlPaging" runat="server" CssClass="paging" Visible="false">
        <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" CausesValidation="false" />
        Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /><asp:Label ID="lblPages" runat="server" />
        <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" CausesValidation="false" />
        <asp:Panel ID="pnlPageSize" runat="server"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
                <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
            </asp:DropDownList></asp:Panel>
    </asp:Panel>
    <asp:ObjectDataSource ID="srcJobs" runat="server" TypeName="TorveLia.Jobs" SelectMethod="SortedDataView" />
    <asp:ObjectDataSource ID="srcStandardLevels" runat="server" TypeName="TorveLia.StandardLevels" SelectMethod="GetDataView" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
