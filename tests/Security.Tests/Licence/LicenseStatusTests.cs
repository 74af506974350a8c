using System.IO;
using SysLicensGeneration;
using Xunit;

namespace Security.Tests.Licence
{
    [Collection("Licence folder")]
    public class LicenseStatusTests
    {
        private static readonly string LicenceFolder = Path.GetDirectoryName(typeof(SysLicenseUtil).Assembly.Location);

        [Fact]
        public void NoLicenceFileAndADamagedOneCannotBeUpdated()
        {
            Assert.Empty(Directory.GetFiles(LicenceFolder, "*.Lic", SearchOption.AllDirectories));
            Assert.Equal(LicenseStatus.Error, SysLicenseUtil.GetLicenseStatus());

            string damaged = Path.Combine(LicenceFolder, "Damaged.Lic");
            File.WriteAllBytes(damaged, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });
            try
            {
                Assert.Equal(LicenseStatus.Error, SysLicenseUtil.GetLicenseStatus());
            }
            finally
            {
                File.Delete(damaged);
            }
        }
    }
}
