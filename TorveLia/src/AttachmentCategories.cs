namespace TorveLia
{
    /// <summary>
    /// A type to encapsulate the main purpose of this page.
    /// </summary>
    public class AttachmentCategories : ReferenceGroup
    {
        /// <summary>
        /// The abstract class requires this property.
        /// </summary>
        protected override string MyGroupName
        {
            // Matches the "AttachmentCategory" case in CodeRef.Delete, which picks the delete
            // procedure for this group's items.
            get { return "AttachmentCategory"; }
        }
        /// <summary>
        /// The abstract class requires this property.
        /// </summary>
        public override string PageTitle
        {
            get { return "Attachment Categories"; }
        }
    }
}
