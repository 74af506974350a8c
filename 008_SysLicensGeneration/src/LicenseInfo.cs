/*
 * Holds one license record as a value type with plain get/set properties, and no validation or
 * derived values.
 */
namespace SysLicensGeneration
{
    using System;
    /// <summary>
    /// As a struct it is copied on assignment, so setting a property on a copy, such as an element
    /// read out of a collection, leaves the original unchanged.
    /// </summary>
    public struct LicenseInfo
    {
        string f_strProductName;
        string f_strMachineID;
        string f_strVersion;
        DateTime f_InstalledDate;
        DateTime f_ExpirayDate;
        string f_DemoPeriod;
        string f_strProductVersion;
        /// <summary>
        /// Despite its name, this field holds a string and is exposed through LicenseType.
        /// </summary>
        string f_BlnBusinessLicense;
        string f_LicenseGUID;
        /// <summary>
        /// This int is exposed as RemainingDays. Nothing here derives it from ExpiryDate, so the
        /// two can disagree unless callers keep them in step.
        /// </summary>
        int f_dtRemainingDays;

        public string LicenseType
        {
            get
            {
                return f_BlnBusinessLicense;
            }
            set
            {
                f_BlnBusinessLicense = value;
            }
        }

        public string ProductVersion
        {
            get
            {
                return f_strProductVersion;
            }
            set
            {
                f_strProductVersion = value;
            }
        }

        public string Version
        {
            get
            {
                return f_strVersion;
            }
            set
            {
                f_strVersion = value;
            }
        }

        public string DemoPeriod
        {
            get
            {
                return f_DemoPeriod;
            }
            set
            {
                f_DemoPeriod = value;
            }
        }
        public DateTime InstalledDate
        {
            get
            {
                return f_InstalledDate;
            }
            set
            {
                f_InstalledDate = value;
            }
        }
        /// <summary>
        /// The default is DateTime.MinValue when it is never set. The same holds for InstalledDate.
        /// </summary>
        public DateTime ExpiryDate
        {
            get
            {
                return f_ExpirayDate;
            }
            set
            {
                f_ExpirayDate = value;
            }
        }
        public int RemainingDays
        {
            get
            {
                return f_dtRemainingDays;
            }
            set
            {
                f_dtRemainingDays = value;
            }
        }
        /// <summary>
        /// The machine ID and product name properties use lower-case names, unlike the other
        /// properties.
        /// </summary>
        public string machineID
        {
            get
            {
                return f_strMachineID;
            }
            set
            {
                f_strMachineID = value;
            }
        }
        public string productName
        {
            get
            {
                return f_strProductName;
            }
            set
            {
                f_strProductName = value;
            }
        }

        public string LicenseGuid
        {
            get
            {
                return f_LicenseGUID;
            }
            set
            {
                f_LicenseGUID = value;
            }
        }
    }
}
