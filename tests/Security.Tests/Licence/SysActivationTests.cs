using System.IO;
using MailExaminer.Classes;
using PrinoVexLicenseGenerater;
using SysLicensGeneration;
using Xunit;

namespace Security.Tests.Licence
{
    [Collection("Licence folder")]
    public class SysActivationTests
    {
        private static readonly string LicenceFolder = Path.GetDirectoryName(typeof(SysLicenseUtil).Assembly.Location);

        [Fact]
        public void LicenceRequestMailCarriesTheOrderAndTheLicenceFile()
        {
            string current = Path.Combine(LicenceFolder, "Current.Lic");
            File.WriteAllText(current, "current licence");
            try
            {
                using (SmtpSink sink = new SmtpSink())
                {
                    MessageClassLic.SmtpHostName = "127.0.0.1";
                    MessageClassLic.SmtpPort = sink.Port;
                    Assert.True(new SysActivation(null, true).SendLicenseRequest("PO-4711", "buyer@example.com"));
                    string mail = sink.Message();
                    Assert.Contains("PO-4711", mail);
                    Assert.Contains("buyer@example.com", mail);
                    Assert.Contains("Current.Lic", mail);
                }
            }
            finally
            {
                File.Delete(current);
            }
        }

        [Fact]
        public void RegisteringAFileThatDoesNotValidateIsRefusedAndLeavesNoLicence()
        {
            string received = Path.Combine(Path.GetTempPath(), "Received" + Path.GetRandomFileName() + ".Lic");
            File.WriteAllBytes(received, new byte[] { 9, 8, 7, 6 });
            SysActivation activation = new SysActivation(null, true);
            Assert.False(activation.RegisterLicense(received));
            Assert.NotEqual(System.Windows.Forms.DialogResult.OK, activation.DialogResult);
            Assert.Empty(Directory.GetFiles(LicenceFolder, "*.Lic", SearchOption.AllDirectories));
        }
    }
}
