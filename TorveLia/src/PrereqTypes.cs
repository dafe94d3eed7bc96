/*
 * Reference group for prerequisite types, overriding the group name and page title and setting the
 * sort order to Sequence.
 */
namespace TorveLia
{
    public class PrereqTypes : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "PrereqType"; }
        }

        override public string PageTitle
        {
            get { return "Prerequisite Types"; }
        }

        override protected string MySortOrder
        {
            get { return "Sequence"; }
        }

    }
}
