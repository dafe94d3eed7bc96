<%@ Page Language="C#" Inherits="TorveLia.ResetPassword" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>TorveLia - New password</title>
    <link rel="stylesheet" href="../Styles/site.css" />
</head>
<body>
<form id="frmReset" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h1>Choose a new password</h1>
    <p id="AdminResetText" runat="server" visible="false">Your password was reset by the administrator. Please choose a new one.</p>
    <p id="PasswordExpireText" runat="server" visible="false">Your password has expired. Please choose a new one.</p>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
        <p>New password: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
            <asp:LinkButton ID="lnkBtnGenPassword" runat="server" OnClick="createRandomPassword" CausesValidation="false"><asp:Image ID="imgGenPassword" runat="server" ImageUrl="~/Images/Blank.GIF" AlternateText="Generate a password" />Generate</asp:LinkButton>
            <ajaxToolkit:PasswordStrength ID="psPassword" runat="server" TargetControlID="txtPassword" />
            <asp:Label ID="lblPasswordHelp" runat="server" />
            <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="txtPassword" ErrorMessage="A password is required." Display="Dynamic" />
            <asp:RegularExpressionValidator ID="regExPassword" runat="server" ControlToValidate="txtPassword" ValidationExpression="^.{8,12}$" ErrorMessage="The password must be 8 to 12 characters." Display="Dynamic" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vcePassword" runat="server" TargetControlID="rfvPassword" />
            <asp:CustomValidator ID="cvNoDuplicatePassword" runat="server" ControlToValidate="txtPassword" OnServerValidate="checkDuplicatePassword" ErrorMessage="The new password must differ from the old one." Display="Dynamic" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vceNoDuplicatePassword" runat="server" TargetControlID="cvNoDuplicatePassword" />
            <asp:CustomValidator ID="cvNewPassword" runat="server" ControlToValidate="txtPassword" OnServerValidate="cvNewPassword_ServerValidate" ErrorMessage="The password does not meet the rules." Display="Dynamic" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vceServerValidate" runat="server" TargetControlID="cvNewPassword" /></p>
        <p>Confirm: <asp:TextBox ID="txtConfirm" runat="server" TextMode="Password" />
            <asp:CompareValidator ID="cvPassword" runat="server" ControlToValidate="txtConfirm" ControlToCompare="txtPassword" ErrorMessage="The passwords do not match." Display="Dynamic" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vceNotSamePassword" runat="server" TargetControlID="cvPassword" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vceMatchPassword" runat="server" TargetControlID="cvPassword" />
            <asp:RequiredFieldValidator ID="rfvConfirm" runat="server" ControlToValidate="txtConfirm" ErrorMessage="Please confirm the password." Display="Dynamic" />
            <ajaxToolkit:ValidatorCalloutExtender ID="vceConfirm" runat="server" TargetControlID="rfvConfirm" /></p>
        <asp:Button ID="btnResetPassword" runat="server" Text="Save password" OnClick="resetPassword" />
    </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
