/*
 * Level-3 variant of OlaFilters1. It reports org level 3 and passes the master key, the state ID
 * and the level-1 and level-2 IDs as Int32 inputs. The result is narrowed by every level above
 * this one.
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
    public class OlaFilters3 : OlaFilters1
    {
        protected override int MyOrgLevel { get { return 3; } }

        protected override List<Parameter> SetParameters()
        {
            var parms = new List<Parameter>();
            parms.Add(SetParam(MyMasterKeyParameter, DbType.Int32, ParameterDirection.Input, MasterKey));
            parms.Add(SetParam("@StateNWCGID", DbType.Int32, ParameterDirection.Input, StateNWCGID));
            parms.Add(SetParam("@OrgLevel1ID", DbType.Int32, ParameterDirection.Input, OrgLevel1ID));
            // The level-2 ID is the one parameter this class adds over OlaFilters2.
            parms.Add(SetParam("@OrgLevel2ID", DbType.Int32, ParameterDirection.Input, OrgLevel2ID));

            return parms;
        }
    }
}
