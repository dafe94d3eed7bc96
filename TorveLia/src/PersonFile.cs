/*
 * Represents one stored file belonging to a person: its name, MIME type, folder, owning person and
 * raw bytes, on top of the ItemEditor base. SetUpdateParameters supplies the parameter list for an
 * update, and FillRow copies the fields into a DataRow. UploadFile and DownloadFile go straight
 * through PassData instead. Downloading looks the file up by the inherited ItemID and fills in the
 * name, bytes and MIME type from the first returned row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraLin;
using LORNEVO;

namespace TorveLia
{
    public class PersonFile : ItemEditor
    {
        private string _FileName;
        private byte[] _FileContents;
        private string _PersonID;
        private string _MimeType;
        private string _FolderID;
        private string _FolderName;

        protected override string MySourceName { get { return "PersonFile"; } }
        protected override string MyIDParameter { get { return "@PersonFileID"; } }

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        public string PersonID
        {
            get { return _PersonID; }
            set { _PersonID = value; }
        }

        public string MimeType
        {
            get { return _MimeType; }
            set { _MimeType = value; }
        }

        public string FolderID
        {
            get { return _FolderID; }
            set { _FolderID = value; }
        }

        public string FolderName
        {
            get { return _FolderName; }
            set { _FolderName = value; }
        }

        public byte[] FileContents
        {
            get { return _FileContents; }
            set { _FileContents = value; }
        }

        protected override List<Parameter> SetUpdateParameters()
        {
            var myList = new List<Parameter>();
            // The update carries only name, MIME type and folder, so the file bytes and PersonID
            // are never changed here. New content goes through UploadFile.
            myList.Add(SetParam("@PersonFileID", DbType.Int32, ParameterDirection.Input, _ItemID));
            myList.Add(SetParam("@FileName", DbType.String, ParameterDirection.Input, _FileName));
            myList.Add(SetParam("@MimeType", DbType.String, ParameterDirection.Input, _MimeType));
            // FolderID is held as a string but sent as an Int32 parameter.
            myList.Add(SetParam("@FolderID", DbType.Int32, ParameterDirection.Input, _FolderID));
            // These two output parameters start at "0" and an empty string, and the message is
            // sized to 100 characters.
            myList.Add(SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            myList.Add(SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));
            return myList;
        }

        public override void FillRow(DataRow row)
        {
            row["FileName"] = _FileName;
            row["MimeType"] = _MimeType;
            row["FileContents"] = _FileContents;
            row["PersonID"] = _PersonID;
            row["FolderID"] = _FolderID;
            row["FolderName"] = _FolderName;
        }

        public void UploadFile()
        {
            // For PersonFiles only
            PassData myPD = new PassData();

            // Convert.ToInt32 turns a null PersonID into 0 and throws FormatException on
            // non-numeric text. FolderID is passed on unconverted.
            myPD.UploadFile(Convert.ToInt32(PersonID), Convert.ToInt32(UserID), FileName, MimeType, FolderID, FileContents);
        }

        public void DownloadFile()
        {
            // Downloading a single file
            PassData myPD = new PassData();
            Parameter myParam = new Parameter();
            myParam.ParamDirection = ParameterDirection.Input;
            myParam.ParameterName = "@PersonFileID";
            myParam.ParameterType = DbType.Int32;
            myParam.ParameterValue = ItemID;
            List<Parameter> myParams = new List<Parameter>();
            myParams.Add(myParam);
            DataSet myDS = myPD.GetData("FETCH", "PersonFile", myParams);

            // If no table or row comes back, FileName, FileContents and MimeType keep whatever
            // values they held before.
            if (myDS.Tables.Count > 0 && myDS.Tables[0].Rows.Count > 0)
            {
                FileName = myDS.Tables[0].Rows[0]["FileName"].ToString();
                // This direct cast throws InvalidCastException if the stored contents are DBNull.
                FileContents = (byte[])myDS.Tables[0].Rows[0]["FileContents"];
                MimeType = myDS.Tables[0].Rows[0]["MimeType"].ToString();
            }
        }
    }
}
