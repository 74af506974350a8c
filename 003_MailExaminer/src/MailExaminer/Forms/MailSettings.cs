/*
 * Shows a borderless dialog where the user enters an SMTP server, a sender address, a password and
 * a port for sending mail. Both constructors build the controls, apply translated captions when a
 * resource manager is given, and prefill each box only from a non-empty argument. Save checks the
 * four boxes in order, alerts on the first empty one, and otherwise writes all four values into
 * the shared MessageClass.MailSetting and closes. Cancel sets m_blCancel and closes without
 * touching the shared settings. Exceptions in either handler are logged rather than rethrown.
 */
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
    /// This Form is used for Configuring email account for email sending operations. User is required to enter
    /// all the mandatory fields.
    /// It also provides the option for Specifying the SMTP Server Port Number.
    /// On save, the values are stored in the shared mail settings.
    /// </summary>
    public class MailSettings : Form
    {
        #region Instance Variables
        private const string CLASS_NAME = "MailSettings";
        private IContainer components;
        private Panel panel_Main;
        private TextBox textBox_Password;
        private Label label_Password;
        private TextBox textBox_SenderEmailAddress;
        private Label label_SenderEmailAddress;
        private TextBox textBox_SmtpServer;
        private Label label_SmtpServer;
        private Button button_Cancel;
        private Button button_Save;
        private TextBox textBox_Port;
        private Label label_Port;
        private TableLayoutPanel tableLayoutPanel_Main;
        private Panel panel_Body;
        private Panel panel_Bottom;
        private Panel panel_Header;
        private Label lblCaptionHeader;
        private TableLayoutPanel tableLayoutPanel_Body;
        private Panel panel_SMTPServer;
        private Panel panel_textBox_SmtpServer;
        private Panel panel_label_SenderEmailAddress;
        private Panel panel_textBox_SenderEmailAddress;
        private Panel panel_label_Password;
        private Panel panel_textBox_Password;
        private Panel panel_label_Port;
        private Panel panel_textBox_Port;
        private Panel panel_PortColon;
        private Panel panel_PasswordColon;
        private Panel panel_SenderEmailAddColon;
        private Panel panel_SMTPServerColon;
        private Label label_PortColon;
        private Label label_PasswordColon;
        private Label label_SendersEmailAddColon;
        private Label label_SMTPServerColon;
        private ExceptionLogger m_objLogFile;
        /// <summary>
        /// Stays null when the four-argument constructor is used, so initLocalizationStrings
        /// returns early and the designer's English captions remain.
        /// </summary>
        private ClassResourceManager m_objLocalLibrary;
        internal string m_strSMTPServer;
        internal string m_strSenderEmailAdd;
        internal string m_strPassword;
        internal string m_strPort;
        /// <summary>
        /// Set to true only by the Cancel handler, while Save never sets it, so after the dialog
        /// closes it tells a cancel apart from a save.
        /// </summary>
        internal bool m_blCancel;
        #endregion
        #region Constructor
        /// <summary>
        /// Builds the dialog without a resource manager or font, so the captions and the Tahoma 9
        /// font set in InitializeComponent are kept.
        /// </summary>
        public MailSettings(string p_strSMTPServer, string p_strSenderEmail, string p_strPasswd, string p_strPort)
        {
            m_objLogFile = new ExceptionLogger(CLASS_NAME);
            // Must run before the text boxes are filled below, because it is what creates them.
            InitializeComponent();
            // intialize localization
            initLocalizationStrings();
            // check if null and set the textbox
            if (!string.IsNullOrEmpty(p_strSMTPServer))
            {
                this.textBox_SmtpServer.Text = p_strSMTPServer;
            }
            if (!string.IsNullOrEmpty(p_strSenderEmail))
            {
                this.textBox_SenderEmailAddress.Text = p_strSenderEmail;
            }
            if (!string.IsNullOrEmpty(p_strPasswd))
            {
                this.textBox_Password.Text = p_strPasswd;
            }
            // A null or empty port leaves the designer default of 25 in the box; the same skip
            // keeps the other boxes blank.
            if (!string.IsNullOrEmpty(p_strPort))
            {
                this.textBox_Port.Text = p_strPort;
            }
        }

        /// <summary>
        /// Same as the other constructor, but it also translates the captions and applies the
        /// caller's font.
        /// </summary>
        public MailSettings(string p_strSMTPServer, string p_strSenderEmail, string p_strPasswd, string p_strPort, ClassResourceManager p_objLocalMGR, BusinessLogic p_objBussinessLogic, Font p_objFont)
        {
            m_objLogFile = new ExceptionLogger(CLASS_NAME);
            InitializeComponent();
            // Assigned before initLocalizationStrings, which does nothing while this field is
            // null.
            m_objLocalLibrary = p_objLocalMGR;
            // intialize localization
            initLocalizationStrings();
            // set the fonts
            p_objBussinessLogic.SetFont(p_objFont, Controls);
            p_objBussinessLogic = null;
            // A bold copy of the caller's font, assigned after the SetFont call so the header and
            // both buttons end up bold whatever that call set on them.
            Font objFont = new Font(p_objFont, FontStyle.Bold);
            lblCaptionHeader.Font = objFont;
            button_Save.Font = objFont;
            button_Cancel.Font = objFont;

            // check if null and set the textbox
            if (!string.IsNullOrEmpty(p_strSMTPServer))
            {
                this.textBox_SmtpServer.Text = p_strSMTPServer;
            }
            if (!string.IsNullOrEmpty(p_strSenderEmail))
            {
                this.textBox_SenderEmailAddress.Text = p_strSenderEmail;
            }
            if (!string.IsNullOrEmpty(p_strPasswd))
            {
                this.textBox_Password.Text = p_strPasswd;
            }
            if (!string.IsNullOrEmpty(p_strPort))
            {
                this.textBox_Port.Text = p_strPort;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Disposes the designer container only when called from Dispose(true), then lets the base
        /// Form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The outer table has three rows: a 21 px header, a body that takes the remaining height,
        /// and a 33 px button bar. The body is a 4-row grid of label, colon and a 288 px text-box
        /// column. The password box masks input and the port box starts at "25".
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MailSettings));
            this.panel_Main = new Panel();
            this.tableLayoutPanel_Main = new TableLayoutPanel();
            this.panel_Body = new Panel();
            this.tableLayoutPanel_Body = new TableLayoutPanel();
            this.panel_PortColon = new Panel();
            this.label_PortColon = new Label();
            this.panel_PasswordColon = new Panel();
            this.label_PasswordColon = new Label();
            this.panel_SenderEmailAddColon = new Panel();
            this.label_SendersEmailAddColon = new Label();
            this.panel_SMTPServer = new Panel();
            this.label_SmtpServer = new Label();
            this.panel_textBox_SmtpServer = new Panel();
            this.textBox_SmtpServer = new TextBox();
            this.panel_label_SenderEmailAddress = new Panel();
            this.label_SenderEmailAddress = new Label();
            this.panel_textBox_SenderEmailAddress = new Panel();
            this.textBox_SenderEmailAddress = new TextBox();
            this.panel_label_Password = new Panel();
            this.label_Password = new Label();
            this.panel_textBox_Password = new Panel();
            this.textBox_Password = new TextBox();
            this.panel_label_Port = new Panel();
            this.label_Port = new Label();
            this.panel_textBox_Port = new Panel();
            this.textBox_Port = new TextBox();
            this.panel_SMTPServerColon = new Panel();
            this.label_SMTPServerColon = new Label();
            this.panel_Bottom = new Panel();
            this.button_Save = new Button();
            this.button_Cancel = new Button();
            this.panel_Header = new Panel();
            this.lblCaptionHeader = new Label();
            this.panel_Main.SuspendLayout();
            this.tableLayoutPanel_Main.SuspendLayout();
            this.panel_Body.SuspendLayout();
            this.tableLayoutPanel_Body.SuspendLayout();
            this.panel_PortColon.SuspendLayout();
            this.panel_PasswordColon.SuspendLayout();
            this.panel_SenderEmailAddColon.SuspendLayout();
            this.panel_SMTPServer.SuspendLayout();
            this.panel_textBox_SmtpServer.SuspendLayout();
            this.panel_label_SenderEmailAddress.SuspendLayout();
            this.panel_textBox_SenderEmailAddress.SuspendLayout();
            this.panel_label_Password.SuspendLayout();
            this.panel_textBox_Password.SuspendLayout();
            this.panel_label_Port.SuspendLayout();
            this.panel_textBox_Port.SuspendLayout();
            this.panel_SMTPServerColon.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.panel_Header.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Main
            // 
            this.panel_Main.Controls.Add(this.tableLayoutPanel_Main);
            this.panel_Main.Dock = DockStyle.Fill;
            this.panel_Main.Location = new Point(0, 0);
            this.panel_Main.Margin = new Padding(0);
            this.panel_Main.Name = "panel_Main";
            this.panel_Main.Size = new Size(496, 266);
            this.panel_Main.TabIndex = 0;
            // 
            // tableLayoutPanel_Main
            // 
            this.tableLayoutPanel_Main.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel_Main.ColumnCount = 1;
            this.tableLayoutPanel_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Controls.Add(this.panel_Body, 0, 1);
            this.tableLayoutPanel_Main.Controls.Add(this.panel_Bottom, 0, 2);
            this.tableLayoutPanel_Main.Controls.Add(this.panel_Header, 0, 0);
            this.tableLayoutPanel_Main.Dock = DockStyle.Fill;
            this.tableLayoutPanel_Main.Location = new Point(0, 0);
            this.tableLayoutPanel_Main.Margin = new Padding(0);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            this.tableLayoutPanel_Main.RowCount = 3;
            this.tableLayoutPanel_Main.RowStyles.Add(new RowStyle(SizeType.Absolute, 21F));
            this.tableLayoutPanel_Main.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            this.tableLayoutPanel_Main.Size = new Size(496, 266);
            this.tableLayoutPanel_Main.TabIndex = 10;
            // 
            // panel_Body
            // 
            this.panel_Body.BackColor = Color.FromArgb(228, 237, 254);
            this.panel_Body.Controls.Add(this.tableLayoutPanel_Body);
            this.panel_Body.Dock = DockStyle.Fill;
            this.panel_Body.Location = new Point(1, 23);
            this.panel_Body.Margin = new Padding(0);
            this.panel_Body.Name = "panel_Body";
            this.panel_Body.Size = new Size(494, 208);
            this.panel_Body.TabIndex = 0;
            // 
            // tableLayoutPanel_Body
            // 
            this.tableLayoutPanel_Body.ColumnCount = 3;
            this.tableLayoutPanel_Body.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 91.89189F));
            this.tableLayoutPanel_Body.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 8.108109F));
            this.tableLayoutPanel_Body.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 288F));
            this.tableLayoutPanel_Body.Controls.Add(this.panel_PortColon, 1, 3);
            this.tableLayoutPanel_Body.Controls.Add(this.panel_PasswordColon, 1, 2);
            this.tableLayoutPanel_Body.Controls.Add(this.panel_SenderEmailAddColon, 1, 1);
            this.tableLayoutPanel_Body.Controls.Add(this.panel_SMTPServer, 0, 0);
            this.tableLayoutPanel_Body.Controls.Add(this.panel_textBox_SmtpServer, 2, 0);
            this.tableLayoutPanel_Body.Controls.Add(this.panel_label_SenderEmailAddress, 0, 1);
            this.tableLayoutPanel_Body.Controls.Add(this.panel_textBox_SenderEmailAddress, 2, 1);
            this.tableLayoutPanel_Body.Controls.Add(this.panel_label_Password, 0, 2);
            this.tableLayoutPanel_Body.Controls.Add(this.panel_textBox_Password, 2, 2);
            this.tableLayoutPanel_Body.Controls.Add(this.panel_label_Port, 0, 3);
            this.tableLayoutPanel_Body.Controls.Add(this.panel_textBox_Port, 2, 3);
            this.tableLayoutPanel_Body.Controls.Add(this.panel_SMTPServerColon, 1, 0);
            this.tableLayoutPanel_Body.Dock = DockStyle.Fill;
            this.tableLayoutPanel_Body.Location = new Point(0, 0);
            this.tableLayoutPanel_Body.Margin = new Padding(0);
            this.tableLayoutPanel_Body.Name = "tableLayoutPanel_Body";
            this.tableLayoutPanel_Body.RowCount = 4;
            this.tableLayoutPanel_Body.RowStyles.Add(new RowStyle(SizeType.Percent, 47.03196F));
            this.tableLayoutPanel_Body.RowStyles.Add(new RowStyle(SizeType.Percent, 52.96804F));
            this.tableLayoutPanel_Body.RowStyles.Add(new RowStyle(SizeType.Absolute, 51F));
            this.tableLayoutPanel_Body.RowStyles.Add(new RowStyle(SizeType.Absolute, 43F));
            this.tableLayoutPanel_Body.Size = new Size(494, 208);
            this.tableLayoutPanel_Body.TabIndex = 8;
            // 
            // panel_PortColon
            // 
            this.panel_PortColon.Controls.Add(this.label_PortColon);
            this.panel_PortColon.Dock = DockStyle.Fill;
            this.panel_PortColon.Location = new Point(189, 164);
            this.panel_PortColon.Margin = new Padding(0);
            this.panel_PortColon.Name = "panel_PortColon";
            this.panel_PortColon.Size = new Size(16, 44);
            this.panel_PortColon.TabIndex = 11;
            // 
            // label_PortColon
            // 
            this.label_PortColon.AutoSize = true;
            this.label_PortColon.Location = new Point(1, 10);
            this.label_PortColon.Name = "label_PortColon";
            this.label_PortColon.Size = new Size(11, 14);
            this.label_PortColon.TabIndex = 1;
            this.label_PortColon.Text = ":";
            // 
            // panel_PasswordColon
            // 
            this.panel_PasswordColon.Controls.Add(this.label_PasswordColon);
            this.panel_PasswordColon.Dock = DockStyle.Fill;
            this.panel_PasswordColon.Location = new Point(189, 113);
            this.panel_PasswordColon.Margin = new Padding(0);
            this.panel_PasswordColon.Name = "panel_PasswordColon";
            this.panel_PasswordColon.Size = new Size(16, 51);
            this.panel_PasswordColon.TabIndex = 10;
            // 
            // label_PasswordColon
            // 
            this.label_PasswordColon.AutoSize = true;
            this.label_PasswordColon.Location = new Point(1, 11);
            this.label_PasswordColon.Name = "label_PasswordColon";
            this.label_PasswordColon.Size = new Size(11, 14);
            this.label_PasswordColon.TabIndex = 1;
            this.label_PasswordColon.Text = ":";
            // 
            // panel_SenderEmailAddColon
            // 
            this.panel_SenderEmailAddColon.Controls.Add(this.label_SendersEmailAddColon);
            this.panel_SenderEmailAddColon.Dock = DockStyle.Fill;
            this.panel_SenderEmailAddColon.Location = new Point(189, 53);
            this.panel_SenderEmailAddColon.Margin = new Padding(0);
            this.panel_SenderEmailAddColon.Name = "panel_SenderEmailAddColon";
            this.panel_SenderEmailAddColon.Size = new Size(16, 60);
            this.panel_SenderEmailAddColon.TabIndex = 9;
            // 
            // label_SendersEmailAddColon
            // 
            this.label_SendersEmailAddColon.AutoSize = true;
            this.label_SendersEmailAddColon.Location = new Point(1, 12);
            this.label_SendersEmailAddColon.Name = "label_SendersEmailAddColon";
            this.label_SendersEmailAddColon.Size = new Size(11, 14);
            this.label_SendersEmailAddColon.TabIndex = 1;
            this.label_SendersEmailAddColon.Text = ":";
            // 
            // panel_SMTPServer
            // 
            this.panel_SMTPServer.Controls.Add(this.label_SmtpServer);
            this.panel_SMTPServer.Dock = DockStyle.Fill;
            this.panel_SMTPServer.Location = new Point(0, 0);
            this.panel_SMTPServer.Margin = new Padding(0);
            this.panel_SMTPServer.Name = "panel_SMTPServer";
            this.panel_SMTPServer.Size = new Size(189, 53);
            this.panel_SMTPServer.TabIndex = 0;
            // 
            // label_SmtpServer
            // 
            this.label_SmtpServer.AutoSize = true;
            this.label_SmtpServer.Location = new Point(2, 12);
            this.label_SmtpServer.Name = "label_SmtpServer";
            this.label_SmtpServer.Size = new Size(81, 14);
            this.label_SmtpServer.TabIndex = 0;
            this.label_SmtpServer.Text = "SMTP Server ";
            // 
            // panel_textBox_SmtpServer
            // 
            this.panel_textBox_SmtpServer.Controls.Add(this.textBox_SmtpServer);
            this.panel_textBox_SmtpServer.Dock = DockStyle.Fill;
            this.panel_textBox_SmtpServer.Location = new Point(205, 0);
            this.panel_textBox_SmtpServer.Margin = new Padding(0);
            this.panel_textBox_SmtpServer.Name = "panel_textBox_SmtpServer";
            this.panel_textBox_SmtpServer.Size = new Size(289, 53);
            this.panel_textBox_SmtpServer.TabIndex = 1;
            // 
            // textBox_SmtpServer
            // 
            this.textBox_SmtpServer.Anchor = AnchorStyles.None;
            this.textBox_SmtpServer.Location = new Point(3, 11);
            this.textBox_SmtpServer.Name = "textBox_SmtpServer";
            this.textBox_SmtpServer.Size = new Size(282, 22);
            this.textBox_SmtpServer.TabIndex = 1;
            // 
            // panel_label_SenderEmailAddress
            // 
            this.panel_label_SenderEmailAddress.Controls.Add(this.label_SenderEmailAddress);
            this.panel_label_SenderEmailAddress.Dock = DockStyle.Fill;
            this.panel_label_SenderEmailAddress.Location = new Point(0, 53);
            this.panel_label_SenderEmailAddress.Margin = new Padding(0);
            this.panel_label_SenderEmailAddress.Name = "panel_label_SenderEmailAddress";
            this.panel_label_SenderEmailAddress.Size = new Size(189, 60);
            this.panel_label_SenderEmailAddress.TabIndex = 2;
            // 
            // label_SenderEmailAddress
            // 
            this.label_SenderEmailAddress.AutoSize = true;
            this.label_SenderEmailAddress.Location = new Point(3, 12);
            this.label_SenderEmailAddress.Name = "label_SenderEmailAddress";
            this.label_SenderEmailAddress.Size = new Size(133, 14);
            this.label_SenderEmailAddress.TabIndex = 2;
            this.label_SenderEmailAddress.Text = "Senders Email Address ";
            // 
            // panel_textBox_SenderEmailAddress
            // 
            this.panel_textBox_SenderEmailAddress.Controls.Add(this.textBox_SenderEmailAddress);
            this.panel_textBox_SenderEmailAddress.Dock = DockStyle.Fill;
            this.panel_textBox_SenderEmailAddress.Location = new Point(205, 53);
            this.panel_textBox_SenderEmailAddress.Margin = new Padding(0);
            this.panel_textBox_SenderEmailAddress.Name = "panel_textBox_SenderEmailAddress";
            this.panel_textBox_SenderEmailAddress.Size = new Size(289, 60);
            this.panel_textBox_SenderEmailAddress.TabIndex = 3;
            // 
            // textBox_SenderEmailAddress
            // 
            this.textBox_SenderEmailAddress.Location = new Point(3, 9);
            this.textBox_SenderEmailAddress.Name = "textBox_SenderEmailAddress";
            this.textBox_SenderEmailAddress.Size = new Size(282, 22);
            this.textBox_SenderEmailAddress.TabIndex = 3;
            // 
            // panel_label_Password
            // 
            this.panel_label_Password.Controls.Add(this.label_Password);
            this.panel_label_Password.Dock = DockStyle.Fill;
            this.panel_label_Password.Location = new Point(0, 113);
            this.panel_label_Password.Margin = new Padding(0);
            this.panel_label_Password.Name = "panel_label_Password";
            this.panel_label_Password.Size = new Size(189, 51);
            this.panel_label_Password.TabIndex = 4;
            // 
            // label_Password
            // 
            this.label_Password.AutoSize = true;
            this.label_Password.Location = new Point(3, 11);
            this.label_Password.Name = "label_Password";
            this.label_Password.Size = new Size(62, 14);
            this.label_Password.TabIndex = 4;
            this.label_Password.Text = "Password ";
            // 
            // panel_textBox_Password
            // 
            this.panel_textBox_Password.Controls.Add(this.textBox_Password);
            this.panel_textBox_Password.Dock = DockStyle.Fill;
            this.panel_textBox_Password.Location = new Point(205, 113);
            this.panel_textBox_Password.Margin = new Padding(0);
            this.panel_textBox_Password.Name = "panel_textBox_Password";
            this.panel_textBox_Password.Size = new Size(289, 51);
            this.panel_textBox_Password.TabIndex = 5;
            // 
            // textBox_Password
            // 
            this.textBox_Password.Location = new Point(3, 8);
            this.textBox_Password.Name = "textBox_Password";
            this.textBox_Password.Size = new Size(282, 22);
            this.textBox_Password.TabIndex = 5;
            this.textBox_Password.UseSystemPasswordChar = true;
            // 
            // panel_label_Port
            // 
            this.panel_label_Port.Controls.Add(this.label_Port);
            this.panel_label_Port.Dock = DockStyle.Fill;
            this.panel_label_Port.Location = new Point(0, 164);
            this.panel_label_Port.Margin = new Padding(0);
            this.panel_label_Port.Name = "panel_label_Port";
            this.panel_label_Port.Size = new Size(189, 44);
            this.panel_label_Port.TabIndex = 6;
            // 
            // label_Port
            // 
            this.label_Port.AutoSize = true;
            this.label_Port.Location = new Point(3, 10);
            this.label_Port.Name = "label_Port";
            this.label_Port.Size = new Size(34, 14);
            this.label_Port.TabIndex = 6;
            this.label_Port.Text = "Port ";
            // 
            // panel_textBox_Port
            // 
            this.panel_textBox_Port.Controls.Add(this.textBox_Port);
            this.panel_textBox_Port.Dock = DockStyle.Fill;
            this.panel_textBox_Port.Location = new Point(205, 164);
            this.panel_textBox_Port.Margin = new Padding(0);
            this.panel_textBox_Port.Name = "panel_textBox_Port";
            this.panel_textBox_Port.Size = new Size(289, 44);
            this.panel_textBox_Port.TabIndex = 7;
            // 
            // textBox_Port
            // 
            this.textBox_Port.Location = new Point(4, 7);
            this.textBox_Port.Name = "textBox_Port";
            this.textBox_Port.Size = new Size(282, 22);
            this.textBox_Port.TabIndex = 7;
            this.textBox_Port.Text = "25";
            // 
            // panel_SMTPServerColon
            // 
            this.panel_SMTPServerColon.Controls.Add(this.label_SMTPServerColon);
            this.panel_SMTPServerColon.Dock = DockStyle.Fill;
            this.panel_SMTPServerColon.Location = new Point(189, 0);
            this.panel_SMTPServerColon.Margin = new Padding(0);
            this.panel_SMTPServerColon.Name = "panel_SMTPServerColon";
            this.panel_SMTPServerColon.Size = new Size(16, 53);
            this.panel_SMTPServerColon.TabIndex = 8;
            // 
            // label_SMTPServerColon
            // 
            this.label_SMTPServerColon.AutoSize = true;
            this.label_SMTPServerColon.Location = new Point(1, 15);
            this.label_SMTPServerColon.Name = "label_SMTPServerColon";
            this.label_SMTPServerColon.Size = new Size(11, 14);
            this.label_SMTPServerColon.TabIndex = 0;
            this.label_SMTPServerColon.Text = ":";
            // 
            // panel_Bottom
            // 
            this.panel_Bottom.BackgroundImage = MailExaminer.Properties.Resources.back3;
            this.panel_Bottom.Controls.Add(this.button_Save);
            this.panel_Bottom.Controls.Add(this.button_Cancel);
            this.panel_Bottom.Dock = DockStyle.Fill;
            this.panel_Bottom.Location = new Point(1, 232);
            this.panel_Bottom.Margin = new Padding(0);
            this.panel_Bottom.Name = "panel_Bottom";
            this.panel_Bottom.Size = new Size(494, 33);
            this.panel_Bottom.TabIndex = 1;
            // 
            // button_Save
            // 
            this.button_Save.FlatStyle = FlatStyle.Flat;
            this.button_Save.ForeColor = Color.MidnightBlue;
            this.button_Save.Location = new Point(328, 5);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new Size(75, 23);
            this.button_Save.TabIndex = 8;
            this.button_Save.Text = "Save";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.FlatStyle = FlatStyle.Flat;
            this.button_Cancel.ForeColor = Color.MidnightBlue;
            this.button_Cancel.Location = new Point(409, 5);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(75, 23);
            this.button_Cancel.TabIndex = 9;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new EventHandler(this.button_Cancel_Click);
            // 
            // panel_Header
            // 
            this.panel_Header.BackgroundImage = MailExaminer.Properties.Resources.TitleBack;
            this.panel_Header.Controls.Add(this.lblCaptionHeader);
            this.panel_Header.Dock = DockStyle.Fill;
            this.panel_Header.Location = new Point(1, 1);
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
            this.lblCaptionHeader.Size = new Size(87, 14);
            this.lblCaptionHeader.TabIndex = 0;
            this.lblCaptionHeader.Text = "Mail Settings";
            // 
            // MailSettings
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(496, 266);
            this.Controls.Add(this.panel_Main);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = CLASS_NAME;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = CLASS_NAME;
            this.panel_Main.ResumeLayout(false);
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.panel_Body.ResumeLayout(false);
            this.tableLayoutPanel_Body.ResumeLayout(false);
            this.panel_PortColon.ResumeLayout(false);
            this.panel_PortColon.PerformLayout();
            this.panel_PasswordColon.ResumeLayout(false);
            this.panel_PasswordColon.PerformLayout();
            this.panel_SenderEmailAddColon.ResumeLayout(false);
            this.panel_SenderEmailAddColon.PerformLayout();
            this.panel_SMTPServer.ResumeLayout(false);
            this.panel_SMTPServer.PerformLayout();
            this.panel_textBox_SmtpServer.ResumeLayout(false);
            this.panel_textBox_SmtpServer.PerformLayout();
            this.panel_label_SenderEmailAddress.ResumeLayout(false);
            this.panel_label_SenderEmailAddress.PerformLayout();
            this.panel_textBox_SenderEmailAddress.ResumeLayout(false);
            this.panel_textBox_SenderEmailAddress.PerformLayout();
            this.panel_label_Password.ResumeLayout(false);
            this.panel_label_Password.PerformLayout();
            this.panel_textBox_Password.ResumeLayout(false);
            this.panel_textBox_Password.PerformLayout();
            this.panel_label_Port.ResumeLayout(false);
            this.panel_label_Port.PerformLayout();
            this.panel_textBox_Port.ResumeLayout(false);
            this.panel_textBox_Port.PerformLayout();
            this.panel_SMTPServerColon.ResumeLayout(false);
            this.panel_SMTPServerColon.PerformLayout();
            this.panel_Bottom.ResumeLayout(false);
            this.panel_Header.ResumeLayout(false);
            this.panel_Header.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Looks up each caption by key in the language held in MessageClass.str_SelectedLanguage
        /// and overwrites the designer text with it.
        /// </summary>
        private void initLocalizationStrings()
        {
            // without a resource manager the default captions remain
            if (m_objLocalLibrary == null)
            {
                return;
            }
            lblCaptionHeader.Text = m_objLocalLibrary.GetString("MAILSETTING_CAPTION_FORMHEADER", MessageClass.str_SelectedLanguage);
            label_Password.Text = m_objLocalLibrary.GetString("MAILSETTING_LABEL_PASSWORD", MessageClass.str_SelectedLanguage);
            label_Port.Text = m_objLocalLibrary.GetString("MAILSETTING_LABEL_PORT", MessageClass.str_SelectedLanguage);
            label_SenderEmailAddress.Text = m_objLocalLibrary.GetString("MAILSETTING_LABEL_SENDEREMAIL", MessageClass.str_SelectedLanguage);
            label_SmtpServer.Text = m_objLocalLibrary.GetString("MAILSETTING_LABEL_SERVER", MessageClass.str_SelectedLanguage);
            button_Save.Text = m_objLocalLibrary.GetString("COMMON_ACTION_SAVECASE", MessageClass.str_SelectedLanguage);               
            button_Cancel.Text = m_objLocalLibrary.GetString("COMMON_ACTION_CANCEL", MessageClass.str_SelectedLanguage);
        }

        #endregion

        #region Event Handler
        /// <summary>
        /// Save handler, wired to button_Save in InitializeComponent.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            // Checks run in the order server, sender, password, port, and the first empty box
            // stops the save. For example, with a server filled in and the sender left empty, the
            // sender alert is shown, nothing is stored and the form stays open. A box holding only
            // spaces passes, since only null or empty text is rejected.
            try
            {
               
                // check if server name is null
                if (string.IsNullOrEmpty(textBox_SmtpServer.Text))
                {
                    PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ASK_SMTP_SERVER, PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                    return;
                }
                // check if sender email address is null
                if (string.IsNullOrEmpty(textBox_SenderEmailAddress.Text))
                {
                    PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_SENDER_MAIL_ADDRESS, PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                    return;
                }
                // check if the password is empty
                if (string.IsNullOrEmpty(textBox_Password.Text))
                {
                    PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ASK_PASSWORD, PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                    return;
                }
                // check if Port number is empty
                if (string.IsNullOrEmpty(textBox_Port.Text))
                {
                    PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ASK_PASSWORD, PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                    return;
                }

                //Get the values entered
                MessageClass.MailSetting.SMTPServer = textBox_SmtpServer.Text;
                // The shared settings are written only after all four checks pass, and the port is
                // stored as text without being parsed.
                MessageClass.MailSetting.SenderEmailAddress = textBox_SenderEmailAddress.Text;
                MessageClass.MailSetting.Password = textBox_Password.Text;
                MessageClass.MailSetting.Port = textBox_Port.Text;
                //Close the Email Settings
                this.Close();
            }
            catch (Exception ex)
            {
                // After a logged failure the form is not closed, so the user can try again.
                m_objLogFile.LogError(CLASS_NAME, "button_OK_Click", ex);
            }
        }

        /// <summary>
        /// This event has the purpose to close this form when the Close Button 
        /// is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Set before Close so the flag is already true when the dialog finishes.
                m_blCancel = true;
                this.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "button_OK_Click", ex);
            }

        }
        #endregion

    }
}
