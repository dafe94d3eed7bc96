<%@ Page Language="C#" Inherits="TorveLia.wfPersonOrgAttachment" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Add attachments</title>
<script type="text/javascript">
    function reloadParentPage() { if (window.opener) window.opener.location.reload(); else if (window.parent !== window) window.parent.location.reload(); }
</script>
</head>
<body>
<form id="form1" runat="server">
    <asp:HiddenField ID="hfPersonID" runat="server" />
    <asp:HiddenField ID="hfUserID" runat="server" />
    <p>Folder: <asp:DropDownList ID="ddlAttachmentFolder" runat="server" /></p>
    <p><asp:FileUpload ID="upldFile" runat="server" /></p>
    <asp:Button ID="btnUploadAttachment" runat="server" Text="Upload" OnClick="btnUploadAttachment_Clicked" />
</form>
</body>
</html>
