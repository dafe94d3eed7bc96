<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfRossAdmin" Title="ROSS and IRWIN Support" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:MultiView ID="mvAdmin" runat="server">
    <asp:View ID="viewAuthentication" runat="server">
        <p><asp:Label ID="lblPassword" runat="server" Text="Support password" AssociatedControlID="txtPassword" />
            <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
            <asp:Button ID="btnAuthenticate" runat="server" Text="Open" OnClick="authenticateUser" CausesValidation="false" /></p>
    </asp:View>
    <asp:View ID="viewAdministration" runat="server">
        <h3>Person</h3>
        <p><asp:Label ID="lblPerson" runat="server" Text="Person" AssociatedControlID="ddlPerson" />
            <asp:DropDownList ID="ddlPerson" runat="server" AutoPostBack="true" DataTextField="FullNameTag" DataValueField="PersonID" OnSelectedIndexChanged="ddlPerson_Selected" />
            <ajaxToolkit:ListSearchExtender ID="lsePerson" runat="server" TargetControlID="ddlPerson" /></p>
        <asp:PlaceHolder ID="phRossFields" runat="server" Visible="false">
        <table>
            <tr><td><asp:Label ID="lblGUID" runat="server" Text="GUID" /></td><td><asp:TextBox ID="txtGUID" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblClearinghouseID" runat="server" Text="Clearinghouse ID (RCID)" /></td><td><asp:TextBox ID="txtClearinghouseID" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblRossFirstName" runat="server" Text="ROSS first name" /></td><td><asp:TextBox ID="txtRossFirstName" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblRossMiddleName" runat="server" Text="ROSS middle name" /></td><td><asp:TextBox ID="txtRossMiddleName" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblRossLastName" runat="server" Text="ROSS last name" /></td><td><asp:TextBox ID="txtRossLastName" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblIsRossPerson" runat="server" Text="ROSS person" /></td><td><asp:CheckBox ID="cbIsRossPerson" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblHasRossRecord" runat="server" Text="Has ROSS record" /></td><td><asp:CheckBox ID="cbHasRossRecord" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblNeedsRossUpdate" runat="server" Text="Needs ROSS update" /></td><td><asp:CheckBox ID="cbNeedsRossUpdate" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblReplaceRossQuals" runat="server" Text="Replace ROSS qualifications" /></td><td><asp:CheckBox ID="cbReplaceRossQuals" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblDeleteRossRequests" runat="server" Text="Delete ROSS requests" /></td><td><asp:CheckBox ID="cbDeleteRossRequests" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblMarkedForDeletion" runat="server" Text="Marked for deletion" /></td><td><asp:CheckBox ID="cbMarkedForDeletion" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblHomeDispatch" runat="server" Text="Home dispatch" /></td><td><asp:DropDownList ID="ddlHomeDispatch" runat="server" DataTextField="CodeAbbrev" DataValueField="CodeID" /></td></tr>
            <tr><td><asp:Label ID="lblProvider" runat="server" Text="Provider unit" /></td><td><asp:DropDownList ID="ddlProvider" runat="server" DataTextField="CodeAbbrev" DataValueField="CodeID" /></td></tr>
            <tr><td><asp:Label ID="lblHomeUnit" runat="server" Text="Home unit" /></td><td><asp:DropDownList ID="ddlHomeUnit" runat="server" DataTextField="CodeAbbrev" DataValueField="CodeID" /></td></tr>
            <tr><td><asp:Label ID="lblIRWINRID" runat="server" Text="IRWIN resource id" /></td><td><asp:TextBox ID="txtIRWINRID" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblIsQuarantined" runat="server" Text="Quarantined in IRWIN" /></td><td><asp:CheckBox ID="cbIsQuarantined" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblIsIRWINActive" runat="server" Text="Active in IRWIN" /></td><td><asp:CheckBox ID="cbIsIRWINActive" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblNeedsIRWINUpdate" runat="server" Text="Needs IRWIN update" /></td><td><asp:CheckBox ID="cbNeedsIRWINUpdate" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblNeedsIRWINQualsReplaced" runat="server" Text="Replace IRWIN qualifications" /></td><td><asp:CheckBox ID="cbNeedsIRWINQualsReplaced" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblLastExperienceImportDate" runat="server" Text="Last experience import" /></td><td><asp:TextBox ID="txtLastExperienceImportDate" runat="server" />
                <asp:ImageButton ID="imgImportDate" runat="server" ImageUrl="~/Images/Calendar.png" AlternateText="Calendar" CausesValidation="false" OnClientClick="return false;" />
                <ajaxToolkit:CalendarExtender ID="cexImportDate" runat="server" TargetControlID="txtLastExperienceImportDate" PopupButtonID="imgImportDate" /></td></tr>
        </table>
        <asp:Button ID="btnUpdateRossFields" runat="server" Text="Save" OnClick="saveRossFields" CausesValidation="false" />
        <asp:Button ID="btnCancelRossFields" runat="server" Text="Cancel" OnClick="cancelRossFields" CausesValidation="false" />
        </asp:PlaceHolder>
        <h3>ROSS connections and certificates</h3>
        <p><asp:DropDownList ID="ddlCertificate" runat="server" AutoPostBack="true" OnSelectedIndexChanged="prepareEditCertificate" /></p>
        <table>
            <tr><td>ROSS URL</td><td><asp:TextBox ID="txtRossUrl" runat="server" Columns="60" />
                <asp:RequiredFieldValidator ID="rfvRossUrl" runat="server" ControlToValidate="txtRossUrl" ErrorMessage="Enter the ROSS URL." Display="Dynamic" ValidationGroup="cert" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceRossUrl" runat="server" TargetControlID="rfvRossUrl" /></td></tr>
            <tr><td>Security protocol</td><td><asp:DropDownList ID="ddlSecurityProtocol" runat="server">
                    <asp:ListItem Value="" Text="" /><asp:ListItem>SSL3</asp:ListItem><asp:ListItem>TLS1</asp:ListItem><asp:ListItem>TLS1.1</asp:ListItem><asp:ListItem>TLS1.2</asp:ListItem></asp:DropDownList>
                <asp:RequiredFieldValidator ID="rfvSecurityProtocol" runat="server" ControlToValidate="ddlSecurityProtocol" ErrorMessage="Choose the security protocol." Display="Dynamic" ValidationGroup="cert" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceSecurityProtocol" runat="server" TargetControlID="rfvSecurityProtocol" /></td></tr>
            <tr><td>Certificate serial</td><td><asp:TextBox ID="txtCertificateSerial" runat="server" />
                <asp:RequiredFieldValidator ID="rfvCertificateSerial" runat="server" ControlToValidate="txtCertificateSerial" ErrorMessage="Enter the certificate serial." Display="Dynamic" ValidationGroup="cert" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceCertificateSerial" runat="server" TargetControlID="rfvCertificateSerial" /></td></tr>
            <tr><td>Sequence</td><td><asp:TextBox ID="txtSequence" runat="server" />
                <asp:RequiredFieldValidator ID="rfvSequence" runat="server" ControlToValidate="txtSequence" ErrorMessage="Enter the sequence." Display="Dynamic" ValidationGroup="cert" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceSequence" runat="server" TargetControlID="rfvSequence" /></td></tr>
            <tr><td>Active</td><td><asp:CheckBox ID="cbCertificateIsActive" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSaveCertificate" runat="server" Text="Save certificate" OnClick="updateCertificate" ValidationGroup="cert" />
        <asp:Button ID="btnDeleteCertificate" runat="server" Text="Delete certificate" CausesValidation="false"
            OnClientClick="if (confirm('Delete this certificate metadata set?')) { document.getElementById('ctl00_cph_btnDeleteCertificateHidden').click(); } return false;" />
        <asp:Button ID="btnDeleteCertificateHidden" runat="server" Text="Delete" OnClick="deleteCertificate" CausesValidation="false" style="display:none" />
        <h3>Background jobs</h3>
        <asp:Button ID="BtnUpdateJobsFromIRWIN" runat="server" Text="Import jobs" OnClick="UpdateJobsFromIRWIN" CausesValidation="false" />
        <asp:Button ID="btnAddPersonsToIRWIN" runat="server" Text="Add persons" OnClick="AddPersonsToIRWIN" CausesValidation="false" />
        <asp:Button ID="btnUpdatePersonsToIRWIN" runat="server" Text="Update persons" OnClick="UpdatePersonsToIRWIN" CausesValidation="false" />
        <asp:Button ID="btnDeletePersonsFromIRWIN" runat="server" Text="Remove persons" OnClick="DeletePersonsFromIRWIN" CausesValidation="false" />
        <asp:Button ID="btnAddQualsToIRWIN" runat="server" Text="Add qualifications" OnClick="AddQualsToIRWIN" CausesValidation="false" />
        <asp:Button ID="btnUpdateQualsFromIRWIN" runat="server" Text="Update qualifications" OnClick="UpdateQualsToIRWIN" CausesValidation="false" />
        <asp:Button ID="btnUpdateQualsReplaceFlag" runat="server" Text="Flag expired qualifications" OnClick="UpdateQualsReplaceFlag" CausesValidation="false" />
        <asp:Button ID="btnDeleteQualsFromIRWIN" runat="server" Text="Remove qualifications" OnClick="DeleteQualsFromIRWIN" CausesValidation="false" />
        <asp:Button ID="btnImportExperience" runat="server" Text="Import experience" OnClick="ImportExperiences" CausesValidation="false" />
        <asp:Button ID="btnImportExperienceDaily" runat="server" Text="Import experience daily" OnClick="ImportExperienceDaily" CausesValidation="false" />
        <asp:Button ID="btnImportExperienceWeekly" runat="server" Text="Import experience weekly" OnClick="ImportExperienceWeekly" CausesValidation="false" />
        <asp:Button ID="btnResetJobs" runat="server" Text="Reset job schedule" OnClick="ResetBatchJobs" CausesValidation="false" />
    </asp:View>
</asp:MultiView>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
