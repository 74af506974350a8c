using System.Drawing;
using System.Windows.Forms;
using CG.Controls.NavigationBar;
using GalneVan.Tools.SysTreeView;
using MRG.Controls.UI;
using Res = MailExaminer.Properties.Resources;

namespace MailExaminer.Forms
{
    public partial class OutlookView
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out the controls declared in OutlookView.cs (menu, toolbar, navigation bar with
        /// its trees, split container, status area) and joins each to the handler of its name.
        /// The earlier menu and label set (fileToolStripMenuItem, toolStrip_AddFile ...) is no
        /// longer shown, and nothing creates it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem1 = new ToolStripMenuItem();
            this.newCaseToolStripMenuItem = new ToolStripMenuItem();
            this.openCaseToolStripMenuItem = new ToolStripMenuItem();
            this.saveCaseToolStripMenuItem = new ToolStripMenuItem();
            this.closeCaseToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator11 = new ToolStripSeparator();
            this.addFileToolStripMenuItem = new ToolStripMenuItem();
            this.ImportReviewtoolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator12 = new ToolStripSeparator();
            this.recentCasesToolStripMenuItem1 = new ToolStripMenuItem();
            this.toolStripSeparator14 = new ToolStripSeparator();
            this.exitToolStripMenuItem1 = new ToolStripMenuItem();
            this.optionsToolStripMenuItem = new ToolStripMenuItem();
            this.fontToolStripMenuItem = new ToolStripMenuItem();
            this.changeFontToolStripMenuItem = new ToolStripMenuItem();
            this.applyDefaultToolStripMenuItem = new ToolStripMenuItem();
            this.languageToolStripMenuItem = new ToolStripMenuItem();
            this.enUSToolStripMenuItem = new ToolStripMenuItem();
            this.jaToolStripMenuItem = new ToolStripMenuItem();
            this.mailSettingsToolStripMenuItem = new ToolStripMenuItem();
            this.monitorToolStripMenuItem = new ToolStripMenuItem();
            this.monitorCPU = new ToolStripMenuItem();
            this.monitorMemory = new ToolStripMenuItem();
            this.monitorHandles = new ToolStripMenuItem();
            this.monitorThreads = new ToolStripMenuItem();
            this.hToolStripMenuItem = new ToolStripMenuItem();
            this.aboutUSToolStripMenuItem1 = new ToolStripMenuItem();
            this.helpContentsToolStripMenuItem1 = new ToolStripMenuItem();
            this.activateProductToolStripMenuItem1 = new ToolStripMenuItem();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton_AddFile = new ToolStripButton();
            this.toolStripSeparator8 = new ToolStripSeparator();
            this.toolStripButton_NewCase = new ToolStripButton();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.toolStripButton_OpenCase = new ToolStripButton();
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.toolStripButton_SaveCase = new ToolStripButton();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolStripBtn_Export = new ToolStripButton();
            this.toolStripSeparator13 = new ToolStripSeparator();
            this.toolStripButton_AddToEvidenceList = new ToolStripButton();
            this.toolStripSeparator9 = new ToolStripSeparator();
            this.toolStripButton_StopScanning = new ToolStripButton();
            this.toolStripSeparator_StopScan = new ToolStripSeparator();
            this.toolStripButtonActivate = new ToolStripButton();
            this.toolStripSeparator15 = new ToolStripSeparator();
            this.toolStripButtonExit = new ToolStripButton();
            this.imageListTreeView = new ImageList(this.components);
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.splitContainer1 = new MailExaminer.Classes.NonFlickerSplitContainer();
            this.exNavigationBar = new ExNavigationBar();
            this.exNavigationPanel_Mails = new ExNavigationPanel();
            this.trvFolder = new SysTreeView();
            this.exNavigationPanel_EvidenceList = new ExNavigationPanel();
            this.trvEvidence = new SysTreeView();
            this.exNavigationPanel_Attachments = new ExNavigationPanel();
            this.treeView_Attachments = new SysTreeView();
            this.exNavigationPanel_Search = new ExNavigationPanel();
            this.trv_Search = new SysTreeView();
            this.exNavigationPanel_Contacts = new ExNavigationPanel();
            this.trv_Contact = new SysTreeView();
            ExNavigationPanel exNavigationPanel_Journal = new ExNavigationPanel();
            this.pnlOperations = new Panel();
            this.tableLayout_OperationsAndProgressStatus = new TableLayoutPanel();
            this.pnlScanningLabel = new Panel();
            this.toolStripStatus_Scan = new Label();
            this.pnlProgressBar = new Panel();
            this.toolStripProgressBar_Scan = new ProgressBar();
            this.pnlLoadingImage = new Panel();
            this.mgr_loadingCircle = new LoadingCircle();
            this.pnlLoadingLabel = new Panel();
            this.toolStripProgressLoading = new Label();
            this.pnlIndexLoadingCircle = new Panel();
            this.mrg_indexLoading = new LoadingCircle();
            this.pnlIndexingLabel = new Panel();
            this.lblIndexingPercentage = new Label();
            this.pnl_CPUUsage = new Panel();
            this.lblMonitor = new Label();
            this.pnlShortcuts = new Panel();
            this.tableLayout_StatusStrip = new TableLayoutPanel();
            this.pnlTotalSourceFilesCount = new Panel();
            this.lblTotalFilesCount = new Label();
            this.lblTotalFilesCountValue = new Label();
            this.pnlSelectedFile = new Panel();
            this.lblSelectedFile = new Label();
            this.lblSelectedFileName = new Label();
            this.statusStrip_OperationsAndPregressStatus = new StatusStrip();
            this.backgroundWorker_Scan = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker_Export = new System.ComponentModel.BackgroundWorker();
            this.monitorTime = new Timer(this.components);
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem1, this.optionsToolStripMenuItem, this.monitorToolStripMenuItem, this.hToolStripMenuItem });
            this.menuStrip1.Name = "menuStrip1";
            this.fileToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
                this.newCaseToolStripMenuItem, this.openCaseToolStripMenuItem, this.saveCaseToolStripMenuItem, this.closeCaseToolStripMenuItem,
                this.toolStripSeparator11, this.addFileToolStripMenuItem, this.ImportReviewtoolStripMenuItem, this.toolStripSeparator12,
                this.recentCasesToolStripMenuItem1, this.toolStripSeparator14, this.exitToolStripMenuItem1 });
            this.fileToolStripMenuItem1.Name = "fileToolStripMenuItem1";
            this.fileToolStripMenuItem1.Text = "File";
            this.fileToolStripMenuItem1.Click += new System.EventHandler(this.fileToolStripMenuItem1_Click);
            this.newCaseToolStripMenuItem.Name = "newCaseToolStripMenuItem";
            this.newCaseToolStripMenuItem.Text = "New Case";
            this.newCaseToolStripMenuItem.Image = Res.new_case_16x16;
            this.newCaseToolStripMenuItem.Click += new System.EventHandler(this.toolStrip_NewCase_Click);
            this.openCaseToolStripMenuItem.Name = "openCaseToolStripMenuItem";
            this.openCaseToolStripMenuItem.Text = "Open Case";
            this.openCaseToolStripMenuItem.Enabled = false;
            this.openCaseToolStripMenuItem.Image = Res.open_exiting_case_16x16;
            this.openCaseToolStripMenuItem.Click += new System.EventHandler(this.toolStripLabel_OpenCase_Click);
            this.saveCaseToolStripMenuItem.Name = "saveCaseToolStripMenuItem";
            this.saveCaseToolStripMenuItem.Text = "Save Case";
            this.saveCaseToolStripMenuItem.Image = Res.save_case_16x16;
            this.saveCaseToolStripMenuItem.Click += new System.EventHandler(this.toolStrip_SaveCase_Click);
            this.closeCaseToolStripMenuItem.Name = "closeCaseToolStripMenuItem";
            this.closeCaseToolStripMenuItem.Text = "Close Case";
            this.closeCaseToolStripMenuItem.Image = Res.close_case;
            this.closeCaseToolStripMenuItem.Click += new System.EventHandler(this.toolStripButton_CloseCase_Click);
            this.addFileToolStripMenuItem.Name = "addFileToolStripMenuItem";
            this.addFileToolStripMenuItem.Text = "Add File";
            this.addFileToolStripMenuItem.Image = Res.add_case_16x16;
            this.addFileToolStripMenuItem.Click += new System.EventHandler(this.addFileToolStripMenuItem_Click);
            this.addFileToolStripMenuItem.MouseHover += new System.EventHandler(this.addFileToolStripMenuItem_MouseHover);
            this.ImportReviewtoolStripMenuItem.Name = "ImportReviewtoolStripMenuItem";
            this.ImportReviewtoolStripMenuItem.Text = "Import Review File";
            this.ImportReviewtoolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_ImportReview_Click);
            this.recentCasesToolStripMenuItem1.Name = "recentCasesToolStripMenuItem1";
            this.recentCasesToolStripMenuItem1.Text = "Recent Cases";
            this.recentCasesToolStripMenuItem1.Enabled = false;
            this.recentCasesToolStripMenuItem1.MouseEnter += new System.EventHandler(this.recentCasesToolStripMenuItem1_MouseEnter);
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Text = "Exit";
            this.exitToolStripMenuItem1.Image = Res.m_exit;
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.fontToolStripMenuItem, this.languageToolStripMenuItem, this.mailSettingsToolStripMenuItem });
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Text = "Options";
            this.fontToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.changeFontToolStripMenuItem, this.applyDefaultToolStripMenuItem });
            this.fontToolStripMenuItem.Name = "fontToolStripMenuItem";
            this.fontToolStripMenuItem.Text = "Font";
            this.fontToolStripMenuItem.Image = Res.font_setting;
            this.fontToolStripMenuItem.Click += new System.EventHandler(this.fontToolStripMenuItem_Click);
            this.changeFontToolStripMenuItem.Name = "changeFontToolStripMenuItem";
            this.changeFontToolStripMenuItem.Text = "Change Font";
            this.changeFontToolStripMenuItem.Click += new System.EventHandler(this.changeFontToolStripMenuItem_Click);
            this.applyDefaultToolStripMenuItem.Name = "applyDefaultToolStripMenuItem";
            this.applyDefaultToolStripMenuItem.Text = "Apply Default";
            this.applyDefaultToolStripMenuItem.Click += new System.EventHandler(this.applyDefaultToolStripMenuItem_Click);
            this.languageToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.enUSToolStripMenuItem, this.jaToolStripMenuItem });
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Text = "Language";
            this.languageToolStripMenuItem.Image = Res.language;
            this.languageToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            this.enUSToolStripMenuItem.Name = "enUSToolStripMenuItem";
            this.enUSToolStripMenuItem.Text = "English";
            this.enUSToolStripMenuItem.Click += new System.EventHandler(this.enUSToolStripMenuItem_Click);
            this.jaToolStripMenuItem.Name = "jaToolStripMenuItem";
            this.jaToolStripMenuItem.Text = "Japanese";
            this.jaToolStripMenuItem.Click += new System.EventHandler(this.jaToolStripMenuItem_Click);
            this.mailSettingsToolStripMenuItem.Name = "mailSettingsToolStripMenuItem";
            this.mailSettingsToolStripMenuItem.Text = "Mail Settings";
            this.mailSettingsToolStripMenuItem.Image = Res.mail_setting;
            this.mailSettingsToolStripMenuItem.Click += new System.EventHandler(this.mailSettingsToolStripMenuItem_Click);
            this.monitorToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.monitorCPU, this.monitorMemory, this.monitorHandles, this.monitorThreads });
            this.monitorToolStripMenuItem.Name = "monitorToolStripMenuItem";
            this.monitorToolStripMenuItem.Text = "Monitor";
            this.monitorToolStripMenuItem.Visible = false;
            this.monitorCPU.Name = "monitorCPU";
            this.monitorCPU.Text = "CPU";
            this.monitorCPU.Click += new System.EventHandler(this.monitorCPU_Click);
            this.monitorMemory.Name = "monitorMemory";
            this.monitorMemory.Text = "Memory";
            this.monitorHandles.Name = "monitorHandles";
            this.monitorHandles.Text = "Handles";
            this.monitorThreads.Name = "monitorThreads";
            this.monitorThreads.Text = "Threads";
            this.hToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.aboutUSToolStripMenuItem1, this.helpContentsToolStripMenuItem1, this.activateProductToolStripMenuItem1 });
            this.hToolStripMenuItem.Name = "hToolStripMenuItem";
            this.hToolStripMenuItem.Text = "Help";
            this.aboutUSToolStripMenuItem1.Name = "aboutUSToolStripMenuItem1";
            this.aboutUSToolStripMenuItem1.Text = "About Us";
            this.aboutUSToolStripMenuItem1.Click += new System.EventHandler(this.aboutUSToolStripMenuItem1_Click);
            this.helpContentsToolStripMenuItem1.Name = "helpContentsToolStripMenuItem1";
            this.helpContentsToolStripMenuItem1.Text = "Help Contents";
            this.helpContentsToolStripMenuItem1.Image = Res.helpp;
            this.activateProductToolStripMenuItem1.Name = "activateProductToolStripMenuItem1";
            this.activateProductToolStripMenuItem1.Text = "Activate Product";
            this.activateProductToolStripMenuItem1.Image = Res.m_activate;
            this.activateProductToolStripMenuItem1.Click += new System.EventHandler(this.activateProductToolStripMenuItem1_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButton_AddFile, this.toolStripSeparator8, this.toolStripButton_NewCase, this.toolStripSeparator6,
                this.toolStripButton_OpenCase, this.toolStripSeparator7, this.toolStripButton_SaveCase, this.toolStripSeparator5,
                this.toolStripBtn_Export, this.toolStripSeparator13, this.toolStripButton_AddToEvidenceList, this.toolStripSeparator9,
                this.toolStripButton_StopScanning, this.toolStripSeparator_StopScan, this.toolStripButtonActivate, this.toolStripSeparator15,
                this.toolStripButtonExit });
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.ImageScalingSize = new Size(24, 24);
            this.toolStrip1.MouseEnter += new System.EventHandler(this.toolStrip1_MouseEnter);
            this.toolStripButton_AddFile.Name = "toolStripButton_AddFile";
            this.toolStripButton_AddFile.Text = "Add File";
            this.toolStripButton_AddFile.Image = Res.add_case_16x161;
            this.toolStripButton_AddFile.Click += new System.EventHandler(this.toolStripButton_AddFile_Click);
            this.toolStripButton_NewCase.Name = "toolStripButton_NewCase";
            this.toolStripButton_NewCase.Text = "New Case";
            this.toolStripButton_NewCase.Image = Res.new_case_16x16;
            this.toolStripButton_NewCase.Click += new System.EventHandler(this.toolStrip_NewCase_Click);
            this.toolStripButton_OpenCase.Name = "toolStripButton_OpenCase";
            this.toolStripButton_OpenCase.Text = "Open Case";
            this.toolStripButton_OpenCase.Image = Res.open_exiting_case_16x16;
            this.toolStripButton_OpenCase.Click += new System.EventHandler(this.toolStripLabel_OpenCase_Click);
            this.toolStripButton_SaveCase.Name = "toolStripButton_SaveCase";
            this.toolStripButton_SaveCase.Text = "Save Case";
            this.toolStripButton_SaveCase.Image = Res.save_case_16x16;
            this.toolStripButton_SaveCase.Click += new System.EventHandler(this.toolStripButton_SaveCase_Click);
            this.toolStripBtn_Export.Name = "toolStripBtn_Export";
            this.toolStripBtn_Export.Text = "Export";
            this.toolStripBtn_Export.Image = Res.exporting;
            this.toolStripBtn_Export.Click += new System.EventHandler(this.toolStripBtn_Export_Click);
            this.toolStripBtn_Export.MouseHover += new System.EventHandler(this.toolStripBtn_Export_MouseHover);
            this.toolStripButton_AddToEvidenceList.Name = "toolStripButton_AddToEvidenceList";
            this.toolStripButton_AddToEvidenceList.Text = "Add To Evidence List";
            this.toolStripButton_AddToEvidenceList.Image = Res.evidence1_24x24;
            this.toolStripButton_AddToEvidenceList.Click += new System.EventHandler(this.toolStripButton6_Click);
            this.toolStripButton_AddToEvidenceList.MouseHover += new System.EventHandler(this.toolStripButton_AddToEvidenceList_MouseHover);
            this.toolStripButton_StopScanning.Name = "toolStripButton_StopScanning";
            this.toolStripButton_StopScanning.Text = "Stop Scanning";
            this.toolStripButton_StopScanning.Enabled = false;
            this.toolStripButton_StopScanning.Image = Res._1351351806_Close_Box_Red;
            this.toolStripButton_StopScanning.Click += new System.EventHandler(this.toolStripButton_StopScanning_Click);
            this.toolStripButtonActivate.Name = "toolStripButtonActivate";
            this.toolStripButtonActivate.Text = "Activate Product";
            this.toolStripButtonActivate.Image = Res.keychain;
            this.toolStripButtonActivate.Click += new System.EventHandler(this.toolStripButtonActivate_Click);
            this.toolStripButtonExit.Name = "toolStripButtonExit";
            this.toolStripButtonExit.Text = "Exit";
            this.toolStripButtonExit.Image = Res.Exit;
            this.toolStripButtonExit.Click += new System.EventHandler(this.toolStripButtonExit_Click);
            foreach (ToolStripItem objItem in this.toolStrip1.Items)
            {
                objItem.TextImageRelation = TextImageRelation.ImageAboveText;
            }
            // 
            // imageListTreeView: the fixed folder images (indexes 0-25 used by the trees) are
            // blank placeholders; the category icons are added after them at load.
            // 
            this.imageListTreeView.ColorDepth = ColorDepth.Depth32Bit;
            this.imageListTreeView.ImageSize = new Size(16, 16);
            for (int i = 0; i < 26; i++)
            {
                this.imageListTreeView.Images.Add(new Bitmap(16, 16));
            }
            // 
            // navigation bar: one panel a view, each holding its tree
            // 
            SetUpNavigationPanel(this.exNavigationPanel_Mails, "exNavigationPanel_Mails", "Mails", this.trvFolder, "trvFolder");
            SetUpNavigationPanel(this.exNavigationPanel_EvidenceList, "exNavigationPanel_EvidenceList", "Evidence List", this.trvEvidence, "trvEvidence");
            SetUpNavigationPanel(this.exNavigationPanel_Attachments, "exNavigationPanel_Attachments", "Attachments", this.treeView_Attachments, "treeView_Attachments");
            SetUpNavigationPanel(this.exNavigationPanel_Search, "exNavigationPanel_Search", "Search", this.trv_Search, "trv_Search");
            SetUpNavigationPanel(this.exNavigationPanel_Contacts, "exNavigationPanel_Contacts", "Contacts", this.trv_Contact, "trv_Contact");
            exNavigationPanel_Journal.Name = "exNavigationPanel_Journal";
            exNavigationPanel_Journal.Text = "Journal";
            this.trvFolder.CheckBoxes = true;
            this.trv_Search.CheckBoxes = true;
            this.trvFolder.AfterSelect += new TreeViewEventHandler(this.trvFolder_AfterSelect);
            this.trvFolder.BeforeCheck += new TreeViewCancelEventHandler(this.trvFolder_BeforeCheck);
            this.trvFolder.AfterCheck += new TreeViewEventHandler(this.trvFolder_AfterCheck);
            this.trvFolder.DrawNode += new DrawTreeNodeEventHandler(this.trvFolder_DrawNode);
            this.trvEvidence.AfterSelect += new TreeViewEventHandler(this.trvEvidence_AfterSelect);
            this.treeView_Attachments.AfterSelect += new TreeViewEventHandler(this.treeView_Attachments_AfterSelect);
            this.trv_Search.AfterCheck += new TreeViewEventHandler(this.trv_Search_AfterCheck);
            this.trv_Contact.AfterSelect += new TreeViewEventHandler(this.trv_Contact_AfterSelect);
            this.exNavigationPanel_Mails.Click += new System.EventHandler(this.exNavigationPanel_Mails_Click);
            this.exNavigationPanel_Contacts.Click += new System.EventHandler(this.exNavigationPanel_Contacts_Click);
            this.exNavigationBar.Controls.AddRange(new Control[] { this.exNavigationPanel_Mails, this.exNavigationPanel_EvidenceList, this.exNavigationPanel_Attachments,
                this.exNavigationPanel_Search, this.exNavigationPanel_Contacts, exNavigationPanel_Journal });
            this.exNavigationBar.Dock = DockStyle.Fill;
            this.exNavigationBar.Name = "exNavigationBar";
            this.exNavigationBar.SelectedPanel = this.exNavigationPanel_Mails;
            this.exNavigationBar.Click += new System.EventHandler(this.exNavigationBar_Click);
            this.exNavigationBar.ExpansionStateChanged += new System.EventHandler(this.exNavigationBar_ExpansionStateChanged);
            // 
            // splitContainer1: navigation bar on the left, the selected view's list on the right
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Size = new Size(1024, 600);
            this.splitContainer1.Panel1.Controls.Add(this.exNavigationBar);
            this.splitContainer1.SplitterDistance = 260;
            this.splitContainer1.SplitterMoving += new SplitterCancelEventHandler(this.splitContainer1_SplitterMoving);
            this.splitContainer1.SplitterMoved += new SplitterEventHandler(this.splitContainer1_SplitterMoved);
            this.splitContainer1.Panel2.Paint += new PaintEventHandler(this.splitContainer1_Panel2_Paint);
            // 
            // pnlOperations: scan progress, loading and indexing indicators
            // 
            this.toolStripStatus_Scan.Name = "toolStripStatus_Scan";
            this.toolStripStatus_Scan.Visible = false;
            this.toolStripProgressBar_Scan.Name = "toolStripProgressBar_Scan";
            this.toolStripProgressBar_Scan.Visible = false;
            this.mgr_loadingCircle.Name = "mgr_loadingCircle";
            this.mgr_loadingCircle.Visible = false;
            this.toolStripProgressLoading.Name = "toolStripProgressLoading";
            this.mrg_indexLoading.Name = "mrg_indexLoading";
            this.mrg_indexLoading.Visible = false;
            this.lblIndexingPercentage.Name = "lblIndexingPercentage";
            this.lblIndexingPercentage.Visible = false;
            this.lblMonitor.Name = "lblMonitor";
            this.pnlIndexLoadingCircle.Visible = false;
            this.pnlIndexingLabel.Visible = false;
            SetUpStatusRow(this.tableLayout_OperationsAndProgressStatus, new Panel[] { this.pnlScanningLabel, this.pnlProgressBar, this.pnlLoadingImage, this.pnlLoadingLabel,
                this.pnlIndexLoadingCircle, this.pnlIndexingLabel, this.pnl_CPUUsage },
                new Control[] { this.toolStripStatus_Scan, this.toolStripProgressBar_Scan, this.mgr_loadingCircle, this.toolStripProgressLoading,
                this.mrg_indexLoading, this.lblIndexingPercentage, this.lblMonitor },
                new float[] { 20F, 30F, 28F, 12F, 28F, 15F, 10F });
            this.pnlOperations.Controls.Add(this.tableLayout_OperationsAndProgressStatus);
            this.pnlOperations.Dock = DockStyle.Fill;
            this.pnlOperations.Name = "pnlOperations";
            // 
            // pnlShortcuts: source file count and selected file
            // 
            this.lblTotalFilesCount.Name = "lblTotalFilesCount";
            this.lblTotalFilesCount.Text = "Total Files :";
            this.lblTotalFilesCountValue.Name = "lblTotalFilesCountValue";
            this.lblTotalFilesCountValue.Text = "0";
            this.lblTotalFilesCountValue.Click += new System.EventHandler(this.lblTotalFilesCountValue_Click);
            this.lblSelectedFile.Name = "lblSelectedFile";
            this.lblSelectedFile.Text = "Selected File :";
            this.lblSelectedFileName.Name = "lblSelectedFileName";
            foreach (Label objLabel in new Label[] { this.lblTotalFilesCount, this.lblTotalFilesCountValue, this.lblSelectedFile, this.lblSelectedFileName })
            {
                objLabel.AutoSize = true;
                objLabel.Dock = DockStyle.Left;
                objLabel.TextAlign = ContentAlignment.MiddleLeft;
            }
            this.pnlTotalSourceFilesCount.Controls.AddRange(new Control[] { this.lblTotalFilesCountValue, this.lblTotalFilesCount });
            this.pnlSelectedFile.Controls.AddRange(new Control[] { this.lblSelectedFileName, this.lblSelectedFile });
            SetUpStatusRow(this.tableLayout_StatusStrip, new Panel[] { this.pnlTotalSourceFilesCount, this.pnlSelectedFile }, new Control[0], new float[] { 25F, 75F });
            this.pnlShortcuts.Controls.Add(this.tableLayout_StatusStrip);
            this.pnlShortcuts.Dock = DockStyle.Fill;
            this.pnlShortcuts.Name = "pnlShortcuts";
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowCount = 3;
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this.tableLayoutPanelMain.Controls.Add(this.splitContainer1, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.pnlOperations, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.pnlShortcuts, 0, 2);
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Margin = new Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.statusStrip_OperationsAndPregressStatus.Name = "statusStrip_OperationsAndPregressStatus";
            this.statusStrip_OperationsAndPregressStatus.SizingGrip = false;
            // 
            // workers
            // 
            this.backgroundWorker_Scan.WorkerReportsProgress = true;
            this.backgroundWorker_Scan.WorkerSupportsCancellation = true;
            this.backgroundWorker_Scan.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Scan_DoWork);
            this.backgroundWorker_Scan.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_Scan_ProgressChanged);
            this.backgroundWorker_Scan.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_Scan_RunWorkerCompleted);
            this.backgroundWorker_Export.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Export_DoWork);
            // 
            // OutlookView
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1024, 700);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Controls.Add(this.statusStrip_OperationsAndPregressStatus);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "OutlookView";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "OutlookView";
            this.Load += new System.EventHandler(this.OutlookView_Load);
            this.FormClosing += new FormClosingEventHandler(this.OutlookView_FormClosing_1);
            this.Resize += new System.EventHandler(this.OutlookView_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Fills a navigation panel with its tree.
        /// </summary>
        private void SetUpNavigationPanel(ExNavigationPanel p_objPanel, string p_strName, string p_strText, SysTreeView p_objTree, string p_strTreeName)
        {
            p_objTree.Dock = DockStyle.Fill;
            p_objTree.HideSelection = false;
            p_objTree.ImageList = this.imageListTreeView;
            p_objTree.Name = p_strTreeName;
            p_objPanel.Controls.Add(p_objTree);
            p_objPanel.Name = p_strName;
            p_objPanel.Text = p_strText;
        }

        /// <summary>
        /// Lays out a status row: one column a panel, each panel holding its control.
        /// </summary>
        private void SetUpStatusRow(TableLayoutPanel p_objTable, Panel[] p_objPanels, Control[] p_objControls, float[] p_fltWidths)
        {
            p_objTable.Dock = DockStyle.Fill;
            p_objTable.Margin = new Padding(0);
            p_objTable.RowCount = 1;
            p_objTable.ColumnCount = p_objPanels.Length;
            for (int i = 0; i < p_objPanels.Length; i++)
            {
                p_objTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, p_fltWidths[i]));
                p_objPanels[i].Dock = DockStyle.Fill;
                p_objPanels[i].Margin = new Padding(1);
                if (i < p_objControls.Length)
                {
                    p_objControls[i].Dock = DockStyle.Fill;
                    p_objPanels[i].Controls.Add(p_objControls[i]);
                }
                p_objTable.Controls.Add(p_objPanels[i], i, 0);
            }
        }

        #endregion
    }
}
