<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfParameters" Title="System Settings" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<ajaxToolkit:TabContainer ID="tc" runat="server">
    <ajaxToolkit:TabPanel ID="tabSettings" runat="server" HeaderText="Settings"><ContentTemplate>
        <table>
            <tr><td>Qualification expiration warning (months)</td><td><asp:TextBox ID="txtQualExp" runat="server" />
                <asp:RequiredFieldValidator ID="rfvQualExp" runat="server" ControlToValidate="txtQualExp" ErrorMessage="Enter the qualification warning period." Display="Dynamic" ValidationGroup="settings" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceQualExp" runat="server" TargetControlID="rfvQualExp" /></td></tr>
            <tr><td>Fitness certification period (months)</td><td><asp:TextBox ID="txtFitCert" runat="server" />
                <asp:RequiredFieldValidator ID="rfvFitCert" runat="server" ControlToValidate="txtFitCert" ErrorMessage="Enter the fitness certification period." Display="Dynamic" ValidationGroup="settings" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceFitCert" runat="server" TargetControlID="rfvFitCert" /></td></tr>
            <tr><td>Fitness expiration warning (months)</td><td><asp:TextBox ID="txtFitExp" runat="server" />
                <asp:RequiredFieldValidator ID="rfvFitExp" runat="server" ControlToValidate="txtFitExp" ErrorMessage="Enter the fitness warning period." Display="Dynamic" ValidationGroup="settings" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceFitExp" runat="server" TargetControlID="rfvFitExp" /></td></tr>
            <tr><td>Task book duration (months)</td><td><asp:TextBox ID="txtTBDuration" runat="server" />
                <asp:RequiredFieldValidator ID="rfvTBDuration" runat="server" ControlToValidate="txtTBDuration" ErrorMessage="Enter the task book duration." Display="Dynamic" ValidationGroup="settings" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceTBDuration" runat="server" TargetControlID="rfvTBDuration" /></td></tr>
            <tr><td>Task book expiration warning (months)</td><td><asp:TextBox ID="txtTBExp" runat="server" />
                <asp:RequiredFieldValidator ID="rfvTBExp" runat="server" ControlToValidate="txtTBExp" ErrorMessage="Enter the task book warning period." Display="Dynamic" ValidationGroup="settings" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceTBExp" runat="server" TargetControlID="rfvTBExp" /></td></tr>
            <tr><td>Annual refresher warning (months)</td><td><asp:TextBox ID="txtAnnRTExp" runat="server" />
                <asp:RequiredFieldValidator ID="rfvAnnRTExp" runat="server" ControlToValidate="txtAnnRTExp" ErrorMessage="Enter the annual refresher warning period." Display="Dynamic" ValidationGroup="settings" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceAnnRTExp" runat="server" TargetControlID="rfvAnnRTExp" /></td></tr>
            <tr><td>Refresher warning (months)</td><td><asp:TextBox ID="txtRTExp" runat="server" />
                <asp:RequiredFieldValidator ID="rfvRTExp" runat="server" ControlToValidate="txtRTExp" ErrorMessage="Enter the refresher warning period." Display="Dynamic" ValidationGroup="settings" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceRTExp" runat="server" TargetControlID="rfvRTExp" /></td></tr>
            <tr><td>Fitness override</td><td><asp:CheckBox ID="chkFitnessOverride" runat="server" /></td></tr>
            <tr><td>Password duration (days)</td><td><asp:TextBox ID="txtPswdDuration" runat="server" />
                <asp:RequiredFieldValidator ID="rfvPswdDuration" runat="server" ControlToValidate="txtPswdDuration" ErrorMessage="Enter the password duration." Display="Dynamic" ValidationGroup="settings" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vcePswdDuration" runat="server" TargetControlID="rfvPswdDuration" />
                <asp:RangeValidator ID="rvPasswordDuration" runat="server" ControlToValidate="txtPswdDuration" Type="Integer" MinimumValue="1" MaximumValue="365" ErrorMessage="The password duration must be 1 to 365 days." Display="Dynamic" ValidationGroup="settings" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vcePasswordDuration" runat="server" TargetControlID="rvPasswordDuration" /></td></tr>
        </table>
        <asp:Button ID="btnSaveSettings" runat="server" Text="Save settings" OnClick="btnSaveSettings_Click" ValidationGroup="settings" />
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tabNews" runat="server" HeaderText="Login message"><ContentTemplate>
        <p><asp:TextBox ID="txtIQSnews" runat="server" TextMode="MultiLine" Rows="5" Columns="80" />
            <asp:RequiredFieldValidator ID="rfvIQSnews" runat="server" ControlToValidate="txtIQSnews" ErrorMessage="Enter the login message." Display="Dynamic" ValidationGroup="news" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce1" runat="server" TargetControlID="rfvIQSnews" />
            <asp:CustomValidator ID="cvValueLength" runat="server" ControlToValidate="txtIQSnews" ErrorMessage="The login message must be 500 characters or fewer." Display="Dynamic" ValidationGroup="news" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vce2" runat="server" TargetControlID="cvValueLength" /></p>
        <asp:Button ID="btnSaveNews" runat="server" Text="Save message" OnClick="saveNews" ValidationGroup="news" />
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="tabEmail" runat="server" HeaderText="E-mail"><ContentTemplate>
        <p><asp:Label ID="lblEmailStatus" runat="server" /></p>
        <table>
            <tr><td>SMTP server</td><td><asp:TextBox ID="txtEmailServer" runat="server" />
                <asp:RequiredFieldValidator ID="rfvEmailServer" runat="server" ControlToValidate="txtEmailServer" ErrorMessage="Enter the SMTP server." Display="Dynamic" ValidationGroup="email" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceEmailServer" runat="server" TargetControlID="rfvEmailServer" /></td></tr>
            <tr><td>Port</td><td><asp:TextBox ID="txtEmailPort" runat="server" />
                <asp:RequiredFieldValidator ID="rfvEmailPort" runat="server" ControlToValidate="txtEmailPort" ErrorMessage="Enter the SMTP port." Display="Dynamic" ValidationGroup="email" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceEmailPort" runat="server" TargetControlID="rfvEmailPort" /></td></tr>
            <tr><td>Domain</td><td><asp:TextBox ID="txtEmailDomain" runat="server" /></td></tr>
            <tr><td>User name</td><td><asp:TextBox ID="txtEmailUsername" runat="server" /></td></tr>
            <tr><td>Password</td><td><asp:TextBox ID="txtEmailPassword" runat="server" /></td></tr>
            <tr><td>Pickup directory</td><td><asp:TextBox ID="txtEmailPickupDirectory" runat="server" /></td></tr>
            <tr><td>Use SSL</td><td><asp:CheckBox ID="cbUseSSL" runat="server" /></td></tr>
            <tr><td>Default sender address</td><td><asp:TextBox ID="txtEmailDefaultAddress" runat="server" />
                <asp:RequiredFieldValidator ID="rfvEmailDefaultAddress" runat="server" ControlToValidate="txtEmailDefaultAddress" ErrorMessage="Enter the default sender address." Display="Dynamic" ValidationGroup="email" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceEmailDefaultAddress" runat="server" TargetControlID="rfvEmailDefaultAddress" /></td></tr>
        </table>
        <asp:Button ID="btnSaveEmailSettings" runat="server" Text="Save e-mail settings" OnClick="saveEmailSettings" ValidationGroup="email" />
        <table>
            <tr><td>Send a test e-mail to</td><td><asp:TextBox ID="txtTestEmail" runat="server" />
                <asp:Button ID="btnSendTestEmail" runat="server" Text="Send test e-mail" OnClick="sendTestEmail" CausesValidation="false" /></td></tr>
            <tr id="trTestEmailReceived" runat="server" visible="false"><td>Did the test e-mail arrive?</td><td>
                <asp:Button ID="txtEmailReceivedSuccessfully" runat="server" Text="Yes, it arrived" OnClick="emailSuccessfullyReceived" CausesValidation="false" />
                <asp:Button ID="txtEmailNotReceived" runat="server" Text="No, it did not" OnClick="emailUnsuccessfullyReceived" CausesValidation="false" /></td></tr>
        </table>
    </ContentTemplate></ajaxToolkit:TabPanel>
    <ajaxToolkit:TabPanel ID="irwinPanel" runat="server" HeaderText="IRWIN"><ContentTemplate>
        <p>Connection: <asp:Label ID="lblIrwinStatus" runat="server" />
            <asp:Button ID="btnRefreshIRWINStatus" runat="server" Text="Refresh" OnClick="RefreshIRWINStatus" CausesValidation="false" /></p>
        <h3>Default contact</h3>
        <table>
            <tr><td>Name</td><td><asp:TextBox ID="txtContactName" runat="server" />
                <asp:RequiredFieldValidator ID="rfvContactName" runat="server" ControlToValidate="txtContactName" ErrorMessage="Enter the contact name." Display="Dynamic" ValidationGroup="contact" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceContactName" runat="server" TargetControlID="rfvContactName" /></td></tr>
            <tr><td>Phone</td><td><asp:TextBox ID="txtContactPhone" runat="server" />
                <asp:RequiredFieldValidator ID="rfvContactPhone" runat="server" ControlToValidate="txtContactPhone" ErrorMessage="Enter the contact phone." Display="Dynamic" ValidationGroup="contact" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceContactPhone" runat="server" TargetControlID="rfvContactPhone" /></td></tr>
            <tr><td>E-mail</td><td><asp:TextBox ID="txtContactEmail" runat="server" />
                <asp:RequiredFieldValidator ID="rfvContactEmail" runat="server" ControlToValidate="txtContactEmail" ErrorMessage="Enter the contact e-mail." Display="Dynamic" ValidationGroup="contact" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceContactEmail" runat="server" TargetControlID="rfvContactEmail" /></td></tr>
        </table>
        <asp:Button ID="btnSaveContactInformation" runat="server" Text="Save contact" OnClick="SaveContactInformation" ValidationGroup="contact" />
        <asp:HiddenField ID="hiddenIRWINPreprodEnvironmentID" runat="server" />
        <table id="tableIRWINPreProdSettings" runat="server" visible="false">
            <tr><td>Pre-production user name</td><td><asp:TextBox ID="txtPreProdIRWINUsername" runat="server" />
                <asp:RequiredFieldValidator ID="rfvPreProdIRWINUsername" runat="server" ControlToValidate="txtPreProdIRWINUsername" ErrorMessage="Enter the pre-production user name." Display="Dynamic" ValidationGroup="irwin" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vcePreProdIRWINUsername" runat="server" TargetControlID="rfvPreProdIRWINUsername" /></td></tr>
            <tr><td>Pre-production password</td><td><asp:TextBox ID="txtPreProdIRWINPassword" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="rfvPreProdIRWINPassword" runat="server" ControlToValidate="txtPreProdIRWINPassword" ErrorMessage="Enter the pre-production password." Display="Dynamic" ValidationGroup="irwin" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vcePreProdIRWINPassword" runat="server" TargetControlID="rfvPreProdIRWINPassword" /></td></tr>
        </table>
        <asp:HiddenField ID="hiddenIRWINEnvironmentID" runat="server" />
        <h3>Credentials</h3>
        <table id="tableIRWINSettings" runat="server">
            <tr><td>User name</td><td><asp:TextBox ID="txtIRWINUsername" runat="server" />
                <asp:RequiredFieldValidator ID="rfvIRWINUsername" runat="server" ControlToValidate="txtIRWINUsername" ErrorMessage="Enter the IRWIN user name." Display="Dynamic" ValidationGroup="irwin" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceIRWINUsername" runat="server" TargetControlID="rfvIRWINUsername" /></td></tr>
            <tr><td>Password</td><td><asp:TextBox ID="txtIRWINPassword" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="rfvIRWINPassword" runat="server" ControlToValidate="txtIRWINPassword" ErrorMessage="Enter the IRWIN password." Display="Dynamic" ValidationGroup="irwin" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceIRWINPassword" runat="server" TargetControlID="rfvIRWINPassword" /></td></tr>
            <tr><td>Certificate key</td><td><asp:TextBox ID="txtIRWINKey" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="rfvIRWINKey" runat="server" ControlToValidate="txtIRWINKey" ErrorMessage="Enter the certificate key." Display="Dynamic" ValidationGroup="irwin" />
                <ajaxToolkit:ValidatorCalloutExtender ID="vceIRWINKey" runat="server" TargetControlID="rfvIRWINKey" /></td></tr>
        </table>
        <asp:Button ID="btnSaveIRWINSettings" runat="server" Text="Save IRWIN settings" OnClick="SaveIRWINSettings" ValidationGroup="irwin" />
        <h3>Run IRWIN steps now</h3>
        <asp:Button ID="btnUpdateJobsFromIRWIN" runat="server" Text="Import jobs" OnClick="UpdateJobsFromIRWIN" CausesValidation="false" />
        <asp:Button ID="btnAddPersonsToIRWIN" runat="server" Text="Add persons" OnClick="AddPersonsToIRWIN" CausesValidation="false" />
        <asp:Button ID="btnUpdatePersonsToIRWIN" runat="server" Text="Update persons" OnClick="UpdatePersonsToIRWIN" CausesValidation="false" />
        <asp:Button ID="btnDeletePersonsFromIRWIN" runat="server" Text="Remove persons" OnClick="DeletePersonsFromIRWIN" CausesValidation="false" />
        <asp:Button ID="btnAddQualsToIRWIN" runat="server" Text="Add qualifications" OnClick="AddQualsToIRWIN" CausesValidation="false" />
        <asp:Button ID="btnUpdateQualsToIRWIN" runat="server" Text="Update qualifications" OnClick="UpdateQualsToIRWIN" CausesValidation="false" />
        <asp:Button ID="btnDeleteQualsFromIRWIN" runat="server" Text="Remove qualifications" OnClick="DeleteQualsFromIRWIN" CausesValidation="false" />
    </ContentTemplate></ajaxToolkit:TabPanel>
</ajaxToolkit:TabContainer>
<asp:ValidationSummary ID="vs1" runat="server" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
