namespace MailExaminer.UserControls
{
    partial class AttachmentsList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new global::GalneVan.Tools.NonFlickerSplitContainer();
            this.dataGridView_AttachmentsItems = new global::GalneVan.Tools.SysDataGridView.SysDataGridView();
            this.m_sysAttachmentPreviewTabControl = new global::GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysAttachmentPreviewTabControl();
            this.backgroundWorker_EportAttachments = new System.ComponentModel.BackgroundWorker();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView_AttachmentsItems);
            this.splitContainer1.Panel2.Controls.Add(this.m_sysAttachmentPreviewTabControl);
            this.splitContainer1.Size = new System.Drawing.Size(713, 493);
            this.splitContainer1.SplitterDistance = 220;
            this.splitContainer1.TabIndex = 0;
            // 
            // dataGridView_AttachmentsItems
            // 
            this.dataGridView_AttachmentsItems.AllowUserToAddRows = false;
            this.dataGridView_AttachmentsItems.AllowUserToDeleteRows = false;
            this.dataGridView_AttachmentsItems.AllowUserToResizeRows = false;
            this.dataGridView_AttachmentsItems.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView_AttachmentsItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_AttachmentsItems.Name = "dataGridView_AttachmentsItems";
            this.dataGridView_AttachmentsItems.RowHeadersVisible = false;
            this.dataGridView_AttachmentsItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_AttachmentsItems.TabIndex = 0;
            this.dataGridView_AttachmentsItems.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_AttachmentsItems_CellClick);
            this.dataGridView_AttachmentsItems.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridView_AttachmentsItems_DataBindingComplete);
            this.dataGridView_AttachmentsItems.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridView_AttachmentsItems_RowsRemoved);
            this.dataGridView_AttachmentsItems.MouseEnter += new System.EventHandler(this.dataGridView_AttachmentsItems_MouseEnter);
            // 
            // m_sysAttachmentPreviewTabControl
            // 
            this.m_sysAttachmentPreviewTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_sysAttachmentPreviewTabControl.Name = "m_sysAttachmentPreviewTabControl";
            this.m_sysAttachmentPreviewTabControl.TabIndex = 0;
            this.m_sysAttachmentPreviewTabControl.OnRequestItem += new global::GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.RequestItem(this.m_AttachmentPreviewTabControl_OnRequestItem);
            this.m_sysAttachmentPreviewTabControl.OnSubmitComments += new global::GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.SubmitComments(this.m_objSysPreviewTab_OnSubmitComments);
            this.m_sysAttachmentPreviewTabControl.OnGetComments += new global::GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.GetComments(this.m_objSysPreviewTab_OnGetComments);
            this.m_sysAttachmentPreviewTabControl.ShowProcessing += new global::GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.ProcessingTask(this.m_objSysPreviewTab_OnShowProcessing);
            this.m_sysAttachmentPreviewTabControl.HideProcessing += new global::GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.ProcessingTask(this.m_objSysPreviewTab_OnHideProcessing);
            // 
            // backgroundWorker_EportAttachments
            // 
            this.backgroundWorker_EportAttachments.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_EportAttachments_DoWork);
            // 
            // AttachmentsList
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "AttachmentsList";
            this.Size = new System.Drawing.Size(713, 493);
            this.Load += new System.EventHandler(this.AttachmentsList_Load);
            this.Resize += new System.EventHandler(this.AttachmentsList_Resize);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private global::GalneVan.Tools.NonFlickerSplitContainer splitContainer1;
        private System.ComponentModel.BackgroundWorker backgroundWorker_EportAttachments;
        public global::GalneVan.Tools.SysDataGridView.SysDataGridView dataGridView_AttachmentsItems;
        private global::GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysAttachmentPreviewTabControl m_sysAttachmentPreviewTabControl;
    }
}
