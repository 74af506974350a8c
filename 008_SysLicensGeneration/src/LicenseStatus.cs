namespace SysLicensGeneration {
    public enum LicenseStatus {
        DemoVersion = 0,
        FullVersion = 1,
        DemoVersionExpired = 2,
        FullVersionExpired = 3,
        InvalidLicense = 4,
        UnableToUpdateLicensFile = 5,
        ValidLicense = 6,
        LicenseExpired = 7,
    }
}
