/*
 * Uploads files as attachments for one person, each filed in an optionally chosen attachment
 * folder. On the first request, the page keeps the session user and the query-string PersonID in
 * hidden fields and fills the folder drop-down from a flattened folder list. On any request that
 * carries posted files, each file is read into memory and saved as a PersonFile for the person in
 * the hidden field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace TorveLia
{
    public class wfPersonOrgAttachment:BasePage
    {
        protected HtmlForm form1;
        protected HiddenField hfPersonID;
        protected HiddenField hfUserID;
        protected DropDownList ddlAttachmentFolder;
        protected FileUpload upldFile;
        protected Button btnUploadAttachment;

        /// <summary>
        /// The upload check sits outside the IsPostBack block, so files are processed on whatever
        /// request carries them, after any first-load setup.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                hfUserID.Value = this.SessionUserID;

                // Without a non-empty PersonID in the query string, hfPersonID keeps its markup
                // value.
                if (Request.QueryString["PersonID"] != null && Request.QueryString["PersonID"] != "")
                {
                    hfPersonID.Value = Request.QueryString["PersonID"];
                }

                LoadLists();
            }

            //upload files
            if (Request.Files.Count > 0) 
                UploadFiles();
        }
        /// <summary>
        /// Fills the list with a blank first item, whose empty value later means no folder, then
        /// one item per folder indented by four dashes per Level. For example, a folder at Level 2
        /// reads '--------Name'.
        /// </summary>
        private void LoadLists()
        {
            DataTable dt = new AttachmentFolders().GetDataView().ToTable();

            List<AttachmentFolder> folders = AttachmentFolder.GetFolders(dt);
            List<FlatAttachmentFolder> flatFolders = FlatAttachmentFolder.ConvertAttachmentsFolderToFlat(folders);

            ddlAttachmentFolder.Items.Clear();
            ddlAttachmentFolder.Items.Add(new ListItem("", ""));
            foreach (FlatAttachmentFolder fat in flatFolders)
            {
                ListItem folderItem = new ListItem();
                folderItem.Value = fat.FolderID.ToString();
                folderItem.Text = "";
                for(int i=0;i<fat.Level;i++)
                {
                    folderItem.Text += "----";
                }
                folderItem.Text += fat.FolderName;
                ddlAttachmentFolder.Items.Add(folderItem);
            }
        }
        protected void btnUploadAttachment_Clicked(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Only files with a non-empty name are saved. Path.GetFileName cuts the name to its last
        /// path part only when upldFile has a file; otherwise the posted name is kept as it stands.
        /// </summary>
        private void UploadFiles()
        {
            for (int i = 0; i < Request.Files.Count; i++)
            {
                HttpPostedFile file = Request.Files[i];

                if (!string.IsNullOrEmpty(file.FileName))
                {
                    PersonFile pf = new PersonFile();

                    //the filename
                    if (upldFile.HasFile)
                    {
                        pf.FileName = Path.GetFileName(file.FileName);
                    }
                    else
                    {
                        pf.FileName = file.FileName;
                    }
                    
                    //the filecontents
                    using (var ms = new MemoryStream())
                    {
                        // The whole file is buffered in memory and stored as a byte array.
                        file.InputStream.CopyTo(ms);

                        pf.FileContents = ms.ToArray(); 
                    }

                    //the mimetype
                    pf.MimeType = file.ContentType;

                    //the folder
                    if (ddlAttachmentFolder.SelectedValue != "")
                    {
                        pf.FolderID = ddlAttachmentFolder.SelectedValue;
                    }
                    else
                    {
                        pf.FolderID = null;
                    }
                    
                    //the person
                    pf.PersonID = hfPersonID.Value;
                    pf.UserID = this.SessionUserID;

                    pf.UploadFile();

                    // A negative ReturnCode shows the stored error, and the loop still goes on to
                    // the next file.
                    if (pf.ReturnCode < 0)
                    {
                        CreateNotificationAlert("The file could not be uploaded: " + pf.ErrorMessage);
                    }
                }

                if(upldFile.HasFile)
                {
                    // The script is registered under one fixed key, so several files still add the
                    // reload call once.
                    ClientScript.RegisterStartupScript(GetType(), "refreshAddAttachments", "reloadParentPage();", true);
                }
            }
        }
    }
}
