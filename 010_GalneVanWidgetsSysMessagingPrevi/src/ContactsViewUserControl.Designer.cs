namespace GalneVan.Widgets.SysMessagingPreviewList
{
    partial class ContactsViewUserControl
    {
        public delegate void GetContactObject(object p_ContactObj);

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox m_CkBox;
        private GetContactObject m_GetContactObject;
        public event GetContactObject eGetContactObject
        {
            add { m_GetContactObject += value; }
            remove { m_GetContactObject -= value; }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Main;
        private System.Windows.Forms.Panel panel_Section;
        private System.Windows.Forms.PictureBox pictureBox_SectionIcon;
        private System.Windows.Forms.Label label_SectionName;
        private GalneVan.Tools.SysDataGridView.SysDataGridView sysDataGridViewContacts;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactsViewUserControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel_Main = new System.Windows.Forms.TableLayoutPanel();
            this.panel_Section = new System.Windows.Forms.Panel();
            this.label_SectionName = new System.Windows.Forms.Label();
            this.pictureBox_SectionIcon = new System.Windows.Forms.PictureBox();
            this.sysDataGridViewContacts = new GalneVan.Tools.SysDataGridView.SysDataGridView();
            this.tableLayoutPanel_Main.SuspendLayout();
            this.panel_Section.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SectionIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sysDataGridViewContacts)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_Main
            // 
            this.tableLayoutPanel_Main.ColumnCount = 1;
            this.tableLayoutPanel_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Controls.Add(this.panel_Section, 0, 0);
            this.tableLayoutPanel_Main.Controls.Add(this.sysDataGridViewContacts, 0, 1);
            this.tableLayoutPanel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Main.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Main.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            this.tableLayoutPanel_Main.RowCount = 2;
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Size = new System.Drawing.Size(465, 435);
            this.tableLayoutPanel_Main.TabIndex = 0;
            this.tableLayoutPanel_Main.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel_Main_Paint);
            // 
            // panel_Section
            // 
            this.panel_Section.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(234)))), ((int)(((byte)(253)))));
            this.panel_Section.Controls.Add(this.label_SectionName);
            this.panel_Section.Controls.Add(this.pictureBox_SectionIcon);
            this.panel_Section.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Section.Location = new System.Drawing.Point(0, 0);
            this.panel_Section.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Section.Name = "panel_Section";
            this.panel_Section.Size = new System.Drawing.Size(465, 25);
            this.panel_Section.TabIndex = 0;
            // 
            // label_SectionName
            // 
            this.label_SectionName.AutoSize = true;
            this.label_SectionName.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_SectionName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(80)))), ((int)(((byte)(138)))));
            this.label_SectionName.Location = new System.Drawing.Point(29, 2);
            this.label_SectionName.Name = "label_SectionName";
            this.label_SectionName.Size = new System.Drawing.Size(76, 21);
            this.label_SectionName.TabIndex = 2;
            this.label_SectionName.Text = "Contacts";
            // 
            // pictureBox_SectionIcon
            // 
            this.pictureBox_SectionIcon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_SectionIcon.Image")));
            this.pictureBox_SectionIcon.Location = new System.Drawing.Point(6, 1);
            this.pictureBox_SectionIcon.Name = "pictureBox_SectionIcon";
            this.pictureBox_SectionIcon.Size = new System.Drawing.Size(24, 22);
            this.pictureBox_SectionIcon.TabIndex = 1;
            this.pictureBox_SectionIcon.TabStop = false;
            // 
            // sysDataGridViewContacts
            // 
            this.sysDataGridViewContacts.AllowUserToAddRows = false;
            this.sysDataGridViewContacts.AllowUserToDeleteRows = false;
            this.sysDataGridViewContacts.AllowUserToResizeRows = false;
            this.sysDataGridViewContacts.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.sysDataGridViewContacts.BackgroundColor = System.Drawing.Color.White;
            this.sysDataGridViewContacts.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sysDataGridViewContacts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.sysDataGridViewContacts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.sysDataGridViewContacts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysDataGridViewContacts.EnableHeadersVisualStyles = false;
            this.sysDataGridViewContacts.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(218)))), ((int)(((byte)(255)))));
            this.sysDataGridViewContacts.Location = new System.Drawing.Point(1, 26);
            this.sysDataGridViewContacts.Margin = new System.Windows.Forms.Padding(1);
            this.sysDataGridViewContacts.Name = "sysDataGridViewContacts";
            this.sysDataGridViewContacts.PagingSize = 0;
            this.sysDataGridViewContacts.ReadOnly = true;
            this.sysDataGridViewContacts.RowHeadersVisible = false;
            this.sysDataGridViewContacts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sysDataGridViewContacts.Size = new System.Drawing.Size(463, 408);
            this.sysDataGridViewContacts.TabIndex = 1;
            this.sysDataGridViewContacts.VirtualMode = true;
            this.sysDataGridViewContacts.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.sysDataGridViewContacts_CellPainting);
            this.sysDataGridViewContacts.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.sysDataGridViewContacts_CellClick);
            // 
            // ContactsViewUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel_Main);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ContactsViewUserControl";
            this.Size = new System.Drawing.Size(465, 435);
            this.Load += new System.EventHandler(this.ContactsViewUserControl_Load);
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.panel_Section.ResumeLayout(false);
            this.panel_Section.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SectionIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sysDataGridViewContacts)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
