// Stand-in for the Itenso RTF library (not served): only the members 001 HTMLWriter calls, written from
// its callers. The RTF is kept by BuildDoc and turned into HTML by RtfPipe when Convert is called.
namespace Itenso.Rtf
{
    public interface IRtfDocument
    {
    }
}

namespace Itenso.Rtf.Interpreter
{
    public class RtfDocument : IRtfDocument
    {
        internal readonly string m_strRtf;
        internal RtfDocument(string rtf) { m_strRtf = rtf; }
    }
}

namespace Itenso.Rtf.Support
{
    public static class RtfInterpreterTool
    {
        public static IRtfDocument BuildDoc(string rtfText)
        {
            return new Interpreter.RtfDocument(rtfText);
        }
    }
}

namespace Itenso.Rtf.Converter.Html
{
    public enum RtfHtmlConvertScope { All }

    public class RtfHtmlConvertSettings
    {
        public RtfHtmlConvertScope ConvertScope { get; set; }
    }

    public class RtfHtmlConverter
    {
        private readonly IRtfDocument m_objDocument;

        public RtfHtmlConverter(IRtfDocument rtfDocument, RtfHtmlConvertSettings settings)
        {
            m_objDocument = rtfDocument;
        }

        /// <summary>Returns the HTML of the whole document.</summary>
        public string Convert()
        {
            return RtfPipe.Rtf.ToHtml(((Interpreter.RtfDocument)m_objDocument).m_strRtf);
        }
    }
}
