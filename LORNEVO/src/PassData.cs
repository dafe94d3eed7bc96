using System;
using System.Collections.Generic;
using System.Data;
using SelraLin;

namespace LORNEVO
{
    /// <summary>
    /// Gateway of the site to the data service: takes parameter lists and keeps the RetValue and
    /// RetMessage of the last update as ErrorCode and ErrorMessage.
    /// </summary>
    public class PassData : Root
    {
        public DataSet GetData(string sCommand, string sClassName, List<Parameter> lstParam)
        {
            ConfigWebService webService = new ConfigWebService();
            return webService.GetData(sCommand, sClassName, ToArray(lstParam));
        }

        public void UpdateData(string sCommand, string sClassName, List<Parameter> lstParam)
        {
            ConfigWebService webService = new ConfigWebService();
            ProcessReturnValues(webService.UpdateData(sCommand, sClassName, ToArray(lstParam)));
        }

        public void UploadFile(int personID, int userID, string fileName, string mimeType, string folderID, byte[] fileContents)
        {
            ConfigWebService webService = new ConfigWebService();
            ProcessReturnValues(webService.UploadFile(fileName, fileContents, mimeType, folderID, personID, userID));
        }

        /// <summary>
        /// A parameter whose direction was never set goes in as Input, and an output string with
        /// no size gets room for a whole message.
        /// </summary>
        private static Parameter[] ToArray(List<Parameter> lstParam)
        {
            foreach (Parameter p in lstParam)
            {
                if (p.ParamDirection == 0)
                    p.ParamDirection = ParameterDirection.Input;
                if (p.ParamDirection != ParameterDirection.Input && p.ParameterSize <= 0
                    && (p.ParameterType == DbType.String || p.ParameterType == DbType.AnsiString))
                    p.ParameterSize = 4000;
            }
            return lstParam.ToArray();
        }
    }
}
