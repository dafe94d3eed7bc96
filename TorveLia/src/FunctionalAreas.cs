/*
 * Reference group for functional areas, overriding only the group name FunctionalArea and the page
 * title.
 */
namespace TorveLia
{
    public class FunctionalAreas : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "FunctionalArea"; }
        }

        override public string PageTitle
        {
            get { return "Functional Areas"; }
        }
    }
}
