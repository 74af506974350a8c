// Stand-in for the MailBee.NET Outlook converter (not served): only the members 005 MSGWriter calls,
// written from its callers. The conversion is handed on to MsgKit, which always writes Unicode MSG files.
namespace MailBee.Outlook
{
    public class MsgConvert
    {
        /// <summary>The library's own key; the stand-in needs none.</summary>
        public static string LicenseKey { get; set; }

        public bool MsgAsUnicode { get; set; }

        /// <summary>Writes the MSG form of an EML file; throws if the target already exists.</summary>
        public void EmlToMsg(string emlFilename, string msgFilename)
        {
            MsgKit.Converter.ConvertEmlToMsg(emlFilename, msgFilename);
        }
    }
}
