<%@ Page Language="C#" Inherits="TorveLia.EmailAttachments" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>E-mail attachments</title></head>
<body>
<form id="form1" runat="server">
    <asp:FileUpload ID="upldFile" runat="server" AllowMultiple="true" />
    <asp:Button ID="btnUploadAttachment" runat="server" Text="Attach" OnClick="btnUploadAttachment_Clicked" />
</form>
</body>
</html>
