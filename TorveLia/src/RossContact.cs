/*
 * Plain data holder that pairs a description with a priority and a contact type.
 */
using System.Security.Cryptography.X509Certificates;
using LORNEVO;
using System.Net.Sockets;
using SelraLin;

namespace TorveLia
{
    public class RossContact
    {
        public string Description;
        public ContactPriority Priority;
        public ContactType ContactType;
    }
}
