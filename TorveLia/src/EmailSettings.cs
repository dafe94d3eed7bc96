/*
 * Loads SMTP configuration from named entries in the property store, decrypting the stored
 * password, and writes the same entries back. SaveSettings encrypts the password with the same
 * arguments that LoadSettings uses to decrypt it, so the two calls must stay in step. The "Email
 * Configured" flag is written only by SaveEmailConfigured.
 */
using System;
using System.Net.NetworkInformation;

using LORNEVO;
using SelraLin;

namespace TorveLia
{
    public class EmailSettings
    {
        /// <summary>
        /// Shared by Encrypt and Decrypt; changing it leaves passwords saved earlier unreadable by
        /// LoadSettings.
        /// </summary>
        private const string EMAILPASSPHRASE = "PASSPHRASE_PLACEHOLDER";
        
        // property item ids
        private const string EMAILCONFIGUREDSETTING = "Email Configured";
        private const string SMTPSERVERSETTING = "SMTP Server";
        private const string SMTPPORTSETTING = "SMTP Port";
        private const string SMTPUSERNAMESETTING = "SMTP Username";
        private const string SMTPPASSWORDSETTING = "SMTP Password";
        private const string SMTPDOMAINSETTING = "SMTP Domain";
        private const string SMTPSSLSETTING = "SMTP SSL";
        private const string SMTPPICKUPSETTING = "SMTP Pickup Directory";
        private const string DEFAULTEMAILSETTING = "Default Email Address";

        public bool IsEmailEnabled { get; set; }
        /// <summary>
        /// Nullable so that SaveSettings can store an empty value; LoadSettings always sets it to
        /// true or false.
        /// </summary>
        public bool? UseSSL { get; set; }
        public string ServerAddress { get; set; }
        public string SmtpUsername { get; set; }
        public string SmtpPassword { get; set; }
        public string Domain { get; set; }
        public int Port { get; set; }
        public string PickupDirectory { get; set; }
        public string DefaultEmailAddress { get; set; }

        /// <summary>
        /// Starts from IsEmailEnabled false, UseSSL false and Port 25, and overrides each only when
        /// the stored text is non-empty. Convert.ToBoolean accepts only "True" or "False" (any
        /// case), and Convert.ToInt32 needs a numeric string; other text throws.
        /// </summary>
        public void LoadSettings()
        {
            IsEmailEnabled = false;
            UseSSL = false;

            IqsProperties emailSettings = new IqsProperties();

            string settingEmailConfigured = emailSettings.GetPropertyValue(EMAILCONFIGUREDSETTING);
            if (!string.IsNullOrEmpty(settingEmailConfigured))
            {
                IsEmailEnabled = Convert.ToBoolean(settingEmailConfigured);
            }

            ServerAddress = emailSettings.GetPropertyValue(SMTPSERVERSETTING);

            Port = 25;
            string settingPort = emailSettings.GetPropertyValue(SMTPPORTSETTING);
            if (!string.IsNullOrEmpty(settingPort))
            {
                Port = Convert.ToInt32(settingPort);
            }
            SmtpUsername = emailSettings.GetPropertyValue(SMTPUSERNAMESETTING);
            SmtpPassword = emailSettings.GetPropertyValue(SMTPPASSWORDSETTING);
            if (!string.IsNullOrEmpty(SmtpPassword))
            {
                // Only non-empty values are decrypted; an empty stored password stays empty.
                SmtpPassword = RijndaelSimple.Decrypt(SmtpPassword, EMAILPASSPHRASE, "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 256);
            }
            Domain = emailSettings.GetPropertyValue(SMTPDOMAINSETTING);
            DefaultEmailAddress = emailSettings.GetPropertyValue(DEFAULTEMAILSETTING);
            string sslSetting = emailSettings.GetPropertyValue(SMTPSSLSETTING);
            if (!string.IsNullOrEmpty(sslSetting))
            {
                UseSSL = Convert.ToBoolean(sslSetting);
            }
            PickupDirectory = emailSettings.GetPropertyValue(SMTPPICKUPSETTING);

        }

        /// <summary>
        /// Port is stored as the given text, and LoadSettings later parses it with Convert.ToInt32.
        /// The password is always passed through Encrypt before saving.
        /// </summary>
        public void SaveSettings(string serverAddress, string port, string username, string password, string domain, string defaultEmailAddress, bool? useSSL, string pickupDirectory)
        {
            IqsProperty serverAddressProp = new IqsProperty();
            serverAddressProp.ItemID = SMTPSERVERSETTING;
            serverAddressProp.SavePropertyValue(serverAddress);

            IqsProperty portProp = new IqsProperty();
            portProp.ItemID = SMTPPORTSETTING;
            portProp.SavePropertyValue(port);

            IqsProperty usernameProp = new IqsProperty();
            usernameProp.ItemID = SMTPUSERNAMESETTING;
            usernameProp.SavePropertyValue(username);

            IqsProperty passwordProp = new IqsProperty();
            passwordProp.ItemID = SMTPPASSWORDSETTING;
            string encryptedPassword = RijndaelSimple.Encrypt(password, EMAILPASSPHRASE, "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 256);
            passwordProp.SavePropertyValue(encryptedPassword);

            IqsProperty domainProp = new IqsProperty();
            domainProp.ItemID = SMTPDOMAINSETTING;
            domainProp.SavePropertyValue(domain);

            IqsProperty defaultEmailProp = new IqsProperty();
            defaultEmailProp.ItemID = DEFAULTEMAILSETTING;
            defaultEmailProp.SavePropertyValue(defaultEmailAddress);

            IqsProperty sslProp = new IqsProperty();
            sslProp.ItemID = SMTPSSLSETTING;
            // Null is stored as an empty string, which LoadSettings reads back as false.
            if (useSSL != null)
            {
                if ((bool)useSSL == true)
                {
                    sslProp.SavePropertyValue("True");
                }
                else
                {
                    sslProp.SavePropertyValue("False");
                }
            }
            else
            {
                sslProp.SavePropertyValue("");
            }

            IqsProperty pickupDirectoryProp = new IqsProperty();
            pickupDirectoryProp.ItemID = SMTPPICKUPSETTING;
            pickupDirectoryProp.SavePropertyValue(pickupDirectory);
        }

        /// <summary>
        /// Stores "True" or "False", the forms LoadSettings parses with Convert.ToBoolean into
        /// IsEmailEnabled.
        /// </summary>
        public void SaveEmailConfigured(bool isEmailWorking)
        {
            IqsProperty emailConfiguredProp = new IqsProperty();
            emailConfiguredProp.ItemID = EMAILCONFIGUREDSETTING;
            if (isEmailWorking == true)
            {
                emailConfiguredProp.PropertyValue = "True";
            }
            else
            {
                emailConfiguredProp.PropertyValue = "False";
            }
            emailConfiguredProp.Update();
        }
    }
}
