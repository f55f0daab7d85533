namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// Defines the public properties that must be satisfied for a <see langword="toggle"/>
    /// button to work with the JallenexExtension's button management.
    /// </summary>
    public interface IToggleButton
    {
        /// <summary>
        /// Gets or sets whether the ArcMap toggle button is selected or
        /// active.
        /// </summary>
        bool Selected { get; set; }
    }
}
