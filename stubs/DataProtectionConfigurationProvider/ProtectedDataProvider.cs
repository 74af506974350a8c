// Stand-in for Windows' DPAPI configuration provider, which the examiner names
// ("DataProtectionConfigurationProvider") to keep its appSettings, the mail password among them,
// encrypted in its configuration file; Mono leaves that provider unimplemented. The App.config
// files map the name to this class. The section is encrypted for the current user with
// System.Security.Cryptography.ProtectedData and kept in base64 as EncryptedData/CipherData/CipherValue.
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace DataProtectionConfigurationProvider
{
    public class ProtectedDataProvider : ProtectedConfigurationProvider
    {
        public override XmlNode Encrypt(XmlNode node)
        {
            byte[] bytCipher = ProtectedData.Protect(Encoding.UTF8.GetBytes(node.OuterXml), null, DataProtectionScope.CurrentUser);
            XmlDocument objDocument = new XmlDocument();
            objDocument.LoadXml("<EncryptedData><CipherData><CipherValue>" + Convert.ToBase64String(bytCipher) + "</CipherValue></CipherData></EncryptedData>");
            return objDocument.DocumentElement;
        }

        public override XmlNode Decrypt(XmlNode encryptedNode)
        {
            byte[] bytPlain = ProtectedData.Unprotect(Convert.FromBase64String(encryptedNode.SelectSingleNode("descendant::CipherValue").InnerText), null, DataProtectionScope.CurrentUser);
            XmlDocument objDocument = new XmlDocument() { PreserveWhitespace = true };
            objDocument.LoadXml(Encoding.UTF8.GetString(bytPlain));
            return objDocument.DocumentElement;
        }
    }
}
