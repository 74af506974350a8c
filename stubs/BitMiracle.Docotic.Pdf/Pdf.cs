// Stand-in for the BitMiracle.Docotic.Pdf library (not served): only the members 006 ReadPDF calls,
// written from its callers. Reading and saving are handed on to PdfPig; the licence call does nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using UglyToad.PdfPig.Exceptions;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace BitMiracle.Docotic
{
    public static class LicenseManager
    {
        /// <summary>The library's own key; the stand-in needs none.</summary>
        public static void AddLicenseData(string licenseData) { }
    }
}

namespace BitMiracle.Docotic.Pdf
{
    public class PdfException : Exception
    {
        public PdfException(string message, Exception inner) : base(message, inner) { }
    }

    public enum PdfDrawMode { Fill }
    public enum PdfTextAlign { Left }
    public enum PdfVerticalAlign { Center }

    public class PdfDocument : IDisposable
    {
        private readonly UglyToad.PdfPig.PdfDocument m_objDocument;
        private readonly List<PdfPage> m_objPages = new List<PdfPage>();

        public PdfDocument(string path, string password)
        {
            try
            {
                m_objDocument = UglyToad.PdfPig.PdfDocument.Open(path, new ParsingOptions { Password = password });
            }
            catch (Exception ex) when (ex is PdfDocumentEncryptedException || ex is PdfDocumentFormatException)
            {
                throw new PdfException(ex.Message, ex);
            }
            foreach (UglyToad.PdfPig.Content.Page page in m_objDocument.GetPages())
                m_objPages.Add(new PdfPage(page));
        }

        public int PageCount { get { return m_objPages.Count; } }
        public List<PdfPage> Pages { get { return m_objPages; } }

        /// <summary>Writes the pages with what was drawn on their canvases.</summary>
        public void Save(string path)
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
            for (int i = 0; i < m_objPages.Count; i++)
            {
                PdfPageBuilder page = builder.AddPage(m_objDocument, i + 1);
                foreach (Action<PdfPageBuilder, PdfDocumentBuilder.AddedFont> draw in m_objPages[i].Canvas.m_objDrawings)
                    draw(page, font);
            }
            File.WriteAllBytes(path, builder.Build());
        }

        public void Dispose() { m_objDocument.Dispose(); }
    }

    public class PdfPage
    {
        private readonly UglyToad.PdfPig.Content.Page m_objPage;
        public PdfCanvas Canvas { get; } = new PdfCanvas();

        internal PdfPage(UglyToad.PdfPig.Content.Page page) { m_objPage = page; }

        public string GetText() { return ContentOrderTextExtractor.GetText(m_objPage); }
        public string GetTextWithFormatting() { return ContentOrderTextExtractor.GetText(m_objPage, true); }
    }

    public class PdfRgbColor
    {
        internal readonly Color m_objColor;
        public PdfRgbColor(Color color) { m_objColor = color; }
    }

    public class PdfBrush
    {
        public PdfRgbColor Color { get; set; } = new PdfRgbColor(System.Drawing.Color.Black);
        public int Opacity { get; set; } = 100;
    }

    public struct PdfRectangle
    {
        internal RectangleF m_objRect;
        public static implicit operator PdfRectangle(RectangleF rect) { return new PdfRectangle { m_objRect = rect }; }
    }

    /// <summary>Records what is drawn; PdfDocument.Save draws it on the page.</summary>
    public class PdfCanvas
    {
        internal readonly List<Action<PdfPageBuilder, PdfDocumentBuilder.AddedFont>> m_objDrawings = new List<Action<PdfPageBuilder, PdfDocumentBuilder.AddedFont>>();
        public PdfBrush Brush { get; } = new PdfBrush();
        public double FontSize { get; set; } = 12;

        public void DrawRectangle(PdfRectangle rect, PdfDrawMode mode)
        {
            Color c = Brush.Color.m_objColor;
            RectangleF r = rect.m_objRect;
            m_objDrawings.Add((p, f) => { p.SetTextAndFillColor(c.R, c.G, c.B); p.DrawRectangle(new PdfPoint(r.X, r.Y), r.Width, r.Height, 0, true); });
        }

        public void DrawText(string text, PdfRectangle rect, PdfTextAlign align, PdfVerticalAlign verticalAlign)
        {
            Color c = Brush.Color.m_objColor;
            RectangleF r = rect.m_objRect;
            double size = FontSize;
            string[] lines = text.TrimEnd('\n').Split('\n');
            m_objDrawings.Add((p, f) =>
            {
                p.SetTextAndFillColor(c.R, c.G, c.B);
                double y = r.Y + (r.Height + lines.Length * size) / 2 - size;
                foreach (string line in lines) { p.AddText(line.Trim(), size, new PdfPoint(r.X, y), f); y -= size; }
            });
        }
    }
}
