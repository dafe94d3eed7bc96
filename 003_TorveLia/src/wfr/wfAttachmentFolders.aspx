<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfAttachmentFolders" Title="Attachment Folders" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
    <div id="folderTree"></div>
    <p>Folder: <select id="selFolder"></select> Name: <input type="text" id="txtFolderName" />
        <button type="button" onclick="folderSave(true)">Add under</button>
        <button type="button" onclick="folderSave(false)">Rename</button>
        <button type="button" onclick="folderDelete()">Delete</button></p>
    <script type="text/javascript">
        // Shows the folder tree and adds, renames and deletes folders through the page methods.
        var folders = {};
        function folderLoad() {
            PageMethods.LoadAttachments(function (json) {
                var sel = document.getElementById('selFolder'), opts = '';
                folders = {};
                function list(nodes, depth, parent) {
                    var html = '<ul>';
                    for (var i = 0; i < nodes.length; i++) {
                        var n = nodes[i];
                        folders[n.id] = { name: n.text, parent: parent };
                        opts += '<option value="' + n.id + '">' + new Array(depth + 1).join('--') + n.text + '</option>';
                        html += '<li>' + n.text + list(n.children || [], depth + 1, n.id) + '</li>';
                    }
                    return html + '</ul>';
                }
                document.getElementById('folderTree').innerHTML = list(JSON.parse(json), 0, '0');
                sel.innerHTML = opts;
            });
        }
        function folderSave(isNew) {
            var id = document.getElementById('selFolder').value, name = document.getElementById('txtFolderName').value;
            PageMethods.UpdateFolder(isNew ? 'new' : id, name, isNew ? id : folders[id].parent, folderLoad, function (err) { IQSUtility.alert(err.get_message()); });
        }
        function folderDelete() {
            PageMethods.DeleteFolder(document.getElementById('selFolder').value, folderLoad, function (err) { IQSUtility.alert(err.get_message()); });
        }
        folderLoad();
    </script>
</asp:Content>
