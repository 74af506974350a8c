/*
 * Reads a PDF and returns the text of all its pages as one string. It first registers the Docotic
 * license through the base class, then opens the file with the given password via OpenPDFDocument.
 * It then walks the pages in document order and appends either the formatted or the plain text of
 * each page, depending on MaintainPageFormatting. Failures come back as an empty string rather
 * than as an exception.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using BitMiracle.Docotic.Pdf;

namespace ReadPDF
{
    public class PDFExtractText : PDFToolBoxObject
    {
        /// <summary>
        /// Returns the joined page text, or an empty string if the document can't be opened or any
        /// setup step throws, so callers can't tell those cases apart from a PDF that has no text.
        /// </summary>
        public string ExtractText(PDFExtractTextParameter objParameter)
        {
            StringBuilder str_fulltext = new StringBuilder();
            string sourceFile = "";
            string pdfPassword = "";
            int pagenumber = 0;
            PdfDocument pdfDoc = null;
            bool maintainFormatting;
            string pageHeader = "";
            string pageFooter = "";

            try
            {
                string className = this.GetType().Name;
                // The license is registered before the document is opened; initiateLicense logs
                // its own failures and does not stop extraction.
                initiateLicense();

                //Copying properties to local variables for easy manipulation
                sourceFile = objParameter.FileName;
                pdfPassword = objParameter.Password;
                string destFolder = objParameter.OutputFileName;
                string pageSpecification = objParameter.PageSpecification;

                maintainFormatting = objParameter.MaintainPageFormatting;
                pageHeader = objParameter.PageHeader;
                if (pageHeader == null) { pageHeader = ""; }

                if (Regex.Match(pageHeader, "&NAME", RegexOptions.IgnoreCase).Success) { pageHeader = Regex.Replace(pageHeader, @"([&][Nn][Aa][Mm][Ee])", "&NAME"); }
                if (Regex.Match(pageHeader, "&PAGE", RegexOptions.IgnoreCase).Success) { pageHeader = Regex.Replace(pageHeader, @"([&][Pp][Aa][Gg][Ee])", "&PAGE"); }

                pageFooter = objParameter.PageFooter;

                if (pageFooter == null) { pageFooter = ""; }
                if (Regex.Match(pageFooter, "&NAME", RegexOptions.IgnoreCase).Success) { pageFooter = Regex.Replace(pageFooter, @"([&][Nn][Aa][Mm][Ee])", "&NAME"); }
                if (Regex.Match(pageFooter, "&PAGE", RegexOptions.IgnoreCase).Success) { pageFooter = Regex.Replace(pageFooter, @"([&][Pp][Aa][Gg][Ee])", "&PAGE"); }

                TextFilePageNumberPosition pageNumberPosition = objParameter.PageNumberPosition;

                pagenumber = 0;

                pdfDoc = OpenPDFDocument(sourceFile, pdfPassword);

                // OpenPDFDocument returns null instead of throwing, so a file that can't be
                // opened, or has the wrong password, ends here with an empty result.
                if (null == pdfDoc)
                    return "";

                int pdfPageCount = pdfDoc.PageCount;

                foreach (PdfPage pdfPage in pdfDoc.Pages)
                {
                    // If extracting one page throws, that page is skipped silently and the loop
                    // goes on to the next, so the result can lack pages without any log entry.
                    try
                    {
                        pagenumber++;

                        if (maintainFormatting == true)
                        {
                            // Page texts are appended back to back with no separator between them.
                            str_fulltext.Append(pdfPage.GetTextWithFormatting());
                        }
                        else
                        {
                            str_fulltext.Append(pdfPage.GetText());
                        }
                    }
                    catch { }
                }

                pdfDoc.Dispose();
            }
            catch (Exception ex)
            {
                this.LogError("ExtractText", ex);
                return "";
            }

            return str_fulltext.ToString();
        }
    }
}
