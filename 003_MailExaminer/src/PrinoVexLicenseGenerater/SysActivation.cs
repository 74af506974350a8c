using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;
using MailExaminer.Classes;
using PrinoVex.Gadgets;
using SYSLocalLibrary;
using SysLicensGeneration;

namespace PrinoVexLicenseGenerater
{
    /// <summary>
    /// Activation of the product: either requests the full version licence by mail, with the purchase order ID,
    /// the purchase e-mail ID and the current licence file attached, or registers a licence file the user received.
    /// The dialog answers OK only when a registered file gives a valid status; otherwise Cancel.
    /// </summary>
    public class SysActivation : Form
    {
        #region Instance Variables
        private const string CLASS_NAME = "SysActivation";
        private ClassResourceManager m_objSYSLocal;
        private bool m_blReleaseBuild;
        private GroupBox groupBox_SelectionOption;
        private RadioButton radioButton_GetLicenseFile;
        private RadioButton radioButton_RegisterLicense;
        private Label label_PurchaseOrderID;
        private TextBox textBox_PurchaseOrderID;
        private Label label_PurchaseEmailAddress;
        private TextBox textBox_PurchaseEmailAddress;
        private Label label_DemoLicenseFilePath;
        private TextBox textBox_DemoLicenseFilePath;
        private Label label_FullVersionLicense;
        private TextBox textBox_FullVersionLicense;
        private Button button_Browse;
        private Button button_OK;
        private Button button_Cancel;
        #endregion

        /// <summary>
        /// p_blReleaseBuild picks the release recipients of the request mail, else the testing ones.
        /// </summary>
        public SysActivation(ClassResourceManager p_objSYSLocal, bool p_blReleaseBuild)
        {
            m_objSYSLocal = p_objSYSLocal;
            m_blReleaseBuild = p_blReleaseBuild;
            InitializeComponent();
            textBox_DemoLicenseFilePath.Text = GetCurrentLicenseFile();
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            groupBox_SelectionOption = new GroupBox { Location = new Point(12, 12), Size = new Size(460, 50) };
            radioButton_GetLicenseFile = new RadioButton { Location = new Point(12, 20), Size = new Size(200, 22), Checked = true };
            radioButton_RegisterLicense = new RadioButton { Location = new Point(230, 20), Size = new Size(200, 22) };
            groupBox_SelectionOption.Controls.AddRange(new Control[] { radioButton_GetLicenseFile, radioButton_RegisterLicense });
            label_PurchaseOrderID = new Label { Location = new Point(12, 76), Size = new Size(160, 20) };
            textBox_PurchaseOrderID = new TextBox { Location = new Point(180, 74), Size = new Size(292, 20) };
            label_PurchaseEmailAddress = new Label { Location = new Point(12, 104), Size = new Size(160, 20) };
            textBox_PurchaseEmailAddress = new TextBox { Location = new Point(180, 102), Size = new Size(292, 20) };
            label_DemoLicenseFilePath = new Label { Location = new Point(12, 132), Size = new Size(160, 20) };
            textBox_DemoLicenseFilePath = new TextBox { Location = new Point(180, 130), Size = new Size(292, 20), ReadOnly = true };
            label_FullVersionLicense = new Label { Location = new Point(12, 160), Size = new Size(160, 20) };
            textBox_FullVersionLicense = new TextBox { Location = new Point(180, 158), Size = new Size(210, 20) };
            button_Browse = new Button { Location = new Point(396, 156), Size = new Size(76, 24), Text = "..." };
            button_OK = new Button { Location = new Point(316, 196), Size = new Size(76, 26), Text = "OK" };
            button_Cancel = new Button { Location = new Point(396, 196), Size = new Size(76, 26), Text = "Cancel" };
            radioButton_GetLicenseFile.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
            button_Browse.Click += new EventHandler(button_Browse_Click);
            button_OK.Click += new EventHandler(button_OK_Click);
            button_Cancel.Click += new EventHandler(button_Cancel_Click);
            Controls.AddRange(new Control[] { groupBox_SelectionOption, label_PurchaseOrderID, textBox_PurchaseOrderID, label_PurchaseEmailAddress,
                textBox_PurchaseEmailAddress, label_DemoLicenseFilePath, textBox_DemoLicenseFilePath, label_FullVersionLicense,
                textBox_FullVersionLicense, button_Browse, button_OK, button_Cancel });
            ClientSize = new Size(484, 234);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Name = CLASS_NAME;
            Text = GetText(ResourceMapper.LICENSEACTIVATIONFORM_CAPTION_HEADER, MessageClassLic.HeaderCaption);
            groupBox_SelectionOption.Text = GetText(ResourceMapper.LICENSEACTIVATIONFORM_GROUPBOX_SELECTIONOPTION, "");
            radioButton_GetLicenseFile.Text = GetText(ResourceMapper.LICENSEACTIVATIONFORM_RADIOBUTTON_GETLICENSEFILE, "Get license file");
            radioButton_RegisterLicense.Text = GetText(ResourceMapper.LICENSEACTIVATIONFORM_RADIOBUTTON_REGISTERLICENSE, "Register license");
            label_PurchaseOrderID.Text = GetText(ResourceMapper.LICENSEACTIVATIONFORM_LABEL_PURCHASEORDERID, "Purchase Order ID");
            label_PurchaseEmailAddress.Text = GetText(ResourceMapper.LICENSEACTIVATIONFORM_LABEL_PURCHASEEMAILADDRESS, "Purchase Email ID");
            label_DemoLicenseFilePath.Text = GetText(ResourceMapper.LICENSEACTIVATIONFORM_LABEL_DEMOLICENSEFILEPATH, "Demo license file");
            label_FullVersionLicense.Text = GetText(ResourceMapper.LICENSEACTIVATIONFORM_LABEL_FULLVERSIONLISCENSE, "Full version license");
            radioButton_CheckedChanged(null, EventArgs.Empty);
        }

        private string GetText(string p_strKey, string p_strDefault)
        {
            string strText = m_objSYSLocal == null ? null : m_objSYSLocal.GetString(p_strKey, MessageClass.str_SelectedLanguage);
            return string.IsNullOrEmpty(strText) ? p_strDefault : strText;
        }

        /// <summary>
        /// The licence file is looked for where SysLicensGeneration looks for it: beside its DLL.
        /// </summary>
        private static string LicenseFolder
        {
            get { return Path.GetDirectoryName(typeof(SysLicenseUtil).Assembly.Location); }
        }

        private static string GetCurrentLicenseFile()
        {
            string[] arrFiles = Directory.GetFiles(LicenseFolder, "*.Lic", SearchOption.AllDirectories);
            return arrFiles.Length > 0 ? arrFiles[0] : string.Empty;
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            bool blGet = radioButton_GetLicenseFile.Checked;
            textBox_PurchaseOrderID.Enabled = textBox_PurchaseEmailAddress.Enabled = blGet;
            textBox_FullVersionLicense.Enabled = button_Browse.Enabled = !blGet;
        }

        private void button_Browse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog objDialog = new OpenFileDialog { Filter = "License File (*.Lic)|*.Lic" })
            {
                if (objDialog.ShowDialog(this) == DialogResult.OK)
                {
                    textBox_FullVersionLicense.Text = objDialog.FileName;
                }
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            if (radioButton_GetLicenseFile.Checked)
            {
                if (textBox_PurchaseOrderID.Text.Trim().Length == 0 || textBox_PurchaseEmailAddress.Text.Trim().Length == 0)
                {
                    Util.ShowAlert(MessageClassLic.CompanyName, MessageClassLic.HeaderCaption, MessageClassLic.ErrorMsg, Choice.OK, IconType.Alert);
                    return;
                }
                bool blSent = SendLicenseRequest(textBox_PurchaseOrderID.Text.Trim(), textBox_PurchaseEmailAddress.Text.Trim());
                Util.ShowAlert(MessageClassLic.CompanyName, MessageClassLic.HeaderCaption, blSent ? MessageClassLic.MailSendSuccessMsg : MessageClassLic.FailingMessage, Choice.OK, IconType.Alert);
            }
            else if (!File.Exists(textBox_FullVersionLicense.Text))
            {
                Util.ShowAlert(MessageClassLic.CompanyName, MessageClassLic.HeaderCaption, MessageClassLic.ErrorForSelectLicenseFile, Choice.OK, IconType.Alert);
            }
            else if (RegisterLicense(textBox_FullVersionLicense.Text))
            {
                Util.ShowAlert(MessageClassLic.CompanyName, MessageClassLic.HeaderCaption, MessageClassLic.RegisterSuccessMsg, Choice.OK, IconType.Alert);
                MessageClassLic.ActivalteLic = true;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                Util.ShowAlert(MessageClassLic.CompanyName, MessageClassLic.HeaderCaption, "Invalid license.", Choice.OK, IconType.Alert);
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Mails the licence request with the current licence file attached, through the SMTP server of
        /// MessageClassLic, which the LicenseSmtpServer/LicenseSmtpPort settings of the exe's config override.
        /// </summary>
        public bool SendLicenseRequest(string p_strPurchaseOrderID, string p_strPurchaseEmailID)
        {
            try
            {
                string strHost = ConfigurationManager.AppSettings["LicenseSmtpServer"] ?? MessageClassLic.SmtpHostName;
                int intPort = int.Parse(ConfigurationManager.AppSettings["LicenseSmtpPort"] ?? MessageClassLic.SmtpPort.ToString());
                using (MailMessage objMail = new MailMessage())
                using (SmtpClient objSmtp = new SmtpClient(strHost, intPort))
                {
                    objMail.From = new MailAddress(MessageClassLic.FromAddress);
                    objMail.To.Add(m_blReleaseBuild ? MessageClassLic.ToAddress_Release : MessageClassLic.ToAddress_Testing);
                    objMail.CC.Add(m_blReleaseBuild ? MessageClassLic.CCAddress_Release : MessageClassLic.CCAddress_Testing);
                    objMail.Subject = MessageClassLic.Subject;
                    objMail.Body = MessageClassLic.BodyMessage + "Purchase Order ID: " + p_strPurchaseOrderID + "\nPurchase Email ID: " + p_strPurchaseEmailID + "\n";
                    string strLicenseFile = GetCurrentLicenseFile();
                    if (strLicenseFile.Length > 0)
                    {
                        objMail.Attachments.Add(new System.Net.Mail.Attachment(strLicenseFile));
                    }
                    objSmtp.Credentials = new NetworkCredential(MessageClassLic.FromAddress, MessageClassLic.Password);
                    objSmtp.Send(objMail);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Puts the received file where the licence is looked for, in place of the current one, and reads the status
        /// again; a file that gives no valid status is taken out and the former licence put back.
        /// </summary>
        public bool RegisterLicense(string p_strLicenseFile)
        {
            string strOldFile = GetCurrentLicenseFile();
            string strBackup = strOldFile.Length > 0 ? strOldFile + ".bak" : null;
            string strTarget = Path.Combine(LicenseFolder, Path.GetFileName(p_strLicenseFile));
            if (strBackup != null)
            {
                File.Move(strOldFile, strBackup);
            }
            File.Copy(p_strLicenseFile, strTarget, true);
            LicenseStatus enStatus = SysLicenseUtil.GetLicenseStatus();
            if (enStatus == LicenseStatus.Valid || enStatus == LicenseStatus.Demo)
            {
                if (strBackup != null)
                {
                    File.Delete(strBackup);
                }
                return true;
            }
            File.Delete(strTarget);
            if (strBackup != null)
            {
                File.Move(strBackup, strOldFile);
            }
            return false;
        }
    }
}
