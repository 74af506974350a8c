using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter;
using GalneVan.Widgets.SysMessagingPreviewList.TabPages.View;
using TORTEZA.SysMessagingItems;

namespace GalneVan.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Preview of one messaging item in tabs: header, message and attachments of a mail; preview
    /// and hex dump of an attachment; the details of a contact; and the comments of the item.
    /// </summary>
    public class SysPreviewTabControl : TabControl
    {
        #region Declarations

        private const string CLASS_NAME = "SysPreviewTabControl";

        public static string AppDestinationPath;
        public static string PreviewFolderPath;
        public static string Image_NoPreviewAvailableFilePath;
        public static string DSOFramerDllPath;

        public delegate object RequestItem(object p_itemID);
        public delegate void SubmitComments(string p_strComment);
        public delegate string GetComments();
        public delegate void ProcessingTask(string p_itemType);

        /// <summary>
        /// Asks the host for the full item (an attachment with its data) behind an item ID.
        /// </summary>
        public event RequestItem OnRequestItem;
        public event SubmitComments OnSubmitComments;
        public event GetComments OnGetComments;
        public event ProcessingTask ShowProcessing;
        public event ProcessingTask HideProcessing;

        public bool ShowCutOption { get; set; }
        public bool ShowPasteOption { get; set; }

        private bool m_blShowCommentsView;

        private readonly TabPage m_pageHeader = new TabPage("Header");
        private readonly MessageHeaderView m_objHeaderView = new MessageHeaderView();
        private readonly TabPage m_pageMessage = new TabPage("Message");
        private readonly RichTextBox m_txtMessage = new RichTextBox { Name = "txtMessage", Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White };
        private readonly TabPage m_pageAttachments = new TabPage("Attachments");
        private readonly ListView m_lvAttachments = new ListView { Name = "lvAttachments", Dock = DockStyle.Top, Height = 110, View = System.Windows.Forms.View.Details, FullRowSelect = true, MultiSelect = false };
        private readonly AttachmentPreviewPane m_objMailAttachmentPane = new AttachmentPreviewPane();
        private readonly TabPage m_pagePreview = new TabPage("Preview");
        private readonly AttachmentPreviewPane m_objAttachmentPane = new AttachmentPreviewPane();
        private readonly TabPage m_pageHex = new TabPage("Hex");
        private readonly RichTextBox m_txtHex = new RichTextBox { Name = "txtHex", Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White, Font = new Font(FontFamily.GenericMonospace, 9F), WordWrap = false };
        private readonly TabPage m_pageContact = new TabPage("Contact");
        private readonly RichTextBox m_txtContact = new RichTextBox { Name = "txtContact", Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White };
        private readonly TabPage m_pageComments = new TabPage("Comments");
        private readonly TextBox m_txtComments = new TextBox { Name = "txtComments", Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        private readonly Button m_btnSubmitComments = new Button { Text = "Submit", Dock = DockStyle.Bottom };

        #endregion Declarations

        #region Constructor

        public SysPreviewTabControl()
        {
            try
            {
                m_pageHeader.Controls.Add(m_objHeaderView);
                m_pageMessage.Controls.Add(m_txtMessage);
                m_lvAttachments.Columns.Add("Name", 250);
                m_lvAttachments.Columns.Add("Size", 90);
                m_lvAttachments.SelectedIndexChanged += new EventHandler(m_lvAttachments_SelectedIndexChanged);
                m_pageAttachments.Controls.Add(m_objMailAttachmentPane);
                m_pageAttachments.Controls.Add(m_lvAttachments);
                m_pagePreview.Controls.Add(m_objAttachmentPane);
                m_pageHex.Controls.Add(m_txtHex);
                m_pageContact.Controls.Add(m_txtContact);
                m_pageComments.Controls.Add(m_txtComments);
                m_pageComments.Controls.Add(m_btnSubmitComments);
                m_btnSubmitComments.Click += new EventHandler(m_btnSubmitComments_Click);
                ShowAllMailTabsWithoutComment();
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "Constructor", ex);
            }
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Whether the comments tab is shown with the item's tabs.
        /// </summary>
        public bool ShowCommentsView
        {
            get { return m_blShowCommentsView; }
            set
            {
                m_blShowCommentsView = value;
                if (value && !TabPages.Contains(m_pageComments))
                {
                    TabPages.Add(m_pageComments);
                }
                else if (!value)
                {
                    TabPages.Remove(m_pageComments);
                }
            }
        }

        public void SelectCommentsView()
        {
            if (TabPages.Contains(m_pageComments))
            {
                SelectedTab = m_pageComments;
            }
        }

        /// <summary>
        /// The tab titles are fixed texts, so a language change leaves them as they are.
        /// </summary>
        public void OnLanguageChanged(string p_strLanguage)
        {
        }

        public virtual void ShowAllMailTabs()
        {
            ShowTabs(m_pageHeader, m_pageMessage, m_pageAttachments);
        }

        public void ShowAllMailTabsWithoutComment()
        {
            ShowCommentsView = false;
            ShowAllMailTabs();
        }

        public void ShowAllContactTabs()
        {
            ShowTabs(m_pageContact);
        }

        /// <summary>
        /// Shows a Mail, Attachment or ContactItem in the tabs; null empties them.
        /// </summary>
        public void SetObjectToView(object p_objItem)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new Action<object>(SetObjectToView), p_objItem);
                    return;
                }
                ResetViews();
                object objShown = p_objItem;
                Attachment objAttachment = p_objItem as Attachment;
                if (objAttachment != null)
                {
                    string strFilePath = m_objAttachmentPane.ShowAttachment(objAttachment);
                    ShowHex(strFilePath);
                    if (objAttachment.IsEmbeded)
                    {
                        objShown = objAttachment.EmbeddedMessage;
                    }
                }
                if (objShown is Mail)
                {
                    ShowMail((Mail)objShown);
                }
                else if (objShown is ContactItem)
                {
                    m_txtContact.Text = GetItemDetails(objShown);
                }
                if (p_objItem != null && m_blShowCommentsView && OnGetComments != null)
                {
                    m_txtComments.Text = OnGetComments();
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "SetObjectToView", ex);
            }
        }

        /// <summary>
        /// The public properties and fields of an item that hold a value, one "Name: value" a line.
        /// </summary>
        internal static string GetItemDetails(object p_objItem)
        {
            StringBuilder sbDetails = new StringBuilder();
            foreach (MemberInfo objMember in p_objItem.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                object objValue = null;
                if (objMember is PropertyInfo && ((PropertyInfo)objMember).GetIndexParameters().Length == 0)
                {
                    objValue = ((PropertyInfo)objMember).GetValue(p_objItem, null);
                }
                else if (objMember is FieldInfo)
                {
                    objValue = ((FieldInfo)objMember).GetValue(p_objItem);
                }
                if ((objValue is string || objValue is DateTime || (objValue != null && objValue.GetType().IsPrimitive)) && Convert.ToString(objValue).Length > 0)
                {
                    sbDetails.AppendLine(objMember.Name + ": " + objValue);
                }
            }
            return sbDetails.ToString();
        }

        #endregion Public Methods

        #region Private Methods

        protected void ShowTabs(params TabPage[] p_arrPages)
        {
            TabPages.Clear();
            TabPages.AddRange(p_arrPages);
            if (m_blShowCommentsView)
            {
                TabPages.Add(m_pageComments);
            }
        }

        protected void ShowAttachmentTabs()
        {
            ShowTabs(m_pagePreview, m_pageHex);
        }

        private void ResetViews()
        {
            m_objHeaderView.ResetControl();
            m_txtMessage.Clear();
            m_lvAttachments.Items.Clear();
            m_objMailAttachmentPane.ShowAttachment(null);
            m_objAttachmentPane.ShowAttachment(null);
            m_txtHex.Clear();
            m_txtContact.Clear();
            m_txtComments.Clear();
        }

        private void ShowMail(Mail p_objMail)
        {
            m_objHeaderView.ShowItem(p_objMail);
            if (!string.IsNullOrEmpty(p_objMail.Body))
            {
                m_txtMessage.Text = p_objMail.Body;
            }
            else if (!string.IsNullOrEmpty(p_objMail.HTMLBody))
            {
                m_txtMessage.Text = WebUtility.HtmlDecode(Regex.Replace(p_objMail.HTMLBody, "<[^>]*>", string.Empty));
            }
            if (p_objMail.Attachments != null)
            {
                foreach (Attachment objAttachment in p_objMail.Attachments)
                {
                    ListViewItem objItem = new ListViewItem(new string[] { objAttachment.FileName, Convert.ToString(objAttachment.FileSize) });
                    objItem.Tag = objAttachment;
                    m_lvAttachments.Items.Add(objItem);
                }
            }
        }

        private void ShowHex(string p_strFilePath)
        {
            if (string.IsNullOrEmpty(p_strFilePath) || !File.Exists(p_strFilePath))
            {
                return;
            }
            byte[] arrBytes = File.ReadAllBytes(p_strFilePath);
            StringBuilder sbHex = new StringBuilder();
            for (int intOffset = 0; intOffset < arrBytes.Length; intOffset += 16)
            {
                int intCount = Math.Min(16, arrBytes.Length - intOffset);
                sbHex.Append(intOffset.ToString("X8")).Append("  ");
                sbHex.Append(BitConverter.ToString(arrBytes, intOffset, intCount).Replace('-', ' ').PadRight(49));
                for (int i = intOffset; i < intOffset + intCount; i++)
                {
                    sbHex.Append(arrBytes[i] >= 32 && arrBytes[i] < 127 ? (char)arrBytes[i] : '.');
                }
                sbHex.AppendLine();
            }
            m_txtHex.Text = sbHex.ToString();
        }

        /// <summary>
        /// Fetches the selected attachment of the mail from the host and previews it.
        /// </summary>
        private void m_lvAttachments_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_lvAttachments.SelectedItems.Count == 0)
                {
                    return;
                }
                Attachment objAttachment = (Attachment)m_lvAttachments.SelectedItems[0].Tag;
                if (OnRequestItem != null && objAttachment.Attachment_ID != null)
                {
                    if (ShowProcessing != null)
                    {
                        ShowProcessing("Attachment");
                    }
                    objAttachment = (OnRequestItem(objAttachment.Attachment_ID) as Attachment) ?? objAttachment;
                    if (HideProcessing != null)
                    {
                        HideProcessing("Attachment");
                    }
                }
                m_objMailAttachmentPane.ShowAttachment(objAttachment);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "m_lvAttachments_SelectedIndexChanged", ex);
            }
        }

        private void m_btnSubmitComments_Click(object sender, EventArgs e)
        {
            if (OnSubmitComments != null)
            {
                OnSubmitComments(m_txtComments.Text);
            }
        }

        #endregion Private Methods
    }

    /// <summary>
    /// Shows an attachment in the Office document viewer, or the "no preview available" image
    /// when the viewer cannot open it.
    /// </summary>
    internal class AttachmentPreviewPane : Panel
    {
        private readonly AxDSOFramer.AxFramerControl m_objFramer = new AxDSOFramer.AxFramerControl { Dock = DockStyle.Fill, Visible = false };
        private readonly PictureBox m_picNoPreview = new PictureBox { Name = "picNoPreview", Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.CenterImage, BackColor = Color.White, Visible = false };

        public AttachmentPreviewPane()
        {
            Dock = DockStyle.Fill;
            Controls.Add(m_objFramer);
            Controls.Add(m_picNoPreview);
        }

        /// <summary>
        /// Writes the attachment to the preview folder and shows it; returns the file's path.
        /// </summary>
        internal string ShowAttachment(Attachment p_objAttachment)
        {
            m_objFramer.Visible = false;
            m_picNoPreview.Visible = false;
            if (p_objAttachment == null)
            {
                return null;
            }
            string strFilePath = (string)new AttachmentHexViewPresenter().InitViewDetails(p_objAttachment);
            try
            {
                m_objFramer.Open(strFilePath);
                m_objFramer.Visible = true;
            }
            catch (Exception)
            {
                if (m_picNoPreview.Image == null && File.Exists(SysPreviewTabControl.Image_NoPreviewAvailableFilePath))
                {
                    m_picNoPreview.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(SysPreviewTabControl.Image_NoPreviewAvailableFilePath)));
                }
                m_picNoPreview.Visible = true;
            }
            return strFilePath;
        }
    }
}
