using System;

namespace SysLicensGeneration
{
    public static class SysLicenseUtil
    {
        /// <summary>
        /// One shared instance serves the whole process. GetActivationDate and GetRemainingDays
        /// report the state from the last GetLicenseStatus call, so call that first.
        /// </summary>
        static LicenseDetails objLiceDetail = new LicenseDetails();
        /// <summary>
        /// Get License Status
        /// </summary>
        /// <returns></returns>
        public static LicenseStatus GetLicenseStatus()
        {
            LicenseStatus enlicenseStatus = objLiceDetail.IsFullVersion();
            return enlicenseStatus;
        }
        /// <summary>
        /// Gets the activation date
        /// </summary>
        /// <returns></returns>
        public static DateTime GetActivationDate()
        {
            DateTime pinstalledDate = objLiceDetail.GetProductInstalledDate();
            return pinstalledDate;
        }

        /// <summary>
        /// Return the remaining days for expiration.
        /// </summary>
        /// <returns></returns>
        public static int GetRemainingDays()
        {
            int intRemainingdate = objLiceDetail.GetRemainingDayForExpiration();
            return intRemainingdate;
        }
    }
}
