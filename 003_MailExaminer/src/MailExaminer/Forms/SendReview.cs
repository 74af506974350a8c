using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MailExaminer.Classes;
using Logger;
using SYSLocalLibrary;

namespace MailExaminer.Forms
{
    /// <summary>
    /// This Form asks for the reviewer's e-mail address, the subject and the message of the review mail
    /// and, when the review goes to a shared location, for that location. It is shown when a send for
    /// review starts, before the review is exported or uploaded.
    /// On OK, the values are stored in MessageClass for the send-for-review routes.
    /// </summary>
    public class SendReview : Form
    {
        #region Instance Variables
        /// <summary>
        /// Used as the form's Name and Text and as the tag for logged errors.
        /// </summary>
        private const string CLASS_NAME = "SendReview";
        private IContainer components;
        private Panel panel_Main;
        private Panel panel_Header;
        private Label lblCaptionHeader;
        private Panel panel_Body;
        private GroupBox groupBox_Mail;
        private Label label_To;
        private TextBox textBox_To;
        private Label label_Subject;
        private TextBox textBox_Subject;
        private Label label_Message;
        private TextBox textBox_Message;
        private GroupBox groupBox_SharedLocation;
        private Label label_Location;
        private TextBox textBox_Location;
        private Panel panel_Bottom;
        private Button button_OK;
        private Button button_Cancel;
        private ExceptionLogger m_objLogFile;
        private ClassResourceManager m_objLocalLibrary;
        /// <summary>
        /// True for the shared-location route: only then is the location shown and stored.
        /// </summary>
        private bool m_blSharedLocation;
        /// <summary>
        /// Stays false unless Cancel is clicked, so a form closed by OK reads as not cancelled.
        /// </summary>
        internal bool m_blCancel;
        #endregion
        #region Constructor
        /// <summary>
        /// The boxes show the values of the last send for review. With no resource manager,
        /// initLocalizationStrings returns at once and the designer captions stay in place.
        /// </summary>
        public SendReview(bool p_blSharedLocation, ClassResourceManager p_objLocalMGR, BusinessLogic p_objBussinessLogic, Font p_objFont)
        {
            m_objLogFile = new ExceptionLogger(CLASS_NAME);
            InitializeComponent();
            m_objLocalLibrary = p_objLocalMGR;
            m_blSharedLocation = p_blSharedLocation;
            // intialize localization
            initLocalizationStrings();
            // set the fonts
            if (p_objFont != null)
            {
                p_objBussinessLogic.SetFont(p_objFont, Controls);
                Font objFont = new Font(p_objFont, FontStyle.Bold);
                lblCaptionHeader.Font = objFont;
                button_OK.Font = objFont;
                button_Cancel.Font = objFont;
            }
            // The shared location is asked for the shared-location route only; the mail route
            // closes the gap it leaves.
            if (!m_blSharedLocation)
            {
                groupBox_SharedLocation.Visible = false;
                this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - groupBox_SharedLocation.Height - 6);
            }
            textBox_To.Text = MessageClass.str_SendForReviewReviewerEmail;
            textBox_Subject.Text = MessageClass.str_SendForReviewSubject;
            textBox_Message.Text = MessageClass.str_SendForReviewMessage;
            textBox_Location.Text = MessageClass.str_SendForReviewSharedLocation;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Releases the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SendReview));
            this.panel_Main = new Panel();
            this.panel_Header = new Panel();
            this.lblCaptionHeader = new Label();
            this.panel_Body = new Panel();
            this.groupBox_Mail = new GroupBox();
            this.label_To = new Label();
            this.textBox_To = new TextBox();
            this.label_Subject = new Label();
            this.textBox_Subject = new TextBox();
            this.label_Message = new Label();
            this.textBox_Message = new TextBox();
            this.groupBox_SharedLocation = new GroupBox();
            this.label_Location = new Label();
            this.textBox_Location = new TextBox();
            this.panel_Bottom = new Panel();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            this.panel_Main.SuspendLayout();
            this.panel_Header.SuspendLayout();
            this.panel_Body.SuspendLayout();
            this.groupBox_Mail.SuspendLayout();
            this.groupBox_SharedLocation.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Main
            // 
            this.panel_Main.BorderStyle = BorderStyle.FixedSingle;
            this.panel_Main.Controls.Add(this.panel_Body);
            this.panel_Main.Controls.Add(this.panel_Bottom);
            this.panel_Main.Controls.Add(this.panel_Header);
            this.panel_Main.Dock = DockStyle.Fill;
            this.panel_Main.Location = new Point(0, 0);
            this.panel_Main.Margin = new Padding(0);
            this.panel_Main.Name = "panel_Main";
            this.panel_Main.Size = new Size(496, 322);
            this.panel_Main.TabIndex = 0;
            // 
            // panel_Header
            // 
            this.panel_Header.BackgroundImage = MailExaminer.Properties.Resources.TitleBack;
            this.panel_Header.Controls.Add(this.lblCaptionHeader);
            this.panel_Header.Dock = DockStyle.Top;
            this.panel_Header.Location = new Point(0, 0);
            this.panel_Header.Margin = new Padding(0);
            this.panel_Header.Name = "panel_Header";
            this.panel_Header.Size = new Size(494, 21);
            this.panel_Header.TabIndex = 2;
            // 
            // lblCaptionHeader
            // 
            this.lblCaptionHeader.AutoSize = true;
            this.lblCaptionHeader.BackColor = Color.Transparent;
            this.lblCaptionHeader.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblCaptionHeader.ForeColor = Color.White;
            this.lblCaptionHeader.Location = new Point(2, 3);
            this.lblCaptionHeader.Name = "lblCaptionHeader";
            this.lblCaptionHeader.Size = new Size(102, 14);
            this.lblCaptionHeader.TabIndex = 0;
            this.lblCaptionHeader.Text = "Send for Review";
            // 
            // panel_Body
            // 
            this.panel_Body.BackColor = Color.FromArgb(228, 237, 254);
            this.panel_Body.Controls.Add(this.groupBox_Mail);
            this.panel_Body.Controls.Add(this.groupBox_SharedLocation);
            this.panel_Body.Dock = DockStyle.Fill;
            this.panel_Body.Location = new Point(0, 21);
            this.panel_Body.Margin = new Padding(0);
            this.panel_Body.Name = "panel_Body";
            this.panel_Body.Size = new Size(494, 266);
            this.panel_Body.TabIndex = 0;
            // 
            // groupBox_Mail
            // 
            this.groupBox_Mail.Controls.Add(this.label_To);
            this.groupBox_Mail.Controls.Add(this.textBox_To);
            this.groupBox_Mail.Controls.Add(this.label_Subject);
            this.groupBox_Mail.Controls.Add(this.textBox_Subject);
            this.groupBox_Mail.Controls.Add(this.label_Message);
            this.groupBox_Mail.Controls.Add(this.textBox_Message);
            this.groupBox_Mail.ForeColor = Color.MidnightBlue;
            this.groupBox_Mail.Location = new Point(8, 6);
            this.groupBox_Mail.Name = "groupBox_Mail";
            this.groupBox_Mail.Size = new Size(478, 190);
            this.groupBox_Mail.TabIndex = 0;
            this.groupBox_Mail.TabStop = false;
            this.groupBox_Mail.Text = "Send by mail";
            // 
            // label_To
            // 
            this.label_To.AutoSize = true;
            this.label_To.ForeColor = Color.Black;
            this.label_To.Location = new Point(10, 25);
            this.label_To.Name = "label_To";
            this.label_To.Size = new Size(24, 14);
            this.label_To.TabIndex = 0;
            this.label_To.Text = "To:";
            // 
            // textBox_To
            // 
            this.textBox_To.Location = new Point(90, 22);
            this.textBox_To.Name = "textBox_To";
            this.textBox_To.Size = new Size(376, 22);
            this.textBox_To.TabIndex = 1;
            // 
            // label_Subject
            // 
            this.label_Subject.AutoSize = true;
            this.label_Subject.ForeColor = Color.Black;
            this.label_Subject.Location = new Point(10, 55);
            this.label_Subject.Name = "label_Subject";
            this.label_Subject.Size = new Size(52, 14);
            this.label_Subject.TabIndex = 2;
            this.label_Subject.Text = "Subject:";
            // 
            // textBox_Subject
            // 
            this.textBox_Subject.Location = new Point(90, 52);
            this.textBox_Subject.Name = "textBox_Subject";
            this.textBox_Subject.Size = new Size(376, 22);
            this.textBox_Subject.TabIndex = 3;
            // 
            // label_Message
            // 
            this.label_Message.AutoSize = true;
            this.label_Message.ForeColor = Color.Black;
            this.label_Message.Location = new Point(10, 85);
            this.label_Message.Name = "label_Message";
            this.label_Message.Size = new Size(58, 14);
            this.label_Message.TabIndex = 4;
            this.label_Message.Text = "Message:";
            // 
            // textBox_Message
            // 
            this.textBox_Message.Location = new Point(90, 82);
            this.textBox_Message.Multiline = true;
            this.textBox_Message.Name = "textBox_Message";
            this.textBox_Message.ScrollBars = ScrollBars.Vertical;
            this.textBox_Message.Size = new Size(376, 96);
            this.textBox_Message.TabIndex = 5;
            // 
            // groupBox_SharedLocation
            // 
            this.groupBox_SharedLocation.Controls.Add(this.label_Location);
            this.groupBox_SharedLocation.Controls.Add(this.textBox_Location);
            this.groupBox_SharedLocation.ForeColor = Color.MidnightBlue;
            this.groupBox_SharedLocation.Location = new Point(8, 202);
            this.groupBox_SharedLocation.Name = "groupBox_SharedLocation";
            this.groupBox_SharedLocation.Size = new Size(478, 56);
            this.groupBox_SharedLocation.TabIndex = 1;
            this.groupBox_SharedLocation.TabStop = false;
            this.groupBox_SharedLocation.Text = "Send to shared location";
            // 
            // label_Location
            // 
            this.label_Location.AutoSize = true;
            this.label_Location.ForeColor = Color.Black;
            this.label_Location.Location = new Point(10, 25);
            this.label_Location.Name = "label_Location";
            this.label_Location.Size = new Size(56, 14);
            this.label_Location.TabIndex = 0;
            this.label_Location.Text = "Location:";
            // 
            // textBox_Location
            // 
            this.textBox_Location.Location = new Point(90, 22);
            this.textBox_Location.Name = "textBox_Location";
            this.textBox_Location.Size = new Size(376, 22);
            this.textBox_Location.TabIndex = 1;
            // 
            // panel_Bottom
            // 
            this.panel_Bottom.BackgroundImage = MailExaminer.Properties.Resources.back3;
            this.panel_Bottom.Controls.Add(this.button_OK);
            this.panel_Bottom.Controls.Add(this.button_Cancel);
            this.panel_Bottom.Dock = DockStyle.Bottom;
            this.panel_Bottom.Location = new Point(0, 287);
            this.panel_Bottom.Margin = new Padding(0);
            this.panel_Bottom.Name = "panel_Bottom";
            this.panel_Bottom.Size = new Size(494, 33);
            this.panel_Bottom.TabIndex = 1;
            // 
            // button_OK
            // 
            this.button_OK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button_OK.FlatStyle = FlatStyle.Flat;
            this.button_OK.ForeColor = Color.MidnightBlue;
            this.button_OK.Location = new Point(328, 5);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new Size(75, 23);
            this.button_OK.TabIndex = 2;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button_Cancel.FlatStyle = FlatStyle.Flat;
            this.button_Cancel.ForeColor = Color.MidnightBlue;
            this.button_Cancel.Location = new Point(409, 5);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(75, 23);
            this.button_Cancel.TabIndex = 3;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new EventHandler(this.button_Cancel_Click);
            // 
            // SendReview
            // 
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_Cancel;
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(496, 322);
            this.Controls.Add(this.panel_Main);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = CLASS_NAME;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = CLASS_NAME;
            this.panel_Main.ResumeLayout(false);
            this.panel_Header.ResumeLayout(false);
            this.panel_Header.PerformLayout();
            this.panel_Body.ResumeLayout(false);
            this.groupBox_Mail.ResumeLayout(false);
            this.groupBox_Mail.PerformLayout();
            this.groupBox_SharedLocation.ResumeLayout(false);
            this.groupBox_SharedLocation.PerformLayout();
            this.panel_Bottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Replaces the designer captions with strings for MessageClass.str_SelectedLanguage. Call
        /// it only after InitializeComponent, because it writes to controls created there.
        /// </summary>
        private void initLocalizationStrings()
        {
            // without a resource manager the default captions remain
            if (m_objLocalLibrary == null)
            {
                return;
            }
            lblCaptionHeader.Text = m_objLocalLibrary.GetString(ResourceMapper.SNEDREVIEWFORM_CAPTION_FORMHEADER, MessageClass.str_SelectedLanguage);
            groupBox_Mail.Text = m_objLocalLibrary.GetString(ResourceMapper.SENDREVIEWFORM_GROUPBOX_MAIL, MessageClass.str_SelectedLanguage);
            groupBox_SharedLocation.Text = m_objLocalLibrary.GetString(ResourceMapper.SENDREVIEWFORM_GROUPBOX_SHAREDLOC, MessageClass.str_SelectedLanguage);
            label_To.Text = m_objLocalLibrary.GetString(ResourceMapper.SENDREVIEWFORM_LABEL_TO, MessageClass.str_SelectedLanguage);
            label_Subject.Text = m_objLocalLibrary.GetString(ResourceMapper.SENDREVIEWFORM_LABEL_SUBJECT, MessageClass.str_SelectedLanguage);
            label_Message.Text = m_objLocalLibrary.GetString(ResourceMapper.SENDREVIEWFORM_LABEL_MESSAGE, MessageClass.str_SelectedLanguage);
            label_Location.Text = m_objLocalLibrary.GetString(ResourceMapper.SENDREVIEWFORM_LABEL_LOCATION, MessageClass.str_SelectedLanguage);
            button_OK.Text = m_objLocalLibrary.GetString("COMMON_ACTION_OK", MessageClass.str_SelectedLanguage);
            button_Cancel.Text = m_objLocalLibrary.GetString("COMMON_ACTION_CANCEL", MessageClass.str_SelectedLanguage);
        }

        #endregion

        #region Event Handler
        /// <summary>
        /// An empty reviewer address raises an alert and the dialog stays open with m_blCancel
        /// still false. Otherwise the entries go to MessageClass and the dialog closes.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // check if the reviewer's address is empty
                if (string.IsNullOrEmpty(textBox_To.Text))
                {
                    PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ENTER_REVIEWER_EMAIL_ADDRESS, PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                    return;
                }

                //Get the values entered
                MessageClass.str_SendForReviewReviewerEmail = textBox_To.Text;
                MessageClass.str_SendForReviewSubject = textBox_Subject.Text;
                MessageClass.str_SendForReviewMessage = textBox_Message.Text;
                if (m_blSharedLocation)
                {
                    MessageClass.str_SendForReviewSharedLocation = textBox_Location.Text;
                }
                //Close the Send for Review form
                this.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "button_OK_Click", ex);
            }
        }

        /// <summary>
        /// This event has the purpose to close this form when the Cancel Button
        /// is clicked; nothing is sent.
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // This flag is set before Close so callers can tell a cancel apart from OK once
                // the dialog has closed.
                m_blCancel = true;
                this.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "button_Cancel_Click", ex);
            }
        }
        #endregion

    }
}
