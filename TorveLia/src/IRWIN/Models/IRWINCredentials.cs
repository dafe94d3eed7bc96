using System.Text;

namespace TorveLia.IRWIN.Models
{
    /// <summary>Stored IRWIN credentials; the Decrypted* reads decode Username/Password once the service has replaced them with their decrypted bytes.</summary>
    public class IRWINCredentials
    {
        public byte[] Username { get; set; }
        public byte[] Password { get; set; }
        public byte[] CertificateKey { get; set; }

        public string DecryptedUsername
        {
            get { return Username == null ? null : Encoding.Default.GetString(Username); }
        }

        public string DecryptedPassword
        {
            get { return Password == null ? null : Encoding.Default.GetString(Password); }
        }

        public string DecryptedCertificateKey { get; set; }
    }
}
