<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfPersonOrg" Title="Person Record" %>
<%@ Register TagPrefix="uc" TagName="PopupHeader" Src="~/CommonObj/PopupHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="EmailPopup" Src="~/EmailPopup.ascx" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
    <asp:HiddenField ID="hfUserID" runat="server" />
    <asp:HiddenField ID="hfUserFullName" runat="server" />
    <asp:HiddenField ID="hfPersonID" runat="server" />
    <asp:HiddenField ID="hfMaxPersonID" runat="server" />
    <asp:HiddenField ID="hfArchiveID" runat="server" />
    <asp:HiddenField ID="hfIsArchived" runat="server" />
    <asp:HiddenField ID="hfOrgMode" runat="server" />
    <asp:HiddenField ID="hfFitnessPeriod" runat="server" />
    <asp:HiddenField ID="hfWarningPeriod" runat="server" />
    <asp:HiddenField ID="hfAuditor" runat="server" />
    <asp:HiddenField ID="hiddenIsRossActive" runat="server" />
    <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Clicked" CausesValidation="false" style="display:none" />
    <asp:ValidationSummary ID="vs1" runat="server" />

    <asp:Panel ID="pnlShow" runat="server">
        <p><asp:Label ID="lblPerson" runat="server" Text="Person:" AssociatedControlID="ddlPerson" />
            <asp:DropDownList ID="ddlPerson" runat="server" AutoPostBack="true" DataTextField="FullNameTag" DataValueField="PersonID" OnSelectedIndexChanged="ddlPerson_Selected" />
            <asp:LinkButton ID="lnkCertifications" runat="server" Text="Certifications" OnClick="lnkCertifications_Click" CausesValidation="false" /></p>
        <h2><asp:Label ID="lblName" runat="server" />
            <asp:Image ID="imgModified" runat="server" ImageUrl="~/Images/Blank.GIF" />
            <small>Last modified <asp:Label ID="lblLastModified" runat="server" /></small></h2>
        <table class="record">
            <tr><td>GUID</td><td><asp:Label ID="lblGUID" runat="server" /></td>
                <td><asp:Label ID="lblRID" runat="server" /></td><td><asp:Label ID="lblIrwinRID" runat="server" />
                    <asp:HyperLink ID="lnkIrwinManagement" runat="server" NavigateUrl="~/wft/wfIrwinManagement.aspx?T=0" Text="IRWIN management" />
                    <asp:Image ID="imgAlertW" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" /></td></tr>
            <tr><td>ID</td><td><asp:Label ID="lblId" runat="server" /></td>
                <td>Clearinghouse ID</td><td><asp:Label ID="lblClearinghouseID" runat="server" /> <asp:CheckBox ID="chkRoss" runat="server" Text="Integration" Enabled="false" /></td></tr>
            <tr><td>Dispatch</td><td><asp:Label ID="lblDispatch" runat="server" /></td>
                <td>Provider</td><td><asp:Label ID="lblProvider" runat="server" /></td></tr>
            <tr><td>Home unit</td><td><asp:Label ID="lblHomeUnit" runat="server" /></td>
                <td>Quals updated</td><td><asp:Label ID="lblQualsUpdated" runat="server" /></td></tr>
            <tr><td>Review date</td><td><asp:Label ID="lblReviewDate" runat="server" /></td>
                <td>Job title</td><td><asp:Label ID="lblJobTitle" runat="server" /></td></tr>
            <tr><td>Employment</td><td><asp:Label ID="lblEmpStatus" runat="server" /></td>
                <td>Anticipated separation</td><td><asp:Label ID="lblAntSepDate" runat="server" /></td></tr>
            <tr><td>Fitness</td><td><asp:Label ID="lblFitnessLevel" runat="server" /></td>
                <td>Certifier</td><td><asp:Label ID="lblCertifier" runat="server" /></td></tr>
            <tr><td>Effective</td><td><asp:Label ID="lblEffectiveDate" runat="server" /></td>
                <td>Expires</td><td><asp:Label ID="lblExpirationDate" runat="server" /></td></tr>
            <tr><td>Fitness comments</td><td colspan="3"><asp:Label ID="lblFitnessComments" runat="server" /></td></tr>
            <tr><td>Organization</td><td colspan="3"><asp:Label ID="lblNWCG" runat="server" /> / <asp:Label ID="lblOrgLevel1" runat="server" /> /
                <asp:Label ID="lblOrgLevel2" runat="server" /> / <asp:Label ID="lblOrgLevel3" runat="server" /> /
                <asp:Label ID="lblOrgLevel4" runat="server" /> / <asp:Label ID="lblOrgLevel5" runat="server" /></td></tr>
            <tr><td>Station</td><td colspan="3"><asp:Label ID="lblStation" runat="server" /> <asp:Label ID="lblStationAddress1" runat="server" />
                <asp:Label ID="lblStationAddress2" runat="server" /> <asp:Label ID="lblStationCity" runat="server" />
                <asp:Label ID="lblStationState" runat="server" /> <asp:Label ID="lblStationZip" runat="server" /></td></tr>
            <tr><td>Home</td><td colspan="3"><asp:Label ID="lblHomeAddress" runat="server" /> <asp:Label ID="lblHomeCity" runat="server" />
                <asp:Label ID="lblHomeState" runat="server" /> <asp:Label ID="lblHomeZip" runat="server" /></td></tr>
            <tr><td>E-mail</td><td><asp:Label ID="lblEmail" runat="server" /></td>
                <td>Work phones</td><td><asp:Label ID="lblWorkPhone1" runat="server" /> <asp:Label ID="lblWorkPhone2" runat="server" /></td></tr>
            <tr><td>Cell</td><td><asp:Label ID="lblCellPhone" runat="server" /></td>
                <td>Pager / Fax / Home</td><td><asp:Label ID="lblPager" runat="server" /> <asp:Label ID="lblFax" runat="server" /> <asp:Label ID="lblHomePhone" runat="server" /></td></tr>
            <tr><td>Birth month/day</td><td><asp:Label ID="lblBirthMonthDay" runat="server" /></td>
                <td>Sex / Height / Weight</td><td><asp:Label ID="lblSex" runat="server" /> <asp:Label ID="lblHeight" runat="server" /> <asp:Label ID="lblWeight" runat="server" /></td></tr>
            <tr><td>Allergies</td><td><asp:Label ID="lblAllergies" runat="server" /></td>
                <td>Medications</td><td><asp:Label ID="lblMedications" runat="server" /></td></tr>
            <tr><td>Clothing size</td><td><asp:Label ID="lblClothingSize" runat="server" /></td>
                <td>Emergency contact</td><td><asp:TextBox ID="txtEmergencyContactInfo" runat="server" TextMode="MultiLine" ReadOnly="true" /></td></tr>
            <tr><td>Team/crew</td><td><asp:Label ID="lblTeamCrew" runat="server" /></td>
                <td>Jet ports</td><td><asp:Label ID="lblJetPort1" runat="server" /> <asp:Label ID="lblJetPort2" runat="server" /></td></tr>
            <tr><td>Availability</td><td colspan="3"><asp:Label ID="lblAvailComments" runat="server" /></td></tr>
        </table>
        <p>
            <asp:LinkButton ID="lnkEdit" runat="server" CausesValidation="false" OnClientClick="personEdit(false); return false;"><asp:Image ID="imgEdit" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" />Edit</asp:LinkButton>
            <asp:LinkButton ID="lnkAdd" runat="server" CausesValidation="false" OnClientClick="personEdit(true); return false;"><asp:Image ID="imgNew" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" />Add</asp:LinkButton>
            <asp:LinkButton ID="lnkDelete" runat="server" CausesValidation="false" OnClientClick="personDelete(); return false;"><asp:Image ID="imgDelete" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" />Delete</asp:LinkButton>
            <asp:LinkButton ID="lnkAttachments" runat="server" CausesValidation="false" OnClientClick="attachmentsShow(); return false;"><asp:Image ID="imgAttachments" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" />Attachments</asp:LinkButton>
            <asp:LinkButton ID="lnkMasterRecord" runat="server" Text="Person Master Record" OnClick="lnkMasterRecord_Click" CausesValidation="false" />
            <asp:LinkButton ID="lnkSendEmail" runat="server" Text="E-mail" CausesValidation="false" OnClientClick="emailPopupShow([document.getElementById(personIdField).value], 'E-mail', '', ''); return false;" />
            <asp:LinkButton ID="lnkConflictBtn" runat="server" Text="Resolve conflicts" CausesValidation="false" OnClientClick="location.href='wfPersonOrgIrwinConflicts.aspx?PersonID=' + document.getElementById(personIdField).value; return false;" />
        </p>
    </asp:Panel>

    <asp:Panel ID="pnlEdit" runat="server">
        <table class="record">
            <tr><td>Last name</td><td><asp:TextBox ID="txtLastName" runat="server" MaxLength="50" />
                    <asp:RegularExpressionValidator ID="revLastName" runat="server" ControlToValidate="txtLastName" ValidationExpression="^[^<>]*$" ErrorMessage="The last name has characters that are not allowed." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceLastNameReg" runat="server" TargetControlID="revLastName" /></td>
                <td>First name</td><td><asp:TextBox ID="txtFirstName" runat="server" MaxLength="50" />
                    <asp:RegularExpressionValidator ID="revFirstName" runat="server" ControlToValidate="txtFirstName" ValidationExpression="^[^<>]*$" ErrorMessage="The first name has characters that are not allowed." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceFirstNameReg" runat="server" TargetControlID="revFirstName" /></td></tr>
            <tr><td>Middle name</td><td><asp:TextBox ID="txtMiddleName" runat="server" MaxLength="50" />
                    <asp:RegularExpressionValidator ID="revMiddleName" runat="server" ControlToValidate="txtMiddleName" ValidationExpression="^[^<>]*$" ErrorMessage="The middle name has characters that are not allowed." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceMiddleName" runat="server" TargetControlID="revMiddleName" /></td>
                <td>Tag</td><td><asp:TextBox ID="txtTag" runat="server" MaxLength="30" /></td></tr>
            <tr><td>ID</td><td><asp:TextBox ID="txtIQSID" runat="server" MaxLength="30" /></td>
                <td>Clearinghouse ID</td><td><asp:TextBox ID="txtClearinghouseID" runat="server" ReadOnly="true" /> <asp:CheckBox ID="chkRossEdit" runat="server" Text="Integration" /></td></tr>
            <tr><td>Dispatch</td><td><asp:DropDownList ID="ddlDispatch" runat="server" AppendDataBoundItems="true" DataTextField="AbbrDesc" DataValueField="CodeID"><asp:ListItem Value="" Text="" /></asp:DropDownList></td>
                <td>Provider</td><td><asp:DropDownList ID="ddlProvider" runat="server" AppendDataBoundItems="true" DataTextField="AbbrDesc" DataValueField="CodeID"><asp:ListItem Value="" Text="" /></asp:DropDownList></td></tr>
            <tr><td>Home unit</td><td><asp:DropDownList ID="ddlHomeUnit" runat="server" AppendDataBoundItems="true" DataTextField="AbbrDesc" DataValueField="CodeID"><asp:ListItem Value="" Text="" /></asp:DropDownList></td>
                <td>Quals updated</td><td><asp:TextBox ID="txtQualsUpdated" runat="server" Columns="10" />
                    <asp:ImageButton ID="imgBtnQualsUpdated" runat="server" ImageUrl="~/Images/Blank.GIF" CausesValidation="false" OnClientClick="return false;" />
                    <ajaxToolkit:CalendarExtender ID="cexQualsUpdated" runat="server" TargetControlID="txtQualsUpdated" PopupButtonID="imgBtnQualsUpdated" />
                    <asp:CompareValidator ID="cvQualsUpdatedp" runat="server" ControlToValidate="txtQualsUpdated" Operator="DataTypeCheck" Type="Date" ErrorMessage="Quals updated is not a date." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceQualsUpdatedp" runat="server" TargetControlID="cvQualsUpdatedp" />
                    <asp:CompareValidator ID="cvQualsUpdatedf" runat="server" ControlToValidate="txtQualsUpdated" Operator="LessThanEqual" Type="Date" ErrorMessage="Quals updated cannot be in the future." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceQualsUpdatedf" runat="server" TargetControlID="cvQualsUpdatedf" /></td></tr>
            <tr><td>Review date</td><td><asp:TextBox ID="txtReviewDate" runat="server" Columns="10" />
                    <asp:ImageButton ID="imgBtnReviewDate" runat="server" ImageUrl="~/Images/Blank.GIF" CausesValidation="false" OnClientClick="return false;" />
                    <ajaxToolkit:CalendarExtender ID="cexReviewDate" runat="server" TargetControlID="txtReviewDate" PopupButtonID="imgBtnReviewDate" />
                    <asp:CompareValidator ID="cvReviewDatep" runat="server" ControlToValidate="txtReviewDate" Operator="DataTypeCheck" Type="Date" ErrorMessage="The review date is not a date." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceReviewDatep" runat="server" TargetControlID="cvReviewDatep" />
                    <asp:CompareValidator ID="cvReviewDatef" runat="server" ControlToValidate="txtReviewDate" Operator="LessThanEqual" Type="Date" ErrorMessage="The review date cannot be in the future." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceReviewDatef" runat="server" TargetControlID="cvReviewDatef" /></td>
                <td>Job title</td><td><asp:TextBox ID="txtJobTitle" runat="server" MaxLength="100" /></td></tr>
            <tr><td>Employment</td><td><asp:DropDownList ID="ddlEmpStatus" runat="server" AppendDataBoundItems="true" DataTextField="CodeValue" DataValueField="CodeID"><asp:ListItem Value="" Text="" /></asp:DropDownList>
                    <asp:CustomValidator ID="cvEmpStatus" runat="server" ControlToValidate="ddlEmpStatus" ErrorMessage="Choose the employment status." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceEmpStatus" runat="server" TargetControlID="cvEmpStatus" /></td>
                <td>Anticipated separation</td><td><asp:TextBox ID="txtAntSepDate" runat="server" Columns="10" />
                    <asp:ImageButton ID="imgBtnAntSepDate" runat="server" ImageUrl="~/Images/Blank.GIF" CausesValidation="false" OnClientClick="return false;" />
                    <ajaxToolkit:CalendarExtender ID="cexAntSepDate" runat="server" TargetControlID="txtAntSepDate" PopupButtonID="imgBtnAntSepDate" />
                    <asp:CompareValidator ID="cvAntSepDatep" runat="server" ControlToValidate="txtAntSepDate" Operator="DataTypeCheck" Type="Date" ErrorMessage="The separation date is not a date." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceAntSepDatep" runat="server" TargetControlID="cvAntSepDatep" />
                    <asp:CompareValidator ID="cvAntSepDatef" runat="server" ControlToValidate="txtAntSepDate" Operator="LessThanEqual" Type="Date" ErrorMessage="The separation date is too far ahead." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceAntSepDatef" runat="server" TargetControlID="cvAntSepDatef" /></td></tr>
            <tr><td>Fitness</td><td><asp:DropDownList ID="ddlFitnessLevel" runat="server" AppendDataBoundItems="true" DataTextField="CodeValue" DataValueField="CodeID"><asp:ListItem Value="" Text="" /></asp:DropDownList></td>
                <td>Certifier</td><td><asp:DropDownList ID="ddlCertifier" runat="server" AppendDataBoundItems="true" DataTextField="CertifierName" DataValueField="CertifierID"><asp:ListItem Value="" Text="" /></asp:DropDownList>
                    <ajaxToolkit:ListSearchExtender ID="lseCertifier" runat="server" TargetControlID="ddlCertifier" />
                    <asp:CustomValidator ID="cvCertifier" runat="server" ControlToValidate="ddlCertifier" ErrorMessage="Choose the certifier." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceCertifier" runat="server" TargetControlID="cvCertifier" /></td></tr>
            <tr><td>Effective</td><td><asp:TextBox ID="txtEffectiveDate" runat="server" Columns="10" />
                    <asp:ImageButton ID="imgBtnEffectiveDate" runat="server" ImageUrl="~/Images/Blank.GIF" CausesValidation="false" OnClientClick="return false;" />
                    <ajaxToolkit:CalendarExtender ID="cexEffectiveDate" runat="server" TargetControlID="txtEffectiveDate" PopupButtonID="imgBtnEffectiveDate" />
                    <asp:CustomValidator ID="cvEffectiveDate" runat="server" ControlToValidate="txtEffectiveDate" ErrorMessage="Enter the effective date." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceEffectiveDate" runat="server" TargetControlID="cvEffectiveDate" />
                    <asp:CompareValidator ID="cvEffectiveDatep" runat="server" ControlToValidate="txtEffectiveDate" Operator="DataTypeCheck" Type="Date" ErrorMessage="The effective date is not a date." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceEffectiveDatep" runat="server" TargetControlID="cvEffectiveDatep" />
                    <asp:CompareValidator ID="cvEffectiveDatef" runat="server" ControlToValidate="txtEffectiveDate" Operator="LessThanEqual" Type="Date" ErrorMessage="The effective date cannot be in the future." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceEffectDatef" runat="server" TargetControlID="cvEffectiveDatef" /></td>
                <td>Expires</td><td><asp:TextBox ID="txtExpirationDate" runat="server" Columns="10" />
                    <asp:ImageButton ID="imgBtnExpirationDate" runat="server" ImageUrl="~/Images/Blank.GIF" CausesValidation="false" OnClientClick="return false;" />
                    <ajaxToolkit:CalendarExtender ID="cexExpirationDate" runat="server" TargetControlID="txtExpirationDate" PopupButtonID="imgBtnExpirationDate" />
                    <asp:CustomValidator ID="cvExpirationDate" runat="server" ControlToValidate="txtExpirationDate" ErrorMessage="Enter the expiration date." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceExpirationDate" runat="server" TargetControlID="cvExpirationDate" />
                    <asp:CompareValidator ID="cvExpirationDatep" runat="server" ControlToValidate="txtExpirationDate" Operator="DataTypeCheck" Type="Date" ErrorMessage="The expiration date is not a date." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceExpirationDatep" runat="server" TargetControlID="cvExpirationDatep" />
                    <asp:CompareValidator ID="cvExpirationDatef" runat="server" ControlToValidate="txtExpirationDate" Operator="LessThanEqual" Type="Date" ErrorMessage="The expiration date is too far ahead." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceExpirationDatef" runat="server" TargetControlID="cvExpirationDatef" /></td></tr>
            <tr><td>Fitness comments</td><td colspan="3"><asp:TextBox ID="txtFitnessComments" runat="server" MaxLength="500" Columns="60" /></td></tr>
        </table>
        <asp:UpdatePanel ID="upOrgs" runat="server"><ContentTemplate>
            <p>Organization:
                <asp:DropDownList ID="ddlNWCG" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlNWCG_Selected" />
                <asp:RequiredFieldValidator ID="rfvStateNWCG" runat="server" ControlToValidate="ddlNWCG" ErrorMessage="Choose the state/NWCG organization." Display="Dynamic" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceStateNWCG" runat="server" TargetControlID="rfvStateNWCG" />
                <asp:HiddenField ID="hfOrgLevel1ID" runat="server" />
                <asp:DropDownList ID="ddlOrgLevel1" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlOrg1_Selected" />
                <asp:HiddenField ID="hfOrgLevel2ID" runat="server" />
                <asp:DropDownList ID="ddlOrgLevel2" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlOrg2_Selected" />
                <asp:HiddenField ID="hfOrgLevel3ID" runat="server" />
                <asp:DropDownList ID="ddlOrgLevel3" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlOrg3_Selected" />
                <asp:HiddenField ID="hfOrgLevel4ID" runat="server" />
                <asp:DropDownList ID="ddlOrgLevel4" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlOrg4_Selected" />
                <asp:HiddenField ID="hfOrgLevel5ID" runat="server" />
                <asp:DropDownList ID="ddlOrgLevel5" runat="server" AutoPostBack="true" DataTextField="Abbreviation" DataValueField="OrgID" OnSelectedIndexChanged="ddlOrg5_Selected" />
                <asp:Button ID="btnRefreshOrgs" runat="server" Text="Reload" OnClick="btnRefreshOrgs_Clicked" CausesValidation="false" /></p>
        </ContentTemplate></asp:UpdatePanel>
        <asp:UpdatePanel ID="upStation" runat="server"><ContentTemplate>
            <p>Station: <asp:DropDownList ID="ddlStation" runat="server" AutoPostBack="true" AppendDataBoundItems="true" DataTextField="StationName" DataValueField="StationID" OnSelectedIndexChanged="ddlStation_SelectedIndexChanged"><asp:ListItem Value="" Text="" /></asp:DropDownList>
                <asp:Label ID="lblStationAddress1Edit" runat="server" /> <asp:Label ID="lblStationAddress2Edit" runat="server" />
                <asp:Label ID="lblStationCityEdit" runat="server" /> <asp:Label ID="lblStationStateEdit" runat="server" /> <asp:Label ID="lblStationZipEdit" runat="server" /></p>
        </ContentTemplate></asp:UpdatePanel>
        <table class="record">
            <tr><td>Home address</td><td><asp:TextBox ID="txtHomeAddress" runat="server" MaxLength="100" /></td>
                <td>City / State / Zip</td><td><asp:TextBox ID="txtHomeCity" runat="server" MaxLength="50" /> <asp:TextBox ID="txtHomeState" runat="server" MaxLength="2" Columns="2" />
                    <asp:TextBox ID="txtHomeZip" runat="server" MaxLength="10" Columns="10" /></td></tr>
            <tr><td>E-mail</td><td><asp:TextBox ID="txtEmail" runat="server" MaxLength="100" /></td>
                <td>Work phones</td><td><asp:TextBox ID="txtWorkPhone1" runat="server" /> <asp:TextBox ID="txtWorkPhone2" runat="server" /></td></tr>
            <tr><td>Cell / Pager</td><td><asp:TextBox ID="txtCellPhone" runat="server" /> <asp:TextBox ID="txtPager" runat="server" /></td>
                <td>Fax / Home phone</td><td><asp:TextBox ID="txtFax" runat="server" /> <asp:TextBox ID="txtHomePhone" runat="server" /></td></tr>
        </table>
        <asp:UpdatePanel ID="upArchive" runat="server"><ContentTemplate>
            <asp:Button ID="btnArchive" runat="server" Text="Archive" CausesValidation="false" OnClientClick="personArchive(); return false;" />
        </ContentTemplate></asp:UpdatePanel>
        <table class="record">
            <tr><td>Birth month/day (MM/DD)</td><td><asp:TextBox ID="txtBirthMonthDay" runat="server" MaxLength="5" Columns="5" />
                    <asp:RegularExpressionValidator ID="revBirthMonthDay" runat="server" ControlToValidate="txtBirthMonthDay" ValidationExpression="^(0[1-9]|1[0-2])/(0[1-9]|[12][0-9]|3[01])$" ErrorMessage="The birth month/day is MM/DD." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceBirthMonthDay" runat="server" TargetControlID="revBirthMonthDay" /></td>
                <td>Sex</td><td><asp:DropDownList ID="ddlSex" runat="server"><asp:ListItem Value="" Text="" /><asp:ListItem Value="F" Text="F" /><asp:ListItem Value="M" Text="M" /></asp:DropDownList></td></tr>
            <tr><td>Height</td><td><asp:TextBox ID="txtHeight" runat="server" MaxLength="10" /></td>
                <td>Weight</td><td><asp:TextBox ID="txtWeight" runat="server" MaxLength="3" />
                    <asp:RangeValidator ID="rvWeight" runat="server" ControlToValidate="txtWeight" Type="Integer" MinimumValue="1" MaximumValue="999" ErrorMessage="The weight is a whole number." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceWeight" runat="server" TargetControlID="rvWeight" /></td></tr>
            <tr><td>Allergies</td><td><asp:TextBox ID="txtAllergies" runat="server" MaxLength="500" /></td>
                <td>Medications</td><td><asp:TextBox ID="txtMedications" runat="server" MaxLength="500" /></td></tr>
            <tr><td>Clothing size</td><td><asp:TextBox ID="txtClothingSize" runat="server" MaxLength="50" /></td>
                <td>Emergency contact</td><td><asp:TextBox ID="txtEmergencyContactEdit" runat="server" TextMode="MultiLine" /></td></tr>
            <tr><td>Team/crew</td><td><asp:DropDownList ID="ddlTeamCrew" runat="server" AppendDataBoundItems="true" DataTextField="CodeValue" DataValueField="CodeID"><asp:ListItem Value="" Text="" /></asp:DropDownList></td>
                <td>Jet ports</td><td><asp:DropDownList ID="ddlJetPort1" runat="server" AppendDataBoundItems="true" DataTextField="AbbrDesc" DataValueField="CodeID"><asp:ListItem Value="" Text="" /></asp:DropDownList>
                    <asp:CustomValidator ID="cvJetPort1" runat="server" ControlToValidate="ddlJetPort1" ErrorMessage="Choose the primary jet port." Display="Dynamic" />
                    <ajaxToolkit:ValidatorCalloutExtender ID="vceJetPort1" runat="server" TargetControlID="cvJetPort1" />
                    <asp:DropDownList ID="ddlJetPort2" runat="server" AppendDataBoundItems="true" DataTextField="AbbrDesc" DataValueField="CodeID"><asp:ListItem Value="" Text="" /></asp:DropDownList></td></tr>
            <tr><td>Availability</td><td colspan="3"><asp:TextBox ID="txtAvailComments" runat="server" MaxLength="500" Columns="60" /></td></tr>
        </table>
        <p><asp:LinkButton ID="lnkUpdate" runat="server" OnClientClick="personSave(); return false;"><asp:Image ID="imgSave" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" />Save</asp:LinkButton>
            <asp:LinkButton ID="lnkCancel" runat="server" CausesValidation="false" OnClientClick="location.reload(); return false;"><asp:Image ID="imgCancel" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="" />Cancel</asp:LinkButton></p>
    </asp:Panel>

    <asp:Button ID="btnShowAttachments" runat="server" Text="Attachments" CausesValidation="false" style="display:none" />
    <asp:Panel ID="pnlAttachments" runat="server" CssClass="popup">
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
            <asp:Panel ID="pnlAttachmentsTitlebar" runat="server"><uc:PopupHeader ID="mpeAttachmentsHeader" runat="server" /></asp:Panel>
            <asp:Button ID="btnRefreshAttachments" runat="server" Text="Refresh" OnClick="btnRefreshAttachments_Clicked" CausesValidation="false" />
        </ContentTemplate></asp:UpdatePanel>
        <div id="attachmentList"></div>
        <asp:Panel ID="pnlAddFile" runat="server"><a href="#" onclick="openPopup('../wfPersonOrgAttachment.aspx?PersonID=' + document.getElementById(personIdField).value); return false;">Add attachments</a></asp:Panel>
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="mpxAttachments" runat="server" TargetControlID="btnShowAttachments" PopupControlID="pnlAttachments" />

    <asp:Button ID="btnShowIRWINRC" runat="server" Text="IRWIN" CausesValidation="false" style="display:none" />
    <asp:Panel ID="PanelIRWINRC" runat="server" CssClass="popup">
        <asp:Panel ID="pnlIRWINRCTitlebar" runat="server"><uc:PopupHeader ID="mpeIRWINRCHeader" runat="server" PopupTitle="Integration resource conflicts" /></asp:Panel>
        <asp:Panel ID="pnlIRWINRC" runat="server" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="mpxIRWINRC" runat="server" TargetControlID="btnShowIRWINRC" PopupControlID="PanelIRWINRC" />

    <uc:EmailPopup ID="mpeEmailPopup" runat="server" PopupTitle="E-mail person" />

    <script type="text/javascript">
        // Edit, add, save, archive and delete go through the page methods; the org dropdowns post back in upOrgs.
        var personIdField = '<%= hfPersonID.ClientID %>';
        function el(id) { return document.getElementById(id); }
        function personEdit(isNew) {
            el('<%= hfOrgMode.ClientID %>').value = isNew ? 'Insert' : 'Edit';
            if (isNew) {
                el(personIdField).value = '0';
                var boxes = el('<%= pnlEdit.ClientID %>').querySelectorAll('input[type=text], textarea');
                for (var i = 0; i < boxes.length; i++) boxes[i].value = '';
            }
            el('<%= pnlShow.ClientID %>').style.display = 'none';
            el('<%= pnlEdit.ClientID %>').style.display = '';
        }
        function personSave() {
            function v(id) { return el(id).value; }
            var bmd = v('<%= txtBirthMonthDay.ClientID %>');
            PageMethods.UpdatePerson(v('<%= hfUserID.ClientID %>'), v(personIdField), v('<%= txtLastName.ClientID %>'), v('<%= txtFirstName.ClientID %>'),
                v('<%= txtMiddleName.ClientID %>'), v('<%= txtTag.ClientID %>'), v('<%= txtIQSID.ClientID %>'), el('<%= chkRossEdit.ClientID %>').checked ? 'True' : 'False',
                v('<%= ddlDispatch.ClientID %>'), v('<%= ddlProvider.ClientID %>'), v('<%= ddlHomeUnit.ClientID %>'), v('<%= txtQualsUpdated.ClientID %>'),
                v('<%= txtReviewDate.ClientID %>'), v('<%= txtJobTitle.ClientID %>'), v('<%= ddlEmpStatus.ClientID %>'), v('<%= txtAntSepDate.ClientID %>'),
                v('<%= ddlFitnessLevel.ClientID %>'), v('<%= ddlCertifier.ClientID %>'), v('<%= txtEffectiveDate.ClientID %>'), v('<%= txtExpirationDate.ClientID %>'),
                v('<%= txtFitnessComments.ClientID %>'), v('<%= ddlNWCG.ClientID %>'), v('<%= ddlOrgLevel1.ClientID %>'), v('<%= ddlOrgLevel2.ClientID %>'),
                v('<%= ddlOrgLevel3.ClientID %>'), v('<%= ddlOrgLevel4.ClientID %>'), v('<%= ddlOrgLevel5.ClientID %>'), v('<%= ddlStation.ClientID %>'),
                v('<%= txtHomeAddress.ClientID %>'), v('<%= txtHomeCity.ClientID %>'), v('<%= txtHomeState.ClientID %>'), v('<%= txtHomeZip.ClientID %>'),
                v('<%= txtEmail.ClientID %>'), v('<%= txtWorkPhone1.ClientID %>'), v('<%= txtWorkPhone2.ClientID %>'), v('<%= txtCellPhone.ClientID %>'),
                v('<%= txtPager.ClientID %>'), v('<%= txtFax.ClientID %>'), v('<%= txtHomePhone.ClientID %>'), bmd, bmd, v('<%= ddlSex.ClientID %>'),
                v('<%= txtHeight.ClientID %>'), v('<%= txtWeight.ClientID %>'), v('<%= txtAllergies.ClientID %>'), v('<%= txtMedications.ClientID %>'),
                v('<%= txtClothingSize.ClientID %>'), v('<%= txtEmergencyContactEdit.ClientID %>'), v('<%= ddlTeamCrew.ClientID %>'),
                v('<%= ddlJetPort1.ClientID %>'), v('<%= ddlJetPort2.ClientID %>'), v('<%= txtAvailComments.ClientID %>'),
                function (json) {
                    var r = JSON.parse(json);
                    if (r.success) location.href = 'wfPersonOrg.aspx?I=' + r.personid; else IQSUtility.alert(r.message);
                });
        }
        function personArchive() {
            el('<%= ddlNWCG.ClientID %>').value = el('<%= hfArchiveID.ClientID %>').value;
            el('<%= hfIsArchived.ClientID %>').value = 'True';
            el('<%= hfOrgMode.ClientID %>').value = 'Edit';
            __doPostBack('<%= ddlNWCG.UniqueID %>', '');
        }
        function personDelete() {
            if (!confirm('Delete this person?')) return;
            PageMethods.DeletePerson(el(personIdField).value, function (json) {
                var r = JSON.parse(json);
                if (r.status == 'Success') location.href = '../Default.aspx'; else IQSUtility.alert(r.message);
            });
        }
        function attachmentsShow() {
            el('<%= pnlAttachments.ClientID %>').style.display = '';
            PageMethods.LoadAttachments(el(personIdField).value, function (json) {
                // Files (the nodes without a folderId) are renamed and deleted from their menu and dragged into a folder or to the top.
                function isFile(n) { return n.original && !n.original.folderId; }
                var box = $('#attachmentList');
                box.jstree('destroy');
                box.jstree({
                    core: { data: JSON.parse(json), force_text: true, themes: { url: $('script[src*=jstree]').attr('src').replace('jstree.min.js', 'themes/default/style.min.css') },
                        check_callback: function (op, n, parent) { return op != 'move_node' || parent.id == '#' || !isFile(parent); } },
                    plugins: ['dnd', 'contextmenu'],
                    dnd: { is_draggable: function (nodes) { return isFile(nodes[0]); } },
                    contextmenu: { select_node: false, items: function (n) {
                        return isFile(n) && {
                            rename: { label: 'Rename', action: function () { box.jstree(true).edit(n); } },
                            remove: { label: 'Delete', action: function () { if (confirm('Delete ' + n.text + '?')) PageMethods.DeleteFile(n.id, attachmentsSaved, attachmentsFailed); } }
                        };
                    } }
                }).on('rename_node.jstree move_node.jstree', function (e, d) {
                    var folder = d.node.parent == '#' ? '#' : box.jstree(true).get_node(d.node.parent).original.folderId;
                    PageMethods.UpdateFile(d.node.id, d.node.text, folder, attachmentsSaved, attachmentsFailed);
                }).on('activate_node.jstree', function (e, d) { if (isFile(d.node)) location.href = d.node.a_attr.href; });
            });
        }
        function attachmentsSaved(code) {
            if (code < 0) IQSUtility.alert('The attachment could not be saved.');
            attachmentsShow();
        }
        function attachmentsFailed(err) {
            IQSUtility.alert(err.get_message());
            attachmentsShow();
        }
    </script>
</asp:Content>
