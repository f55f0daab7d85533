namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// An interface that provides control of the Terms and Conditions interface.
    /// </summary>
    public interface ITermsAndConditions
    {
        /// <summary>
        /// Displays and determines whether the T&C has been accepted.
        /// </summary>
        /// <returns>False if T&C has been rejected, else true.</returns>
        bool EnforceTermsAndConditions();
    }
}
