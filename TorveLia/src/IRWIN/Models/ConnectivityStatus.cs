/*
 * Possible outcomes of an IRWIN connectivity check, naming success or what failed.
 */
using System;

namespace TorveLia.IRWIN.Models
{
    public enum ConnectivityStatus
    {
        Token,
        Successful,
        Firewall,
        Certificate,
        Credentials,
        Network,
        NotSetup,
        Exception
    }
}
