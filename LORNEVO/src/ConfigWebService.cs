namespace LORNEVO
{
    /// <summary>
    /// The data service under its web-service name: the same GetData, GetXMLData, UpdateData and
    /// UploadFile as PELRENIX.TorveLiaService.
    /// </summary>
    public class ConfigWebService : PELRENIX.TorveLiaService
    {
    }
}
