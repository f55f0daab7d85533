namespace ArcMap10Connect.UI
{
    using System.Windows.Forms;

    /// <summary>
    /// Interface to view for the TermsAndConditionsForm form.
    /// </summary>
    public interface IJallenexTermsForm
    {
        /// <summary>
        /// Gets or sets the terms and conditions file to display.
        /// </summary>
        string TermsAndConditionsFile
        {
            // The path is set by the caller before the dialog is shown; the interface itself does
            // not check that the file exists.
            get;
            set;
        }

        /// <summary>
        /// The dialog return result.
        /// </summary>
        DialogResult DialogResult
        {
            // Read after ShowDialog returns to learn whether the terms were accepted, since
            // ShowDialog here returns nothing.
            get;
            set;
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        void Close();

        /// <summary>
        /// Shows the dialog box.
        /// </summary>
        void ShowDialog();
    }

}
