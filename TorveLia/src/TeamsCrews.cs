/*
 * Reference group for teams and crews, overriding only its group name and page title.
 */
namespace TorveLia
{
    public class TeamsCrews : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "TeamCrew"; }
        }

        override public string PageTitle
        {
            get { return "Teams and Crews"; }
        }
    }
}
