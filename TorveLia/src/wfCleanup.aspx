<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfCleanup" Title="Data Clean-up" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:ValidationSummary ID="vs1" runat="server" />
<asp:ObjectDataSource ID="srcCleanup" runat="server" SelectMethod="GetDataView" TypeName="TorveLia.AgencyCleanupList" />
<ajaxToolkit:TabContainer ID="tc" runat="server">
    <ajaxToolkit:TabPanel ID="tpReverse" runat="server" HeaderText="Reverse Names"><ContentTemplate>
        <asp:UpdatePanel ID="UpdatePanelRev" runat="server"><ContentTemplate>
            <asp:DropDownList ID="ddlReverseCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlReverseCategory_Selected">
                <asp:ListItem Value="">[Select Category]</asp:ListItem>
                <asp:ListItem>Certifiers</asp:ListItem><asp:ListItem>Issuers</asp:ListItem><asp:ListItem>Instructors</asp:ListItem>
            </asp:DropDownList>
            <asp:GridView ID="gvRevA" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="25" DataKeyNames="CleanupID" OnRowDataBound="gvRevA_RowDataBound">
                <PagerSettings Visible="false" />
                <Columns>
                    <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Name"><ItemTemplate><asp:Label ID="lblName" runat="server" Text='<%# Eval("CleanupName") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="New Name"><ItemTemplate><asp:TextBox ID="txtReversed" runat="server" Text='<%# Eval("CleanupName") %>' /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
            <asp:GridView ID="gvRevB" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="25" DataKeyNames="InstructorID" OnRowDataBound="gvRevB_RowDataBound">
                <PagerSettings Visible="false" />
                <Columns>
                    <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Last Name"><ItemTemplate><asp:Label ID="lblLastName" runat="server" Text='<%# Eval("LastName") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="First Name"><ItemTemplate><asp:Label ID="lblFirstName" runat="server" Text='<%# Eval("FirstName") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="New Last"><ItemTemplate><asp:TextBox ID="txtNewLast" runat="server" Text='<%# Eval("LastName") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="New First"><ItemTemplate><asp:TextBox ID="txtNewFirst" runat="server" Text='<%# Eval("FirstName") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="New Middle"><ItemTemplate><asp:TextBox ID="txtNewMiddle" runat="server" Text='<%# Eval("MiddleInitial") %>' /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
            <asp:Panel ID="pnlPagingR" runat="server" CssClass="paging" Visible="false">
                <asp:LinkButton ID="lnkPreviousR" runat="server" Text="&lt; Previous" OnClick="lnkPreviousR_Click" />
                Page <asp:DropDownList ID="ddlPageR" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageR_Selected" /><asp:Label ID="lblPagesR" runat="server" />
                <asp:LinkButton ID="lnkNextR" runat="server" Text="Next &gt;" OnClick="lnkNextR_Click" />
                <asp:Panel ID="pnlPageSizeR" runat="server"><asp:Label ID="lblPageSizeR" runat="server" Text="Rows per page" />
                    <asp:DropDownList ID="ddlPageSizeR" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSizeR_Selected">
                        <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
                    </asp:DropDownList></asp:Panel>
            </asp:Panel>
            <asp:Button ID="btnReverse" runat="server" Text="Save the selected names" Enabled="false" OnClick="btnReverse_Click" />
        </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>

    <ajaxToolkit:TabPanel ID="tpMerge" runat="server" HeaderText="Merge Duplicates"><ContentTemplate>
        <asp:UpdatePanel ID="UpdatePanelMrg" runat="server"><ContentTemplate>
            <asp:DropDownList ID="ddlMergeCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMergeCategory_Selected">
                <asp:ListItem Value="">[Select Category]</asp:ListItem>
                <asp:ListItem>Agencies</asp:ListItem><asp:ListItem>Certifiers</asp:ListItem><asp:ListItem>Incidents</asp:ListItem>
                <asp:ListItem>Instructors</asp:ListItem><asp:ListItem>Issuers</asp:ListItem><asp:ListItem>Stations</asp:ListItem>
                <asp:ListItem Value="TrainingLocations">Training Locations</asp:ListItem>
            </asp:DropDownList>
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="25" DataKeyNames="CleanupID"
                OnRowDataBound="GridView1_RowDataBound" OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit"
                OnRowUpdating="GridView1_RowUpdating" OnPageIndexChanging="GridView1_PageIndexChanging">
                <PagerSettings Visible="false" />
                <Columns>
                    <asp:TemplateField HeaderText="Item">
                        <ItemTemplate><asp:Label ID="lblName" runat="server" Text='<%# Eval("CleanupName") %>' /></ItemTemplate>
                        <EditItemTemplate><asp:Label ID="lblName" runat="server" Text='<%# Eval("CleanupName") %>' /> merge into
                            <asp:DropDownList ID="ddlReplacement" runat="server" DataSourceID="srcCleanup" DataTextField="CleanupName" DataValueField="CleanupID" /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Details"><ItemTemplate><asp:Label ID="lblExtra" runat="server" Text='<%# Eval("ExtraDataShort") %>' ToolTip='<%# Eval("ExtraData") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField>
                        <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Merge" /></ItemTemplate>
                        <EditItemTemplate><asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Merge"
                            OnClientClick="return confirm('Move every use of this item to the replacement and delete it?');" />
                            <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" /></EditItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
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
    </ContentTemplate></ajaxToolkit:TabPanel>

    <ajaxToolkit:TabPanel ID="tpDependencies" runat="server" HeaderText="Shift Dependencies"><ContentTemplate>
        <asp:UpdatePanel ID="UpdatePanelDpn" runat="server"><ContentTemplate>
            <asp:DropDownList ID="ddlDpndCtgry" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDpndCtgry_Selected">
                <asp:ListItem Value="">[Select Category]</asp:ListItem>
                <asp:ListItem Value="StateNWCG">State-NWCG</asp:ListItem>
                <asp:ListItem Value="OrgLevel1">Org Level 1</asp:ListItem><asp:ListItem Value="OrgLevel2">Org Level 2</asp:ListItem>
                <asp:ListItem Value="OrgLevel3">Org Level 3</asp:ListItem><asp:ListItem Value="OrgLevel4">Org Level 4</asp:ListItem>
                <asp:ListItem Value="OrgLevel5">Org Level 5</asp:ListItem>
                <asp:ListItem>Agencies</asp:ListItem>
                <asp:ListItem Value="AttachmentFolder">Attachment Folders</asp:ListItem>
                <asp:ListItem>Certifiers</asp:ListItem><asp:ListItem>Courses</asp:ListItem><asp:ListItem>Dispatch</asp:ListItem>
                <asp:ListItem Value="EmploymentStatus">Employment Status</asp:ListItem>
                <asp:ListItem>Incidents</asp:ListItem><asp:ListItem>Instructors</asp:ListItem><asp:ListItem>Issuers</asp:ListItem>
                <asp:ListItem Value="JetPort">Jet Ports</asp:ListItem><asp:ListItem>Jobs</asp:ListItem>
                <asp:ListItem Value="Provider">Providers</asp:ListItem><asp:ListItem>Stations</asp:ListItem>
                <asp:ListItem Value="TeamCrew">Teams/Crews</asp:ListItem>
                <asp:ListItem Value="TrainingLocations">Training Locations</asp:ListItem>
            </asp:DropDownList>
            <asp:DropDownList ID="ddlDpndItem" runat="server" AutoPostBack="true" AppendDataBoundItems="true" OnSelectedIndexChanged="ddlDpndItem_Selected" OnPreRender="ddlDpndItem_PreRender" />
            <ajaxToolkit:ListSearchExtender ID="lseDpndItem" runat="server" TargetControlID="ddlDpndItem" />
            <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="25" OnRowDataBound="GridView2_RowDataBound">
                <PagerSettings Visible="false" />
                <Columns>
                    <asp:BoundField DataField="Type" HeaderText="Used by" />
                    <asp:TemplateField HeaderText="Record"><ItemTemplate><asp:Label ID="lblItem" runat="server" Text='<%# Eval("Description") %>' /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
            <asp:Panel ID="pnlPaging2" runat="server" CssClass="paging" Visible="false">
                <asp:LinkButton ID="lnkPrevious2" runat="server" Text="&lt; Previous" OnClick="lnkPrevious2_Click" />
                Page <asp:DropDownList ID="ddlPage2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage2_Selected" /><asp:Label ID="lblPages2" runat="server" />
                <asp:LinkButton ID="lnkNext2" runat="server" Text="Next &gt;" OnClick="lnkNext2_Click" />
            </asp:Panel>
            <asp:Panel ID="pnlPageSize2" runat="server" Visible="false"><asp:Label ID="lblPageSize2" runat="server" Text="Rows per page" />
                <asp:DropDownList ID="ddlPageSize2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize2_Selected">
                    <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
                </asp:DropDownList></asp:Panel>
            <asp:Panel ID="pnlTarget2" runat="server" Visible="false">
                Move these to <asp:DropDownList ID="ddlTarget" runat="server" AppendDataBoundItems="true" OnPreRender="ddlTarget_PreRender" />
                <ajaxToolkit:ListSearchExtender ID="lseTarget" runat="server" TargetControlID="ddlTarget" />
                <asp:Button ID="btnShift" runat="server" Text="Shift" Enabled="false" OnClick="btnShift_Click" />
            </asp:Panel>
        </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>

    <ajaxToolkit:TabPanel ID="tpOrgs" runat="server" HeaderText="Archive or Reassign"><ContentTemplate>
        <asp:UpdatePanel ID="UpdatePanelOrg" runat="server"><ContentTemplate>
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
            </div>
            <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="25" DataKeyNames="PersonID" OnRowDataBound="GridView3_RowDataBound">
                <PagerSettings Visible="false" />
                <Columns>
                    <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" /></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="FullNameTag" HeaderText="Name" />
                </Columns>
            </asp:GridView>
            <asp:Panel ID="pnlPagingO" runat="server" CssClass="paging" Visible="false">
                <asp:LinkButton ID="lnkPreviousO" runat="server" Text="&lt; Previous" OnClick="lnkPreviousO_Click" />
                Page <asp:DropDownList ID="ddlPageO" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageO_Selected" /><asp:Label ID="lblPagesO" runat="server" />
                <asp:LinkButton ID="lnkNextO" runat="server" Text="Next &gt;" OnClick="lnkNextO_Click" />
                <asp:Panel ID="pnlPageSize0" runat="server"><asp:Label ID="lblPageSize0" runat="server" Text="Rows per page" />
                    <asp:DropDownList ID="ddlPageSize0" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize0_Selected">
                        <asp:ListItem>10</asp:ListItem><asp:ListItem Selected="True">25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
                    </asp:DropDownList></asp:Panel>
            </asp:Panel>
            <asp:Button ID="btnSelectAll" runat="server" Text="Select all" UseSubmitBehavior="false" OnClientClick="this.form.querySelectorAll('input[name*=GridView3][name$=chkSelected]').forEach(function (c) { c.checked = true; }); return false;" />
            <asp:Button ID="btnClearAll" runat="server" Text="Clear all" UseSubmitBehavior="false" OnClientClick="this.form.querySelectorAll('input[name*=GridView3][name$=chkSelected]').forEach(function (c) { c.checked = false; }); return false;" />
            <asp:Button ID="btnArchive" runat="server" Text="Archive the selected" Enabled="false" OnClick="btnArchive_Click" />
            <div class="filters">
                Reassign to
                <asp:DropDownList ID="ddlNWCGTarget" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlNWCGTarget_ItemSelected" />
                <ajaxToolkit:ListSearchExtender ID="lseTarget0" runat="server" TargetControlID="ddlNWCGTarget" />
                <asp:DropDownList ID="ddlOrgLevel1Target" runat="server" AutoPostBack="true" Enabled="false" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlOrgLevel1Target_ItemSelected" />
                <ajaxToolkit:ListSearchExtender ID="lseTarget1" runat="server" TargetControlID="ddlOrgLevel1Target" />
                <asp:DropDownList ID="ddlOrgLevel2Target" runat="server" AutoPostBack="true" Enabled="false" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlOrgLevel2Target_ItemSelected" />
                <ajaxToolkit:ListSearchExtender ID="lseTarget2" runat="server" TargetControlID="ddlOrgLevel2Target" />
                <asp:DropDownList ID="ddlOrgLevel3Target" runat="server" AutoPostBack="true" Enabled="false" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlOrgLevel3Target_ItemSelected" />
                <ajaxToolkit:ListSearchExtender ID="lseTarget3" runat="server" TargetControlID="ddlOrgLevel3Target" />
                <asp:DropDownList ID="ddlOrgLevel4Target" runat="server" AutoPostBack="true" Enabled="false" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlOrgLevel4Target_ItemSelected" />
                <ajaxToolkit:ListSearchExtender ID="lseTarget4" runat="server" TargetControlID="ddlOrgLevel4Target" />
                <asp:DropDownList ID="ddlOrgLevel5Target" runat="server" AutoPostBack="true" Enabled="false" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlOrgLevel5Target_ItemSelected" />
                <ajaxToolkit:ListSearchExtender ID="lseTarget5" runat="server" TargetControlID="ddlOrgLevel5Target" />
                <asp:Button ID="btnReassign" runat="server" Text="Reassign the selected" Enabled="false" OnClick="btnReassign_Click" />
            </div>
        </ContentTemplate></asp:UpdatePanel>
    </ContentTemplate></ajaxToolkit:TabPanel>
</ajaxToolkit:TabContainer>
</asp:Content>
