namespace SysPreviewControls.UserControls
{
    partial class DetailNoteView
    {
        #region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sysrichTextBox_Note = new GalneVan.Tools.SysRichTextBox.SysRichTextBox();
            this.SuspendLayout();

            // 
            // sysrichTextBox_Note
            // 
            this.sysrichTextBox_Note.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysrichTextBox_Note.Location = new System.Drawing.Point(0, 0);
            this.sysrichTextBox_Note.Margin = new System.Windows.Forms.Padding(0);
            this.sysrichTextBox_Note.Name = "sysrichTextBox_Note";
            this.sysrichTextBox_Note.Size = new System.Drawing.Size(494, 465);
            this.sysrichTextBox_Note.TabIndex = 0;
            this.sysrichTextBox_Note.Text = "";

            // 
            // DetailNoteView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sysrichTextBox_Note);
            this.Name = CLASS_NAME;
            this.Size = new System.Drawing.Size(494, 465);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.RichTextBox sysrichTextBox_Note;

        #endregion
    }
}
