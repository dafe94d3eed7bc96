using System.Linq;

namespace TorveLia
{
    /// <summary>
    /// List source over the AttachmentFolders table, keyed by FolderID.
    /// </summary>
    public class AttachmentFolders : ListSource
    {
        #region BLL Required Methods

        protected override string MySourceName
        {
            get { return "AttachmentFolders"; }
        }

        protected override string MyKeyColumn
        {
            get { return "FolderID"; }
        }
        #endregion

        #region Data Accessors
        /// <summary>
        /// This method will provide a easy way to get the FolderName from the currently selected record.
        /// </summary>
        /// <param name="id">The FolderID you are selecting.</param>
        /// <returns>Will return a string of the FolderName</returns>
        public string FolderName(string id)
        {
            return this.GetItemPropertyValue(id, "FolderName");
        }
        /// <summary>
        /// This method will provide a easy way to get the ParentFolderID from the currently selected record.
        /// </summary>
        /// <param name="id">The FolderID you are selecting.</param>
        /// <returns>Will return a string of the ParentFolderID</returns>
        public string ParentFolderID(string id)
        {
            // Top-level folders have no parent in this column, since GetFolders treats DBNull as a
            // root, so callers cannot always expect a number here.
            return this.GetItemPropertyValue(id, "ParentFolderID");
        }
        #endregion
    }
}
