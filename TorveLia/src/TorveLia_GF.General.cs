using System;
using System.ComponentModel.Design;

namespace TorveLia
{
    /// <summary>
    /// Enum for different contact types used through out the program
    /// </summary>
    public enum ContactType
    {
        /// <summary>
        /// Explicit values from 0, so an unset ContactType reads as Cell.
        /// </summary>
        Cell = 0,
        EMail = 1,
        Fax = 2,
        Pager = 3,
        HomeOffice = 4,
        OfficePhone = 5
    }

    /// <summary>
    /// Enum for a contact priority
    /// </summary>
    public enum ContactPriority
    {
        /// <summary>
        /// An unset priority reads as Primary. None is the explicit value 2.
        /// </summary>
        Primary = 0,
        Alternate = 1,
        None = 2
    }
}
