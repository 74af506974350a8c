namespace MailExaminer.UserControls
{
    partial class MailsList
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.nonFlickerSplitContainer1 = new GalneVan.Tools.NonFlickerSplitContainer();
            this.dataGridView_MailItems = new GalneVan.Tools.SysDataGridView.SysDataGridView();
            this.m_sysMailPreviewTabControl = new GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysMailPreviewTabControl();
            this.backgroundWorker_ExportMail = new System.ComponentModel.BackgroundWorker();
            this.nonFlickerSplitContainer1.Panel1.SuspendLayout();
            this.nonFlickerSplitContainer1.Panel2.SuspendLayout();
            this.nonFlickerSplitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // nonFlickerSplitContainer1
            // 
            this.nonFlickerSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nonFlickerSplitContainer1.Name = "nonFlickerSplitContainer1";
            this.nonFlickerSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.nonFlickerSplitContainer1.Panel1.Controls.Add(this.dataGridView_MailItems);
            this.nonFlickerSplitContainer1.Panel2.Controls.Add(this.m_sysMailPreviewTabControl);
            this.nonFlickerSplitContainer1.Size = new System.Drawing.Size(713, 493);
            this.nonFlickerSplitContainer1.SplitterDistance = 220;
            this.nonFlickerSplitContainer1.TabIndex = 0;
            // 
            // dataGridView_MailItems
            // 
            this.dataGridView_MailItems.AllowUserToAddRows = false;
            this.dataGridView_MailItems.AllowUserToDeleteRows = false;
            this.dataGridView_MailItems.AllowUserToResizeRows = false;
            this.dataGridView_MailItems.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView_MailItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_MailItems.Name = "dataGridView_MailItems";
            this.dataGridView_MailItems.RowHeadersVisible = false;
            this.dataGridView_MailItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_MailItems.TabIndex = 0;
            this.dataGridView_MailItems.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_MailItems_CellClick);
            this.dataGridView_MailItems.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_MailItems_CellMouseEnter_1);
            this.dataGridView_MailItems.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridView_MailItems_DataBindingComplete);
            this.dataGridView_MailItems.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_MailItems_DataError);
            this.dataGridView_MailItems.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridView_MailItems_RowsAdded);
            this.dataGridView_MailItems.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridView_MailItems_RowsRemoved);
            // 
            // m_sysMailPreviewTabControl
            // 
            this.m_sysMailPreviewTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_sysMailPreviewTabControl.Name = "m_sysMailPreviewTabControl";
            this.m_sysMailPreviewTabControl.TabIndex = 0;
            // 
            // backgroundWorker_ExportMail
            // 
            this.backgroundWorker_ExportMail.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_ExportMail_DoWork);
            // 
            // MailsList
            // 
            this.Controls.Add(this.nonFlickerSplitContainer1);
            this.Name = "MailsList";
            this.Size = new System.Drawing.Size(713, 493);
            this.Load += new System.EventHandler(this.MailsList_Load);
            this.Resize += new System.EventHandler(this.MailsList_Resize);
            this.nonFlickerSplitContainer1.Panel1.ResumeLayout(false);
            this.nonFlickerSplitContainer1.Panel2.ResumeLayout(false);
            this.nonFlickerSplitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
