/*
 * Implements a borderless dialog where the user picks a supported source type from a list, browses
 * for a file of that type, picks a Quick or Advance scan mode and adds the file. Load fills and
 * sorts the type list. Changing the selection clears the chosen path, sets which scan-mode radio
 * buttons are enabled, and shows the .stm note for entries whose name contains ".edb". Browse
 * starts an STA thread that at once marshals back through Invoke to show a filtered
 * OpenFileDialog. Add checks the path, mode, size and duplicates, writes the scan type and file
 * type into static MessageClass fields, and hands a one-row DataTable to the business logic before
 * closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using PrinoVex.Gadgets;
using GalneVan.Tools.SysForm;
using MailExaminer.Classes;
using MailExaminer.Properties;
using SYSLocalLibrary;
using Logger;

using TORTEZA.MailExaminerCommon;

namespace MailExaminer.Forms
{
    /// <summary>
    /// Callers in the same assembly can read the internal fields m_CancelClicked and
    /// m_SelectedFilePath after the form closes to learn how it ended.
    /// </summary>
    public class AddFile : SysForm
    {
        #region constants
        /// <summary>
        /// Passed as the source tag to every LogError call in this form.
        /// </summary>
        public const string CLASS_NAME = "OutlookView";
        #endregion

        #region Controls
        /// <summary>
        /// Stays null unless something else assigns it; Dispose only disposes it when it is
        /// non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlMail;
        private System.Windows.Forms.TableLayoutPanel tableLayout_Main;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Panel pnlFooter;
        private System.Windows.Forms.Button btnAddFile;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Panel pnlBody;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtSelectedFilePath;
        private System.Windows.Forms.Label lblScanMode;
        private System.Windows.Forms.RadioButton radioButton_Quick;
        private System.Windows.Forms.RadioButton radioButton_Advance;
        private System.Windows.Forms.Label lblSelectFile;
        private System.Windows.Forms.TableLayoutPanel tableLayout_Body;
        private System.Windows.Forms.Panel pnlListView;
        private System.Windows.Forms.TableLayoutPanel tableLayout_Modes;
        private System.Windows.Forms.Panel pnlScanModeOptions;
        private System.Windows.Forms.Panel pnlBrowse;
        private System.Windows.Forms.Panel pnlSelectFile;
        private System.Windows.Forms.Panel pnltxtSelectedFilePath;
        private System.Windows.Forms.Panel pnlScanModes;
        /// <summary>
        /// Item texts are expected to hold a "(" after the type name, because Browse and Add cut
        /// the name at the first "(".
        /// </summary>
        private System.Windows.Forms.ListView listView_SupportedTypes;
        private System.Windows.Forms.ColumnHeader SupportedTypes;
        /// <summary>
        /// Made visible only while the focused list item's Name contains ".edb".
        /// </summary>
        private System.Windows.Forms.Label lblEdbMessage;
        private System.Windows.Forms.Panel pnlEdbMessage;
        private System.Windows.Forms.Label labelAdvanceModeDescription;
        private System.Windows.Forms.Label labelQuickModeDescription;
        #endregion

        #region Vars

        /// <summary>
        /// Set to true by the first selection change and never reset here. It gates the Browse
        /// check and the focus move in the Advance handler.
        /// </summary>
        internal bool m_listViewSelected = false;
        /// <summary>
        /// Only the Cancel button sets this. Closing after a successful Add leaves it false.
        /// </summary>
        internal bool m_CancelClicked = false;
        /// <summary>
        /// When this is null, the first constructor leaves the designer's English texts in place.
        /// </summary>
        public ClassResourceManager m_objLocalLibrary;
        /// <summary>
        /// Static, so every instance of this form logs through the same logger.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");
        BusinessLogic m_objBusinessLogic;
        /// <summary>
        /// Holds the trimmed path taken from the text box in the Add handler, before the size and
        /// duplicate checks run.
        /// </summary>
        internal string m_SelectedFilePath;
        public Font f_objCommonFont;
        #endregion

        /// <summary>
        /// Workaround function to launch Open File Dialog box on a different thread than main.
        /// </summary>
        public delegate void OpenBrowseDialog();

        /// <summary>
        /// Callback carrying the details of a newly added source file.
        /// </summary>
        /// <param name="p_tabSourceFileDetails">data table object contains the details of the newly added source file</param>
        public delegate void SourceFileDetailsEventHandler(DataTable p_tabSourceFileDetails);

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public AddFile(BusinessLogic objBusinessLogic, Font f_objFont)
        {
            // Any exception during setup is only logged, so the form can still open with partial
            // setup, for example without bold fonts if objBusinessLogic is null.
            try
            {
                InitializeComponent();
                // Stretches the .stm note across all three columns of the mode table's middle row.
                // The designer placed it in column 0 only.
                this.tableLayout_Modes.SetColumnSpan(this.pnlEdbMessage, 3);
                this.tableLayout_Modes.SetColumnSpan(this.labelQuickModeDescription, 2);
                this.pnlEdbMessage.Visible = false;
                RegisterControlEvents(this.Controls);
                // Nothing has assigned m_objLocalLibrary before this check, so this constructor
                // keeps the designer texts.
                if (m_objLocalLibrary != null)
                    initLocalizationStrings();
                this.m_objBusinessLogic = objBusinessLogic;
                f_objCommonFont = f_objFont;
                // The common font is applied first and the four bold overrides come after it;
                // reversing the order would let SetFont replace the bold fonts.
                m_objBusinessLogic.SetFont(f_objCommonFont, this.Controls);
                // Bold variant of the common font, with the same family and size.
                Font objBoldFont = new Font(f_objCommonFont, FontStyle.Bold);
                btnBrowse.Font = objBoldFont;
                btnCancel.Font = objBoldFont;
                btnAddFile.Font = objBoldFont;
                lblHeader.Font = objBoldFont;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddFile", ex);
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public AddFile(BusinessLogic objBusinessLogic, Font f_objFont, ClassResourceManager p_objLocalLibrary)
        {
            // Same setup as the first constructor, but the localization library is passed in.
            try
            {
                InitializeComponent();
                this.tableLayout_Modes.SetColumnSpan(this.pnlEdbMessage, 3);
                this.tableLayout_Modes.SetColumnSpan(this.labelQuickModeDescription, 2);
                this.pnlEdbMessage.Visible = false;
                // Assigned before initLocalizationStrings, which uses it directly. If it is null,
                // that call throws, and the business logic and fonts set after it are skipped
                // because the catch only logs.
                m_objLocalLibrary = p_objLocalLibrary;
                RegisterControlEvents(this.Controls);
                initLocalizationStrings();
                this.m_objBusinessLogic = objBusinessLogic;
                f_objCommonFont = f_objFont;
                m_objBusinessLogic.SetFont(f_objCommonFont, this.Controls);
                Font objBoldFont = new Font(f_objCommonFont, FontStyle.Bold);
                btnBrowse.Font = objBoldFont;
                btnCancel.Font = objBoldFont;
                btnAddFile.Font = objBoldFont;
                lblHeader.Font = objBoldFont;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddFile", ex);
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed component container is released here; the base class handles the
            // rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout: the main table has a 21px header row, a 33px footer row and a body that fills
        /// the rest. The body splits into the type list and a 99px mode area. The mode area has a
        /// label column, a path column and a 111px Browse column.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddFile));
            this.pnlMail = new System.Windows.Forms.Panel();
            this.tableLayout_Main = new System.Windows.Forms.TableLayoutPanel();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pnlFooter = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAddFile = new System.Windows.Forms.Button();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.tableLayout_Body = new System.Windows.Forms.TableLayoutPanel();
            this.pnlListView = new System.Windows.Forms.Panel();
            this.listView_SupportedTypes = new System.Windows.Forms.ListView();
            this.SupportedTypes = new System.Windows.Forms.ColumnHeader();
            this.tableLayout_Modes = new System.Windows.Forms.TableLayoutPanel();
            this.pnlEdbMessage = new System.Windows.Forms.Panel();
            this.lblEdbMessage = new System.Windows.Forms.Label();
            this.pnlBrowse = new System.Windows.Forms.Panel();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.pnlSelectFile = new System.Windows.Forms.Panel();
            this.lblSelectFile = new System.Windows.Forms.Label();
            this.pnltxtSelectedFilePath = new System.Windows.Forms.Panel();
            this.txtSelectedFilePath = new System.Windows.Forms.TextBox();
            this.pnlScanModeOptions = new System.Windows.Forms.Panel();
            this.labelAdvanceModeDescription = new System.Windows.Forms.Label();
            this.labelQuickModeDescription = new System.Windows.Forms.Label();
            this.radioButton_Quick = new System.Windows.Forms.RadioButton();
            this.radioButton_Advance = new System.Windows.Forms.RadioButton();
            this.pnlScanModes = new System.Windows.Forms.Panel();
            this.lblScanMode = new System.Windows.Forms.Label();
            this.pnlMail.SuspendLayout();
            this.tableLayout_Main.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.tableLayout_Body.SuspendLayout();
            this.pnlListView.SuspendLayout();
            this.tableLayout_Modes.SuspendLayout();
            this.pnlEdbMessage.SuspendLayout();
            this.pnlBrowse.SuspendLayout();
            this.pnlSelectFile.SuspendLayout();
            this.pnltxtSelectedFilePath.SuspendLayout();
            this.pnlScanModeOptions.SuspendLayout();
            this.pnlScanModes.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMail
            // 
            this.pnlMail.BackColor = System.Drawing.Color.Transparent;
            this.pnlMail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMail.Controls.Add(this.tableLayout_Main);
            this.pnlMail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMail.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlMail.Location = new System.Drawing.Point(0, 0);
            this.pnlMail.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMail.Name = "pnlMail";
            this.pnlMail.Size = new System.Drawing.Size(466, 411);
            this.pnlMail.TabIndex = 0;
            // 
            // tableLayout_Main
            // 
            this.tableLayout_Main.ColumnCount = 1;
            this.tableLayout_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout_Main.Controls.Add(this.pnlHeader, 0, 0);
            this.tableLayout_Main.Controls.Add(this.pnlFooter, 0, 2);
            this.tableLayout_Main.Controls.Add(this.pnlBody, 0, 1);
            this.tableLayout_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayout_Main.Location = new System.Drawing.Point(0, 0);
            this.tableLayout_Main.Name = "tableLayout_Main";
            this.tableLayout_Main.RowCount = 3;
            this.tableLayout_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.tableLayout_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.tableLayout_Main.Size = new System.Drawing.Size(464, 409);
            this.tableLayout_Main.TabIndex = 0;
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.Color.Transparent;
            this.pnlHeader.BackgroundImage = global::MailExaminer.Properties.Resources.TitleBack;
            this.pnlHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlHeader.Controls.Add(this.lblHeader);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(464, 21);
            this.pnlHeader.TabIndex = 0;
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblHeader.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(3, 4);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(75, 13);
            this.lblHeader.TabIndex = 66;
            this.lblHeader.Text = "Select File";
            // 
            // pnlFooter
            // 
            this.pnlFooter.BackColor = System.Drawing.Color.Transparent;
            this.pnlFooter.BackgroundImage = global::MailExaminer.Properties.Resources.back3;
            this.pnlFooter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlFooter.Controls.Add(this.btnCancel);
            this.pnlFooter.Controls.Add(this.btnAddFile);
            this.pnlFooter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFooter.Location = new System.Drawing.Point(0, 376);
            this.pnlFooter.Margin = new System.Windows.Forms.Padding(0);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new System.Drawing.Size(464, 33);
            this.pnlFooter.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnCancel.Location = new System.Drawing.Point(377, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAddFile
            // 
            this.btnAddFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnAddFile.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddFile.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnAddFile.Location = new System.Drawing.Point(294, 5);
            this.btnAddFile.Name = "btnAddFile";
            this.btnAddFile.Size = new System.Drawing.Size(75, 23);
            this.btnAddFile.TabIndex = 2;
            this.btnAddFile.Text = "Add";
            this.btnAddFile.UseVisualStyleBackColor = false;
            this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.FromArgb(228, 237, 254);
            this.tableLayout_Main.SetColumnSpan(this.pnlBody, 2);
            this.pnlBody.Controls.Add(this.tableLayout_Body);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 21);
            this.pnlBody.Margin = new System.Windows.Forms.Padding(0);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(464, 355);
            this.pnlBody.TabIndex = 2;
            // 
            // tableLayout_Body
            // 
            this.tableLayout_Body.ColumnCount = 1;
            this.tableLayout_Body.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout_Body.Controls.Add(this.pnlListView, 0, 0);
            this.tableLayout_Body.Controls.Add(this.tableLayout_Modes, 0, 1);
            this.tableLayout_Body.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayout_Body.Location = new System.Drawing.Point(0, 0);
            this.tableLayout_Body.Name = "tableLayout_Body";
            this.tableLayout_Body.RowCount = 2;
            this.tableLayout_Body.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout_Body.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 99F));
            this.tableLayout_Body.Size = new System.Drawing.Size(464, 355);
            this.tableLayout_Body.TabIndex = 9;
            // 
            // pnlListView
            // 
            this.pnlListView.Controls.Add(this.listView_SupportedTypes);
            this.pnlListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlListView.Location = new System.Drawing.Point(0, 0);
            this.pnlListView.Margin = new System.Windows.Forms.Padding(0);
            this.pnlListView.Name = "pnlListView";
            this.pnlListView.Size = new System.Drawing.Size(464, 256);
            this.pnlListView.TabIndex = 0;
            // 
            // listView_SupportedTypes
            // 
            this.listView_SupportedTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.SupportedTypes});
            this.listView_SupportedTypes.HideSelection = false;
            this.listView_SupportedTypes.Location = new System.Drawing.Point(12, 13);
            this.listView_SupportedTypes.MultiSelect = false;
            this.listView_SupportedTypes.Name = "listView_SupportedTypes";
            this.listView_SupportedTypes.Size = new System.Drawing.Size(440, 233);
            this.listView_SupportedTypes.TabIndex = 0;
            this.listView_SupportedTypes.UseCompatibleStateImageBehavior = false;
            this.listView_SupportedTypes.SelectedIndexChanged += new System.EventHandler(this.listView_SupportedTypes_SelectedIndexChanged);
            this.listView_SupportedTypes.DoubleClick += new System.EventHandler(this.listView_SupportedTypes_DoubleClick);
            // 
            // SupportedTypes
            // 
            this.SupportedTypes.Text = "File Types";
            // 
            // tableLayout_Modes
            // 
            this.tableLayout_Modes.ColumnCount = 3;
            this.tableLayout_Modes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 24.86486F));
            this.tableLayout_Modes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75.13514F));
            this.tableLayout_Modes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 111F));
            this.tableLayout_Modes.Controls.Add(this.pnlEdbMessage, 0, 1);
            this.tableLayout_Modes.Controls.Add(this.pnlBrowse, 2, 0);
            this.tableLayout_Modes.Controls.Add(this.pnlSelectFile, 0, 0);
            this.tableLayout_Modes.Controls.Add(this.pnltxtSelectedFilePath, 1, 0);
            this.tableLayout_Modes.Controls.Add(this.pnlScanModeOptions, 1, 2);
            this.tableLayout_Modes.Controls.Add(this.pnlScanModes, 0, 2);
            this.tableLayout_Modes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayout_Modes.Location = new System.Drawing.Point(0, 256);
            this.tableLayout_Modes.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayout_Modes.Name = "tableLayout_Modes";
            this.tableLayout_Modes.RowCount = 3;
            this.tableLayout_Modes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 69.75384F));
            this.tableLayout_Modes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30.24617F));
            this.tableLayout_Modes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 59F));
            this.tableLayout_Modes.Size = new System.Drawing.Size(464, 99);
            this.tableLayout_Modes.TabIndex = 1;
            // 
            // pnlEdbMessage
            // 
            this.pnlEdbMessage.AutoSize = true;
            this.pnlEdbMessage.Controls.Add(this.lblEdbMessage);
            this.pnlEdbMessage.Location = new System.Drawing.Point(0, 27);
            this.pnlEdbMessage.Margin = new System.Windows.Forms.Padding(0);
            this.pnlEdbMessage.Name = "pnlEdbMessage";
            this.pnlEdbMessage.Size = new System.Drawing.Size(87, 11);
            this.pnlEdbMessage.TabIndex = 9;
            // 
            // lblEdbMessage
            // 
            this.lblEdbMessage.AutoSize = true;
            this.lblEdbMessage.ForeColor = System.Drawing.Color.Red;
            this.lblEdbMessage.Location = new System.Drawing.Point(17, -2);
            this.lblEdbMessage.Name = "lblEdbMessage";
            this.lblEdbMessage.Size = new System.Drawing.Size(373, 13);
            this.lblEdbMessage.TabIndex = 13;
            this.lblEdbMessage.Text = "Note : Please make sure the .stm file (if any) is present in the same location.";
            this.lblEdbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlBrowse
            // 
            this.pnlBrowse.Controls.Add(this.btnBrowse);
            this.pnlBrowse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBrowse.Location = new System.Drawing.Point(352, 0);
            this.pnlBrowse.Margin = new System.Windows.Forms.Padding(0);
            this.pnlBrowse.Name = "pnlBrowse";
            this.pnlBrowse.Size = new System.Drawing.Size(112, 27);
            this.pnlBrowse.TabIndex = 10;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnBrowse.BackColor = System.Drawing.SystemColors.Control;
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowse.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowse.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnBrowse.Location = new System.Drawing.Point(25, 2);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // pnlSelectFile
            // 
            this.pnlSelectFile.Controls.Add(this.lblSelectFile);
            this.pnlSelectFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSelectFile.Location = new System.Drawing.Point(0, 0);
            this.pnlSelectFile.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSelectFile.Name = "pnlSelectFile";
            this.pnlSelectFile.Size = new System.Drawing.Size(87, 27);
            this.pnlSelectFile.TabIndex = 0;
            // 
            // lblSelectFile
            // 
            this.lblSelectFile.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSelectFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelectFile.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblSelectFile.Location = new System.Drawing.Point(13, 4);
            this.lblSelectFile.Name = "lblSelectFile";
            this.lblSelectFile.Size = new System.Drawing.Size(74, 23);
            this.lblSelectFile.TabIndex = 8;
            this.lblSelectFile.Text = "Select File :";
            this.lblSelectFile.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pnltxtSelectedFilePath
            // 
            this.pnltxtSelectedFilePath.Controls.Add(this.txtSelectedFilePath);
            this.pnltxtSelectedFilePath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnltxtSelectedFilePath.Location = new System.Drawing.Point(87, 0);
            this.pnltxtSelectedFilePath.Margin = new System.Windows.Forms.Padding(0);
            this.pnltxtSelectedFilePath.Name = "pnltxtSelectedFilePath";
            this.pnltxtSelectedFilePath.Size = new System.Drawing.Size(265, 27);
            this.pnltxtSelectedFilePath.TabIndex = 11;
            // 
            // txtSelectedFilePath
            // 
            this.txtSelectedFilePath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtSelectedFilePath.BackColor = System.Drawing.Color.White;
            this.txtSelectedFilePath.Location = new System.Drawing.Point(6, 2);
            this.txtSelectedFilePath.Name = "txtSelectedFilePath";
            this.txtSelectedFilePath.ReadOnly = true;
            this.txtSelectedFilePath.Size = new System.Drawing.Size(254, 21);
            this.txtSelectedFilePath.TabIndex = 1;
            // 
            // pnlScanModeOptions
            // 
            this.tableLayout_Modes.SetColumnSpan(this.pnlScanModeOptions, 2);
            this.pnlScanModeOptions.Controls.Add(this.labelAdvanceModeDescription);
            this.pnlScanModeOptions.Controls.Add(this.labelQuickModeDescription);
            this.pnlScanModeOptions.Controls.Add(this.radioButton_Quick);
            this.pnlScanModeOptions.Controls.Add(this.radioButton_Advance);
            this.pnlScanModeOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlScanModeOptions.Location = new System.Drawing.Point(87, 39);
            this.pnlScanModeOptions.Margin = new System.Windows.Forms.Padding(0);
            this.pnlScanModeOptions.Name = "pnlScanModeOptions";
            this.pnlScanModeOptions.Size = new System.Drawing.Size(377, 60);
            this.pnlScanModeOptions.TabIndex = 10;
            // 
            // labelAdvanceModeDescription
            // 
            this.labelAdvanceModeDescription.AutoSize = true;
            this.labelAdvanceModeDescription.ForeColor = System.Drawing.Color.MediumBlue;
            this.labelAdvanceModeDescription.Location = new System.Drawing.Point(79, 30);
            this.labelAdvanceModeDescription.Name = "labelAdvanceModeDescription";
            this.labelAdvanceModeDescription.Size = new System.Drawing.Size(244, 13);
            this.labelAdvanceModeDescription.TabIndex = 15;
            this.labelAdvanceModeDescription.Text = "(Detail analysis of file and Indexes the mail items)";
            this.labelAdvanceModeDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelQuickModeDescription
            // 
            this.labelQuickModeDescription.AutoSize = true;
            this.labelQuickModeDescription.ForeColor = System.Drawing.Color.MediumBlue;
            this.labelQuickModeDescription.Location = new System.Drawing.Point(79, 6);
            this.labelQuickModeDescription.Name = "labelQuickModeDescription";
            this.labelQuickModeDescription.Size = new System.Drawing.Size(241, 13);
            this.labelQuickModeDescription.TabIndex = 14;
            this.labelQuickModeDescription.Text = "(Scans the source file without indexing the mails)";
            this.labelQuickModeDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // radioButton_Quick
            // 
            this.radioButton_Quick.AutoSize = true;
            this.radioButton_Quick.Location = new System.Drawing.Point(6, 4);
            this.radioButton_Quick.Name = "radioButton_Quick";
            this.radioButton_Quick.Size = new System.Drawing.Size(51, 17);
            this.radioButton_Quick.TabIndex = 6;
            this.radioButton_Quick.TabStop = true;
            this.radioButton_Quick.Text = "Quick";
            this.radioButton_Quick.UseVisualStyleBackColor = true;
            // 
            // radioButton_Advance
            // 
            this.radioButton_Advance.AutoSize = true;
            this.radioButton_Advance.Location = new System.Drawing.Point(6, 27);
            this.radioButton_Advance.Name = "radioButton_Advance";
            this.radioButton_Advance.Size = new System.Drawing.Size(67, 17);
            this.radioButton_Advance.TabIndex = 7;
            this.radioButton_Advance.TabStop = true;
            this.radioButton_Advance.Text = "Advance";
            this.radioButton_Advance.UseVisualStyleBackColor = true;
            this.radioButton_Advance.CheckedChanged += new System.EventHandler(this.radioButton_Advance_CheckedChanged);
            // 
            // pnlScanModes
            // 
            this.pnlScanModes.Controls.Add(this.lblScanMode);
            this.pnlScanModes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlScanModes.Location = new System.Drawing.Point(0, 39);
            this.pnlScanModes.Margin = new System.Windows.Forms.Padding(0);
            this.pnlScanModes.Name = "pnlScanModes";
            this.pnlScanModes.Size = new System.Drawing.Size(87, 60);
            this.pnlScanModes.TabIndex = 12;
            // 
            // lblScanMode
            // 
            this.lblScanMode.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblScanMode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScanMode.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblScanMode.Location = new System.Drawing.Point(0, 6);
            this.lblScanMode.Name = "lblScanMode";
            this.lblScanMode.Size = new System.Drawing.Size(87, 23);
            this.lblScanMode.TabIndex = 3;
            this.lblScanMode.Text = "Scan Mode :";
            this.lblScanMode.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // AddFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(466, 411);
            this.Controls.Add(this.pnlMail);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "AddFile";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AddFile";
            this.Load += new System.EventHandler(this.AddFile_Load);
            this.pnlMail.ResumeLayout(false);
            this.tableLayout_Main.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.pnlFooter.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.tableLayout_Body.ResumeLayout(false);
            this.pnlListView.ResumeLayout(false);
            this.tableLayout_Modes.ResumeLayout(false);
            this.tableLayout_Modes.PerformLayout();
            this.pnlEdbMessage.ResumeLayout(false);
            this.pnlEdbMessage.PerformLayout();
            this.pnlBrowse.ResumeLayout(false);
            this.pnlSelectFile.ResumeLayout(false);
            this.pnltxtSelectedFilePath.ResumeLayout(false);
            this.pnltxtSelectedFilePath.PerformLayout();
            this.pnlScanModeOptions.ResumeLayout(false);
            this.pnlScanModeOptions.PerformLayout();
            this.pnlScanModes.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region initLocalizationStrings

        /// <summary>
        /// Helper method to initialize the content strings from applications content files
        /// </summary>
        private void initLocalizationStrings()
        {
            // Every text is looked up with the language held in MessageClass.str_SelectedLanguage,
            // so this must run after that language is set.
            this.lblHeader.Text = m_objLocalLibrary.GetString("ADDFILEFORM_CAPTION_FORMHEADER", MessageClass.str_SelectedLanguage);
            this.lblScanMode.Text = m_objLocalLibrary.GetString("ADDFILEFORM_LABEL_SCANMODE", MessageClass.str_SelectedLanguage);
            this.lblSelectFile.Text = m_objLocalLibrary.GetString("ADDFILEFORM_LABEL_SELECTFILE", MessageClass.str_SelectedLanguage);
            this.radioButton_Quick.Text = m_objLocalLibrary.GetString("ADDFILEFORM_RADIOBUTTTON_QUICK", MessageClass.str_SelectedLanguage);
            this.radioButton_Advance.Text = m_objLocalLibrary.GetString("ADDFILEFORM_RADIOBUTTTON_ADVANCE", MessageClass.str_SelectedLanguage);
            this.lblEdbMessage.Text = m_objLocalLibrary.GetString("ADDFILEFORM_LABEL_EDBMESSAGE", MessageClass.str_SelectedLanguage);
            this.labelQuickModeDescription.Text = m_objLocalLibrary.GetString("ADDFILEFORM_LABEL_QUICK_MODE_DESCRIPTION", MessageClass.str_SelectedLanguage);
            this.labelAdvanceModeDescription.Text = m_objLocalLibrary.GetString("ADDFILEFORM_LABEL_ADVANCE_MODE_DESCRIPTION", MessageClass.str_SelectedLanguage);

            // The Add button takes the shared COMMON_ACTION_ADDCASE text, not a key specific to
            // this form.
            this.btnAddFile.Text = m_objLocalLibrary.GetString("COMMON_ACTION_ADDCASE", MessageClass.str_SelectedLanguage);
            this.btnBrowse.Text = m_objLocalLibrary.GetString("COMMON_ACTION_BROWSE", MessageClass.str_SelectedLanguage);
            this.btnCancel.Text = m_objLocalLibrary.GetString("COMMON_ACTION_CANCEL", MessageClass.str_SelectedLanguage);


        }
        #endregion

        #region btnCancel_Click
        /// <summary>
        /// Cancel button event is fired
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Set before Close so that anything watching the form's closing already sees the flag.
            m_CancelClicked = true;
            this.Close();
        }

        #endregion

        #region btnAddFile_Click

        /// <summary>
        /// Handles processing logic when Add File button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddFile_Click(object sender, EventArgs e)
        {
            // Exceptions here are logged and the dialog stays open. Examples: FileInfo.Length
            // throws for a path that no longer exists, and SelectedItems[0] throws when no type is
            // selected.
            try
            {
                //checking empty value for Source File path
                if (string.IsNullOrEmpty(this.txtSelectedFilePath.Text.Trim()))
                {
                    // A path made only of whitespace counts as empty.
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_SELECT_FILE, Choice.YesNo, IconType.Warning);
                    return;
                }
                // Both buttons unchecked is rejected before any shared state changes.
                if (!(radioButton_Quick.Checked) && !(radioButton_Advance.Checked))
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_SELECT_SCAN_MODE, Choice.YesNo, IconType.Warning);
                    return;
                }
                // This writes the scan type into static MessageClass state before the size and
                // duplicate checks. A later rejection still leaves the new scan type stored.
                if (radioButton_Quick.Checked)
                {
                    MessageClass.objSelectedScanType = MessageClass.ScanType.Quick;
                }
                else if (radioButton_Advance.Checked)
                {
                    MessageClass.objSelectedScanType = MessageClass.ScanType.Advance;
                }

                //to avoid crash on adding a zero byte file
                m_SelectedFilePath = this.txtSelectedFilePath.Text.Trim();
                // The file's length is read from disk here, so a missing file ends in the catch
                // block, not in an alert.
                FileInfo fileInfo = new FileInfo(m_SelectedFilePath);
                long fileSize = fileInfo.Length;
                // Zero-byte files are refused, and the path is cleared so the user must browse
                // again.
                if (fileSize == 0)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_FILE_SIZE_ZERO, Choice.YesNo, IconType.Warning);
                    this.txtSelectedFilePath.Text = "";
                    return;
                }
                //To prohibit the same file added again
                if (m_objBusinessLogic.CheckIfSourceFileIsAlreadyPresent(m_SelectedFilePath))
                {
                    // Duplicate detection uses the trimmed path and is done by the business logic.
                    // On a match the path box is cleared.
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_FILE_ALREADY_ADDED, Choice.YesNo, IconType.Warning);
                    this.txtSelectedFilePath.Text = "";
                    return;
                }
                // The reader name is the item text before its first "(". For example, "Reader A
                // (*.abc)" is cut to "Reader A " and trimmed to "Reader A". With no "(", IndexOf
                // returns -1 and Substring throws, which goes to the catch.
                string str_ListSupportedType = Convert.ToString(listView_SupportedTypes.SelectedItems[0].Text);
                str_ListSupportedType = str_ListSupportedType.Substring(0, str_ListSupportedType.IndexOf("("));
                str_ListSupportedType = str_ListSupportedType.Trim();
                // This stores the trimmed type name in static shared state for later use outside
                // this form.
                MessageClass.str_SelectedFileType = str_ListSupportedType;


                //*********************** Create one DataTable and store the src file const - Start*********************
                //As part of multiple PST file loading, the source file to be read are stored in a separate table.
                //**About the table SourceFilesInfo
                //CaseID is the current case.
                //ReaderName is the selected supported type.
                //SrcIsInUse = 0: to start with the file will not be in use.
                //SrcFileName = Text box m_SelectedFilePath

                DataTable m_tabSourceFileInfo = SourceFilesInfo.getTableWithSourceFilesCols();
                //Add row to the table
                DataRow rowSrcFileInfo = m_tabSourceFileInfo.NewRow();
                // The row is tied to the case that MessageClass.i_CurrentCaseID holds at the
                // moment of the click.
                rowSrcFileInfo["CaseID"] = MessageClass.i_CurrentCaseID;
                rowSrcFileInfo["SrcFileID"] = 0;
                rowSrcFileInfo["ReaderName"] = str_ListSupportedType;
                rowSrcFileInfo["SrcIsInUse"] = "0";
                rowSrcFileInfo["SrcFileName"] = m_SelectedFilePath;
                // The table passed on always holds exactly this one row.
                m_tabSourceFileInfo.Rows.Add(rowSrcFileInfo);
                //*********************** Create one DataTable and store the src file const - End*********************



                m_objBusinessLogic.addSourceFileDetails(m_tabSourceFileInfo);
                // This runs only after addSourceFileDetails returns, and the dialog closes only if
                // both calls succeed. A throw from either leaves the form open.
                m_objBusinessLogic.CreateAppStoragePathAccordingToCase();
                this.Close();
            }
            catch (Exception e1)
            {
                m_objLogFile.LogError(CLASS_NAME, "btnAddFile_Click", e1);

            }
        }

        #endregion

        #region Form Load Event
        /// <summary>
        /// this event is called when the form load  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddFile_Load(object sender, EventArgs e)
        {
            // Failures while loading the list are logged, and the form still shows with whatever
            // was filled.
            try
            {
                // Quick is the default before any type is selected.
                radioButton_Quick.Checked = true;
                System.Collections.ArrayList arrlistSourceReaders = m_objBusinessLogic.GetAllSupportedSourceTypes();
                m_objBusinessLogic.FillListViewWithSupportedTypes(ref this.listView_SupportedTypes, arrlistSourceReaders);
                // Sorting is set and Sort is called after filling, so the items are ordered by
                // text in ascending order.
                listView_SupportedTypes.Sorting = SortOrder.Ascending;
                this.listView_SupportedTypes.Sort();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddFile_Load", ex);

            }

        }
        #endregion

        #region btnBrowseProcessing 
        /// <summary>
        /// this function processes the btn browse click  
        /// </summary>
        private void btnBrowseProcessing()
        {
            // This runs on the form's thread, because browseThreadCall reaches it through Invoke.
            try
            {

                // If a selection has happened but none is current, SelectedItems[0] throws
                // ArgumentOutOfRangeException. The catch logs it and no alert is shown.
                if (!m_listViewSelected || listView_SupportedTypes.SelectedItems[0] == null)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_SELECT_FILE_TYPE_TOADD, Choice.YesNo, IconType.Warning);
                    return;
                }
                string str_ListSupportedType = listView_SupportedTypes.SelectedItems[0].Text;
                str_ListSupportedType = str_ListSupportedType.Substring(0, str_ListSupportedType.IndexOf('('));
                str_ListSupportedType = str_ListSupportedType.Trim();
                // An empty or null filter skips the dialog entirely and leaves the path box
                // untouched.
                string str_FilterString = m_objBusinessLogic.GetFilterString(str_ListSupportedType);

                if (!string.IsNullOrEmpty(str_FilterString))
                {
                    // To reset the text in the text box, if the user has already selected a file and then clicks browse button without saving the previous selected file 

                    txtSelectedFilePath.Text = string.Empty;
                    OpenFileDialog ofdBrowse = new OpenFileDialog();
                    // The type name becomes the filter description, so the returned string must
                    // supply the "|pattern" part of the OpenFileDialog filter format. For example,
                    // "Reader A" plus "|*.abc" gives one filter entry.
                    ofdBrowse.Filter = str_ListSupportedType + str_FilterString;
                    ofdBrowse.Multiselect = false;

                    // The dialog is shown without an owner window.
                    DialogResult resultValue = ofdBrowse.ShowDialog();
                    if (resultValue == DialogResult.OK)
                    {
                        txtSelectedFilePath.Text = ofdBrowse.FileName;
                        if (!(string.IsNullOrEmpty(txtSelectedFilePath.Text)) && listView_SupportedTypes.SelectedItems != null)
                        {
                            // For the three mailbox-style entries matched by case-insensitive
                            // text, any chosen file with an extension is refused and the path
                            // cleared. Only files without an extension pass.
                            if ((listView_SupportedTypes.SelectedItems[0].Text.ToLower().Contains("Mozilla Thunderbird".ToLower()) || listView_SupportedTypes.SelectedItems[0].Text.ToLower().Contains("Sea Monkey".ToLower()) || listView_SupportedTypes.SelectedItems[0].Text.ToLower().Contains("MBOX".ToLower())))
                            {
                                string extension = Path.GetExtension(txtSelectedFilePath.Text.Trim());
                                if (!string.IsNullOrEmpty(extension))
                                {
                                    // The comparison is case-sensitive, so ".MBOX" gets the
                                    // general wrong-file message, not the extension message.
                                    if (extension.Equals(".mbox"))
                                    {
                                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_WRONG_FILE_EXTENTION, Choice.YesNo, IconType.Warning);
                                        txtSelectedFilePath.Text = "";
                                        return;
                                    }
                                    else
                                    {
                                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_WRONG_FILE_ADDED, Choice.YesNo, IconType.Warning);
                                        txtSelectedFilePath.Text = "";
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached after a cancelled or accepted dialog or an empty filter. The alert paths
                // return before it and leave focus where it was.
                this.listView_SupportedTypes.Focus();
            }
            catch (Exception e1)
            {
                m_objLogFile.LogError(CLASS_NAME, "btnBrowseProcessing", e1);

            }
        }

        #endregion

        #region btnBrowse_Click
        /// <summary>
        /// this event is called when the btn Browse is clicked  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Each click starts a new thread; nothing tracks or joins it.
            try
            {
                Thread t = null;
                t = new Thread(new ThreadStart(browseThreadCall));
                // The apartment state must be set before Start; the file dialog needs an STA
                // thread.
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "btnBrowse_Click", ex);

            }
        }

        #endregion

        #region browseThreadCall
        /// <summary>
        /// this function runs on the browse thread and invokes btnBrowseProcessing on the form  
        /// </summary>
        private void browseThreadCall()
        {
            try
            {
                // Invoke blocks this worker until btnBrowseProcessing finishes on the form's
                // thread. The dialog itself therefore runs on the UI thread, and this thread only
                // makes the call.
                this.Invoke(new OpenBrowseDialog(btnBrowseProcessing));
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "browseThreadCall", ex);

            }
        }
        #endregion

        #region listBox_SupportedTypes_MouseDoubleClick
        /// <summary>
        /// this event is generated when the double clicked in listbox  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox_SupportedTypes_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // This forwards to the Browse handler, so the same thread and validation path are
                // used.
                btnBrowse_Click(sender, e);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "listBox_SupportedTypes_MouseDoubleClick", ex);

            }
        }
        #endregion

        #region listView_SupportedTypes_DoubleClick
        /// <summary>
        /// this event is generated when the double clicked in listview.  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_SupportedTypes_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // A double-click has already selected the item under the pointer, so the browse
                // check normally finds a selection.
                btnBrowse_Click(sender, e);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "listView_SupportedTypes_DoubleClick", ex);

            }
        }
        #endregion

        #region listView_SupportedTypes_SelectedIndexChanged
        /// <summary>
        /// this event is generated when the Selected Index is changed in listview.  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_SupportedTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Set first, so the flag is true even when the steps below throw.
                m_listViewSelected = true;
                ListView lstView = (ListView)(sender);
                // This checks the focused item's Name (its key), not its displayed Text or the
                // selection, and the match is case-sensitive.
                if (lstView != null && lstView.FocusedItem != null && lstView.FocusedItem.Name.Contains(".edb"))
                {
                    this.pnlEdbMessage.Visible = true;
                }
                else
                {
                    this.pnlEdbMessage.Visible = false;
                }
                // Clears any path chosen under the previous type, so it cannot be added with the
                // new type.
                this.txtSelectedFilePath.Text = "";

                ListView.SelectedListViewItemCollection selectedItems = this.listView_SupportedTypes.SelectedItems;

                // Enable the 'Quick' and 'Advance' scan radio buttons according to the selected file type
                object objTag = selectedItems[0].Tag;
                // SelectedIndexChanged also fires when the selection is cleared; then
                // selectedItems[0] above throws, and the catch below filters out that message. A
                // null Tag means both modes are offered, with Quick as the default.
                if (objTag == null)
                {
                    // Enable both the radio button
                    this.radioButton_Quick.Enabled = true;
                    this.radioButton_Quick.Checked = true;
                    this.radioButton_Advance.Enabled = true;
                }
                else
                {
                    //Enable quick or advance based on the file type
                    MessageClass.ReaderSupportedScanModes readerCurrentScanModeSupport =
                        ((MessageClass.ReaderSupportedScanModes)objTag);
                    // The Tag must be a ReaderSupportedScanModes; any other type fails the cast
                    // and is logged.
                    if (readerCurrentScanModeSupport.AdvanceScan == true)
                    {
                        this.radioButton_Advance.Enabled = true;
                        this.radioButton_Advance.Checked = false;
                    }
                    else
                    {
                        this.radioButton_Advance.Enabled = false;
                        this.radioButton_Advance.Checked = false;
                    }
                    if (readerCurrentScanModeSupport.QuickScan == true)
                    {
                        this.radioButton_Quick.Enabled = true;
                        this.radioButton_Quick.Checked = false;
                    }
                    else
                    {
                        this.radioButton_Quick.Enabled = false;
                        this.radioButton_Quick.Checked = false;
                    }

                    // After enabling, Quick is checked if supported, otherwise Advance is checked,
                    // even when Advance is disabled. For example, QuickScan false and AdvanceScan
                    // true leaves Quick disabled and Advance enabled and checked.
                    if (readerCurrentScanModeSupport.QuickScan == true)
                    {
                        this.radioButton_Quick.Checked = true;
                    }
                    else
                    {
                        this.radioButton_Advance.Checked = true;
                    }

                }

            }
            catch (Exception ex)
            {
                // The out-of-range error raised when the selection is cleared is matched by
                // message text and not logged; every other exception is logged.
                if (!ex.Message.ToLower().Contains("InvalidArgument=Value of '0' is not valid for 'index'.".ToLower()))
                    m_objLogFile.LogError(CLASS_NAME, "listView_SupportedTypes_SelectedIndexChanged", ex);
            }
        }
        #endregion

        /// <summary>
        /// Event handler for the radiobutton 'Advance'
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButton_Advance_CheckedChanged(object sender, EventArgs e)
        {
            //condition check to avoid set focus error on the main form label
            if (this.m_listViewSelected == true)
            {
                // Focus moves back to the list only once a list selection has happened.
                this.listView_SupportedTypes.Focus();
            }
        }

    }
}
