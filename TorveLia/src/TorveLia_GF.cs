namespace TorveLia
{
    /// <summary>
    /// Enums connection attempts to xml service
    /// </summary>
    public enum ConnectionAttempts
    {
        /// <summary>
        /// Explicit values starting at 0, so an unset value reads as Attempting.
        /// </summary>
        Attempting = 0,
        Successful = 1,
        Failed = 2
    }
    /// <summary>
    /// Enums notification for registration approvals and rejections
    /// </summary>
    public enum RossNotificationType
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no named member.
        /// </summary>
        UpdateResourceOrganization = 1,
        RegisterPersonResourceAccepted = 2,
        RegisterPersonResourceRejected = 3
    }
}
