/*
 * Checks the attachment tree end to end. First it confirms that the page's script builds the
 * jsTree and calls the update and delete page methods. Then it inserts a folder, a subfolder and
 * one file in each straight into the database for person 5. LoadAttachments answers with a JSON
 * string holding a list of nodes: folders have F_ plus the folder id as their id, files their own
 * id. After UpdateFile moves the subfolder's file, the tree is read again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Json = System.Collections.Generic.Dictionary<string, object>;
using Xunit;

namespace TorveLia.Tests
{
    /// <summary>
    /// The person's attachment tree that wfPersonOrg shows with jsTree, with its folder counts,
    /// and a file dragged out of its folder to the top, through the page methods the tree's script calls.
    /// </summary>
    public class AttachmentTreeTests
    {
        const string Page = "wfn/wfPersonOrg.aspx";
        static readonly JavaScriptSerializer Js = new JavaScriptSerializer();

        [Fact]
        public void AttachmentTree_CountsSubfoldersFilesAndMovesAFileToTheTop()
        {
            var web = Web.LoggedIn();
            var html = web.Get(Page + "?I=5").Html;
            Assert.Contains("box.jstree({", html);
            Assert.Contains("PageMethods.UpdateFile(d.node.id, d.node.text, folder,", html);
            Assert.Contains("PageMethods.DeleteFile(n.id,", html);

            // A random six-character tag keeps these folder names apart from rows that earlier
            // runs left behind, since nothing here deletes them.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            string parent = Web.Scalar("INSERT INTO AttachmentFolders (FolderName) VALUES ('Certificates " + tag + "'); SELECT LAST_INSERT_ID()").ToString();
            string child = Web.Scalar("INSERT INTO AttachmentFolders (FolderName, ParentFolderID) VALUES ('Medical " + tag + "', " + parent + "); SELECT LAST_INSERT_ID()").ToString();
            Web.Scalar("INSERT INTO PersonFiles (PersonID, FolderID, FileName, MimeType, FileContents) VALUES (5, " + parent + ", 'cert.txt', 'text/plain', 'S-130')");
            string exam = Web.Scalar("INSERT INTO PersonFiles (PersonID, FolderID, FileName, MimeType, FileContents) VALUES (5, " + child + ", 'exam.txt', 'text/plain', 'Fit'); SELECT LAST_INSERT_ID()").ToString();

            var top = Tree(web).First(n => (string)n["id"] == "F_" + parent);
            // A folder's count includes the files in its subfolders: one file of its own plus one
            // in Medical gives (2). A folder with no files shows no count at all.
            Assert.Equal("Certificates " + tag + " (2)", top["text"]);
            Assert.Equal("Medical " + tag + " (1)", Children(top).First(n => (string)n["id"] == "F_" + child)["text"]);

            // A folderId of # puts the file at the top level, and the call answers with the file's
            // id.
            Assert.Equal(exam, web.Method(Page, "UpdateFile", new Json { ["fileId"] = exam, ["newFileName"] = "exam-2026.txt", ["folderId"] = "#" }));
            var tree = Tree(web);
            top = tree.First(n => (string)n["id"] == "F_" + parent);
            Assert.Equal("Certificates " + tag + " (1)", top["text"]);
            Assert.Equal("Medical " + tag, Children(top).First(n => (string)n["id"] == "F_" + child)["text"]);
            Assert.Contains(tree, n => (string)n["id"] == exam && (string)n["text"] == "exam-2026.txt");
        }

        static List<Json> Tree(Web web)
        {
            return ((object[])Js.DeserializeObject((string)web.Method(Page, "LoadAttachments", new Json { ["personId"] = "5" }))).Cast<Json>().ToList();
        }

        static List<Json> Children(Json node)
        {
            return ((object[])node["children"]).Cast<Json>().ToList();
        }

    }
}
