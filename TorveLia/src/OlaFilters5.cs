/*
 * Level-5 variant of OlaFilters1, the deepest shown. It reports org level 5 and passes the master
 * key, the state ID and the IDs of org levels 1 to 4, all as Int32 inputs. The result is narrowed
 * by the full chain of levels above.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SelraLin;
using Parameter = SelraLin.Parameter;

namespace TorveLia
{
    public class OlaFilters5 : OlaFilters1
    {
        protected override int MyOrgLevel { get { return 5; } }

        protected override List<Parameter> SetParameters()
        {
            var parms = new List<Parameter>();
            parms.Add(SetParam(MyMasterKeyParameter, DbType.Int32, ParameterDirection.Input, MasterKey));
            parms.Add(SetParam("@StateNWCGID", DbType.Int32, ParameterDirection.Input, StateNWCGID));
            parms.Add(SetParam("@OrgLevel1ID", DbType.Int32, ParameterDirection.Input, OrgLevel1ID));
            parms.Add(SetParam("@OrgLevel2ID", DbType.Int32, ParameterDirection.Input, OrgLevel2ID));
            parms.Add(SetParam("@OrgLevel3ID", DbType.Int32, ParameterDirection.Input, OrgLevel3ID));
            // The level-4 ID is the one parameter this class adds over OlaFilters4.
            parms.Add(SetParam("@OrgLevel4ID", DbType.Int32, ParameterDirection.Input, OrgLevel4ID));

            return parms;
        }
    }
}
