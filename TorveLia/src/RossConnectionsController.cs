/*
 * Walks an ordered list of connections loaded once at construction, handing out the current one
 * until a call advances past the last entry. After that the current connection is null for good,
 * because nothing resets the index or the flag.
 */
using System.Collections.Generic;

namespace TorveLia
{
    public class RossConnectionsController
    {
        public List<RossConnection> Connections { get; set; }

        private int CurrentIndex { get; set; }

        private bool AttemptedAllConnections { get; set; }

        public RossConnectionsController()
        {
            Connections = RossConnection.LoadAvailableConnections();
            CurrentIndex = 0;
            AttemptedAllConnections = false;
        }

        public RossConnection GetCurrentConnection()
        {
            if (AttemptedAllConnections)
                return null;

            return Connections[CurrentIndex];
        }

        public bool TryNextConnection()
        {
            // The index moves before the check. With two connections, the first call moves to
            // index 1 and returns true, and the second call reaches 2 and returns false.
            CurrentIndex++;

            if (CurrentIndex >= Connections.Count)
            {
                AttemptedAllConnections = true;
                return false;
            }

            return true;
        }


    }
}
