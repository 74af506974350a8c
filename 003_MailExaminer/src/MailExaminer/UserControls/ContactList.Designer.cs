namespace MailExaminer.UserControls
{
    public partial class ContactList
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ObjectSpliterContainer = new GalneVan.Widgets.SysMessagingPreviewList.NonFlickerSplitContainer();
            this.SysPreviewTabContact = new GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysContactPreviewTabControl();
            this.bgWorkerListClick = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerMoreClick = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.ObjectSpliterContainer)).BeginInit();
            this.ObjectSpliterContainer.Panel1.SuspendLayout();
            this.ObjectSpliterContainer.Panel2.SuspendLayout();
            this.ObjectSpliterContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // ObjectSpliterContainer
            // 
            this.ObjectSpliterContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ObjectSpliterContainer.Name = "ObjectSpliterContainer";
            this.ObjectSpliterContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // ObjectSpliterContainer.Panel2
            // 
            this.ObjectSpliterContainer.Panel2.Controls.Add(this.SysPreviewTabContact);
            this.ObjectSpliterContainer.Size = new System.Drawing.Size(713, 493);
            this.ObjectSpliterContainer.SplitterDistance = 70;
            this.ObjectSpliterContainer.TabIndex = 1;
            // 
            // SysPreviewTabContact
            // 
            this.SysPreviewTabContact.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SysPreviewTabContact.Location = new System.Drawing.Point(0, 0);
            this.SysPreviewTabContact.Name = "SysPreviewTabContact";
            this.SysPreviewTabContact.SelectedIndex = 1;
            this.SysPreviewTabContact.ShowCutOption = false;
            this.SysPreviewTabContact.ShowPasteOption = false;
            this.SysPreviewTabContact.Size = new System.Drawing.Size(713, 419);
            this.SysPreviewTabContact.TabIndex = 0;
            this.SysPreviewTabContact.OnRequestItem += new GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.RequestItem(this.sysContactPreviewTabControl1_OnRequestItem);
            this.SysPreviewTabContact.OnSubmitComments += new GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.SubmitComments(this.sysContactPreviewTabControl1_OnSubmitComments);
            this.SysPreviewTabContact.OnGetComments += new GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.GetComments(this.sysContactPreviewTabControl1_OnGetComments);
            this.SysPreviewTabContact.ShowProcessing += new GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.ProcessingTask(this.sysContactPreviewTabControl1_OnShowProcessing);
            this.SysPreviewTabContact.HideProcessing += new GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.ProcessingTask(this.sysContactPreviewTabControl1_OnHideProcessing);
            // 
            // bgWorkerListClick
            // 
            this.bgWorkerListClick.WorkerSupportsCancellation = true;
            this.bgWorkerListClick.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerListClick_DoWork);
            // 
            // bgWorkerMoreClick
            // 
            this.bgWorkerMoreClick.WorkerSupportsCancellation = true;
            this.bgWorkerMoreClick.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerMoreClick_DoWork);
            this.bgWorkerMoreClick.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerMoreClick_RunWorkerCompleted);
            // 
            // ContactList
            // 
            this.Controls.Add(this.ObjectSpliterContainer);
            this.Name = "ContactList";
            this.Size = new System.Drawing.Size(713, 493);
            this.Load += new System.EventHandler(this.ContactList_Load);
            this.ObjectSpliterContainer.Panel1.ResumeLayout(false);
            this.ObjectSpliterContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ObjectSpliterContainer)).EndInit();
            this.ObjectSpliterContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GalneVan.Widgets.SysMessagingPreviewList.NonFlickerSplitContainer ObjectSpliterContainer;
        private GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysContactPreviewTabControl SysPreviewTabContact;
        private System.ComponentModel.BackgroundWorker bgWorkerListClick;
        private System.ComponentModel.BackgroundWorker bgWorkerMoreClick;


    }
}
