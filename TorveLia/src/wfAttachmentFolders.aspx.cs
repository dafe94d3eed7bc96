/*
 * Serves the attachment-folder page's client calls as static page web methods: one returns the
 * folder tree as JSON, and the others save or delete one folder. Each method takes the running
 * page from the current handler and checks view or edit rights against the shared URL. It then
 * works through AttachmentFolders and AttachmentFolder and reads their ReturnCode and
 * ErrorMessage. The tree is wrapped under one synthetic Root node and converted recursively into
 * AttachmentJSON before Json.NET serializes it. The private helpers below walk AttachmentJSON
 * trees to attach file entries, raise folder counts and prune folders whose count is zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace TorveLia
{
    public class wfAttachmentFolders : BasePage
    {
        /// <summary>
        /// Page address passed to CanView and CanEdit; every web method checks rights against this
        /// one value.
        /// </summary>
        private static string URL = "/wfr/wfAttachmentFolders.aspx";

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Returns a JSON array holding one Root node whose children are the folders from
        /// GetFolders, with all their nested children. Throws without view rights and returns null
        /// when there is no HTTP context.
        /// </summary>
        [WebMethod]
        public static string LoadAttachments()
        {
            if (HttpContext.Current != null)
            {
                // A static web method has no page instance, so the running page is taken from the
                // current handler to reach the instance permission check.
                var page = (wfAttachmentFolders)HttpContext.Current.Handler;
                if (page.CanView(URL))
                {
                    AttachmentFolders attachmentFolders = new AttachmentFolders();

                    DataTable dt = attachmentFolders.GetDataView().ToTable();
                    List<AttachmentFolder> folders = AttachmentFolder.GetFolders(dt);

                    //this is the root folder that wraps the list
                    var rootFolder = addRootFolder(folders);

                    var jSONService = new List<AttachmentJSON>();

                    foreach (AttachmentFolder folder in rootFolder)
                    {
                        jSONService.Add(CreateAttachmentJSON(folder));
                    }                    

                    return Newtonsoft.Json.JsonConvert.SerializeObject(jSONService);
                }
                else
                {
                    throw new Exception("You do not have permission to view the attachment folders.");
                }
            }
            return null;
        }
        /// <summary>
        /// Gives the result a single top node named Root, with every passed folder as a direct
        /// child in input order; an empty input gives a Root with no children.
        /// </summary>
        private static List<AttachmentFolder> addRootFolder(List<AttachmentFolder> folders)
        {
            List<AttachmentFolder> foldersWithRoot = new List<AttachmentFolder>();

            AttachmentFolder rootFolder = new AttachmentFolder();
            rootFolder.ItemID = "0";
            rootFolder.FolderName = "Root";
            rootFolder.ParentFolderID = null;
            
            foreach (AttachmentFolder folder in folders)
            {
                rootFolder.ChildFolders.Add(folder);
            }
            foldersWithRoot.Add(rootFolder);

            return foldersWithRoot;
        }
        /// <summary>
        /// A folderId that does not parse as an integer marks a new folder, which is saved with
        /// FolderID 0. The reply is then the client id joined to the ReturnCode by a pipe, so the
        /// caller can map its id to the saved one. For example, 'tmp5' saved with code 42 returns
        /// 'tmp5|42', and an existing id such as '7' returns only the code.
        /// </summary>
        [WebMethod]
        public static string UpdateFolder(string folderId, string newFolderName, string parentFolderID)
        {
            if (HttpContext.Current != null)
            {
                var page = (wfAttachmentFolders)HttpContext.Current.Handler;
                if (page.CanEdit(URL))
                {

                    AttachmentFolder attachmentFolder = new AttachmentFolder();
                    int newFolderID = 0;
                    bool folderCreated = false;
                    if (!int.TryParse(folderId, out newFolderID))
                    {
                        folderCreated = true;
                    }

                    attachmentFolder.FolderID = newFolderID;
                    attachmentFolder.FolderName = newFolderName;
                    // A parent id of '0' is the synthetic Root, so it is stored as no parent.
                    if (parentFolderID != "0")
                    {
                        attachmentFolder.ParentFolderID = Convert.ToInt32(parentFolderID);
                    }
                    else
                    {
                        attachmentFolder.ParentFolderID = null;
                    }

                    attachmentFolder.Update();

                    // ReturnCode -1 signals failure, and the stored ErrorMessage is raised to the
                    // caller.
                    if (attachmentFolder.ReturnCode == -1)
                        throw new Exception(attachmentFolder.ErrorMessage);

                    if (folderCreated)
                        return folderId + "|" + attachmentFolder.ReturnCode;
                    else
                        return attachmentFolder.ReturnCode.ToString();
                }
                else
                {
                    throw new Exception("You do not have permission to update an attachment folder.");
                }
            }
            return null;
        }
        [WebMethod]
        public static string DeleteFolder(string folderId)
        {
            if (HttpContext.Current != null)
            {
                var page = (wfAttachmentFolders)HttpContext.Current.Handler;
                if (page.CanEdit(URL))
                {
                    string errorMessage = "There was an error deleting the folder. Please make sure that there are no other folders or a person's attachments contained within this folder.";

                    try
                    {
                        AttachmentFolder attachmentFolder = new AttachmentFolder();
                        attachmentFolder.FolderID = Convert.ToInt32(folderId);
                        attachmentFolder.Delete(folderId);

                        if (attachmentFolder.ReturnCode == -1 || attachmentFolder.ReturnCode == 99)
                            throw new Exception(errorMessage);

                        return attachmentFolder.ReturnCode.ToString();
                    }
                    catch (Exception)
                    {
                        // Every exception from the try, including a non-numeric id and the failure
                        // thrown for ReturnCode -1 or 99, is replaced by the same generic message.
                        throw new Exception(errorMessage);
                    }
                }
                else
                {
                    throw new Exception("You do not have permission to delete an attachment folder.");
                }
            }
            return null;
        }
        /// <summary>
        /// Converts a folder and its whole subtree. folder is set only when ParentFolderID has a
        /// value, so top-level folders leave it null. children is always a new list, which stays
        /// empty for leaves.
        /// </summary>
        private static AttachmentJSON CreateAttachmentJSON(AttachmentFolder folder)
        {
            AttachmentJSON afJSON = new AttachmentJSON();

            afJSON.text = folder.FolderName;

            afJSON.id = folder.FolderID.ToString();
            if (folder.ParentFolderID.HasValue)
            {
                afJSON.folder = folder.ParentFolderID.ToString();
            }

            afJSON.children = new List<AttachmentJSON>();
            foreach (AttachmentFolder afChild in folder.ChildFolders)
            {
                afJSON.children.Add(CreateAttachmentJSON(afChild));
            }

            return afJSON;
        }
        /// <summary>
        /// Searches depth first for an entry with no a_attr items whose id equals file.folder, then
        /// appends the file and adds one to that entry's count. For example, a file for folder '5'
        /// under parent '2' adds one to the counts of '5' and '2', and leaves the grandparent
        /// unchanged.
        /// </summary>
        private static void AddFileToAttachmentFolder(List<AttachmentJSON> folders, AttachmentJSON file, List<AttachmentJSON> fullListOfFolders)
        {
            foreach (AttachmentJSON folder in folders)
            {
                if (folder.a_attr.Count == 0 && folder.id.Equals(file.folder))
                {
                    folder.children.Add(file);

                    folder.count += 1; 
                    if(folder.folder != null)
                        AdjustParentFolderCounts(fullListOfFolders, folder);

                    return;
                }
                else if (folder.children != null)
                {
                    AddFileToAttachmentFolder(folder.children, file,fullListOfFolders);
                }
            }
        }
        /// <summary>
        /// Adds one to the count of the immediate parent only, found by id anywhere in the full
        /// tree. Nothing changes when there is no parent id or no match.
        /// </summary>
        private static void AdjustParentFolderCounts(List<AttachmentJSON> fullListOfFolders, AttachmentJSON folder)
        {
            if (folder.folder != null)
            {
                AttachmentJSON parentFolder = FindFolder(fullListOfFolders, folder.folder);
                if (parentFolder != null)
                    parentFolder.count += 1;
            }
        }
        /// <summary>
        /// Checks each entry before its children and returns the first id match, or null.
        /// </summary>
        private static AttachmentJSON FindFolder(List<AttachmentJSON> folders, string folderID)
        {
            foreach (AttachmentJSON folder in folders)
            {
                if (folder.id.Equals(folderID))
                {
                    return folder;
                }
                else if (folder.children != null && folder.children.Count > 0)
                {
                    AttachmentJSON af = FindFolder(folder.children, folderID);
                    if (af != null)
                        return af;
                }
            }
            return null;
        }
        private static void RemoveUnusedFolders(List<AttachmentJSON> attachmentFolders)
        {
            for (int i = 0; i < attachmentFolders.Count; i ++ )
            {
                if (attachmentFolders[i].count == 0)
                {
                    attachmentFolders.RemoveAt(i);
                    // Steps back because RemoveAt shifts the next entry into index i. For [a(0),
                    // b(3)], a is removed and i becomes -1, then the loop raises it to 0, so b is
                    // still checked.
                    i--;
                }
                else if (attachmentFolders[i].children != null)
                {
                    RemoveUnusedFolders(attachmentFolders[i].children);
                }
            }
        }
    }
}
