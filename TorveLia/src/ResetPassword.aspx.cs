/*
 * Handles the password change that Login sends users to, either for an administrator reset or for
 * an expired password, and tells the two apart by Session["ResetUserID"] or
 * Session["ExpireUserID"]. Server validators reject a password that matches the encrypted old one,
 * is outside 8 to 12 characters, equals the session UserID, or lacks a digit, a lower-case letter,
 * a capital and an allowed symbol. When the page is valid, resetPassword writes the encrypted
 * password through PassData, clears the reset keys, marks the session authenticated and redirects
 * home. A button can also fill both boxes with a random password that passes the same character
 * check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using LORNEVO;

namespace TorveLia
{
    public class ResetPassword : System.Web.UI.Page
    {
        /// <summary>
        /// Built from the static array. Static initializers run before any instance is made, so the
        /// declaration order of these two fields does not matter.
        /// </summary>
        List<char> allowedSymbols = new List<char>(chrSymbols);
        /// <summary>
        /// Besides letters and digits, passwords may contain only these five symbols.
        /// </summary>
        private static char[] chrSymbols = { '!', '@', '$', '&', '_' };
        protected HtmlHead Head1;
        protected HtmlGenericControl AdminResetText;
        protected HtmlGenericControl PasswordExpireText;
        protected HtmlForm frmReset;
        protected UpdatePanel UpdatePanel1;
        protected TextBox txtPassword;
        protected LinkButton lnkBtnGenPassword;
        protected Image imgGenPassword;
        protected AjaxControlToolkit.PasswordStrength psPassword;
        protected Label lblPasswordHelp;
        protected RequiredFieldValidator rfvPassword;
        protected RegularExpressionValidator regExPassword;
        protected AjaxControlToolkit.ValidatorCalloutExtender vcePassword;
        protected CustomValidator cvNoDuplicatePassword;
        protected AjaxControlToolkit.ValidatorCalloutExtender vceNoDuplicatePassword;
        protected CustomValidator cvNewPassword;
        protected AjaxControlToolkit.ValidatorCalloutExtender vceServerValidate;
        protected TextBox txtConfirm;
        protected CompareValidator cvPassword;
        protected AjaxControlToolkit.ValidatorCalloutExtender vceNotSamePassword;
        protected AjaxControlToolkit.ValidatorCalloutExtender vceMatchPassword;
        protected RequiredFieldValidator rfvConfirm;
        protected AjaxControlToolkit.ValidatorCalloutExtender vceConfirm;
        protected Button btnResetPassword;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            this.Page.Header.DataBind();
            // A user who has an old password in session but no reset or expiry ID is sent back to
            // login.
            if (Session["OldPassword"] != null && Session["ResetUserID"] == null && Session["ExpireUserID"] == null)
            {
                Response.Redirect("~/Login.aspx");
            }
            if (Session["ResetUserID"] != null)
            {
                AdminResetText.Visible = true;
                PasswordExpireText.Visible = false;
            }
            // Checked after ResetUserID, so when both keys are set the expiry text is the one
            // shown.
            if (Session["ExpireUserID"] != null)
            {
                AdminResetText.Visible = false;
                PasswordExpireText.Visible = true;
            }
        }

        protected void resetPassword(object sender, System.EventArgs e)
        {
            if (this.IsValid)
            {
                // ResetUserID wins when both are set. The ID must parse as an integer, or
                // Convert.ToInt32 throws.
                if (Session["ResetUserID"] != null || Session["ExpireUserID"] != null)
                {
                    int id = 0;
                    if (Session["ResetUserID"] != null)
                    {
                        id = Convert.ToInt32(Session["ResetUserID"].ToString());
                    }
                    else if (Session["ExpireUserID"] != null)
                    {
                        id = Convert.ToInt32(Session["ExpireUserID"].ToString());
                    }

                    SelraLin.Parameter paramreset = new SelraLin.Parameter();
                    paramreset.ParameterType = DbType.Int32;
                    paramreset.ParameterValue = id.ToString();
                    paramreset.ParameterName = "@nUserID";
                    List<SelraLin.Parameter> paramsList = new List<SelraLin.Parameter>();
                    paramsList.Add(paramreset);

                    SelraLin.Parameter paramvalue = new SelraLin.Parameter();
                    paramvalue.ParameterType = DbType.String;
                    paramvalue.ParameterValue = LORNEVO.Security.Encrypt(txtPassword.Text);
                    paramvalue.ParameterName = "@sPassword";
                    paramsList.Add(paramvalue);

                    PassData passData = new PassData();
                    // Both parameters go to the "ResetPassword" update. The password is encrypted
                    // with LORNEVO.Security.Encrypt, the same call Login uses by default.
                    passData.UpdateData("UPDATE", "ResetPassword", paramsList);
                    if (Session["ResetUserID"] != null)
                    {
                        Session.Remove("ResetUserID");
                    }
                    if (Session["ExpireUserID"] != null)
                    {
                        Session.Remove("ExpireUserID");
                    }
                    // OldPassword stays in session, so once both IDs are removed, coming back to
                    // this page redirects to login.
                    Session["UserID"] = id.ToString();
                    Session["IsAuthenticated"] = true;
                    Response.Redirect("../default.aspx");
                }
            }
        }
        protected void checkDuplicatePassword(object sender, ServerValidateEventArgs args)
        {
            // Compares encrypted forms, so reusing the password typed at login fails. With no
            // OldPassword in session the check also fails.
            if (Session["OldPassword"] != null && LORNEVO.Security.Encrypt(txtPassword.Text) == Session["OldPassword"].ToString())
            {
                args.IsValid = false;
            }
            else if (Session["OldPassword"] == null)
            {
                args.IsValid = false;
            }
            else
            {
                args.IsValid = true;
            }
        }
        protected void createRandomPassword(object sender, System.EventArgs e)
        {
            //this will take a guid and strip out some of the chraacters that are not allowed in a password
            string password = this.GetRandomPasswordUsingGUID(8);
            if ((this.txtPassword != null) && (this.txtConfirm != null))
            {
                this.txtPassword.Text = password;
                this.txtConfirm.Text = password;
                // The help label shows the generated value as plain text next to the boxes.
                this.lblPasswordHelp.Text = "Password is : " + password;

            }

        }

        protected void cvNewPassword_ServerValidate(object source, ServerValidateEventArgs args)
        {
            string passwordValue = args.Value.ToString();
            string passwordUserId = "";
            if (Session["UserID"] != null)
                passwordUserId = Session["UserID"].ToString();

            // Checks run in order: empty, then a length of 8 to 12 inclusive (7 or 13 fail), then
            // equality with the session UserID, then the character rules.
            if (passwordValue.Length == 0)
                //compare length don't let it pass because its empty
                args.IsValid = false;

            else if (passwordValue.Length < 8 || passwordValue.Length > 12)
                //length isnt between the numbers set by certified IQS security Test Team.
                args.IsValid = false;

            else if (passwordValue == passwordUserId)
                //password can't be the same as the username
                args.IsValid = false;

            else
                //password must have at least one char of each type of character type we are looking for.
                args.IsValid = isPasswordValid(passwordValue);
        }

        /// <summary>
        /// Each character must be a digit, a lower-case letter, a capital or one of allowedSymbols;
        /// any other character, such as a space or '#', returns false at once. After the loop all
        /// four kinds must have appeared: "Abcdef1!" passes, "abcdef1!" fails for lack of a
        /// capital, and an empty string fails.
        /// </summary>
        private bool isPasswordValid(string strPassword)
        {
            bool hasNumber = false;
            bool hasSymbol = false;
            bool hasLowerCase = false;
            bool hasCapitalLetter = false;

            for (var i = 0; i < strPassword.Length; i++)
            {
                bool hasAnyMatch = false;
                if (char.IsDigit(strPassword, i))
                {
                    hasNumber = true;
                    hasAnyMatch = true;
                }
                if ((char.IsLetter(strPassword, i) && char.IsLower(strPassword, i)))
                {
                    hasLowerCase = true;
                    hasAnyMatch = true;
                }
                if ((char.IsLetter(strPassword, i) && char.IsUpper(strPassword, i)))
                {
                    hasCapitalLetter = true;
                    hasAnyMatch = true;
                }
                if (allowedSymbols.Contains(strPassword[i]))
                {
                    hasSymbol = true;
                    hasAnyMatch = true;
                }
                if (!hasAnyMatch)
                {
                    //they had a character that wasnt in our alloowed range, return false because that is not acceptable
                    return false;
                }
            }

            if (hasNumber && hasLowerCase && hasCapitalLetter && hasSymbol)
            {
                //we had at least one of each kind of character thats acceptable so return true to say it passed
                return true;
            }
            else
            {
                //we were missing a character, return false to say wasnt valid
                return false;
            }
        }

        private string GetRandomPasswordUsingGUID(int length)
        {
            string guidResult = System.Guid.NewGuid().ToString();
            guidResult = guidResult.Replace("-", string.Empty);
            char[] chars1 = guidResult.ToCharArray();
            byte[] randomBytes = new byte[2];
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }
            // A position from 0 to 6 always lies inside an 8-character result. Modulo 4 picks one
            // of the first four symbols; for example, byte 201 gives 201 % 4 = 1, which is '@'.
            int biggerLocation = randomBytes[0] % 7;
            int chrBehind = randomBytes[1] % 4;
            chars1[biggerLocation] = chrSymbols[chrBehind];
            bool capitalFound = false;
            // GUID text holds only hex digits and lower-case a to f, so this loop makes exactly
            // one letter a capital, the first one found, and then stops.
            for (var i = 0; i < chars1.Length; i++)
            {
                if (Regex.IsMatch(chars1[i].ToString(), "[a-z]") && capitalFound == false)
                {
                    chars1[i] = chars1[i].ToString().ToUpper().ToCharArray()[0];
                    capitalFound = true;
                    break;
                }
            }

            guidResult = new string(chars1);
            // With the dashes removed the string has 32 characters, so length must be from 1 to
            // 32.
            if (length <= 0 || length > guidResult.Length)
                throw new ArgumentException("Length must be between 1 and " + guidResult.Length);

            string resultPassword = guidResult.Substring(0, length);
            // The first length characters may lack a digit or a lower-case letter, or the capital
            // may lie beyond them. In that case a fresh GUID is drawn by recursion until
            // isPasswordValid passes.
            while (!this.isPasswordValid(resultPassword))
            {
                //the password doesnt match the criteria so keep rolling the dice until we find one thats working.
                resultPassword = GetRandomPasswordUsingGUID(length);
            }
            return resultPassword;
        }

    }

}
