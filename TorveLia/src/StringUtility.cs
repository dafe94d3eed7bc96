using System;
using System.Text.RegularExpressions;

namespace TorveLia
{
    /// <summary>
    /// Tidies phone numbers that come from a masked input field.
    /// </summary>
    public class StringUtility
    {
        public static string trimPhoneNumber(string phoneNum)
        {
            if (phoneNum != null)
            {
                // Step order matters: trailing underscores go first, so a bare " x" left from an
                // empty extension can then be removed.
                phoneNum = Regex.Replace(phoneNum, "_+$", "");
                phoneNum = Regex.Replace(phoneNum, " x$", "");
                // Removes an unfilled mask, so a number with no digits entered becomes empty.
                phoneNum = Regex.Replace(phoneNum, "___-___-____", ""); //fix for the special case where the extension is empty, as would be almost always
                phoneNum = phoneNum.Trim();
            }

            return phoneNum;
        }

    }
}
