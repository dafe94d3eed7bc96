/*
 * Lets a signed-in user change their password, and can generate a random one.
 * cvNewPassword_ServerValidate checks the new password's text on the server: first length and
 * user-ID rules, then isPasswordValid's character rules. lnkBtnChangePassword_Click proceeds only
 * when the page is valid. It encrypts the old and new values with Security.Encrypt and hands them
 * to ChangePass.Update. The generator builds a candidate from a GUID, forces a symbol and an
 * uppercase letter into it, and retries until isPasswordValid accepts it, so generated passwords
 * meet the same character rules as typed ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using LORNEVO;

namespace TorveLia
{
    public partial class wfChangePswd : BasePage
    {
        /// <summary>
        /// Per-instance list built from chrSymbols. Static initializers run before instance ones,
        /// so the array is already filled even though it is declared below. isPasswordValid accepts
        /// only these five symbols.
        /// </summary>
        private List<char> allowedSymbols = new List<char>(chrSymbols);

        /// <summary>
        /// Shared by the validator, through allowedSymbols, and by the generator, which indexes it
        /// directly.
        /// </summary>
        private static char[] chrSymbols = new char[] { '!', '@', '$', '&', '_' };

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                txtOldPassword.Focus();
            }
        }

        protected void Page_LoadComplete(object sender, EventArgs e)
        {
            //Get the reference of the label page title and assign page title
            (this.Master.FindControl("lblPageTitle") as Label).Text = this.Page.Title;
        }
        protected void cvNewPassword_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // args.Value holds the text of the control this CustomValidator checks. Its IsValid
            // result feeds Page.IsValid in lnkBtnChangePassword_Click.
            var pass = args.Value.ToString();

            // Stays empty when no user is in session. An empty password is already rejected below,
            // so the equality check then matches nothing.
            string UserId = "";
            if (Session["UserID"] != null)
                UserId = Session["UserID"].ToString();
            if (pass.Length == 0) { args.IsValid = false; }
            else
            {
                // Accepts 8 to 12 characters inclusive; a 13-character password fails here before
                // the character rules run.
                if (pass.Length < 8 || pass.Length > 12) { args.IsValid = false; }
                else
                {
                    // A password identical to the session user ID is rejected, and the comparison
                    // is case-sensitive.
                    if (pass == UserId) { args.IsValid = false; }
                    else
                    {
                        args.IsValid = isPasswordValid(pass);
                    }
                }
            }
        }

        private bool isPasswordValid(string strPassword)
        {
            bool IsDigitExists = false;
            bool IsSpecialExists = false;
            bool IsLowerExists = false;
            bool IsUpperExists = false;
            // Each character must fall into at least one of the four kinds. char.IsLetter with
            // IsLower or IsUpper also counts non-ASCII letters, such as accented ones.
            for (int i = 0; i < strPassword.Length; i++)
            {
                bool supportedchar = false;
                if (char.IsDigit(strPassword, i))
                {
                    IsDigitExists = true;
                    supportedchar = true;
                }
                if (char.IsLetter(strPassword, i) && char.IsLower(strPassword, i))
                {
                    IsLowerExists = true;
                    supportedchar = true;
                }
                if (char.IsLetter(strPassword, i) && char.IsUpper(strPassword, i))
                {
                    IsUpperExists = true;
                    supportedchar = true;
                }
                if (allowedSymbols.Contains(strPassword[i]))
                {
                    IsSpecialExists = true;
                    supportedchar = true;
                }

                //Checking whether the password contains unsupported characters.
                if (supportedchar == false)
                {
                    // Returns at the first unsupported character, e.g. '#' or a space, whatever
                    // kinds were already seen.
                    return false;
                }
            }

            // Report invalid truth table cases. [All false, or if any of the four character kinds is missing]
            if (
                (
                IsDigitExists == false &&
                IsLowerExists == false &&
                IsUpperExists == false &&
                IsSpecialExists == false
                ) ||
                (
                    IsDigitExists == false ||
                    IsLowerExists == false ||
                    IsUpperExists == false ||
                    IsSpecialExists == false
                )
              )
            {
                // Reached when any kind is missing. For example, 'Abcdefg1' has a digit, lowercase
                // and uppercase but no symbol, so it fails.
                return false;
            }

            // Example: 'Abcdef1!' contains all four kinds and only supported characters.
            return true;
        }

        protected void lnkBtnChangePassword_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                ChangePass chgPass = new ChangePass();
                // Both values are encrypted before being set, so ChangePass receives only the
                // encrypted forms.
                chgPass.NewPassword = Security.Encrypt(txtNewPassword.Text);
                chgPass.OldPassword = Security.Encrypt(txtOldPassword.Text);

                // Without a session user, UserID keeps ChangePass's default. Int32.Parse throws if
                // the session value is not an integer.
                if (Session["UserID"] != null)
                    chgPass.UserID = Int32.Parse(Session["UserID"].ToString());

                chgPass.Update();

                // Whatever ErrorMessage holds after Update is shown, so the outcome text comes
                // from ChangePass.
                lblMessage.Text = chgPass.ErrorMessage;
            }
        }

        private static int NextSecureInt(int minValue, int maxValue)
        {
            byte[] buffer = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(buffer);
            }
            uint value = BitConverter.ToUInt32(buffer, 0);
            // The result lies in [minValue, maxValue): the four random bytes form a uint, which is
            // reduced modulo the range width. For example, (0, 7) yields 0 to 6.
            return minValue + (int)(value % (uint)(maxValue - minValue));
        }

        private string GetRandomPasswordUsingGUID(int length)
        {
            // Guid.ToString() gives 32 lowercase hex digits plus four dashes. Removing the dashes
            // leaves 32 characters drawn from 0–9 and a–f.
            string guidResult = System.Guid.NewGuid().ToString();
            guidResult = guidResult.Replace("-", string.Empty);
            char[] alphaNumeric = guidResult.ToCharArray();

            // Insert a symbol
            int pos = NextSecureInt(0, 7);
            // pos is 0–6 and chr is 0–3, so the symbol always lands in the first seven characters
            // and is one of the first four entries of chrSymbols.
            int chr = NextSecureInt(0, 4);
            alphaNumeric[pos] = chrSymbols[chr];
            bool up = false;
            // Make the first lower case letter upper case
            for (int i = 0; i < alphaNumeric.Length; i++)
            {
                // Only the first a–f letter anywhere in the 32 characters is uppercased, and it
                // may sit beyond the requested length.
                if (Regex.IsMatch(alphaNumeric[i].ToString(), "[a-z]"))
                {
                    alphaNumeric[i] = alphaNumeric[i].ToString().ToUpper().ToCharArray()[0];
                    up = true;
                    break;
                }
            }

            guidResult = new string(alphaNumeric);

            // Length is checked against the 32-character string, so values from 1 to 32 are
            // accepted.
            if (length <= 0 || length > guidResult.Length)
            {
                throw new ArgumentException("Length must be between 1 and " + guidResult.Length);
            }

            string password = guidResult.Substring(0, length);

            // Recurses with a fresh GUID until the prefix passes isPasswordValid. Example:
            // '3f2504e0...' with pos 2 and chr 1 becomes '3f@504e0...'. Then 'f' is uppercased,
            // giving '3F@504e0', which has a digit, an uppercase, a lowercase and a symbol, so it
            // is returned.
            while (isPasswordValid(password) == false)
            {
                password = GetRandomPasswordUsingGUID(length);
            }

            return password;
        }
        protected void lnkBtnGenUpdatePassword_Click(object sender, EventArgs e)
        {
            // Eight characters falls inside the 8-to-12 length rule applied by
            // cvNewPassword_ServerValidate.
            string s = GetRandomPasswordUsingGUID(8);

            if (txtNewPassword != null && txtConfirmPassword != null)
            {
                txtNewPassword.Text = s;
                txtConfirmPassword.Text = s;
                // Fills both password boxes so the confirmation matches, and shows the value in
                // plain text so the user can note it.
                lblUpdatePasswordHelp.Text = "Password is : " + s;
            }
        }
    }
}
