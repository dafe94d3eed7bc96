namespace TorveLia
{
    /// <summary>
    /// Issuers keyed by IssuerID, with lookups of the columns the editor copies back.
    /// </summary>
    public class Issuers : ListSource
    {
        protected override string MySourceName { get { return "Issuers"; } }
        protected override string MyKeyColumn { get { return "IssuerID"; } }

        #region // Properties //
        public string InactiveDate(string id)
        {
            return GetItemPropertyValue(id, "InactiveDate");
        }
        public string Comments(string id)
        {
            return GetItemPropertyValue(id, "Comments");
        }
        #endregion
    }
}
