/*
 * Serves station records keyed by the StationID column and reads single address fields for a given
 * station ID through the base lookup by column name.
 */
using LORNEVO;

namespace TorveLia
{
    public class Stations : ListSource
    {
        protected override string MySourceName
        {
            get { return "Stations"; }
        }

        protected override string MyKeyColumn
        {
            get { return "StationID"; }
        }

        /// <summary>
        /// Each accessor passes its column name as text, so that name must match the spelling of
        /// the column in the "Stations" source.
        /// </summary>
        public string AddressLine1(string id)
        {
            return GetItemPropertyValue(id, "AddressLine1");
        }

        public string AddressLine2(string id)
        {
            return GetItemPropertyValue(id, "AddressLine2");
        }

        public string City(string id)
        {
            return GetItemPropertyValue(id, "City");
        }

        public string State(string id)
        {
            return GetItemPropertyValue(id, "State");
        }

        public string PostalCode(string id)
        {
            return GetItemPropertyValue(id, "PostalCode");
        }
    }
}
