/*
 * Sends a file to the browser as a download. The file comes either from a PersonFile looked up by
 * the PersonFileID query value, or from bytes and a name that another page left in session. The
 * session values are read after the lookup, so they win when both are present. They are removed
 * once read, so each one serves a single download.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace TorveLia
{
    public class wfDownloadFile : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Byte[] fileContents = null;
            String fileName = null;
            String mimeType = null;
            
            if (Request.QueryString["PersonFileID"] != null) {
                
                PersonFile person = new PersonFile();
                person.ItemID = Request.QueryString["PersonFileID"].ToString();
                person.DownloadFile();

                if (person.FileContents != null && person.FileName != null)
                {

                    fileContents = person.FileContents;
                    fileName = person.FileName;
                    mimeType = person.MimeType;
                }


            }

            // Both the contents and the name must be present for the session file to be used.
            if (Session["fileContents"] != null && Session["fileName"] != null)
            {
                fileContents = (Byte[])Session["fileContents"];
                fileName = Session["fileName"].ToString();
                Session.Remove("fileContents");
                Session.Remove("fileName");
            }

            if (Session["mimeType"] != null)
            {
                mimeType = Session["mimeType"].ToString();
                Session.Remove("mimeType");
            }


            Response.ClearContent();
            Response.ClearHeaders();
            // With no MIME type, the response keeps its default content type.
            if(mimeType != null){
                Response.ContentType = mimeType;
            }

            Response.AppendHeader("Content-Disposition", "attachment; filename=\"" + fileName + "\"");
            Response.BinaryWrite(fileContents);
        }

        public override string StyleSheetTheme
        {
            get
            {
                // Always returns null, so no stylesheet theme is applied to this page's output.
                return null;
            }
            set
            {
                base.StyleSheetTheme = value;
            }
        }

    }
}
