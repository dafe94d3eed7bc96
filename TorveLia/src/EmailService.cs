/*
 * Sends mail through SmtpClient with settings reloaded on every call, and looks up names and
 * addresses for a mixed set of ids. The full SendEmail overload builds one MailMessage with
 * sender, copies and blind copies, and sets up the client for a pickup directory or for network
 * delivery. It then either sends one message to all recipients, or one message per recipient
 * carrying that recipient's own attachments. GetEmails splits the ids by marker text and sends
 * each group to its own FETCH query as an XML parameter. It then merges the rows into one list
 * sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Mail;

using LORNEVO;
using System.Text.RegularExpressions;
using System.IO;



namespace TorveLia
{
    public class EmailService
    {
        /// <summary>
        /// In-memory file to attach; FileLength is copied into the Content-Disposition size as
        /// given, not measured from AttachmentContent.
        /// </summary>
        public class EmailAttachment
        {
            public byte[] AttachmentContent{get;set;}
            public string FileName{get;set;}
            public int FileLength{get;set;}
        }

        /// <summary>
        /// Forwards with empty copy, blind-copy and attachment collections, so messages sent this
        /// way never carry attachments.
        /// </summary>
        public static bool SendEmail(List<string> toAddresses, string fromAddress, string subject, string body,
            bool isHtml, bool sendIndividualEmails = false)
        {
            return SendEmail(toAddresses, new List<string>(), new List<string>(), fromAddress, subject, body, isHtml, new Dictionary<string, List<EmailAttachment>>(), sendIndividualEmails);
        }

        /// <summary>
        /// Returns true only when every step and every send completes; any exception outside the
        /// per-address catches ends the method with false. In per-recipient mode, messages already
        /// sent before a failure stay sent. Keys of attachments are "ALL" for the shared message or
        /// an exact To address for per-recipient messages.
        /// </summary>
        public static bool SendEmail(List<string> toAddresses, List<string> ccAddresses, List<string> bccAddresses, string fromAddress, string subject, string body,
            bool isHtml, Dictionary<string, List<EmailAttachment>> attachments, bool sendIndividualEmails = false)
        {
            try
            {
                // Settings are read from the property store on each call, so saved changes apply
                // to the next send.
                EmailSettings emailSettings = new EmailSettings();
                emailSettings.LoadSettings();

                var msg = new System.Net.Mail.MailMessage();
                // A null or empty sender falls back to the configured default address.
                if (string.IsNullOrEmpty(fromAddress))
                {
                    fromAddress = emailSettings.DefaultEmailAddress;
                }
                try
                {
                    msg.From = new MailAddress(fromAddress);
                }
                catch (Exception ex)
                {
                    // silently catch; missing sender will not pause an email
                }

                // Null entries are skipped; an address MailAddressCollection cannot parse is
                // dropped and the rest are still added.
                foreach (string ccAddress in ccAddresses.Where(c => c != null).ToList())
                {
                    try
                    {
                        msg.CC.Add(ccAddress);
                    }
                    catch (Exception ex)
                    {
                        // silently catch; missing recipient will not pause an email
                    }
                }
                foreach (string bccAddress in bccAddresses.Where(c => c != null).ToList())
                {
                    try
                    {
                        msg.Bcc.Add(bccAddress);
                    }
                    catch (Exception ex)
                    {
                        // silently catch; missing recipient will not pause an email
                    }
                }

                msg.Subject = subject;
                msg.Body = body;
                msg.IsBodyHtml = isHtml;


                SmtpClient smtpClient = new SmtpClient();
                smtpClient.Host = emailSettings.ServerAddress;

                // A non-empty pickup directory takes precedence: the message is written as a file
                // there, and Port and credentials are not set.
                string pickupDir = emailSettings.PickupDirectory;
                if (!string.IsNullOrEmpty(pickupDir))
                {
                    smtpClient.PickupDirectoryLocation = pickupDir;
                    smtpClient.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                }
                else
                {
                    smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                    smtpClient.Port = emailSettings.Port;

                    string loginUsername = emailSettings.SmtpUsername;
                    string loginPassword = emailSettings.SmtpPassword;
                    string domain = emailSettings.Domain;

                    // Credentials are attached when a username or a password is present, or when a
                    // domain is present; for example a domain with no username or password still
                    // yields a NetworkCredential carrying only that domain.
                    if (!(string.IsNullOrEmpty(loginUsername) && string.IsNullOrEmpty(loginPassword))
                        || !string.IsNullOrEmpty(domain))
                    {
                        NetworkCredential myCredential = new NetworkCredential();
                        if (!string.IsNullOrEmpty(loginUsername))
                        {
                            myCredential.UserName = loginUsername;
                        }
                        if (!string.IsNullOrEmpty(loginPassword))
                        {
                            myCredential.Password = loginPassword;
                        }
                        if (!string.IsNullOrEmpty(domain))
                        {
                            myCredential.Domain = domain;
                        }
                        smtpClient.Credentials = myCredential;
                    }
                }
                // A null UseSSL counts as false; the flag is applied in both delivery modes.
                if (emailSettings.UseSSL != null && (bool)emailSettings.UseSSL)
                {
                    smtpClient.EnableSsl = true;
                }
                else
                {
                    smtpClient.EnableSsl = false;
                }

                // Shared mode: every To address goes on one message, and only attachments under
                // the "ALL" key are used.
                if (!sendIndividualEmails)
                {
                    foreach (string toAddress in toAddresses.Where(t => t != null).ToList())
                    {
                        try
                        {
                            msg.To.Add(toAddress);
                        }
                        catch (Exception ex)
                        {
                            // silently catch; missing email address for a recipient will not pause an email
                        }
                    }

                    List<EmailAttachment> emailAttachments = new List<EmailAttachment>();
                    // Matching on the key is equivalent to a dictionary lookup; with no "ALL"
                    // entry the message is sent without attachments.
                    if (attachments.Any(a => a.Key == "ALL"))
                    {
                        emailAttachments = attachments["ALL"];
                    }
                    foreach (EmailAttachment emailAttachment in emailAttachments)
                    {
                        System.Net.Mail.Attachment attachment;
                        // Each attachment reads from a MemoryStream wrapping the byte array, named
                        // by FileName.
                        attachment = new System.Net.Mail.Attachment(new MemoryStream(emailAttachment.AttachmentContent), emailAttachment.FileName);
                        System.Net.Mime.ContentDisposition disposition = attachment.ContentDisposition;
                        disposition.FileName = emailAttachment.FileName;
                        disposition.Size = emailAttachment.FileLength;
                        disposition.DispositionType = System.Net.Mime.DispositionTypeNames.Attachment;
                        msg.Attachments.Add(attachment);
                    }
                    smtpClient.Send(msg);
                    smtpClient.Dispose();

                    // clear the lists because we used the same mail message object
                    msg.To.Clear();
                    msg.Attachments.Clear();
                }
                else
                {
                    // Per-recipient mode: the copy and blind-copy lists stay on the message, so
                    // each of those recipients gets one copy per To address.
                    foreach (string toAddress in toAddresses.Where(t => t != null).ToList())
                    {
                        try
                        {
                            msg.To.Add(toAddress);
                        }
                        catch (Exception ex)
                        {
                            // silently catch; missing email address for a recipient will not pause an email
                            continue;
                        }

                        List<EmailAttachment> emailAttachments = new List<EmailAttachment>();
                        // Only attachments keyed by this exact address string are used; "ALL"
                        // entries are ignored in this mode.
                        if (attachments.Any(a => a.Key == toAddress))
                        {
                            emailAttachments = attachments[toAddress];
                        }
                        foreach (EmailAttachment emailAttachment in emailAttachments)
                        {
                            System.Net.Mail.Attachment attachment;
                            attachment = new System.Net.Mail.Attachment(new MemoryStream(emailAttachment.AttachmentContent), emailAttachment.FileName);
                            System.Net.Mime.ContentDisposition disposition = attachment.ContentDisposition;
                            disposition.FileName = emailAttachment.FileName;
                            disposition.Size = emailAttachment.FileLength;
                            disposition.DispositionType = System.Net.Mime.DispositionTypeNames.Attachment;
                            msg.Attachments.Add(attachment);
                        }
                        // If this send throws, later recipients are not tried and the method
                        // returns false.
                        smtpClient.Send(msg);

                        // clear the lists because we used the same mail message object
                        msg.To.Clear();
                        msg.Attachments.Clear();
                    }
                    smtpClient.Dispose();
                }
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Ids are classified by Contains, not by prefix: those holding "u_" are users, those
        /// holding "os_" are outside students, and the rest are persons. Each group runs its own
        /// query only when non-empty, and the merged rows are ordered by PersonName. An empty array
        /// returns an empty list without querying.
        /// </summary>
        public List<PersonEmail> GetEmails(string[] personIds)
        {
            List<PersonEmail> emails = new List<PersonEmail>();
            if (personIds.Count() > 0)
            {
                string[] userIds = personIds.Where(p => p.Contains("u_")).ToArray();
                string[] outsideStudentIds = personIds.Where(p => p.Contains("os_")).ToArray();
                string[] pIds = personIds.Where(p => !userIds.Contains(p) && !outsideStudentIds.Contains(p)).ToArray();
                emails = emails.Concat(GetPersonEmails(pIds)).ToList();
                emails = emails.Concat(GetUserEmails(userIds)).ToList();
                emails = emails.Concat(GetOutsideStudentEmails(outsideStudentIds)).ToList();
                emails = emails.OrderBy(e => e.PersonName).ToList();
            }
            return emails;           
        }

        private List<PersonEmail> GetPersonEmails(string[] personIds)
        {
            List<PersonEmail> emails = new List<PersonEmail>();
            if (personIds.Count() > 0)
            {

                PassData pDataRead = new PassData();
                StringBuilder sBuild = new StringBuilder();
                sBuild.Append("<PERSONEMAILS>");
                foreach (string personId in personIds)
                {
                    sBuild.Append("<PERSONID>");
                    sBuild.Append(personId);
                    sBuild.Append("</PERSONID>");
                }
                sBuild.Append("</PERSONEMAILS>");

                var pList = new List<SelraLin.Parameter>();
                SelraLin.Parameter pa = new SelraLin.Parameter();
                pa.ParamDirection = System.Data.ParameterDirection.Input;
                pa.ParameterName = "@ptxtXMLIn";
                pa.ParameterType = System.Data.DbType.Xml;
                pa.ParameterValue = sBuild.ToString();
                pList.Add(pa);
                var dsAnother = pDataRead.GetData("FETCH", "PersonEmails", pList);

                // Only the first result table is read; a row with a null or DBNull Email still
                // produces an entry with a null EmailAddress.
                if (dsAnother.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dsAnother.Tables[0].Rows)
                    {
                        PersonEmail email = new PersonEmail();
                        email.PersonName = dr["FullName"].ToString();
                        if (dr["Email"] != null && dr["Email"] != System.DBNull.Value)
                        {
                            email.EmailAddress = dr["Email"].ToString();
                        }
                        emails.Add(email);
                    }
                }
            }
            return emails;
        }

        private List<PersonEmail> GetUserEmails(string[] userIds)
        {
            List<PersonEmail> emails = new List<PersonEmail>();
            if (userIds.Count() > 0)
            {

                PassData pDataRead = new PassData();
                StringBuilder sBuild = new StringBuilder();
                sBuild.Append("<USEREMAILS>");
                foreach (string userId in userIds)
                {
                    sBuild.Append("<USERID>");
                    // Regex.Replace removes every "u_" in the id, so "u_42" is sent as "42".
                    sBuild.Append(Regex.Replace(userId, "u_", ""));
                    sBuild.Append("</USERID>");
                }
                sBuild.Append("</USEREMAILS>");

                var pList = new List<SelraLin.Parameter>();
                SelraLin.Parameter pa = new SelraLin.Parameter();
                pa.ParamDirection = System.Data.ParameterDirection.Input;
                pa.ParameterName = "@ptxtXMLIn";
                pa.ParameterType = System.Data.DbType.Xml;
                pa.ParameterValue = sBuild.ToString();
                pList.Add(pa);
                var dsAnother = pDataRead.GetData("FETCH", "UserEmails", pList);

                if (dsAnother.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dsAnother.Tables[0].Rows)
                    {
                        PersonEmail email = new PersonEmail();
                        // The user query returns its columns as Name and EmailAddress, unlike the
                        // FullName and Email used by the other two lookups.
                        email.PersonName = dr["Name"].ToString();
                        if (dr["EmailAddress"] != null && dr["EmailAddress"] != System.DBNull.Value)
                        {
                            email.EmailAddress = dr["EmailAddress"].ToString();
                        }
                        emails.Add(email);
                    }
                }
            }
            return emails;
        }

        private List<PersonEmail> GetOutsideStudentEmails(string[] userIds)
        {
            List<PersonEmail> emails = new List<PersonEmail>();
            if (userIds.Count() > 0)
            {

                PassData pDataRead = new PassData();
                StringBuilder sBuild = new StringBuilder();
                sBuild.Append("<OUTSIDESTUDENTEMAILS>");
                foreach (string userId in userIds)
                {
                    sBuild.Append("<OUTSIDESTUDENTID>");
                    // "os_" is stripped the same way, so "os_7" is sent as "7".
                    sBuild.Append(Regex.Replace(userId, "os_", ""));
                    sBuild.Append("</OUTSIDESTUDENTID>");
                }
                sBuild.Append("</OUTSIDESTUDENTEMAILS>");

                var pList = new List<SelraLin.Parameter>();
                SelraLin.Parameter pa = new SelraLin.Parameter();
                pa.ParamDirection = System.Data.ParameterDirection.Input;
                pa.ParameterName = "@ptxtXMLIn";
                pa.ParameterType = System.Data.DbType.Xml;
                pa.ParameterValue = sBuild.ToString();
                pList.Add(pa);
                var dsAnother = pDataRead.GetData("FETCH", "OutsideStudentEmails", pList);

                if (dsAnother.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dsAnother.Tables[0].Rows)
                    {
                        PersonEmail email = new PersonEmail();
                        email.PersonName = dr["FullName"].ToString();
                        if (dr["Email"] != null && dr["Email"] != System.DBNull.Value)
                        {
                            email.EmailAddress = dr["Email"].ToString();
                        }
                        emails.Add(email);
                    }
                }
            }
            return emails;
        }
    }
}
