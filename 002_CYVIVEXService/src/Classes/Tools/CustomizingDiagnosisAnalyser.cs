/*
 * Builds a customizing diagnosis by comparing the customizing version the manager has loaded with
 * the highest released customizing for the given kernel version, and by checking the local
 * versions folder. Analyze is the only public entry point. It fills the result from four private
 * helpers, each reading the manager given to the constructor. It sets OK only when both version
 * strings exist, match as text, and the user-profile check passes.
 */
using System;

namespace CYVIVEX.Service.Classes.Tools
{
    class CustomizingDiagnosisAnalyser
    {
        protected CYVIVEX.Kernel.AbstractCustomizingManager CustomizingManager { get; set; }
        protected CYVIVEX.Kernel.KernelVersions KernelVersion { get; set; }

        public CustomizingDiagnosisAnalyser(CYVIVEX.Kernel.AbstractCustomizingManager customizingManager, CYVIVEX.Kernel.KernelVersions kernelVersion)
        {
            if (customizingManager == null)
            {
                // A null manager is rejected here because every helper dereferences it without
                // checking.
                throw new ArgumentNullException();
            }
            this.CustomizingManager = customizingManager;
            this.KernelVersion = kernelVersion;
        }

        private string AssembleCurrentCustomizingString()
        {
            return this.AssembleVersionText(this.CustomizingManager.CurrentCustomizingVersionText, this.CustomizingManager.CurrentCustomizingVersionComment);
        }

        private string AssembleVersionText(string versionNumber, string comment)
        {
            string returnValue = versionNumber;
            if (!string.IsNullOrEmpty(comment))
            {
                // For example, "1.2.3" with comment "fix" becomes "1.2.3 (fix)". A null or empty
                // comment leaves the number unchanged.
                returnValue += string.Format(" ({0})", comment);
            }
            return returnValue;
        }

        private string AssembleExpectedCustomizingString()
        {
            string returnValue = null;

            // The version starts at 0.0.0 and the check is strictly greater-than, so a released
            // 0.0.0 is never chosen and ties keep the first entry seen. If nothing is newer, the
            // method returns null.
            System.Version expectedVersion = new System.Version(0, 0, 0);
            // Entries that are not CustomizingClass are skipped.
            foreach (CYVIVEX.Kernel.BaseClass baseObj in this.CustomizingManager.GetReleasedCustomizings(this.KernelVersion))
            {
                if (baseObj is CYVIVEX.Kernel.CustomizingClass)
                {
                    CYVIVEX.Kernel.CustomizingClass customizingObj = baseObj as CYVIVEX.Kernel.CustomizingClass;
                    System.Version currentVersion = new System.Version(customizingObj.VersionMajor, customizingObj.VersionMinor, customizingObj.VersionRevision);

                    if (currentVersion > expectedVersion)
                    {
                        expectedVersion = currentVersion;
                        returnValue = this.AssembleVersionText(string.Format("{0}.{1}.{2}", customizingObj.VersionMajor, customizingObj.VersionMinor, customizingObj.VersionRevision), customizingObj.Comment);
                    }
                }
            }

            return returnValue;
        }

        private string AssembleLocalCustomizingFolderPath()
        {
            return this.CustomizingManager.LocalCustomizingFolderPath;
        }

        private bool VerifyAsUserProfileIsAvailable()
        {
            // The version folder is on the user profile if contains "\[Name]\"
            string versionFolderPath = this.CustomizingManager.LocalVersionsFolderPath;
            string userName = Environment.UserName;
            // For user name U the token is "\U\". Contains compares ordinally, so a path that
            // differs only in letter case does not match.
            string userToken = @"\" + userName + @"\";

            if (!string.IsNullOrEmpty(versionFolderPath))
            {
                if (versionFolderPath.Contains(userToken))
                {
                    // Write access is checked only when the path lies under a folder named after
                    // the current user.
                    return FileSystemDiagnosisAnalyzer.VerifyWriteRights(versionFolderPath);
                }
            }

            return false;
        }

        public CYVIVEX.Service.DTO.V243.CustomizingDiagnosisResult Analyze()
        {
            CYVIVEX.Service.DTO.V243.CustomizingDiagnosisResult returnValue = new CYVIVEX.Service.DTO.V243.CustomizingDiagnosisResult
                {
                    LoadedVersion = this.AssembleCurrentCustomizingString(),
                    ExpectedVersion = this.AssembleExpectedCustomizingString(),
                    LocalCustomizingPath = this.AssembleLocalCustomizingFolderPath(),
                    UserProfileAvailable = this.VerifyAsUserProfileIsAvailable()
                };

            // Because the versions are compared as text, a loaded "1.2" would not equal an
            // expected "1.2.0". If either string is null, OK keeps its default value.
            if (returnValue.LoadedVersion != null && returnValue.ExpectedVersion != null)
            {
                returnValue.OK = returnValue.LoadedVersion.Equals(returnValue.ExpectedVersion)
                                 && returnValue.UserProfileAvailable;
            }

            return returnValue;
        }
    }
}
