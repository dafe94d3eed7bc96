using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Caching;
using LORNEVO;
using SelraLin;

namespace TorveLia
{
}
