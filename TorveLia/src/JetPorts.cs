/*
 * Reference group for jet ports, overriding only its group name and page title.
 */
namespace TorveLia
{
    public class JetPorts : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "JetPort"; }
        }

        override public string PageTitle
        {
            get { return "Jet Ports"; }
        }
    }
}
