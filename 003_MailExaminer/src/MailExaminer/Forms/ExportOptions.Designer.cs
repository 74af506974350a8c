namespace MailExaminer.Forms
{
    partial class ExportOptions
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportOptions));
            this.tableLayout_Main = new System.Windows.Forms.TableLayoutPanel();
            this.panel_Header = new System.Windows.Forms.Panel();
            this.label_Header = new System.Windows.Forms.Label();
            this.pnlFooter = new System.Windows.Forms.Panel();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.tableLayoutPanel_Body = new System.Windows.Forms.TableLayoutPanel();
            this.panel_Options = new System.Windows.Forms.Panel();
            this.groupBox_Options = new System.Windows.Forms.GroupBox();
            this.label_CreateTopFolder = new System.Windows.Forms.Label();
            this.label_MaintainHierarchy = new System.Windows.Forms.Label();
            this.label_MergeDesc = new System.Windows.Forms.Label();
            this.checkBox_MergeFiles = new System.Windows.Forms.CheckBox();
            this.checkBox_CreatePrinoVex = new System.Windows.Forms.CheckBox();
            this.checkBox_MaintainFolderHierarchy = new System.Windows.Forms.CheckBox();
            this.groupBox_NamingConvention = new System.Windows.Forms.GroupBox();
            this.SubjectInfo = new System.Windows.Forms.Label();
            this.comboBox_NamingConvention = new System.Windows.Forms.ComboBox();
            this.groupBox_ExportTypes = new System.Windows.Forms.GroupBox();
            this.listView_ExportOptions = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.panel_Destination = new System.Windows.Forms.Panel();
            this.groupBox_Destination = new System.Windows.Forms.GroupBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.button_Browse = new System.Windows.Forms.Button();
            this.textBox_Dest = new System.Windows.Forms.TextBox();
            this.tableLayout_Main.SuspendLayout();
            this.panel_Header.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.tableLayoutPanel_Body.SuspendLayout();
            this.panel_Options.SuspendLayout();
            this.groupBox_Options.SuspendLayout();
            this.groupBox_NamingConvention.SuspendLayout();
            this.groupBox_ExportTypes.SuspendLayout();
            this.panel_Destination.SuspendLayout();
            this.groupBox_Destination.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayout_Main
            // 
            this.tableLayout_Main.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.tableLayout_Main.ColumnCount = 1;
            this.tableLayout_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout_Main.Controls.Add(this.panel_Header, 0, 0);
            this.tableLayout_Main.Controls.Add(this.pnlFooter, 0, 3);
            this.tableLayout_Main.Controls.Add(this.pnlBody, 0, 1);
            this.tableLayout_Main.Controls.Add(this.panel_Destination, 0, 2);
            this.tableLayout_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayout_Main.Location = new System.Drawing.Point(0, 0);
            this.tableLayout_Main.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayout_Main.Name = "tableLayout_Main";
            this.tableLayout_Main.RowCount = 4;
            this.tableLayout_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.tableLayout_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 75F));
            this.tableLayout_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayout_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayout_Main.Size = new System.Drawing.Size(520, 336);
            this.tableLayout_Main.TabIndex = 0;
            // 
            // panel_Header
            // 
            this.panel_Header.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel_Header.BackgroundImage")));
            this.panel_Header.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_Header.Controls.Add(this.label_Header);
            this.panel_Header.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Header.Location = new System.Drawing.Point(0, 0);
            this.panel_Header.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Header.Name = "panel_Header";
            this.panel_Header.Size = new System.Drawing.Size(520, 21);
            this.panel_Header.TabIndex = 0;
            // 
            // label_Header
            // 
            this.label_Header.AutoSize = true;
            this.label_Header.BackColor = System.Drawing.Color.Transparent;
            this.label_Header.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Header.ForeColor = System.Drawing.Color.White;
            this.label_Header.Location = new System.Drawing.Point(3, 3);
            this.label_Header.Name = "label_Header";
            this.label_Header.Size = new System.Drawing.Size(100, 14);
            this.label_Header.TabIndex = 0;
            this.label_Header.Text = "Export Options";
            // 
            // pnlFooter
            // 
            this.pnlFooter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlFooter.BackgroundImage")));
            this.pnlFooter.Controls.Add(this.button_Cancel);
            this.pnlFooter.Controls.Add(this.button_OK);
            this.pnlFooter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFooter.Location = new System.Drawing.Point(0, 303);
            this.pnlFooter.Margin = new System.Windows.Forms.Padding(0);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new System.Drawing.Size(520, 33);
            this.pnlFooter.TabIndex = 1;
            // 
            // button_Cancel
            // 
            this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_Cancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Cancel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.button_Cancel.Location = new System.Drawing.Point(437, 5);
            this.button_Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 1;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_OK
            // 
            this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_OK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_OK.ForeColor = System.Drawing.Color.MidnightBlue;
            this.button_OK.Location = new System.Drawing.Point(356, 5);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 0;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // pnlBody
            // 
            this.pnlBody.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlBody.Controls.Add(this.tableLayoutPanel_Body);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 21);
            this.pnlBody.Margin = new System.Windows.Forms.Padding(0);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(520, 212);
            this.pnlBody.TabIndex = 2;
            // 
            // tableLayoutPanel_Body
            // 
            this.tableLayoutPanel_Body.ColumnCount = 2;
            this.tableLayoutPanel_Body.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30.11583F));
            this.tableLayoutPanel_Body.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 69.88417F));
            this.tableLayoutPanel_Body.Controls.Add(this.panel_Options, 1, 0);
            this.tableLayoutPanel_Body.Controls.Add(this.groupBox_ExportTypes, 0, 0);
            this.tableLayoutPanel_Body.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Body.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Body.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Body.Name = "tableLayoutPanel_Body";
            this.tableLayoutPanel_Body.RowCount = 1;
            this.tableLayoutPanel_Body.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_Body.Size = new System.Drawing.Size(518, 210);
            this.tableLayoutPanel_Body.TabIndex = 2;
            // 
            // panel_Options
            // 
            this.panel_Options.Controls.Add(this.groupBox_Options);
            this.panel_Options.Controls.Add(this.groupBox_NamingConvention);
            this.panel_Options.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Options.Location = new System.Drawing.Point(155, 0);
            this.panel_Options.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Options.Name = "panel_Options";
            this.panel_Options.Size = new System.Drawing.Size(363, 210);
            this.panel_Options.TabIndex = 1;
            // 
            // groupBox_Options
            // 
            this.groupBox_Options.Controls.Add(this.label_CreateTopFolder);
            this.groupBox_Options.Controls.Add(this.label_MaintainHierarchy);
            this.groupBox_Options.Controls.Add(this.label_MergeDesc);
            this.groupBox_Options.Controls.Add(this.checkBox_MergeFiles);
            this.groupBox_Options.Controls.Add(this.checkBox_CreatePrinoVex);
            this.groupBox_Options.Controls.Add(this.checkBox_MaintainFolderHierarchy);
            this.groupBox_Options.Location = new System.Drawing.Point(3, 65);
            this.groupBox_Options.Name = "groupBox_Options";
            this.groupBox_Options.Size = new System.Drawing.Size(353, 142);
            this.groupBox_Options.TabIndex = 4;
            this.groupBox_Options.TabStop = false;
            // 
            // label_CreateTopFolder
            // 
            this.label_CreateTopFolder.AutoSize = true;
            this.label_CreateTopFolder.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_CreateTopFolder.ForeColor = System.Drawing.Color.Blue;
            this.label_CreateTopFolder.Location = new System.Drawing.Point(22, 76);
            this.label_CreateTopFolder.Name = "label_CreateTopFolder";
            this.label_CreateTopFolder.Size = new System.Drawing.Size(161, 13);
            this.label_CreateTopFolder.TabIndex = 6;
            this.label_CreateTopFolder.Text = "(Create top folder of company.)";
            // 
            // label_MaintainHierarchy
            // 
            this.label_MaintainHierarchy.AutoSize = true;
            this.label_MaintainHierarchy.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MaintainHierarchy.ForeColor = System.Drawing.Color.Blue;
            this.label_MaintainHierarchy.Location = new System.Drawing.Point(22, 36);
            this.label_MaintainHierarchy.Name = "label_MaintainHierarchy";
            this.label_MaintainHierarchy.Size = new System.Drawing.Size(164, 13);
            this.label_MaintainHierarchy.TabIndex = 5;
            this.label_MaintainHierarchy.Text = "(Create the folder tree of mails.)";
            // 
            // label_MergeDesc
            // 
            this.label_MergeDesc.AutoSize = true;
            this.label_MergeDesc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MergeDesc.ForeColor = System.Drawing.Color.Blue;
            this.label_MergeDesc.Location = new System.Drawing.Point(22, 115);
            this.label_MergeDesc.Name = "label_MergeDesc";
            this.label_MergeDesc.Size = new System.Drawing.Size(254, 13);
            this.label_MergeDesc.TabIndex = 4;
            this.label_MergeDesc.Text = "(Will compress the exported items into a single file.)";
            // 
            // checkBox_MergeFiles
            // 
            this.checkBox_MergeFiles.AutoSize = true;
            this.checkBox_MergeFiles.Enabled = false;
            this.checkBox_MergeFiles.Location = new System.Drawing.Point(6, 95);
            this.checkBox_MergeFiles.Name = "checkBox_MergeFiles";
            this.checkBox_MergeFiles.Size = new System.Drawing.Size(125, 17);
            this.checkBox_MergeFiles.TabIndex = 1;
            this.checkBox_MergeFiles.Text = "Merge exported files";
            this.checkBox_MergeFiles.UseVisualStyleBackColor = true;
            this.checkBox_MergeFiles.CheckedChanged += new System.EventHandler(this.checkBox_MergeFiles_CheckedChanged);
            // 
            // checkBox_CreatePrinoVex
            // 
            this.checkBox_CreatePrinoVex.AutoSize = true;
            this.checkBox_CreatePrinoVex.Location = new System.Drawing.Point(6, 56);
            this.checkBox_CreatePrinoVex.Name = "checkBox_CreatePrinoVex";
            this.checkBox_CreatePrinoVex.Size = new System.Drawing.Size(111, 17);
            this.checkBox_CreatePrinoVex.TabIndex = 3;
            this.checkBox_CreatePrinoVex.Text = "Create Top folder";
            this.checkBox_CreatePrinoVex.UseVisualStyleBackColor = true;
            this.checkBox_CreatePrinoVex.CheckedChanged += new System.EventHandler(this.checkBox_CreatePrinoVex_CheckedChanged);
            // 
            // checkBox_MaintainFolderHierarchy
            // 
            this.checkBox_MaintainFolderHierarchy.AutoSize = true;
            this.checkBox_MaintainFolderHierarchy.Location = new System.Drawing.Point(6, 16);
            this.checkBox_MaintainFolderHierarchy.Name = "checkBox_MaintainFolderHierarchy";
            this.checkBox_MaintainFolderHierarchy.Size = new System.Drawing.Size(145, 17);
            this.checkBox_MaintainFolderHierarchy.TabIndex = 2;
            this.checkBox_MaintainFolderHierarchy.Text = "Maintain folder hierarchy";
            this.checkBox_MaintainFolderHierarchy.UseVisualStyleBackColor = true;
            this.checkBox_MaintainFolderHierarchy.CheckedChanged += new System.EventHandler(this.checkBox_MaintainFolderHierarchy_CheckedChanged);
            // 
            // groupBox_NamingConvention
            // 
            this.groupBox_NamingConvention.Controls.Add(this.SubjectInfo);
            this.groupBox_NamingConvention.Controls.Add(this.comboBox_NamingConvention);
            this.groupBox_NamingConvention.Location = new System.Drawing.Point(3, 3);
            this.groupBox_NamingConvention.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.groupBox_NamingConvention.Name = "groupBox_NamingConvention";
            this.groupBox_NamingConvention.Size = new System.Drawing.Size(353, 65);
            this.groupBox_NamingConvention.TabIndex = 0;
            this.groupBox_NamingConvention.TabStop = false;
            this.groupBox_NamingConvention.Text = "Naming Convention";
            // 
            // SubjectInfo
            // 
            this.SubjectInfo.AutoSize = true;
            this.SubjectInfo.ForeColor = System.Drawing.Color.Red;
            this.SubjectInfo.Location = new System.Drawing.Point(6, 49);
            this.SubjectInfo.Name = "SubjectInfo";
            this.SubjectInfo.Size = new System.Drawing.Size(249, 13);
            this.SubjectInfo.TabIndex = 15;
            this.SubjectInfo.Text = "For contact Subject will be consider as a FullName.";
            this.SubjectInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBox_NamingConvention
            // 
            this.comboBox_NamingConvention.BackColor = System.Drawing.SystemColors.Window;
            this.comboBox_NamingConvention.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_NamingConvention.FormattingEnabled = true;
            this.comboBox_NamingConvention.Location = new System.Drawing.Point(6, 20);
            this.comboBox_NamingConvention.Name = "comboBox_NamingConvention";
            this.comboBox_NamingConvention.Size = new System.Drawing.Size(334, 21);
            this.comboBox_NamingConvention.TabIndex = 0;
            this.comboBox_NamingConvention.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox_NamingConvention_KeyDown);
            // 
            // groupBox_ExportTypes
            // 
            this.groupBox_ExportTypes.Controls.Add(this.listView_ExportOptions);
            this.groupBox_ExportTypes.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_ExportTypes.Location = new System.Drawing.Point(3, 3);
            this.groupBox_ExportTypes.Name = "groupBox_ExportTypes";
            this.groupBox_ExportTypes.Size = new System.Drawing.Size(149, 204);
            this.groupBox_ExportTypes.TabIndex = 0;
            this.groupBox_ExportTypes.TabStop = false;
            this.groupBox_ExportTypes.Text = "Output format";
            // 
            // listView_ExportOptions
            // 
            this.listView_ExportOptions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listView_ExportOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_ExportOptions.FullRowSelect = true;
            this.listView_ExportOptions.HideSelection = false;
            this.listView_ExportOptions.Location = new System.Drawing.Point(3, 17);
            this.listView_ExportOptions.MultiSelect = false;
            this.listView_ExportOptions.Name = "listView_ExportOptions";
            this.listView_ExportOptions.Size = new System.Drawing.Size(143, 184);
            this.listView_ExportOptions.TabIndex = 1;
            this.listView_ExportOptions.UseCompatibleStateImageBehavior = false;
            this.listView_ExportOptions.SelectedIndexChanged += new System.EventHandler(this.listView_ExportOptions_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Export Types";
            // 
            // panel_Destination
            // 
            this.panel_Destination.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_Destination.Controls.Add(this.groupBox_Destination);
            this.panel_Destination.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Destination.Location = new System.Drawing.Point(0, 233);
            this.panel_Destination.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Destination.Name = "panel_Destination";
            this.panel_Destination.Size = new System.Drawing.Size(520, 70);
            this.panel_Destination.TabIndex = 3;
            // 
            // groupBox_Destination
            // 
            this.groupBox_Destination.Controls.Add(this.lblMessage);
            this.groupBox_Destination.Controls.Add(this.button_Browse);
            this.groupBox_Destination.Controls.Add(this.textBox_Dest);
            this.groupBox_Destination.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_Destination.Location = new System.Drawing.Point(3, 0);
            this.groupBox_Destination.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox_Destination.Name = "groupBox_Destination";
            this.groupBox_Destination.Size = new System.Drawing.Size(508, 65);
            this.groupBox_Destination.TabIndex = 1;
            this.groupBox_Destination.TabStop = false;
            this.groupBox_Destination.Text = "Destination";
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.ForeColor = System.Drawing.Color.Red;
            this.lblMessage.Location = new System.Drawing.Point(4, 42);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(46, 14);
            this.lblMessage.TabIndex = 14;
            this.lblMessage.Text = "Note : ";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblMessage.Visible = false;
            // 
            // button_Browse
            // 
            this.button_Browse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_Browse.ForeColor = System.Drawing.Color.MidnightBlue;
            this.button_Browse.Location = new System.Drawing.Point(470, 16);
            this.button_Browse.Name = "button_Browse";
            this.button_Browse.Size = new System.Drawing.Size(31, 23);
            this.button_Browse.TabIndex = 1;
            this.button_Browse.Text = "...";
            this.button_Browse.UseVisualStyleBackColor = true;
            this.button_Browse.Click += new System.EventHandler(this.button_Browse_Click);
            // 
            // textBox_Dest
            // 
            this.textBox_Dest.BackColor = System.Drawing.Color.White;
            this.textBox_Dest.Location = new System.Drawing.Point(6, 17);
            this.textBox_Dest.Name = "textBox_Dest";
            this.textBox_Dest.ReadOnly = true;
            this.textBox_Dest.Size = new System.Drawing.Size(458, 22);
            this.textBox_Dest.TabIndex = 0;
            // 
            // ExportOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 336);
            this.Controls.Add(this.tableLayout_Main);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ExportOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ExportOptions";
            this.Load += new System.EventHandler(this.ExportOptions_Load);
            this.tableLayout_Main.ResumeLayout(false);
            this.panel_Header.ResumeLayout(false);
            this.panel_Header.PerformLayout();
            this.pnlFooter.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.tableLayoutPanel_Body.ResumeLayout(false);
            this.panel_Options.ResumeLayout(false);
            this.groupBox_Options.ResumeLayout(false);
            this.groupBox_Options.PerformLayout();
            this.groupBox_NamingConvention.ResumeLayout(false);
            this.groupBox_NamingConvention.PerformLayout();
            this.groupBox_ExportTypes.ResumeLayout(false);
            this.panel_Destination.ResumeLayout(false);
            this.groupBox_Destination.ResumeLayout(false);
            this.groupBox_Destination.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayout_Main;
        private System.Windows.Forms.Panel panel_Header;
        private System.Windows.Forms.Label label_Header;
        private System.Windows.Forms.Panel pnlFooter;
        private System.Windows.Forms.Panel pnlBody;
        private System.Windows.Forms.GroupBox groupBox_ExportTypes;
        private System.Windows.Forms.GroupBox groupBox_Destination;
        private System.Windows.Forms.Button button_Browse;
        private System.Windows.Forms.TextBox textBox_Dest;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.ListView listView_ExportOptions;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Body;
        private System.Windows.Forms.Panel panel_Destination;
        private System.Windows.Forms.Panel panel_Options;
        private System.Windows.Forms.GroupBox groupBox_NamingConvention;
        private System.Windows.Forms.ComboBox comboBox_NamingConvention;
        private System.Windows.Forms.CheckBox checkBox_MergeFiles;
        private System.Windows.Forms.CheckBox checkBox_MaintainFolderHierarchy;
        private System.Windows.Forms.GroupBox groupBox_Options;
        private System.Windows.Forms.CheckBox checkBox_CreatePrinoVex;
        private System.Windows.Forms.Label label_MaintainHierarchy;
        private System.Windows.Forms.Label label_MergeDesc;
        private System.Windows.Forms.Label label_CreateTopFolder;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label SubjectInfo;
    }
}
