/*
 * Builds a tree of attachment folders from a flat DataTable of folder rows, and can then flatten
 * that tree into a depth-tagged list. AttachmentFolder also acts as an ItemEditor record:
 * SetUpdateParameters and FillRow map its fields to stored procedure parameters and to a DataRow.
 * GetFolders picks the root rows, and GetFolderWithChildren then recurses through
 * GetFoldersChildren to attach each folder's subfolders.
 * FlatAttachmentFolder.ConvertAttachmentsFolderToFlat walks the finished tree depth-first, so each
 * parent comes right before its descendants, and it tags each entry with its depth.
 */
using System;
using System.Collections.Generic;
using System.Data;

using LORNEVO;
using SelraLin;

namespace TorveLia
{
    public class AttachmentFolder : ItemEditor
    {
        private int _FolderID;
        private int? _ParentFolderID;
        private string _FolderName;

        /// <summary>
        /// Filled by GetFolderWithChildren; the constructor starts it empty, so
        /// ConvertAttachmentFolder can read its Count without a null check.
        /// </summary>
        public List<AttachmentFolder> ChildFolders { get; set; }

        #region bll required method overrides
        protected override string MySourceName { get { return "AttachmentFolders"; } }
        protected override string MyIDParameter { get { return "@FolderID"; } }
        #endregion

        #region Data Properties
        public int FolderID { get { return _FolderID; } set { _FolderID = value; } }
        public int? ParentFolderID { get { return _ParentFolderID; } set { _ParentFolderID = value; } }
        public string FolderName { get { return _FolderName; } set { _FolderName = value; } }
        #endregion

        protected override List<Parameter> SetUpdateParameters()
        {
            List<Parameter> sp = new List<Parameter>();
            sp.Add(this.SetParam("@FolderID", DbType.Int32, ParameterDirection.Input, _FolderID.ToString()));
            sp.Add(this.SetParam("@FolderName", DbType.String, ParameterDirection.Input, _FolderName));
            // A folder with no parent is sent as "0", so @ParentFolderID is always present, while
            // FillRow writes DBNull for the same case.
            if (_ParentFolderID.HasValue)
                sp.Add(this.SetParam("@ParentFolderID", DbType.Int32, ParameterDirection.Input, _ParentFolderID.Value.ToString()));
            else
                sp.Add(this.SetParam("@ParentFolderID", DbType.Int32, ParameterDirection.Input, "0"));

            sp.Add(this.SetParam("@RetValue", DbType.Int32, ParameterDirection.Output, "0"));
            sp.Add(this.SetParam("@RetMessage", DbType.String, ParameterDirection.Output, "", 100));
            return sp;
        }

        public override void FillRow(DataRow row)
        {
            row["FolderName"] = _FolderName;
            row["FolderID"] = _FolderID;
            // The cast to object gives both branches of the conditional a common type, since int
            // and DBNull have none.
            row["ParentFolderID"] = _ParentFolderID.HasValue ? (object)_ParentFolderID.Value : DBNull.Value;
        }

        public AttachmentFolder()
        {
            this.ChildFolders = new List<AttachmentFolder>();
        }

        public static List<AttachmentFolder> GetFolders(DataTable dtFolders)
        {
            List<AttachmentFolder> folders = new List<AttachmentFolder>();
            foreach(DataRow dr in dtFolders.Rows)
            {
                // Only rows whose ParentFolderID is null become roots. A row whose parent ID
                // matches no folder reached from a root never appears in the result.
                if (dr["ParentFolderID"] == DBNull.Value)
                {
                    folders.Add(GetFolderWithChildren(dtFolders, dr));
                }
            }
            return folders;
        }

        private static AttachmentFolder GetFolderWithChildren(DataTable dtFolders, DataRow currentRow)
        {
            AttachmentFolder folder = new AttachmentFolder();
            folder.FolderID = Convert.ToInt32(currentRow["FolderID"]);
            folder.FolderName = currentRow["FolderName"].ToString();
            if (currentRow["ParentFolderID"] != DBNull.Value)
            {
                folder.ParentFolderID = Convert.ToInt32(currentRow["ParentFolderID"]);
            }
            folder.ChildFolders = AttachmentFolder.GetFoldersChildren(folder.FolderID, dtFolders);
            return folder;
        }

        private static List<AttachmentFolder> GetFoldersChildren(int parentFolderID, DataTable dtFolders)
        {
            List<AttachmentFolder> folders = new List<AttachmentFolder>();
            foreach (DataRow dr in dtFolders.Rows)
            {
                // Every folder rescans all rows for its children. For example, rows 1 (no parent),
                // 2 (parent 1) and 3 (parent 2) yield root 1, child 2 and grandchild 3.
                if (dr["ParentFolderID"] != DBNull.Value && Convert.ToInt32(dr["ParentFolderID"]) == parentFolderID)
                    folders.Add(GetFolderWithChildren(dtFolders,dr));
            }
            return folders;
        }

    }


    public class FlatAttachmentFolder : AttachmentFolder
    {
        public int Level { get; set; }

        public FlatAttachmentFolder()
        {
            this.ChildFolders = new List<AttachmentFolder>();
            this.Level = 0;
        }

        /// <summary>
        /// Loops through a list of folders with children and flattens it so that I can easily use a repeater
        /// to loop through it.
        /// </summary>
        /// <param name="folders"></param>
        /// <returns></returns>
        public static List<FlatAttachmentFolder> ConvertAttachmentsFolderToFlat(List<AttachmentFolder> folders)
        {
            List<FlatAttachmentFolder> flatFolders = new List<FlatAttachmentFolder>();
            ConvertAttachmentFolders(flatFolders, folders, 0);
            return flatFolders;
        }

        /// <summary>
        /// Each top-level folder is flattened in list order, so sibling order from the tree is
        /// kept.
        /// </summary>
        private static void ConvertAttachmentFolders(List<FlatAttachmentFolder> flatFolders, List<AttachmentFolder> folders, int level)
        {
            foreach (AttachmentFolder folder in folders)
            {
                ConvertAttachmentFolder(flatFolders, folder, level);
            }
        }

        private static void ConvertAttachmentFolder(List<FlatAttachmentFolder> flatFolders, AttachmentFolder folder, int currentLevel)
        {
            FlatAttachmentFolder flatFolder = new FlatAttachmentFolder();
            flatFolder.FolderID = folder.FolderID;
            flatFolder.FolderName = folder.FolderName;
            // The flat copy leaves ChildFolders empty; list order plus Level carries the hierarchy
            // instead.
            flatFolder.ParentFolderID = folder.ParentFolderID;
            // With the tree 1 > 2 > 3 above, the output is 1 at Level 0, then 2 at Level 1, then 3
            // at Level 2.
            flatFolder.Level = currentLevel;
            flatFolders.Add(flatFolder);
            if (folder.ChildFolders.Count > 0)
            {
                // currentLevel is a local copy, so all children share the incremented depth, and
                // the decrement does not affect the caller's value.
                currentLevel++;
                foreach (AttachmentFolder childFolder in folder.ChildFolders)
                {
                    ConvertAttachmentFolder(flatFolders, childFolder, currentLevel);
                }
                currentLevel--;
            }
        }
    }

}
