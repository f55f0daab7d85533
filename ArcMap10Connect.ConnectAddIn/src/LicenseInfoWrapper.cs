/*
 * Puts the static license-info library calls behind ILicenseInfoWrapper. Any exception a call
 * raises becomes a LicenseException with a fixed message and the original error as its inner
 * exception. Where the library reports success as a bool, a false result also becomes a
 * LicenseException.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ArcMap10Connect.ConnectAddIn
{
	[ExcludeFromCodeCoverage]
	public class LicenseInfoWrapper : ILicenseInfoWrapper
	{
		public string GatherNodeId()
		{
			try
			{
				PictometryLicenseInfo.LicenseInfo.GatherNodeID(out string nodeId);
				return nodeId;
			}
			catch (Exception ex)
			{
				throw new LicenseException("Error getting Node ID.", ex);
			}
		}

		public LicenseData LicenseInformation(string licenseFilename)
		{
			try
			{
				LicenseData licenseData = new LicenseData();
					
				// The fields of the new LicenseData are passed as out targets, so the call fills
				// them in place and no copying step follows.
				bool success = PictometryLicenseInfo.LicenseInfo.LicenseInformation(licenseFilename, out licenseData.ExpirationDate,
					out licenseData.NodeId, out licenseData.Library, out licenseData.MasterLicense, out licenseData.Options);

				// This throw is inside the try, so the catch below wraps it: the caller gets a
				// LicenseException whose inner exception is this one, with the same message.
				if (!success)
					throw new LicenseException("Error reading license information.");

				return licenseData;
			}
			catch (Exception ex)
			{
				throw new LicenseException("Error reading license information.", ex);
			}
		}

		public bool LicenseDisabledMetrics(string licenseFilename)
		{
			try
			{
				return PictometryLicenseInfo.LicenseInfo.LicenseDisabledMetrics(licenseFilename);
			}
			catch (Exception ex)
			{
				throw new LicenseException("Error getting metrics setting from license.", ex);
			}
		}

		public string GetAuthorizationString()
		{
			bool success = false;
			string authString = "";

			try
			{
				success = PictometryLicenseInfo.LicenseInfo.GetAutorizationString(out authString);
			}
			catch (Exception ex)
			{
				throw new LicenseException("Error getting authorization string from license.", ex);
			}

			// Checked outside the try, so this exception reaches the caller unwrapped.
			if (!success)
				throw new LicenseException("Unknown error getting authorization string from license.");

			return authString;
		}
	}
}
