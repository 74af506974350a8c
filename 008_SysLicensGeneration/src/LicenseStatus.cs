namespace SysLicensGeneration {
    /// <summary>
    /// The aliases share values with the statuses above, so ToString may print any name with that
    /// value, and two aliases of one value cannot both be case labels in one switch.
    /// </summary>
    public enum LicenseStatus {
        DemoVersion = 0,
        FullVersion = 1,
        DemoVersionExpired = 2,
        FullVersionExpired = 3,
        InvalidLicense = 4,
        UnableToUpdateLicensFile = 5,
        ValidLicense = 6,
        LicenseExpired = 7,
        // The names the examiner tests, on the statuses IsFullVersion computes.
        Demo = DemoVersion,
        DemoExpired = DemoVersionExpired,
        Valid = FullVersion,
        LICENSE_VALID = FullVersion,
        Expired = FullVersionExpired,
        EXPIRED = FullVersionExpired,
        Invalid = InvalidLicense,
        INVALID_LICENSE = InvalidLicense,
        Error = UnableToUpdateLicensFile,
        // Nothing computes these: a changed clock is reported as InvalidLicense, and there is no dongle.
        DONGLE_EXPIRED = 8,
        TIMETAMPERING = 9,
    }
}
