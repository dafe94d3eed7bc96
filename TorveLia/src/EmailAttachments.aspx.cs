/*
 * Receives files posted to this page and keeps them in the session, grouped by the email they
 * belong to. The email's Guid arrives in the EmailID query string on the first request and is
 * stored in view state, so later postbacks still know it. On every load that carries files,
 * UploadFiles copies each file into an EmailAttachment. It then appends the attachment to the
 * session dictionary under that Guid, where other code can collect the list.
 */
namespace TorveLia
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public partial class EmailAttachments : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (!String.IsNullOrWhiteSpace(Request.QueryString["EmailID"]))
                {
                    // Guid.Parse throws a FormatException for a value that is not a Guid; the
                    // query string is read only on the first request.
                    EmailID = Guid.Parse(Request.QueryString["EmailID"]);
                }
            }
            // Runs on the first load and on postbacks alike; the click handler is empty, so
            // uploading happens here.
            if (Request.Files.Count > 0)
            {
                UploadFiles();
            }
        }

        protected void btnUploadAttachment_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Converts all of the posted Request.Files into EmailAttachment's and stores them
        /// in the session under the current email, so that they can be passed to the proper BL controller.
        /// </summary>
        private void UploadFiles()
        {
            // With no EmailID in view state, posted files are ignored.
            if (EmailID != null)
            {
                for (int i = 0; i < Request.Files.Count; i++)
                {
                    var emailFile = Request.Files[i];
                    // Skips file inputs that were left blank, meaning no name and zero length; a
                    // named file with zero bytes is still kept.
                    if (String.IsNullOrEmpty(emailFile.FileName) && emailFile.ContentLength == 0)
                    {
                        continue;
                    }
                    EmailService.EmailAttachment attachment = new EmailService.EmailAttachment();
                    attachment.FileName = emailFile.FileName;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The whole file is buffered in memory, while FileLength takes the length
                        // declared by the request.
                        emailFile.InputStream.CopyTo(ms);
                        attachment.AttachmentContent = ms.ToArray();
                        attachment.FileLength = emailFile.ContentLength;
                    }
                    // Appending rather than replacing means uploads accumulate across requests for
                    // the same email.
                    if (StoredEmailAttachments.ContainsKey(EmailID.Value))
                    {
                        StoredEmailAttachments[EmailID.Value].Add(attachment);
                    }
                    else
                    {
                        StoredEmailAttachments.Add(EmailID.Value, new List<EmailService.EmailAttachment>() { attachment });
                    }
                    
                }
            }
        }

        protected Guid? EmailID
        {
            get
            {
                if (ViewState["EmailID"] != null)
                { 
                    // The value is stored as a boxed Guid, so ToString and Parse round-trip it.
                    return Guid.Parse(ViewState["EmailID"].ToString()); 
                }
                return null;
            }

            set
            {
                ViewState["EmailID"] = value;
            }
        }

        protected Dictionary<Guid, List<EmailService.EmailAttachment>> StoredEmailAttachments
        {
            get
            {
                // Created lazily so the getter never returns null; every page in the session
                // shares this one dictionary.
                if (Session["EmailFileDictionary"] == null)
                {
                    Session["EmailFileDictionary"] = new Dictionary<Guid, List<EmailService.EmailAttachment>>();
                }
                return (Dictionary<Guid, List<EmailService.EmailAttachment>>) Session["EmailFileDictionary"];
            }

            set
            {
                Session["EmailFileDictionary"] = value;
            }
        }
    }
}
