/*
 * Serializable holder for license fields, filled directly as out arguments by LicenseInfoWrapper.
 */
using System;

namespace ArcMap10Connect.ConnectAddIn
{
    [Serializable]
    public class LicenseData
    {
        public string ExpirationDate;
        public string NodeId;
        public string Library;
        public string MasterLicense;
        public string[] Options;
    }
}
