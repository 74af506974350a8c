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

        private global::GalneVan.Tools.NonFlickerSplitContainer splitContainer1;
        private System.ComponentModel.BackgroundWorker backgroundWorker_EportAttachments;
        public global::GalneVan.Tools.SysDataGridView.SysDataGridView dataGridView_AttachmentsItems;
        private global::GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysAttachmentPreviewTabControl m_sysAttachmentPreviewTabControl;
    }
}
