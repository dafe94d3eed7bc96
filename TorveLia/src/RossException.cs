/*
 * Maps a short exception code to three fixed user-facing texts: a name, a description and
 * instructions. The constructor picks all three in one switch, and the read-only properties return
 * them unchanged. The class derives from no exception type, so it carries messages but cannot be
 * thrown.
 */
using System;

namespace TorveLia
{
    public class RossException
    {
        private string _Name;
        private string _Description;
        private string _Instructions;

        /// <summary>
        /// Matching is exact and case-sensitive, so "ex_invalid" falls to the default branch. A
        /// null code also reaches the default branch, because a switch on a null string matches no
        /// case label. Either way, none of the three texts is ever left null.
        /// </summary>
        public RossException(string cod)
        {
            switch (cod)
            {
                // The account-related codes (invalid login, expired, locked, rules not accepted,
                // reset required) send the user to a password site. The later codes tell the user
                // to retry.
                case "ex_Invalid":
                    _Name = "Invalid Username/Password";
                    _Description = "Invalid Username and/or Password.";
                    _Instructions = "Please try again. If the error persists, go to the NAP (https://nap.nwcg.gov/NAP/) to reset your password.";
                    break;
                case "ex_Expired":
                    _Name = "Password expired";
                    _Description = "Your password has expired.";
                    _Instructions = "Please go to the NAP (https://nap.nwcg.gov/NAP/) to reset your password.";
                    break;
                case "ex_Locked":
                    _Name = "Account locked";
                    _Description = "Your ROSS user account has been locked.";
                    _Instructions = "Please go to the NAP (https://nap.nwcg.gov/NAP/) to reset your password.";
                    break;
                case "ex_Rules":
                    _Name = "Accept Rules of Behavior";
                    _Description = "You must accept the Rules of Behavior before you can send updates to ROSS.";
                    _Instructions = "Please go to the NAP (https://nap.nwcg.gov/NAP/) to accept the Rules of Behavior.";
                    break;
                case "ex_Reset":
                    _Name = "Reset Password";
                    _Description = "Your password must be reset.";
                    _Instructions = "Please go to the NAP (https://nap.nwcg.gov/NAP/) to reset your password.";
                    break;
                // The last three codes and the default share the same retry-then-escalate
                // instruction text, so a wording change must be repeated in each branch.
                case "ex_TimedOut":
                    _Name = "No response";
                    _Description = "Message was sent but not acknowledged by ROSS.";
                    _Instructions = "Please try again later. If error persists, notify the ROSS help desk and then send the ticket number and error message to your regional IQS representative.";
                    break;
                case "ex_TechIssue":
                    _Name = "ROSS technical issue";
                    _Description = "ROSS encountered a technical issue while processing the message.";
                    _Instructions = "Please try again later. If error persists, notify the ROSS help desk and then send the ticket number and error message to your regional IQS representative.";
                    break;
                case "ex_Connect":
                    _Name = "Lost connection";
                    _Description = "The connection with ROSS was interrupted.";
                    _Instructions = "Please try again later. If error persists, notify the ROSS help desk and then send the ticket number and error message to your regional IQS representative.";
                    break;
                // The explicit unknown case and any unrecognized code produce identical texts.
                case "ex_Unknown":
                default:
                    _Name = "Unknown Exception";
                    _Description = "ROSS returned an unknown exception.";
                    _Instructions = "Please try again later. If error persists, notify the ROSS help desk and then send the ticket number and error message to your regional IQS representative.";
                    break;
            }

        }

        /// <summary>
        /// Read-only and set once by the constructor; the same holds for Description and
        /// Instructions.
        /// </summary>
        public string Name 
        { 
            get
            {
                return _Name;
            }
        }
        public string Description
        {
            get
            {
                return _Description;
            }
        }
        public string Instructions
        {
            get
            {
                return _Instructions;
            }
        }
    }

}
