namespace SelriVel.Tools.SearchUI
{
    partial class FiltersUserControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FiltersUserControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanelFilters = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlFilterButtons = new System.Windows.Forms.Panel();
            this.chkBoxOnlyAttachments = new System.Windows.Forms.CheckBox();
            this.toolStripAddCriteria = new System.Windows.Forms.ToolStrip();
            this.BtnAddCriteria = new System.Windows.Forms.ToolStripDropDownButton();
            this.MAIL = new System.Windows.Forms.ToolStripMenuItem();
            this.CONTACT = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlFilterButtons.SuspendLayout();
            this.toolStripAddCriteria.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanelFilters, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlFilterButtons, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanelFilters
            // 
            resources.ApplyResources(this.flowLayoutPanelFilters, "flowLayoutPanelFilters");
            this.flowLayoutPanelFilters.Name = "flowLayoutPanelFilters";
            // 
            // pnlFilterButtons
            // 
            resources.ApplyResources(this.pnlFilterButtons, "pnlFilterButtons");
            this.pnlFilterButtons.Controls.Add(this.chkBoxOnlyAttachments);
            this.pnlFilterButtons.Controls.Add(this.toolStripAddCriteria);
            this.pnlFilterButtons.Name = "pnlFilterButtons";
            // 
            // chkBoxOnlyAttachments
            // 
            resources.ApplyResources(this.chkBoxOnlyAttachments, "chkBoxOnlyAttachments");
            this.chkBoxOnlyAttachments.Name = "chkBoxOnlyAttachments";
            this.chkBoxOnlyAttachments.UseVisualStyleBackColor = true;
            this.chkBoxOnlyAttachments.CheckStateChanged += new System.EventHandler(this.chkBoxOnlyAttachments_CheckStateChanged);
            this.chkBoxOnlyAttachments.Click += new System.EventHandler(this.ControlClicked);
            // 
            // toolStripAddCriteria
            // 
            this.toolStripAddCriteria.AllowMerge = false;
            this.toolStripAddCriteria.CanOverflow = false;
            resources.ApplyResources(this.toolStripAddCriteria, "toolStripAddCriteria");
            this.toolStripAddCriteria.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStripAddCriteria.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAddCriteria.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BtnAddCriteria});
            this.toolStripAddCriteria.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripAddCriteria.Name = "toolStripAddCriteria";
            this.toolStripAddCriteria.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripAddCriteria.Stretch = true;
            // 
            // BtnAddCriteria
            // 
            this.BtnAddCriteria.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.BtnAddCriteria, "BtnAddCriteria");
            this.BtnAddCriteria.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MAIL,
            this.CONTACT});
            this.BtnAddCriteria.Margin = new System.Windows.Forms.Padding(0);
            this.BtnAddCriteria.MergeAction = System.Windows.Forms.MergeAction.Remove;
            this.BtnAddCriteria.MergeIndex = 0;
            this.BtnAddCriteria.Name = "BtnAddCriteria";
            this.BtnAddCriteria.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
            this.BtnAddCriteria.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.BtnAddCriteria.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.BtnAddCriteria_DropDownItemClicked);
            this.BtnAddCriteria.Click += new System.EventHandler(this.ControlClicked);
            // 
            // MAIL
            // 
            this.MAIL.Image = global::SelriVel.Tools.SearchUI.Properties.Resources.Mail_Open;
            this.MAIL.Name = "MAIL";
            resources.ApplyResources(this.MAIL, "MAIL");
            this.MAIL.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.BtnAddCriteria_DropDownItemClicked);
            // 
            // CONTACT
            // 
            this.CONTACT.Image = global::SelriVel.Tools.SearchUI.Properties.Resources.Contact;
            this.CONTACT.Name = "CONTACT";
            resources.ApplyResources(this.CONTACT, "CONTACT");
            this.CONTACT.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.BtnAddCriteria_DropDownItemClicked);
            // 
            // FiltersUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FiltersUserControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlFilterButtons.ResumeLayout(false);
            this.pnlFilterButtons.PerformLayout();
            this.toolStripAddCriteria.ResumeLayout(false);
            this.toolStripAddCriteria.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFilters;
        private System.Windows.Forms.Panel pnlFilterButtons;
        private System.Windows.Forms.CheckBox chkBoxOnlyAttachments;
        private System.Windows.Forms.ToolStrip toolStripAddCriteria;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem MAIL;
        private System.Windows.Forms.ToolStripMenuItem CONTACT;
        internal System.Windows.Forms.ToolStripDropDownButton BtnAddCriteria;
    }
}
