namespace GalneVan.Widgets.SysMessagingPreviewList
{

    partial class TasksViewUserControl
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
            if (disposing && components != null)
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel_Main = new System.Windows.Forms.TableLayoutPanel();
            this.panel_Section = new System.Windows.Forms.Panel();
            this.label_SectionName = new System.Windows.Forms.Label();
            this.pictureBox_SectionIcon = new System.Windows.Forms.PictureBox();
            this.sysDataGridViewTasks = new GalneVan.Tools.SysDataGridView.SysDataGridView();
            this.tableLayoutPanel_Main.SuspendLayout();
            this.panel_Section.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SectionIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sysDataGridViewTasks)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_Main
            // 
            this.tableLayoutPanel_Main.ColumnCount = 1;
            this.tableLayoutPanel_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Controls.Add(this.panel_Section, 0, 0);
            this.tableLayoutPanel_Main.Controls.Add(this.sysDataGridViewTasks, 0, 1);
            this.tableLayoutPanel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Main.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Main.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            this.tableLayoutPanel_Main.RowCount = 2;
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Size = new System.Drawing.Size(448, 377);
            this.tableLayoutPanel_Main.TabIndex = 1;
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
            this.panel_Section.Size = new System.Drawing.Size(448, 26);
            this.panel_Section.TabIndex = 0;
            // 
            // label_SectionName
            // 
            this.label_SectionName.AutoSize = true;
            this.label_SectionName.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_SectionName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(80)))), ((int)(((byte)(138)))));
            this.label_SectionName.Location = new System.Drawing.Point(29, 1);
            this.label_SectionName.Name = "label_SectionName";
            this.label_SectionName.Size = new System.Drawing.Size(51, 21);
            this.label_SectionName.TabIndex = 1;
            this.label_SectionName.Text = "Tasks";
            // 
            // pictureBox_SectionIcon
            // 
            this.pictureBox_SectionIcon.Image = global::GalneVan.Widgets.SysMessagingPreviewList.Properties.Resources.tasks;
            this.pictureBox_SectionIcon.Location = new System.Drawing.Point(3, 1);
            this.pictureBox_SectionIcon.Name = "pictureBox_SectionIcon";
            this.pictureBox_SectionIcon.Size = new System.Drawing.Size(24, 22);
            this.pictureBox_SectionIcon.TabIndex = 0;
            this.pictureBox_SectionIcon.TabStop = false;
            // 
            // sysDataGridViewTasks
            // 
            this.sysDataGridViewTasks.AllowUserToAddRows = false;
            this.sysDataGridViewTasks.AllowUserToDeleteRows = false;
            this.sysDataGridViewTasks.AllowUserToResizeRows = false;
            this.sysDataGridViewTasks.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.sysDataGridViewTasks.BackgroundColor = System.Drawing.Color.White;
            this.sysDataGridViewTasks.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sysDataGridViewTasks.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(234)))), ((int)(((byte)(253)))));
            dataGridViewCellStyle.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sysDataGridViewTasks.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
            this.sysDataGridViewTasks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.sysDataGridViewTasks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysDataGridViewTasks.EnableHeadersVisualStyles = false;
            this.sysDataGridViewTasks.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(218)))), ((int)(((byte)(255)))));
            this.sysDataGridViewTasks.Location = new System.Drawing.Point(0, 26);
            this.sysDataGridViewTasks.Margin = new System.Windows.Forms.Padding(0);
            this.sysDataGridViewTasks.MultiSelect = false;
            this.sysDataGridViewTasks.Name = "sysDataGridViewTasks";
            this.sysDataGridViewTasks.PagingSize = 0;
            this.sysDataGridViewTasks.ReadOnly = true;
            this.sysDataGridViewTasks.RowHeadersVisible = false;
            this.sysDataGridViewTasks.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sysDataGridViewTasks.Size = new System.Drawing.Size(448, 351);
            this.sysDataGridViewTasks.TabIndex = 1;
            this.sysDataGridViewTasks.VirtualMode = true;
            this.sysDataGridViewTasks.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.sysDataGridViewTasks_CellPainting);
            this.sysDataGridViewTasks.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.sysDataGridViewTasks_CellClick);
            // 
            // TasksViewUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel_Main);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = CLASS_NAME;
            this.Size = new System.Drawing.Size(448, 377);
            this.Load += new System.EventHandler(this.TasksViewUserControl_Load);
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.panel_Section.ResumeLayout(false);
            this.panel_Section.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SectionIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sysDataGridViewTasks)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Main;
        private System.Windows.Forms.Panel panel_Section;
        private System.Windows.Forms.Label label_SectionName;
        private System.Windows.Forms.PictureBox pictureBox_SectionIcon;
        private GalneVan.Tools.SysDataGridView.SysDataGridView sysDataGridViewTasks;
    }
}
