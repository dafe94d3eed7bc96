<%@ Page Language="C#" MasterPageFile="~/web.Master" Inherits="TorveLia.wfAttachmentFolders" Title="Attachment Folders" %>
<asp:Content ContentPlaceHolderID="cph" runat="server">
    <div id="folderTree"></div>
    <p>Folder: <select id="selFolder" onchange="folderPick()"></select> Name: <input type="text" id="txtFolderName" />
        Parent: <select id="selParent"></select>
        <button type="button" onclick="folderSave(true)">Add under parent</button>
        <button type="button" onclick="folderSave(false)">Rename or move</button>
        <button type="button" onclick="folderDelete()">Delete</button></p>
    <script type="text/javascript">
        // Shows the folder tree and adds, renames, moves and deletes folders through the page methods.
        var folders = {};
        function folderLoad() {
            PageMethods.LoadAttachments(function (json) {
                var opts = '';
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
                document.getElementById('folderTree').innerHTML = list(JSON.parse(json), 0, null);
                document.getElementById('selFolder').innerHTML = document.getElementById('selParent').innerHTML = opts;
                folderPick();
            });
        }
        // Root (id 0) only stands for the top level: it can take new folders but is not renamed or moved.
        function folderPick() {
            var f = folders[document.getElementById('selFolder').value];
            document.getElementById('txtFolderName').value = f.parent ? f.name : '';
            document.getElementById('selParent').value = f.parent || '0';
        }
        function folderSave(isNew) {
            var id = document.getElementById('selFolder').value, name = document.getElementById('txtFolderName').value;
            if (!isNew && !folders[id].parent) return IQSUtility.alert('Choose the folder to rename or move.');
            PageMethods.UpdateFolder(isNew ? 'new' : id, name, document.getElementById('selParent').value, folderLoad, function (err) { IQSUtility.alert(err.get_message()); });
        }
        function folderDelete() {
            PageMethods.DeleteFolder(document.getElementById('selFolder').value, folderLoad, function (err) { IQSUtility.alert(err.get_message()); });
        }
        folderLoad();
    </script>
</asp:Content>
