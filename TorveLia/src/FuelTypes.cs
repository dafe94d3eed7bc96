/*
 * Reference group for fuel types, overriding only its group name and page title.
 */
namespace TorveLia
{
    public class FuelTypes : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "FuelType"; }
        }

        override public string PageTitle
        {
            get { return "Fuel Types"; }
        }
    }
}
