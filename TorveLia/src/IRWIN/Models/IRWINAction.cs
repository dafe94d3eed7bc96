/*
 * Kinds of IRWIN operation: Query, Add, Update, Delete, and LostConflict.
 */
namespace TorveLia.IRWIN.Models
{
    public enum IRWINAction
    {
        Query,
        Add,
        Update,
        Delete,
        LostConflict
    }
}
