/*
 * Stores and restores the integration login for an environment using two layers of encryption. The
 * username and password are RSA-encrypted with the public key of a certificate file under the
 * application root. The certificate's passphrase is itself encrypted by EncryptionService, using
 * two key strings read from a key file. SaveCredentials encrypts and writes through the
 * repository; GetCredentials reads a row, maps it, and reverses both layers when all three stored
 * values are present.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography.X509Certificates;

using TorveLia.IRWIN.Mapping;
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Adapters;

namespace TorveLia.IRWIN.Services {
	public class IRWINCredentialsService {
		IRWINRepository repository;
		MappingService mappingService;
		/// <summary>
		/// Both paths are rebuilt from the cached application root on every access, and the
		/// relative part is appended directly, so the root value has to end with a path separator.
		/// </summary>
		string CERTIFICATE_PATH {
			get { 
				CacheUtility cache = new CacheUtility();
				return cache.GetCache(CacheTypes.ApplicationRoot) + @"App_Data\IRWINCertificate.pfx";
			}
		}
		string ENCRYPT_PATH {
			get {
				CacheUtility cache = new CacheUtility();
				return cache.GetCache(CacheTypes.ApplicationRoot) + @"App_Data\Encrypt.key";
			}
		}
		/// <summary>
		/// Reads the key file fresh on each call. The first line becomes the encryption key and the
		/// second the authentication key, and a file with fewer than two lines throws
		/// IndexOutOfRangeException.
		/// </summary>
		void LoadKeyFile() {
			var text = File.ReadAllLines(ENCRYPT_PATH);

			cryptString = text[0];
			authString = text[1];
		}

		string cryptString = ""; // GLOBAL ENCRPT_KEY VALUE
		string authString = ""; // GLOBAL AUTH_KEY VALUE
		public IRWINCredentialsService(IRWINRepository repository = null) {
			// IRWINRepository used to provide an unobtrusive means to inject a DataManager for unit testing.
			if (repository != null) {
				this.repository = repository;
			} else {
				this.repository = new IRWINRepository();
			}
			mappingService = new MappingService();
		}

		/// <summary>
		/// When username, password and certificate key are all non-empty, the stored key is
		/// decrypted first because the certificate cannot be opened without it. The result is the
		/// same mapped instance with its username and password replaced by RSA-decrypted bytes. If
		/// any of the three is missing, the mapped values come back untouched.
		/// </summary>
		public virtual IRWINCredentials GetCredentials (IRWINEnvironment environment) {
			var credentials = repository.GetIRWINCredentials(environment.EnvironmentID);
			IRWINCredentials mappedCredentials = mappingService.MapTableToIRWINFormat<IRWINCredentials>(credentials);
			
			if (mappedCredentials.Username!=null && mappedCredentials.Username.Length!=0 && mappedCredentials.Password!=null && mappedCredentials.Password.Length!=0 && mappedCredentials.CertificateKey!=null && mappedCredentials.CertificateKey.Length!=0) {
				mappedCredentials.DecryptedCertificateKey = DecryptCertificateKey(mappedCredentials.CertificateKey);
				return DecryptCredentials(mappedCredentials);
			} else {
				return mappedCredentials;
			}
		}

		/// <summary>
		/// The plain certificate key doubles as the passphrase check: if the certificate cannot be
		/// opened with it, nothing is written and false is returned. Otherwise the repository's
		/// result is returned.
		/// </summary>
		public virtual bool SaveCredentials (int environmentID, String certificateKey, String username, String password) {
			X509Certificate2 cert = LoadCertificate(CERTIFICATE_PATH, certificateKey);

			if (cert != null) {
				IRWINCredentials credentials = EncryptIRWINCredentials(username, password, cert);
				cert.Dispose();
				credentials.CertificateKey = EncryptCertificateKey(certificateKey);
				return repository.UpdateIRWINCredentials(environmentID, credentials);
			} else {
				return false;
			}
		}

		public virtual bool RemoveCredentials (int environmentID) {
			return repository.RemoveIRWINCredentials(environmentID);
		}

		IRWINCredentials DecryptCredentials (IRWINCredentials encryptedCredentials) {
			LoadKeyFile();
			var encryptionService = new EncryptionService(cryptString, authString);
			var passphrase = encryptionService.DecryptByteArrayToString(encryptedCredentials.CertificateKey);
			X509Certificate2 cert = LoadCertificate(CERTIFICATE_PATH, encryptedCredentials.DecryptedCertificateKey);
			IRWINCredentials decryptedCredentials = DecryptIRWINCredentials(encryptedCredentials, cert);
			cert.Dispose();
			return decryptedCredentials;
		}

		byte[] EncryptCertificateKey(string key) {
			LoadKeyFile();
			var encryptionService = new EncryptionService(cryptString, authString);
			return encryptionService.EncryptStringToByteArray(key);
		}
		string DecryptCertificateKey(byte[] encryptedKey) {
			LoadKeyFile();
			var encryptionService = new EncryptionService(cryptString, authString);
			return encryptionService.DecryptByteArrayToString(encryptedKey);
		}

		/// <summary>
		/// Opens the certificate with a machine-level, exportable private key. Any exception, such
		/// as a wrong password or a missing file, yields null instead.
		/// </summary>
		public X509Certificate2 LoadCertificate(string path, String password) {
			try {
				X509Certificate2 cert = new X509Certificate2(path,
					 password, X509KeyStorageFlags.MachineKeySet |
					 X509KeyStorageFlags.Exportable);
				
				 return cert;
			}
			catch {
				return null;
			}
		}

		/// <summary>
		/// Encrypts with the public key using PKCS#1 v1.5 padding (the false argument), so each
		/// value must fit in one RSA block; with a 2048-bit key, for example, that is at most 245
		/// bytes.
		/// </summary>
		IRWINCredentials EncryptIRWINCredentials (String username, String password, X509Certificate2 certificate) {
			IRWINCredentials credentials = new IRWINCredentials();
			using (var rsa = (System.Security.Cryptography.RSACryptoServiceProvider)certificate.PublicKey.Key) {
				var encryptedUsername = System.Text.Encoding.Default.GetBytes(username);
				var encryptedData = rsa.Encrypt(encryptedUsername, false);
				credentials.Username = encryptedData;

				var encryptedPassword = System.Text.Encoding.Default.GetBytes(password);
				var encryptedInfo = rsa.Encrypt(encryptedPassword, false);
				credentials.Password = encryptedInfo;
			}
			return credentials;
		}

		/// <summary>
		/// Needs the private key loaded by LoadCertificate and the same padding used for
		/// encryption. The decrypted bytes overwrite the passed object's fields in place.
		/// </summary>
		IRWINCredentials DecryptIRWINCredentials(IRWINCredentials credentials, X509Certificate2 certificate) {
			using (var rsa = (System.Security.Cryptography.RSACryptoServiceProvider)certificate.PrivateKey) {
				var usernameToDecrypt = credentials.Username;
				var decryptedUsername = rsa.Decrypt(usernameToDecrypt, false);
				credentials.Username = decryptedUsername;

				var passwordToDecrypt = credentials.Password;
				var decryptedPassword = rsa.Decrypt(passwordToDecrypt, false);
				credentials.Password = decryptedPassword;
			}
			return credentials;
		}
	}
}
