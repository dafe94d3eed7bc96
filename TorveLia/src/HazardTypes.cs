/*
 * Reference group for hazard types, overriding only its group name and page title.
 */
namespace TorveLia
{
    public class HazardTypes : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "HazardType"; }
        }

        override public string PageTitle
        {
            get { return "Hazard Types"; }
        }
    }
}
