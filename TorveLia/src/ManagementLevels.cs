/*
 * Reference group for management levels, overriding the group name and page title and setting its
 * sort order to the Sequence column.
 */
namespace TorveLia
{
    public class ManagementLevels : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "ManagementLevel"; }
        }

        override public string PageTitle
        {
            get { return "Management Levels"; }
        }

        override protected string MySortOrder
        {
            get { return "Sequence"; }
        }
    }
}
