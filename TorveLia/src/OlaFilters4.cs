/*
 * Level-4 variant of OlaFilters1. It reports org level 4 and passes the master key, the state ID
 * and the IDs of org levels 1 to 3, all as Int32 inputs. Each level above narrows the result.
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
    public class OlaFilters4 : OlaFilters1
    {
        protected override int MyOrgLevel { get { return 4; } }

        protected override List<Parameter> SetParameters()
        {
            var parms = new List<Parameter>();
            parms.Add(SetParam(MyMasterKeyParameter, DbType.Int32, ParameterDirection.Input, MasterKey));
            parms.Add(SetParam("@StateNWCGID", DbType.Int32, ParameterDirection.Input, StateNWCGID));
            parms.Add(SetParam("@OrgLevel1ID", DbType.Int32, ParameterDirection.Input, OrgLevel1ID));
            parms.Add(SetParam("@OrgLevel2ID", DbType.Int32, ParameterDirection.Input, OrgLevel2ID));
            // The level-3 ID is the one parameter this class adds over OlaFilters3.
            parms.Add(SetParam("@OrgLevel3ID", DbType.Int32, ParameterDirection.Input, OrgLevel3ID));

            return parms;
        }
    }
}
