// Stand-in for the MailConverterX COM component (Windows only, not served): only the members 001 HTMLWriter
// calls, written from its callers. It turns an EML file into one HTML page with MimeKit and honours the
// options HTMLWriter passes: -sender, -rcpt, -cc, -date, -subject, -attach, -images (each ":off" to hide),
// -sattach, -rfcheaders and -css "file"; the others (-c HTML, page and header settings) change nothing here.
// Attachments are saved beside the page (with -sattach in the folder <page name>_Attachments) and linked.
// A write failure is thrown as IOException; any other failure is reported through ErrorMessage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;

namespace MailConverter
{
    public interface IMailConverterX
    {
        string ErrorMessage { get; }
        void Convert(string source, string destination, string options);
    }

    public class MailConverterX : IMailConverterX
    {
        public string ErrorMessage { get; private set; }

        public void Convert(string source, string destination, string options)
        {
            ErrorMessage = "";
            MimeMessage message;
            try
            {
                message = MimeMessage.Load(source);
            }
            catch (Exception ex) when (!(ex is IOException))
            {
                ErrorMessage = ex.Message;
                return;
            }
            HashSet<string> off = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            HashSet<string> on = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match m in Regex.Matches(options ?? "", "-(\\w+)(:off)?"))
                (m.Groups[2].Success ? off : on).Add(m.Groups[1].Value);
            Match css = Regex.Match(options ?? "", "-css\\s+\"([^\"]*)\"");

            string page = destination.Replace('\\', Path.DirectorySeparatorChar);
            string dir = Path.GetDirectoryName(page);
            string name = Path.GetFileNameWithoutExtension(page);
            StringBuilder html = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>" + Encode(message.Subject) + "</title>");
            if (css.Success && File.Exists(css.Groups[1].Value))
                html.Append("<style>").Append(File.ReadAllText(css.Groups[1].Value)).Append("</style>");
            html.Append("</head><body><table id=\"header_table\">");
            if (!off.Contains("sender")) Row(html, "from", "From", message.From.ToString());
            if (!off.Contains("rcpt")) Row(html, "to", "To", message.To.ToString());
            if (!off.Contains("cc") && message.Cc.Count > 0) Row(html, "cc", "CC", message.Cc.ToString());
            if (!off.Contains("date")) Row(html, "date", "Date", message.Date.LocalDateTime.ToString());
            if (!off.Contains("subject")) Row(html, "subject", "Subject", message.Subject);

            if (!off.Contains("attach"))
            {
                string folder = on.Contains("sattach") ? name + "_Attachments" : "";
                List<string> links = new List<string>();
                foreach (MimeEntity entity in message.Attachments)
                {
                    string file = SaveAttachment(entity, Path.Combine(dir, folder));
                    string href = folder == "" ? file : folder + "/" + file;
                    links.Add("<a href=\"" + Uri.EscapeDataString(href).Replace("%2F", "/") + "\">" + Encode(file) + "</a>");
                }
                if (links.Count > 0)
                    html.Append("<tr id=\"attach_row\"><td id=\"attach_caption\">Attachments:</td><td id=\"attach_text\">")
                        .Append(string.Join(", ", links)).Append("</td></tr>");
            }
            html.Append("</table>");
            if (on.Contains("rfcheaders"))
                html.Append("<pre id=\"rfc_headers\">").Append(Encode(string.Join("\n", message.Headers))).Append("</pre>");
            html.Append("<hr><div id=\"msg_body\">").Append(Body(message, !off.Contains("images"))).Append("</div></body></html>");
            File.WriteAllText(page, html.ToString(), Encoding.UTF8);
        }

        private static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text ?? "");
        }

        private static void Row(StringBuilder html, string id, string caption, string text)
        {
            html.Append("<tr id=\"" + id + "_row\"><td id=\"" + id + "_caption\">" + caption + ":</td><td id=\"" + id + "_text\">")
                .Append(Encode(text)).Append("</td></tr>");
        }

        /// <summary>The HTML body (inline images as data URLs, or left out) or else the plain text.</summary>
        private static string Body(MimeMessage message, bool showImages)
        {
            string body = message.HtmlBody;
            if (body == null)
                return "<pre style=\"white-space: pre-wrap\">" + Encode(message.TextBody) + "</pre>";
            Match inner = Regex.Match(body, "<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (inner.Success)
                body = inner.Groups[1].Value;
            return Regex.Replace(body, "cid:([^\"'\\s>]+)", m =>
            {
                if (!showImages)
                    return "";
                foreach (MimeEntity entity in message.BodyParts)
                {
                    MimePart part = entity as MimePart;
                    if (part != null && part.ContentId == m.Groups[1].Value)
                    {
                        using (MemoryStream data = new MemoryStream())
                        {
                            part.Content.DecodeTo(data);
                            return "data:" + part.ContentType.MimeType + ";base64," + System.Convert.ToBase64String(data.ToArray());
                        }
                    }
                }
                return m.Value;
            });
        }

        /// <summary>Saves one attachment in the folder under a free name and returns that name.</summary>
        private static string SaveAttachment(MimeEntity entity, string folder)
        {
            MessagePart embedded = entity as MessagePart;
            string file = embedded != null ? (embedded.Message.Subject ?? "message") + ".eml" : ((MimePart)entity).FileName ?? "attachment";
            foreach (char c in Path.GetInvalidFileNameChars())
                file = file.Replace(c, '_');
            file = file.Replace('\\', '_');
            Directory.CreateDirectory(folder);
            string stem = Path.GetFileNameWithoutExtension(file), ext = Path.GetExtension(file);
            for (int n = 1; File.Exists(Path.Combine(folder, file)); n++)
                file = stem + "(" + n + ")" + ext;
            using (FileStream stream = File.Create(Path.Combine(folder, file)))
            {
                if (embedded != null)
                    embedded.Message.WriteTo(stream);
                else
                    ((MimePart)entity).Content.DecodeTo(stream);
            }
            return file;
        }
    }
}
