/*
 * Checks the gate that makes the user accept the license terms. Each test gets its own folder
 * holding a license file. TermsAndConditions is subclassed so that its agreement file and
 * installation path point into that folder and its error messages are collected in a list. The
 * form it shows records how often it is shown and returns a preset answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ArcMap10Connect.ConnectAddIn;
using ArcMap10Connect.UI;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class TermsAndConditionsTests : IDisposable
    {
        private static readonly string CurrentVersion = new ApplicationInfo().GetCurrentProductVersion();
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh folder under the
        /// tests' HOME; Dispose deletes the folder with everything written into it.
        /// </summary>
        private readonly string _folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "terms-" + Guid.NewGuid().ToString("N"));
        private readonly FakeTermsForm _form = new FakeTermsForm();
        private readonly TestTerms _terms;

        public TermsAndConditionsTests()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "SoftwareLicenseJallenex.rtf"), @"{\rtf1 Terms}");
            _terms = new TestTerms { Folder = _folder };
            _terms.SetTestTermsAndConditionsForm(_form);
        }

        public void Dispose() => Directory.Delete(_folder, true);

        private string AgreeFile => Path.Combine(_folder, "NAVAgree.txt");

        [Fact]
        public void AgreementForAnotherVersionAsksAgainAndAcceptingRecordsTheCurrentVersion()
        {
            // An agreement recorded for another version does not count.
            File.WriteAllText(AgreeFile, "10.2.0.0" + Environment.NewLine);
            _form.Answer = DialogResult.Yes;

            Assert.True(_terms.EnforceTermsAndConditions());
            Assert.Equal(1, _form.Shown);
            Assert.Equal(Path.Combine(_folder, "SoftwareLicenseJallenex.rtf"), _form.TermsAndConditionsFile);
            // Accepting replaces the file's content with the current version as its only line.
            Assert.Equal(new[] { CurrentVersion }, File.ReadAllLines(AgreeFile));

            // The second call finds the current version recorded and does not show the form again.
            Assert.True(_terms.EnforceTermsAndConditions());
            Assert.Equal(1, _form.Shown);
        }

        [Fact]
        public void DecliningReturnsFalseAndWritesNoAgreement()
        {
            _form.Answer = DialogResult.No;

            Assert.False(_terms.EnforceTermsAndConditions());
            Assert.Equal(1, _form.Shown);
            Assert.False(File.Exists(AgreeFile));
        }

        [Fact]
        public void MissingTermsFileShowsAnErrorAndNoDialog()
        {
            File.Delete(Path.Combine(_folder, "SoftwareLicenseJallenex.rtf"));
            _form.Answer = DialogResult.Yes;

            // Without the license file the form is never shown, exactly one error is reported and
            // no agreement is recorded.
            Assert.False(_terms.EnforceTermsAndConditions());
            Assert.Equal(0, _form.Shown);
            Assert.Single(_terms.Errors);
            Assert.False(File.Exists(AgreeFile));
        }

        private class TestTerms : TermsAndConditions
        {
            public string Folder;
            public readonly List<string> Errors = new List<string>();

            internal override string GetAgreeFilePath() => Path.Combine(Folder, "NAVAgree.txt");
            internal override string GetExtensionInstallationPath() => Folder;
            public override void ShowErrorMessage(string message) => Errors.Add(message);
        }

        private class FakeTermsForm : IJallenexTermsForm
        {
            public DialogResult Answer;
            public int Shown;
            public string TermsAndConditionsFile { get; set; }
            public DialogResult DialogResult { get; set; }
            public void Close() { }

            /// <summary>
            /// Counts each showing and sets DialogResult to the preset Answer, as the user's choice
            /// would; the code under test reads DialogResult afterwards.
            /// </summary>
            public void ShowDialog()
            {
                Shown++;
                DialogResult = Answer;
            }
        }
    }
}
