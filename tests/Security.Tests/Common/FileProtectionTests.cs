using System.IO;
using TORTEZA.MailExaminerCommon;
using Xunit;

namespace Security.Tests.Common
{
    public class FileProtectionTests
    {
        [Fact]
        public void PlainXmlIsReadAsIsAndEncryptedXmlDecryptsBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fp" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "Writer.xml");
            const string xml = "<?xml version=\"1.0\"?><Writers><Writer Name=\"HTML\" /></Writers>";
            File.WriteAllText(file, xml);
            var protection = new FileProtection();
            Assert.Equal(xml, protection.DecryptXMLFile(file));

            protection.EncryptXMLFile(file);
            Assert.False(File.ReadAllText(file).StartsWith("<?xml"));
            Assert.Equal(xml, protection.DecryptXMLFile(file));
        }
    }
}
