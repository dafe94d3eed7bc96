using System.Collections.Generic;

namespace TorveLia.IRWIN.Models
{
    /// <summary>deleteFeatures reply: one result per deleted feature.</summary>
    public class IRWINDeleteResponse
    {
        public List<IRWINResult> deleteResults { get; set; }
    }
}
