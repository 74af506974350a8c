/*
 * Holds the parameter types and the base class whose helpers the PDF tools share: license
 * registration, opening documents, error logging, a disk-space check, unique output file names,
 * page-specification parsing and stamping a demo watermark. PDFToText is a thin entry point that
 * fills a PDFExtractTextParameter for plain-text extraction and hands it to
 * PDFExtractText.ExtractText. The helpers catch their own exceptions, log them through log4net and
 * return false, null or an empty string instead. Callers run initiateLicense before opening a
 * document, as ExtractText and addDemoWatermarkToPDF do.
 */
using System;
using System.IO;
using System.Collections.Generic;
using log4net;
using BitMiracle.Docotic;
using BitMiracle.Docotic.Pdf;
using System.Windows.Forms;
using System.Drawing;

namespace ReadPDF
{
    public class PDFToText
    {
        private ILog ObjLogger = LogManager.GetLogger("");
        /// <summary>
        /// Returns an empty string on failure; ExtractText already logs its own errors and returns
        /// an empty string, so this catch only sees exceptions raised outside that method.
        /// </summary>
        public String ConvertPDFToText(String SourcePDFFilePath)
        {
            string pdfString = "";
            try
            {
                ReadPDF.PDFExtractText objPDFExtractText = new ReadPDF.PDFExtractText();
                ReadPDF.PDFExtractTextParameter objExtractTextParameter = new ReadPDF.PDFExtractTextParameter();
                objExtractTextParameter.FileName = SourcePDFFilePath;
                objExtractTextParameter.IsFullVersion = true;
                // False selects GetText over GetTextWithFormatting for every page.
                objExtractTextParameter.MaintainPageFormatting = false;
                objExtractTextParameter.Password = "";
                pdfString = objPDFExtractText.ExtractText(objExtractTextParameter);
            }
            catch (Exception ex)
            {
                this.ObjLogger.Error("PDFToText: ConvertPDFToText:" + ex.StackTrace + ex.Message);
            }
            return pdfString;
        }
    }

    /// <summary>
    /// This class is use to add and extract fields from the parameters to pass to the tool.
    /// </summary>
    public class Parameter
    {
        public String FileName;
        public String Password;
        public String PageSpecification;
        public String ErrorMessage;
        public Boolean IsFullVersion;
    }

    /// <summary>
    /// This class is used for Page Orientation and Number Position 
    /// </summary>
    public enum TextFilePageNumberPosition { NONE, TOP, BOTTOM };
    /// <summary>
    /// Extraction options stored in private fields. Header and footer start as null, and
    /// ExtractText turns null into an empty string.
    /// </summary>
    public class PDFExtractTextParameter : Parameter
    {
        public String OutputFileName;
        private Boolean m_maintainFormatting = false;
        private String m_pageHeader = null;
        private String m_pageFooter = null;
        /// <summary>
        /// With no value assigned, this holds NONE, the enum member whose value is zero.
        /// </summary>
        private TextFilePageNumberPosition m_pageNumberPosition;

        public TextFilePageNumberPosition PageNumberPosition
        {
            get { return m_pageNumberPosition; }
            set { m_pageNumberPosition = value; }
        }

        public String PageFooter
        {
            get { return m_pageFooter; }
            set { m_pageFooter = value; }
        }

        public String PageHeader
        {
            get { return m_pageHeader; }
            set { m_pageHeader = value; }
        }

        public Boolean MaintainPageFormatting
        {
            get { return m_maintainFormatting; }
            set { m_maintainFormatting = value; }
        }
    }

    /// <summary>
    /// Base class for all PDF Applications
    /// </summary>
    /// 
    public class PDFToolBoxObject
    {
        /// <summary>
        /// These names match the keywords that stringToIntegerList accepts, in any letter case, as
        /// page-specification strings.
        /// </summary>
        public enum PageSpecification { ALL, ODD, EVEN };

        /// <summary>
        /// Shared logger that LogError writes to.
        /// </summary>
        public log4net.ILog AppLogFile = LogManager.GetLogger("");
        /// <summary>
        /// Passed to LicenseManager.AddLicenseData by initiateLicense.
        /// </summary>
        internal string LicenseCode = "YOUR-DOCOTIC-LICENSE-KEY";
        /// <summary>
        /// Text that addDemoWatermarkToPDF draws into a box at the page origin.
        /// </summary>
        protected string m_textDemoWatermark = "PrinoVex PDF ToolBox Demo Version. \nFor Full Version Visit: http://www.pdf-vendor.example/pdf-tool-box \n";

        /// <summary>
        /// The drive is the text before the first backslash: "D:\out\" gives "D:". The method
        /// returns true only when the file size is strictly below the free space. A path with no
        /// backslash makes IndexOf return -1, so Substring throws, and the result is a logged
        /// false.
        /// </summary>
        internal Boolean chkDiskSpace(string currentfileName, string destinationPath)
        {
            try
            {
                string destinationdrive = destinationPath.Substring(0, destinationPath.IndexOf('\\'));
                DriveInfo destDriveInfo = null;
                long availableFreeSpace = 0;
                FileInfo fileInfo = null;
                fileInfo = new FileInfo(currentfileName);
                destDriveInfo = new DriveInfo(destinationdrive);
                long fileSize = fileInfo.Length;
                availableFreeSpace = destDriveInfo.AvailableFreeSpace;
                if (fileSize >= availableFreeSpace)
                {
                    return false;
                }
                return true;
            }
            catch (Exception object_chkdiskspace)
            {
                LogError("chkDiskSpace", object_chkdiskspace);
                return false;
            }
        }

        /// <summary>
        /// Failures are only logged, so callers go on to open documents either way.
        /// </summary>
        internal void initiateLicense()
        {
            try
            {
                LicenseManager.AddLicenseData(LicenseCode);
            }
            catch (Exception ex)
            {
                LogError("initiateLicense", ex);
            }
        }

        /// <summary>
        /// Folder, base name and extension are joined with no separator, so the folder must end
        /// with one. For example, "C:\in\report.pdf", "C:\out\" and ".txt" give
        /// "C:\out\report.txt". If that file exists, attempt 0 becomes 1 and the call recurses on
        /// "report1.pdf", giving "C:\out\report1.txt". If that also exists, attempt 2 is appended
        /// to "report1", giving "report12.txt". The method returns null on any exception.
        /// </summary>
        internal string generateOutputFileName(string sourceFile, string outputFolderName, string outputFileExtention, int generationAattempt)
        {
            try
            {
                if (!Directory.Exists(outputFolderName)) //Create Destination folder if it does not exist
                {
                    Directory.CreateDirectory(outputFolderName);
                }

                //** Reading Filename from source file path
                string strNewName = Path.GetFileNameWithoutExtension(sourceFile);

                //** Getting Destination folder information
                strNewName = outputFolderName + strNewName + outputFileExtention;

                // Recursion stops at the first name that doesn't exist yet; each level appends the
                // new attempt number to the previous base name.
                if (File.Exists(strNewName) == true)
                {
                    generationAattempt = generationAattempt + 1; //File existing so increment generation

                    //Since the file already exists rename using the correct filename with ".pdf" extension
                    sourceFile = Path.GetFileNameWithoutExtension(sourceFile);
                    sourceFile = sourceFile + generationAattempt + ".pdf";
                    strNewName = generateOutputFileName(sourceFile, outputFolderName, outputFileExtention, generationAattempt);
                }

                return strNewName;
            }
            catch (Exception ex)
            {
                LogError("generateOutputFileName", ex);
                return null;
            }
        }

        /// <summary>
        /// Turns a page specification into page numbers. With a comma present, each piece is parsed
        /// on its own and unparsable pieces are dropped: "1, 3,x" gives 1 and 3, since int.TryParse
        /// accepts surrounding spaces. Listed numbers are not checked against pdfPageCount. A null
        /// specification throws inside the try, so the method returns null.
        /// </summary>
        internal List<int> stringToIntegerList(string strPageSpecification, int pdfPageCount)
        {
            try
            {
                List<int> listPageNumbers = new List<int>();
                if (strPageSpecification.Contains(","))
                {
                    string[] arrStrPageNumbers = strPageSpecification.Split(",".ToCharArray());

                    Array.ForEach(arrStrPageNumbers, s =>
                    {
                        int intPageSpecification;
                        if (int.TryParse(s, out intPageSpecification)) { listPageNumbers.Add(intPageSpecification); }
                    });

                    return listPageNumbers;
                }

                // With a page count of zero this loop never runs, so even "ALL" or a single number
                // gives an empty list.
                for (int pagenumber = 1; pagenumber <= pdfPageCount; pagenumber++)
                {
                    // Keywords are matched after ToUpper, so letter case doesn't matter: "odd"
                    // with 5 pages gives 1, 3, 5, and "EVEN" gives 2, 4.
                    switch (strPageSpecification.ToUpper())
                    {
                        case "ALL":
                            listPageNumbers.Add(pagenumber);
                            continue;

                        case "ODD":
                            if (pagenumber % 2 == 0)
                                continue;

                            listPageNumbers.Add(pagenumber);
                            continue;

                        case "EVEN":
                            if (pagenumber % 2 != 0)
                                continue;

                            listPageNumbers.Add(pagenumber);
                            continue;

                        // A single number such as "7" is added once, and setting pagenumber to the
                        // count ends the loop; the value is not range-checked. Text that doesn't
                        // parse adds nothing on any pass, so the result is an empty list.
                        default:
                            int intPageSpecification;
                            if (int.TryParse(strPageSpecification, out intPageSpecification))
                            {
                                listPageNumbers.Add(intPageSpecification);
                                pagenumber = pdfPageCount; //Single Page
                            }
                            continue;
                    }
                }

                return listPageNumbers;
            }
            catch (Exception ex)
            {
                LogError("stringToIntegerList", ex);
                return null;
            }
        }

        /// <summary>
        /// Writes three error entries: the runtime type name (a subclass such as PDFExtractText),
        /// the given function name, then the message and the stack trace.
        /// </summary>
        public void LogError(String functionName, Exception ex)
        {
            AppLogFile.Error("Function:: " + this.GetType().Name + " -> " + functionName + "()");
            AppLogFile.Error("Message: " + ex.Message);
            AppLogFile.Error("StackTrace : " + Environment.NewLine + ex.StackTrace);
             
        }
       

        /// <summary>
        /// Returns null on failure, and callers treat null as "couldn't open". A PdfException
        /// returns null with no log entry, while other exceptions are logged first. A returned
        /// document belongs to the caller, who must dispose it.
        /// </summary>
        internal PdfDocument OpenPDFDocument(String sourceFile, String password)
        {
            PdfDocument doc = null;

            try
            {
                doc = new PdfDocument(sourceFile, password);
            }
            catch (PdfException pdfEx)
            {
                string error = pdfEx.Message.ToString();
                return null;
            }
            catch (Exception ex) { this.LogError("OpenPDFDocument", ex); return null; }

            return doc;
        }

        /// <summary>
        /// Opens the source with the given password, stamps every page, then saves the result to a
        /// different path. Returns true only once the save has finished, and false if opening fails
        /// or anything throws.
        /// </summary>
        public Boolean addDemoWatermarkToPDF(string p_oldfileName, string p_newFile, string p_pdfOwnerPassword)
        {
            PdfDocument pdfDoc = null;
            try
            {
                initiateLicense();
                pdfDoc = OpenPDFDocument(p_oldfileName, p_pdfOwnerPassword);

                if (null == pdfDoc)
                    return false;

                // The same 300-by-30 box at the origin is used on every page; the RectangleF
                // converts implicitly to PdfRectangle.
                PdfRectangle r = new RectangleF(0, 0, 300, 30);

                foreach (PdfPage pdfPage in pdfDoc.Pages)
                {
                    PdfCanvas canvas = pdfPage.Canvas;

                    // A white fill is drawn first so that the blue text drawn afterwards sits on a
                    // lighter backing.
                    canvas.Brush.Color = new PdfRgbColor(Color.White);
                    canvas.Brush.Opacity = 40;
                    canvas.DrawRectangle(r, PdfDrawMode.Fill);


                    canvas.Brush.Color = new PdfRgbColor(Color.Blue);
                    //This line will set the Opcaity
                    canvas.Brush.Opacity = 100;

                    //Setting font
                    canvas.FontSize = 10;
                    // The text is left-aligned and centered vertically inside the same box as the
                    // fill.
                    canvas.DrawText(m_textDemoWatermark, r, PdfTextAlign.Left, PdfVerticalAlign.Center);
                }

                // Saving happens before Dispose, and it writes to p_newFile, so the source file is
                // left as it was.
                pdfDoc.Save(p_newFile);
                pdfDoc.Dispose();

                return true;
            }
            catch (Exception ex) { this.LogError("addDemoWatermarkToPDF", ex); return false; }
        }
    }
}
