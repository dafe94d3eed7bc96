<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfChangePswd" Title="Change Password" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
        <p>Old password: <asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="rfvOldPassword" runat="server" ControlToValidate="txtOldPassword" ErrorMessage="Enter your old password." Display="Dynamic" /></p>
        <p>New password: <asp:TextBox ID="txtNewPassword" runat="server" />
            <asp:LinkButton ID="lnkBtnGenUpdatePassword" runat="server" OnClick="lnkBtnGenUpdatePassword_Click" CausesValidation="false" Text="Generate" />
            <asp:CustomValidator ID="cvNewPassword" runat="server" ControlToValidate="txtNewPassword" OnServerValidate="cvNewPassword_ServerValidate" ErrorMessage="The password does not meet the rules." Display="Dynamic" />
            <asp:Label ID="lblUpdatePasswordHelp" runat="server" /></p>
        <p>Confirm: <asp:TextBox ID="txtConfirmPassword" runat="server" />
            <asp:CompareValidator ID="cvConfirmPassword" runat="server" ControlToValidate="txtConfirmPassword" ControlToCompare="txtNewPassword" ErrorMessage="The passwords do not match." Display="Dynamic" /></p>
        <asp:LinkButton ID="lnkBtnChangePassword" runat="server" OnClick="lnkBtnChangePassword_Click" Text="Change password" />
        <p><asp:Label ID="lblMessage" runat="server" /></p>
    </ContentTemplate></asp:UpdatePanel>
</asp:Content>
