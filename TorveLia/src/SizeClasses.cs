/*
 * Reference group for size classes, overriding only its group name and page title.
 */
namespace TorveLia
{
    public class SizeClasses : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "SizeClass"; }
        }

        override public string PageTitle
        {
            get { return "Size Classes"; }
        }
    }
}
