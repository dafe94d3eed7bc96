/*
 * Level-2 variant of OlaFilters1. It reports org level 2 and builds its query parameters from the
 * master key, the state ID and the level-1 ID, all as Int32 inputs. Each deeper OlaFilters class
 * adds the ID of the level directly above it.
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
    public class OlaFilters2 : OlaFilters1
    {
        protected override int MyOrgLevel { get { return 2; } }

        protected override List<Parameter> SetParameters()
        {
            var parms = new List<Parameter>();
            parms.Add(SetParam(MyMasterKeyParameter, DbType.Int32, ParameterDirection.Input, MasterKey));
            parms.Add(SetParam("@StateNWCGID", DbType.Int32, ParameterDirection.Input, StateNWCGID));
            parms.Add(SetParam("@OrgLevel1ID", DbType.Int32, ParameterDirection.Input, OrgLevel1ID));

            return parms;
        }
    }
}
