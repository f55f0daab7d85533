/*
 * Requires the user to accept the license terms once per product version. An agreement file in the
 * Jallenex application data folder holds the last accepted version on its first line. When that
 * file is missing or holds a different version, the RTF terms from the installation folder are
 * shown in a dialog, and a Yes answer writes the current version back. Path and installation
 * problems are raised as TermsAndConditionsException, which EnforceTermsAndConditions turns into
 * an error message and a false result.
 */
using System;
using System.IO;
using System.Text;
using ArcMap10Connect.ConnectAddIn.Properties;
using ArcMap10Connect.UI;

namespace ArcMap10Connect.ConnectAddIn
{
    public class TermsAndConditions : ITermsAndConditions
    {
        private const string AgreementFile = "NAVAgree.txt";
        private const string TermsAndConditionsFile = "SoftwareLicenseJallenex.rtf";
        private IJallenexTermsForm _termsAndConditionsForm;
        private readonly ILogger _logger = LoggingConfiguration.GetLogger();

        public IJallenexTermsForm JallenexTermsForm
        {
            // Created on first use and then reused, so every prompt shows the same form instance.
            get { return _termsAndConditionsForm ?? (_termsAndConditionsForm = new JallenexTermsForm()); }
        }

        private static string CurrentProductVersion
        {
            get
            {
                // Read afresh from a new ApplicationInfo on every access.
                var appinfo = new ApplicationInfo();
                return appinfo.GetCurrentProductVersion();
            }
        }
        internal void SetTestTermsAndConditionsForm(IJallenexTermsForm testForm)
        {
            _termsAndConditionsForm = testForm;
        }
        /// <summary>
        /// The installation path is resolved before the agreement check, so a broken installation
        /// reports an error and returns false even for a user who already agreed. Only
        /// TermsAndConditionsException is caught; IO errors while reading or writing the agreement
        /// file propagate.
        /// </summary>
        public bool EnforceTermsAndConditions()
        {
            try
            {
                string installationPath = GetExtensionInstallationPath();
                string agreeFilePath = GetAgreeFilePath();
                bool agreeFileExistsForCurrentVersion = AgreeFileExistsForCurrentVersion(agreeFilePath);

                if (!agreeFileExistsForCurrentVersion)
                {
                    agreeFileExistsForCurrentVersion = DisplayTermsAndConditionsDialog(installationPath);
                    if (agreeFileExistsForCurrentVersion)
                    {
                        SaveAgreeFile(agreeFilePath);
                    }
                }
                return agreeFileExistsForCurrentVersion;
            }
            catch (TermsAndConditionsException tacex)
            {
                ShowErrorMessage(tacex.Message);
            }
            return false;
        }

        /// <summary>
        /// A thrown error is logged and wrapped as the inner exception; a null path raises the same
        /// message without one.
        /// </summary>
        internal virtual string GetExtensionInstallationPath()
        {
            try
            {
                var appInfo = new ApplicationInfo();
                string extensionFilePath = appInfo.GetInstallationPath();
                
                if (extensionFilePath != null)
                {
                    return extensionFilePath;
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Error getting installation path:", ex);
                throw new TermsAndConditionsException(Resources.CorruptInstallation, ex);
            }
            throw new TermsAndConditionsException(Resources.CorruptInstallation);
        }

        internal virtual string GetAgreeFilePath()
        {
            try
            {
                var appInfo = new ApplicationInfo();
                string path = appInfo.GetJallenexAppDataPath();
                return Path.Combine(path, AgreementFile);
            }
            catch (Exception ex)
            {
                _logger.Error("Error getting agree file path:", ex);
                throw new TermsAndConditionsException(Resources.CorruptInstallation, ex);
            }
        }

        /// <summary>
        /// The first line is compared with the current version ordinally, ignoring case. An empty
        /// file gives a null first line, which matches no non-null version.
        /// </summary>
        internal virtual bool AgreeFileExistsForCurrentVersion(string agreeFilePath)
        {
            if (!File.Exists(agreeFilePath))
            {
                return false;
            }
            using (FileStream fs = File.Open(agreeFilePath, FileMode.Open))
            {
                using (var sr = new StreamReader(fs))
                {
                    string oldProductVersion = sr.ReadLine();
                    string currentProductVersion = CurrentProductVersion;
                    return String.Compare(currentProductVersion, oldProductVersion, StringComparison.OrdinalIgnoreCase) == 0;
                }
            }
        }

        /// <summary>
        /// Fails with the installation message when the RTF file is absent, before any dialog is
        /// shown.
        /// </summary>
        internal virtual string GetTermsAndConditionsFilePath(string installationPath)
        {
            string termsAndCondFilesPath = Path.Combine(installationPath, TermsAndConditionsFile);
            if (!File.Exists(termsAndCondFilesPath))
            {
                _logger.Error("Error getting terms and conditions file path.  installationPath: {0}", installationPath);
                throw new TermsAndConditionsException(Resources.CorruptInstallation);
            }
            return termsAndCondFilesPath;
        }

        internal virtual bool DisplayTermsAndConditionsDialog(string installationPath)
        {
            string termsAndCondFilesPath = GetTermsAndConditionsFilePath(installationPath);
            
            
            JallenexTermsForm.TermsAndConditionsFile = termsAndCondFilesPath;
            JallenexTermsForm.ShowDialog();
            // Only a Yes result counts as acceptance; any other close returns false, nothing is
            // saved, and the next call prompts again.
            return JallenexTermsForm.DialogResult == System.Windows.Forms.DialogResult.Yes;
        }

        public virtual void ShowErrorMessage(string message)
        {
            // Reinstall2 is formatted with the contact email and phone as its two arguments.
            string contactSupport = String.Format(Resources.Reinstall2, Resources.ContactEmail, Resources.ContactPhone);
            string fullMessage = String.Format("{0} {1}\n\n{2}", message, Resources.Reinstall1, contactSupport);
            System.Windows.Forms.MessageBox.Show(fullMessage, Resources.Error, System.Windows.Forms.MessageBoxButtons.OK);
        }

        public virtual void SaveAgreeFile(string agreeFilePath)
        {
            // FileMode.Create replaces any earlier content; the folder must already exist, since
            // File.Open does not create it.
            using (FileStream fs = File.Open(agreeFilePath, FileMode.Create))
            {
                using (var sw = new StreamWriter(fs, new ASCIIEncoding()))
                {
                    // Writes one ASCII line holding the version; ReadLine strips the line ending
                    // when the file is checked.
                    sw.WriteLine(CurrentProductVersion);
                }
            }
        }
    }
}
