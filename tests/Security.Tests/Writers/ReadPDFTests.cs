using System.IO;
using ReadPDF;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace Security.Tests.Writers
{
    public class ReadPDFTests
    {
        [Fact]
        public void TextOfEveryPageComesBack()
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            builder.AddPage(595, 842).AddText("Invoice for evidence", 12, new PdfPoint(50, 700), font);
            builder.AddPage(595, 842).AddText("Second page", 12, new PdfPoint(50, 700), font);
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            File.WriteAllBytes(file, builder.Build());

            string text = new PDFToText().ConvertPDFToText(file);

            Assert.Contains("Invoice for evidence", text);
            Assert.Contains("Second page", text);
        }
    }
}
