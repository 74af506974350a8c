namespace MailExaminer.UserControls
{
    partial class EvidenceList
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EvidenceList
            // 
            this.Name = "EvidenceList";
            this.Size = new System.Drawing.Size(713, 493);
            this.Load += new System.EventHandler(this.EvidenceList_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
