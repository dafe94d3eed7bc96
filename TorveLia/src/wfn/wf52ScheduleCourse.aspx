<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfScheduleCourse" Title="Schedule a Course" %>
<%@ Register TagPrefix="uc" TagName="EmailPopup" Src="~/EmailPopup.ascx" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ObjectDataSource ID="srcCourses" runat="server" TypeName="TorveLia.Courses" SelectMethod="SortedDataView" />
    <asp:ObjectDataSource ID="srcLocations" runat="server" TypeName="TorveLia.TrainingLocations" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcAgencies" runat="server" TypeName="TorveLia.Agencies" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcInstructors" runat="server" TypeName="TorveLia.Instructors" SelectMethod="GetDataView" />
    <asp:ObjectDataSource ID="srcInstructorLevels" runat="server" TypeName="TorveLia.InstructorLevels" SelectMethod="GetDataView" />
    <asp:ValidationSummary ID="vs1" runat="server" />
    <p><asp:LinkButton ID="lnkReturn" runat="server" Text="Return to scheduled courses" OnClick="lnkReturn_Click" CausesValidation="false" />
       <asp:LinkButton ID="lnkStudents" runat="server" Text="Students" OnClick="lnkStudents_Click" CausesValidation="false" /></p>
    <asp:FormView ID="FormView1" runat="server" DataKeyNames="ScheduledCourseID" AllowPaging="true"
        OnPageIndexChanging="FormView1_PageIndexChanging" OnPageIndexChanged="FormView1_PageIndexChanged" OnModeChanging="FormView1_ModeChanging"
        OnItemCommand="FormView1_ItemCommand" OnItemInserting="FormView1_ItemInserting" OnItemUpdating="FormView1_ItemUpdating" OnItemDeleting="FormView1_ItemDeleting">
        <PagerSettings Mode="NumericFirstLast" />
        <ItemTemplate>
            <table class="form">
                <tr><th>Course</th><td><%# Server.HtmlEncode(Convert.ToString(Eval("CourseHazardTitle"))) %></td>
                    <th>Session</th><td><%# Server.HtmlEncode(Convert.ToString(Eval("SessionNumber"))) %></td></tr>
                <tr><th>Dates</th><td><%# Eval("StartDate", "{0:d}") %> - <%# Eval("EndDate", "{0:d}") %></td>
                    <th>Times</th><td><%# Server.HtmlEncode(Convert.ToString(Eval("StartTime"))) %> - <%# Server.HtmlEncode(Convert.ToString(Eval("EndTime"))) %></td></tr>
                <tr><th>Location</th><td><%# Server.HtmlEncode(Convert.ToString(Eval("FacilityName"))) %></td>
                    <th>Agency</th><td><%# Server.HtmlEncode(Convert.ToString(Eval("Agency"))) %></td></tr>
                <tr><th>Size</th><td><%# Eval("Size") %></td><th>Hours</th><td><%# Eval("Hours", "{0:#.#}") %></td></tr>
                <tr><th>Tuition</th><td><%# Eval("Tuition", "{0:0.00}") %></td><th>Priority</th><td><%# Eval("Priority") %></td></tr>
                <tr><th>Nominations due</th><td><%# Eval("NominationDueDate", "{0:d}") %></td>
                    <th>Total training costs</th><td><%# Eval("TotalTrainingCosts", "{0:0.00}") %></td></tr>
                <tr><th>Comments</th><td colspan="3"><%# Server.HtmlEncode(Convert.ToString(Eval("Comments"))) %></td></tr>
            </table>
            <asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
            <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" OnClientClick="return confirm('Delete this scheduled course?');" />
            <asp:LinkButton ID="lnkNew" runat="server" CommandName="New" Text="New" CausesValidation="false" />
            <a href="#" onclick="return emailInstructors(<%# Server.HtmlEncode(Newtonsoft.Json.JsonConvert.SerializeObject(Eval("CourseHazardTitle") + " " + Eval("SessionNumber"))) %>);">E-mail instructors</a>
        </ItemTemplate>
        <EditItemTemplate>
            <table class="form">
                <tr><th>Course</th><td><asp:DropDownList ID="ddlCourse" runat="server" DataSourceID="srcCourses" DataTextField="CourseHazardTitle" DataValueField="CourseID" SelectedValue='<%# Eval("CourseID") %>' AutoPostBack="true" OnSelectedIndexChanged="ddlCourse_Selected" /></td>
                    <th>Session</th><td><asp:TextBox ID="txtSessionNumber" runat="server" MaxLength="20" Text='<%# Eval("SessionNumber") %>' /></td></tr>
                <tr><th>Start date</th><td><asp:TextBox ID="txtStartDate" runat="server" Columns="10" Text='<%# Eval("StartDate", "{0:d}") %>' /></td>
                    <th>End date</th><td><asp:TextBox ID="txtEndDate" runat="server" Columns="10" Text='<%# Eval("EndDate", "{0:d}") %>' /></td></tr>
                <tr><th>Start time</th><td><asp:TextBox ID="txtStartTime" runat="server" MaxLength="20" Columns="8" Text='<%# Eval("StartTime") %>' /></td>
                    <th>End time</th><td><asp:TextBox ID="txtEndTime" runat="server" MaxLength="20" Columns="8" Text='<%# Eval("EndTime") %>' /></td></tr>
                <tr><th>Location</th><td><asp:DropDownList ID="ddlLocation" runat="server" DataSourceID="srcLocations" DataTextField="FacilityName" DataValueField="LocationID" SelectedValue='<%# Eval("LocationID") %>' /></td>
                    <th>Agency</th><td><asp:DropDownList ID="ddlAgency" runat="server" DataSourceID="srcAgencies" DataTextField="AgencyName" DataValueField="AgencyID" AppendDataBoundItems="true" SelectedValue='<%# Eval("AgencyID") %>'><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></td></tr>
                <tr><th>Size</th><td><asp:TextBox ID="txtSize" runat="server" Columns="5" Text='<%# Eval("Size") %>' /></td>
                    <th>Hours</th><td><asp:TextBox ID="txtHours" runat="server" Columns="5" Text='<%# Eval("Hours", "{0:#.#}") %>' /></td></tr>
                <tr><th>Tuition</th><td><asp:TextBox ID="txtTuition" runat="server" Columns="8" Text='<%# Eval("Tuition", "{0:0.00}") %>' /></td>
                    <th>Priority</th><td><asp:TextBox ID="txtPriority" runat="server" Columns="5" Text='<%# Eval("Priority") %>' /></td></tr>
                <tr><th>Nominations due</th><td><asp:TextBox ID="txtNominationDueDate" runat="server" Columns="10" Text='<%# Eval("NominationDueDate", "{0:d}") %>' /></td>
                    <th>Total training costs</th><td><asp:TextBox ID="txtTotalTrainingCosts" runat="server" Columns="8" Text='<%# Eval("TotalTrainingCosts", "{0:0.00}") %>' /></td></tr>
                <tr><th>Comments</th><td colspan="3"><asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" Rows="3" Columns="60" Text='<%# Eval("Comments") %>' /></td></tr>
            </table>
            <asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
            <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" />
        </EditItemTemplate>
        <InsertItemTemplate>
            <table class="form">
                <tr><th>Course</th><td><asp:DropDownList ID="ddlCourse" runat="server" DataSourceID="srcCourses" DataTextField="CourseHazardTitle" DataValueField="CourseID" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlCourse_Selected"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></td>
                    <th>Session</th><td><asp:TextBox ID="txtSessionNumber" runat="server" MaxLength="20" /></td></tr>
                <tr><th>Start date</th><td><asp:TextBox ID="txtStartDate" runat="server" Columns="10" /></td>
                    <th>End date</th><td><asp:TextBox ID="txtEndDate" runat="server" Columns="10" /></td></tr>
                <tr><th>Start time</th><td><asp:TextBox ID="txtStartTime" runat="server" MaxLength="20" Columns="8" /></td>
                    <th>End time</th><td><asp:TextBox ID="txtEndTime" runat="server" MaxLength="20" Columns="8" /></td></tr>
                <tr><th>Location</th><td><asp:DropDownList ID="ddlLocation" runat="server" DataSourceID="srcLocations" DataTextField="FacilityName" DataValueField="LocationID" AppendDataBoundItems="true"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></td>
                    <th>Agency</th><td><asp:DropDownList ID="ddlAgency" runat="server" DataSourceID="srcAgencies" DataTextField="AgencyName" DataValueField="AgencyID" AppendDataBoundItems="true"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></td></tr>
                <tr><th>Size</th><td><asp:TextBox ID="txtSize" runat="server" Columns="5" /></td>
                    <th>Hours</th><td><asp:TextBox ID="txtHours" runat="server" Columns="5" /></td></tr>
                <tr><th>Tuition</th><td><asp:TextBox ID="txtTuition" runat="server" Columns="8" /></td>
                    <th>Priority</th><td><asp:TextBox ID="txtPriority" runat="server" Columns="5" /></td></tr>
                <tr><th>Nominations due</th><td><asp:TextBox ID="txtNominationDueDate" runat="server" Columns="10" /></td>
                    <th>Total training costs</th><td><asp:TextBox ID="txtTotalTrainingCosts" runat="server" Columns="8" /></td></tr>
                <tr><th>Comments</th><td colspan="3"><asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
            </table>
            <asp:LinkButton ID="lnkInsert" runat="server" CommandName="Insert" Text="Save" />
            <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" />
        </InsertItemTemplate>
    </asp:FormView>
    <asp:Panel ID="pnlInstructors" runat="server">
        <h3>Instructors</h3>
        <asp:LinkButton ID="lnkAdd" runat="server" OnClick="Insert_Click" CausesValidation="false"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/New.gif" AlternateText="" /> Add instructor</asp:LinkButton>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="ScheduledInstructorID" AllowPaging="true" AllowSorting="true" PageSize="10"
            OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging" OnSorting="GridView1_Sorting"
            OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                        <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Remove" CausesValidation="false" OnClientClick="return confirm('Remove this instructor from the course?');" />
                    </ItemTemplate>
                    <EditItemTemplate>
                        <asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Save" />
                        <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" />
                    </EditItemTemplate>
                    <FooterTemplate>
                        <asp:LinkButton ID="lnkInsert" runat="server" OnClick="GridView1_RowInserting" Text="Save" />
                        <asp:LinkButton ID="lnkCancelInsert" runat="server" OnClick="GridView1_RowCancelingInsert" Text="Cancel" CausesValidation="false" />
                    </FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Instructor" SortExpression="FullName">
                    <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("FullName"))) %></ItemTemplate>
                    <EditItemTemplate><asp:Label ID="lblInstructorID" runat="server" Text='<%# Eval("InstructorID") %>' style="display:none" /><%# Server.HtmlEncode(Convert.ToString(Eval("FullName"))) %></EditItemTemplate>
                    <FooterTemplate><asp:DropDownList ID="ddlInstructor" runat="server" DataSourceID="srcInstructors" DataTextField="FullName" DataValueField="InstructorID" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlInstructor_Selected"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Coordinator">
                    <ItemTemplate><asp:CheckBox ID="chkIsCoordinator" runat="server" Enabled="false" Checked='<%# Eval("IsCoordinator") %>' /></ItemTemplate>
                    <EditItemTemplate><asp:CheckBox ID="chkIsCoordinator" runat="server" Checked='<%# Eval("IsCoordinator") %>' /></EditItemTemplate>
                    <FooterTemplate><asp:CheckBox ID="chkIsCoordinator" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Level" SortExpression="InstructorLevelID">
                    <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("InstructorLevel"))) %></ItemTemplate>
                    <EditItemTemplate><asp:DropDownList ID="ddlInstructorLevel" runat="server" DataSourceID="srcInstructorLevels" DataTextField="CodeValue" DataValueField="CodeID" AppendDataBoundItems="true" SelectedValue='<%# Eval("InstructorLevelID") %>'><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></EditItemTemplate>
                    <FooterTemplate><asp:DropDownList ID="ddlInstructorLevel" runat="server" DataSourceID="srcInstructorLevels" DataTextField="CodeValue" DataValueField="CodeID" AppendDataBoundItems="true"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Agency">
                    <ItemTemplate><asp:Label ID="lblAgency" runat="server" Text='<%# Eval("Agency") %>' /></ItemTemplate>
                    <FooterTemplate><asp:Label ID="lblAgency" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Work Phone">
                    <ItemTemplate><asp:Label ID="lblWorkPhone" runat="server" Text='<%# Eval("WorkPhone") %>' /></ItemTemplate>
                    <FooterTemplate><asp:Label ID="lblWorkPhone" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Cell Phone">
                    <ItemTemplate><asp:Label ID="lblCellPhone" runat="server" Text='<%# Eval("CellPhone") %>' /></ItemTemplate>
                    <FooterTemplate><asp:Label ID="lblCellPhone" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Fax">
                    <ItemTemplate><asp:Label ID="lblFax" runat="server" Text='<%# Eval("Fax") %>' /></ItemTemplate>
                    <FooterTemplate><asp:Label ID="lblFax" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="E-mail">
                    <ItemTemplate><asp:Label ID="lblEmail" runat="server" Text='<%# Eval("Email") %>' /></ItemTemplate>
                    <FooterTemplate><asp:Label ID="lblEmail" runat="server" /></FooterTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:Panel ID="pnlPaging" runat="server" CssClass="paging">
            <asp:LinkButton ID="lnkPrevious" runat="server" Text="&lt; Previous" OnClick="lnkPrevious_Click" CausesValidation="false" />
            Page <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_Selected" /><asp:Label ID="lblPages" runat="server" />
            <asp:LinkButton ID="lnkNext" runat="server" Text="Next &gt;" OnClick="lnkNext_Click" CausesValidation="false" />
        </asp:Panel>
        <asp:Panel ID="pnlPageSize" runat="server" CssClass="paging"><asp:Label ID="lblPageSize" runat="server" Text="Rows per page" />
            <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_Selected">
                <asp:ListItem Selected="True">10</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>50</asp:ListItem>
            </asp:DropDownList></asp:Panel>
    </asp:Panel>
</ContentTemplate></asp:UpdatePanel>
<uc:EmailPopup ID="mpeEmailPopup" runat="server" PopupTitle="E-mail instructors" />
<script type="text/javascript">
    // The course's instructors, by the e-mail addresses of the grid, go in To through the page's SetupEmail.
    function emailInstructors(subject) {
        var to = [], labels = document.querySelectorAll('#<%= GridView1.ClientID %> span[id*="_lblEmail"]');
        for (var i = 0; i < labels.length; i++) if (labels[i].textContent) to.push(labels[i].textContent);
        emailPopupShowBcc(to.join('; ') || null, [], 'E-mail instructors', subject, '');
        return false;
    }
</script>
</asp:Content>
