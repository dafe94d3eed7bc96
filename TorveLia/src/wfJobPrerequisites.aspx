<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfJobPrerequisites" Title="Job Prerequisites" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <p><asp:Label ID="lblJob" runat="server" Text="Job:" AssociatedControlID="ddlJob" />
        <asp:DropDownList ID="ddlJob" runat="server" AutoPostBack="true" DataTextField="JobHazardTitle" DataValueField="JobID" OnSelectedIndexChanged="ddlJob_Selected" />
        <ajaxToolkit:ListSearchExtender ID="lseJob" runat="server" TargetControlID="ddlJob" /></p>
    <asp:ValidationSummary ID="vs1" runat="server" />
    <h2>Prerequisite experience</h2>
    <asp:LinkButton ID="lnkAdd" runat="server" Visible="false" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add experience</asp:LinkButton>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="JobPrereqExperienceID"
        OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnSorting="GridView1_Sorting"
        OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating"
        OnRowDeleting="GridView1_RowDeleting">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this prerequisite?');" /></ItemTemplate>
                <EditItemTemplate><asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
                    <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" /></EditItemTemplate>
                <FooterTemplate><asp:LinkButton ID="lnkInsert" runat="server" Text="Add" OnClick="GridView1_RowInserting" />
                    <asp:LinkButton ID="lnkCancelInsert" runat="server" Text="Cancel" OnClick="GridView1_RowCancelingInsert" CausesValidation="false" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Group" SortExpression="PrereqGroup">
                <ItemTemplate><%# Eval("PrereqGroup") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtPrereqGroup" runat="server" Columns="3" Text='<%# Eval("PrereqGroup") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtPrereqGroup" runat="server" Columns="3" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Prerequisite job" SortExpression="JobHazardTitle">
                <ItemTemplate><%# Eval("JobHazardTitle") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlJob" runat="server" DataSourceID="srcJobs" DataTextField="JobHazardTitle" DataValueField="JobID" SelectedValue='<%# Eval("PrereqJobID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlJob" runat="server" DataSourceID="srcJobs" DataTextField="JobHazardTitle" DataValueField="JobID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Experience" SortExpression="ExperienceType">
                <ItemTemplate><%# Eval("ExperienceType") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlExperience" runat="server" DataSourceID="srcExperienceTypes" DataTextField="CodeValue" DataValueField="CodeID" SelectedValue='<%# Eval("ExperienceTypeID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlExperience" runat="server" DataSourceID="srcExperienceTypes" DataTextField="CodeValue" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Standard" SortExpression="StandardLevel">
                <ItemTemplate><%# Eval("StandardLevel") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlStandard" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" SelectedValue='<%# Eval("StandardLevelID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlStandard" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <h2>Prerequisite courses</h2>
    <asp:LinkButton ID="lnkAdd2" runat="server" Visible="false" OnClick="Insert2_Click" CausesValidation="false"><asp:Image ID="imgNew2" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add a course</asp:LinkButton>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="JobPrereqCourseID"
        OnRowCreated="GridView2_RowCreated" OnRowDataBound="GridView2_RowDataBound" OnSorting="GridView2_Sorting"
        OnRowEditing="GridView2_RowEditing" OnRowCancelingEdit="GridView2_RowCancelingEdit" OnRowUpdating="GridView2_RowUpdating"
        OnRowDeleting="GridView2_RowDeleting">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this prerequisite?');" /></ItemTemplate>
                <EditItemTemplate><asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
                    <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" /></EditItemTemplate>
                <FooterTemplate><asp:LinkButton ID="lnkInsert" runat="server" Text="Add" OnClick="GridView2_RowInserting" />
                    <asp:LinkButton ID="lnkCancelInsert" runat="server" Text="Cancel" OnClick="GridView2_RowCancelingInsert" CausesValidation="false" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Course" SortExpression="CourseHazardTitle">
                <ItemTemplate><%# Eval("CourseHazardTitle") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlCourse" runat="server" DataSourceID="srcCourses" DataTextField="CourseHazardTitle" DataValueField="CourseID" SelectedValue='<%# Eval("CourseID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlCourse" runat="server" DataSourceID="srcCourses" DataTextField="CourseHazardTitle" DataValueField="CourseID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Type" SortExpression="PrereqType">
                <ItemTemplate><%# Eval("PrereqType") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlPrereq" runat="server" DataSourceID="srcPrereqTypes" DataTextField="CodeValue" DataValueField="CodeID" SelectedValue='<%# Eval("PrereqTypeID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlPrereq" runat="server" DataSourceID="srcPrereqTypes" DataTextField="CodeValue" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Standard" SortExpression="StandardLevel">
                <ItemTemplate><%# Eval("StandardLevel") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlStandard" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" SelectedValue='<%# Eval("StandardLevelID") %>' /></EditItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlStandard" runat="server" DataSourceID="srcStandardLevels" DataTextField="CodeValue" DataValueField="CodeID" /></FooterTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:ObjectDataSource ID="srcJobs" runat="server" TypeName="TorveLia.Jobs" SelectMethod="SortedDataView" />
    <asp:ObjectDataSource ID="srcExperienceTypes" runat="server" TypeName="TorveLia.ExperienceTypes" SelectMethod="GetPrereqView" />
    <asp:ObjectDataSource ID="srcStandardLevels" runat="server" TypeName="TorveLia.StandardLevels" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcCourses" runat="server" TypeName="TorveLia.Courses" SelectMethod="SortedDataView" />
    <asp:ObjectDataSource ID="srcPrereqTypes" runat="server" TypeName="TorveLia.PrereqTypes" SelectMethod="GetDataView" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
