namespace SysPreviewControls.UserControls.Task
{
    partial class DetailCalendarView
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel_Main = new System.Windows.Forms.TableLayoutPanel();
            this.pnlSubject = new System.Windows.Forms.Panel();
            this.lblSubject = new System.Windows.Forms.Label();
            this.pnlSubjectTextBox = new System.Windows.Forms.Panel();
            this.textBox_Subject = new System.Windows.Forms.TextBox();
            this.pnlReminder = new System.Windows.Forms.Panel();
            this.pnlReminderDate = new System.Windows.Forms.Panel();
            this.dateTimePicker_EndDate = new System.Windows.Forms.DateTimePicker();
            this.pnlReminderTime = new System.Windows.Forms.Panel();
            this.comboBox_EndTime = new System.Windows.Forms.ComboBox();
            this.pnlDueDate = new System.Windows.Forms.Panel();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.pnlDueDateComboBox = new System.Windows.Forms.Panel();
            this.dateTimePicker_StartDate = new System.Windows.Forms.DateTimePicker();
            this.pnlPriority = new System.Windows.Forms.Panel();
            this.pnlSeperator2 = new System.Windows.Forms.Panel();
            this.lblSeperator2 = new System.Windows.Forms.Label();
            this.pnlRecurrenceString = new System.Windows.Forms.Panel();
            this.textBox_Recurrence = new System.Windows.Forms.TextBox();
            this.pnlRecurrence = new System.Windows.Forms.Panel();
            this.lblRecurrence = new System.Windows.Forms.Label();
            this.richTextBox_msg = new System.Windows.Forms.RichTextBox();
            this.pnlAttachment = new System.Windows.Forms.Panel();
            this.lblAttachment = new System.Windows.Forms.Label();
            this.pnlAttachmentNames = new System.Windows.Forms.Panel();
            this.flowLayoutPanel_Attachments = new System.Windows.Forms.FlowLayoutPanel();
            this.toolStrip_Attachments = new System.Windows.Forms.ToolStrip();
            this.pnlSeperator1 = new System.Windows.Forms.Panel();
            this.lblSeperator1 = new System.Windows.Forms.Label();
            this.pnlLocation = new System.Windows.Forms.Panel();
            this.lblLocation = new System.Windows.Forms.Label();
            this.pnlLocationTextBox = new System.Windows.Forms.Panel();
            this.comboBox_Location = new System.Windows.Forms.ComboBox();
            this.comboBox_StartTime = new System.Windows.Forms.ComboBox();
            this.pnlAllDayEvent = new System.Windows.Forms.Panel();
            this.checkBox_AllDayEvent = new System.Windows.Forms.CheckBox();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.tableLayoutPanel_Main.SuspendLayout();
            this.pnlSubject.SuspendLayout();
            this.pnlSubjectTextBox.SuspendLayout();
            this.pnlReminder.SuspendLayout();
            this.pnlReminderDate.SuspendLayout();
            this.pnlReminderTime.SuspendLayout();
            this.pnlDueDate.SuspendLayout();
            this.pnlDueDateComboBox.SuspendLayout();
            this.pnlPriority.SuspendLayout();
            this.pnlSeperator2.SuspendLayout();
            this.pnlRecurrenceString.SuspendLayout();
            this.pnlRecurrence.SuspendLayout();
            this.pnlAttachment.SuspendLayout();
            this.pnlAttachmentNames.SuspendLayout();
            this.flowLayoutPanel_Attachments.SuspendLayout();
            this.pnlSeperator1.SuspendLayout();
            this.pnlLocation.SuspendLayout();
            this.pnlLocationTextBox.SuspendLayout();
            this.pnlAllDayEvent.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_Main
            // 
            this.tableLayoutPanel_Main.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tableLayoutPanel_Main.ColumnCount = 4;
            this.tableLayoutPanel_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Main.Controls.Add(this.pnlSubject, 0, 0);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlSeperator1, 0, 2);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlSubjectTextBox, 1, 0);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlReminder, 0, 5);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlReminderDate, 1, 5);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlReminderTime, 2, 5);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlDueDate, 0, 3);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlDueDateComboBox, 1, 3);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlPriority, 2, 3);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlSeperator2, 0, 4);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlRecurrenceString, 1, 6);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlRecurrence, 0, 6);
            this.tableLayoutPanel_Main.Controls.Add(this.richTextBox_msg, 0, 8);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlAttachment, 0, 7);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlAttachmentNames, 1, 7);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlLocation, 0, 1);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlLocationTextBox, 1, 1);
            this.tableLayoutPanel_Main.Controls.Add(this.pnlAllDayEvent, 3, 3);
            this.tableLayoutPanel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Main.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            this.tableLayoutPanel_Main.RowCount = 9;
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Size = new System.Drawing.Size(675, 487);
            this.tableLayoutPanel_Main.TabIndex = 0;
            // 
            // pnlSubject
            // 
            this.pnlSubject.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.pnlSubject.Controls.Add(this.lblSubject);
            this.pnlSubject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSubject.Location = new System.Drawing.Point(0, 0);
            this.pnlSubject.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSubject.Name = "pnlSubject";
            this.pnlSubject.Size = new System.Drawing.Size(70, 29);
            this.pnlSubject.TabIndex = 0;
            // 
            // lblSubject
            // 
            this.lblSubject.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new System.Drawing.Point(2, 4);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(49, 13);
            this.lblSubject.TabIndex = 0;
            this.lblSubject.Text = "Subject :";
            // 
            // pnlSubjectTextBox
            // 
            this.pnlSubjectTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tableLayoutPanel_Main.SetColumnSpan(this.pnlSubjectTextBox, 3);
            this.pnlSubjectTextBox.Controls.Add(this.textBox_Subject);
            this.pnlSubjectTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSubjectTextBox.Location = new System.Drawing.Point(70, 0);
            this.pnlSubjectTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSubjectTextBox.Name = "pnlSubjectTextBox";
            this.pnlSubjectTextBox.Size = new System.Drawing.Size(605, 29);
            this.pnlSubjectTextBox.TabIndex = 15;
            // 
            // textBox_Subject
            // 
            this.textBox_Subject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Subject.BackColor = System.Drawing.Color.White;
            this.textBox_Subject.Location = new System.Drawing.Point(4, 4);
            this.textBox_Subject.Name = "textBox_Subject";
            this.textBox_Subject.ReadOnly = true;
            this.textBox_Subject.Size = new System.Drawing.Size(598, 20);
            this.textBox_Subject.TabIndex = 0;
            // 
            // pnlReminder
            // 
            this.pnlReminder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.pnlReminder.Controls.Add(this.lblEndTime);
            this.pnlReminder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlReminder.Location = new System.Drawing.Point(0, 130);
            this.pnlReminder.Margin = new System.Windows.Forms.Padding(0);
            this.pnlReminder.Name = "pnlReminder";
            this.pnlReminder.Size = new System.Drawing.Size(70, 32);
            this.pnlReminder.TabIndex = 16;
            // 
            // pnlReminderDate
            // 
            this.pnlReminderDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.pnlReminderDate.Controls.Add(this.dateTimePicker_EndDate);
            this.pnlReminderDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlReminderDate.Location = new System.Drawing.Point(70, 130);
            this.pnlReminderDate.Margin = new System.Windows.Forms.Padding(0);
            this.pnlReminderDate.Name = "pnlReminderDate";
            this.pnlReminderDate.Size = new System.Drawing.Size(201, 32);
            this.pnlReminderDate.TabIndex = 17;
            // 
            // dateTimePicker_EndDate
            // 
            this.dateTimePicker_EndDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dateTimePicker_EndDate.Enabled = false;
            this.dateTimePicker_EndDate.Location = new System.Drawing.Point(4, 6);
            this.dateTimePicker_EndDate.Name = "dateTimePicker_EndDate";
            this.dateTimePicker_EndDate.Size = new System.Drawing.Size(191, 20);
            this.dateTimePicker_EndDate.TabIndex = 0;
            // 
            // pnlReminderTime
            // 
            this.pnlReminderTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.pnlReminderTime.Controls.Add(this.comboBox_EndTime);
            this.pnlReminderTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlReminderTime.Location = new System.Drawing.Point(271, 130);
            this.pnlReminderTime.Margin = new System.Windows.Forms.Padding(0);
            this.pnlReminderTime.Name = "pnlReminderTime";
            this.pnlReminderTime.Size = new System.Drawing.Size(201, 32);
            this.pnlReminderTime.TabIndex = 18;
            // 
            // comboBox_EndTime
            // 
            this.comboBox_EndTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_EndTime.BackColor = System.Drawing.Color.White;
            this.comboBox_EndTime.Enabled = false;
            this.comboBox_EndTime.FormattingEnabled = true;
            this.comboBox_EndTime.Location = new System.Drawing.Point(3, 6);
            this.comboBox_EndTime.Name = "comboBox_EndTime";
            this.comboBox_EndTime.Size = new System.Drawing.Size(193, 21);
            this.comboBox_EndTime.TabIndex = 1;
            // 
            // pnlDueDate
            // 
            this.pnlDueDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.pnlDueDate.Controls.Add(this.lblStartTime);
            this.pnlDueDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDueDate.Location = new System.Drawing.Point(0, 81);
            this.pnlDueDate.Margin = new System.Windows.Forms.Padding(0);
            this.pnlDueDate.Name = "pnlDueDate";
            this.pnlDueDate.Size = new System.Drawing.Size(70, 29);
            this.pnlDueDate.TabIndex = 5;
            // 
            // lblStartTime
            // 
            this.lblStartTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblStartTime.AutoSize = true;
            this.lblStartTime.Location = new System.Drawing.Point(3, 4);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(61, 13);
            this.lblStartTime.TabIndex = 2;
            this.lblStartTime.Text = "Start Time :";
            // 
            // pnlDueDateComboBox
            // 
            this.pnlDueDateComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.pnlDueDateComboBox.Controls.Add(this.dateTimePicker_StartDate);
            this.pnlDueDateComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDueDateComboBox.Location = new System.Drawing.Point(70, 81);
            this.pnlDueDateComboBox.Margin = new System.Windows.Forms.Padding(0);
            this.pnlDueDateComboBox.Name = "pnlDueDateComboBox";
            this.pnlDueDateComboBox.Size = new System.Drawing.Size(201, 29);
            this.pnlDueDateComboBox.TabIndex = 7;
            // 
            // dateTimePicker_StartDate
            // 
            this.dateTimePicker_StartDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dateTimePicker_StartDate.Location = new System.Drawing.Point(4, 4);
            this.dateTimePicker_StartDate.Name = "dateTimePicker_StartDate";
            this.dateTimePicker_StartDate.Size = new System.Drawing.Size(194, 20);
            this.dateTimePicker_StartDate.TabIndex = 0;
            // 
            // pnlPriority
            // 
            this.pnlPriority.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.pnlPriority.Controls.Add(this.comboBox_StartTime);
            this.pnlPriority.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPriority.Location = new System.Drawing.Point(271, 81);
            this.pnlPriority.Margin = new System.Windows.Forms.Padding(0);
            this.pnlPriority.Name = "pnlPriority";
            this.pnlPriority.Size = new System.Drawing.Size(201, 29);
            this.pnlPriority.TabIndex = 9;
            // 
            // pnlSeperator2
            // 
            this.pnlSeperator2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tableLayoutPanel_Main.SetColumnSpan(this.pnlSeperator2, 4);
            this.pnlSeperator2.Controls.Add(this.lblSeperator2);
            this.pnlSeperator2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSeperator2.Location = new System.Drawing.Point(0, 110);
            this.pnlSeperator2.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSeperator2.Name = "pnlSeperator2";
            this.pnlSeperator2.Size = new System.Drawing.Size(675, 20);
            this.pnlSeperator2.TabIndex = 23;
            // 
            // lblSeperator2
            // 
            this.lblSeperator2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSeperator2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(141)))), ((int)(((byte)(197)))));
            this.lblSeperator2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSeperator2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(141)))), ((int)(((byte)(197)))));
            this.lblSeperator2.Location = new System.Drawing.Point(6, 9);
            this.lblSeperator2.Name = "lblSeperator2";
            this.lblSeperator2.Size = new System.Drawing.Size(35, 2);
            this.lblSeperator2.TabIndex = 0;
            this.lblSeperator2.Text = "label1";
            // 
            // pnlRecurrenceString
            // 
            this.tableLayoutPanel_Main.SetColumnSpan(this.pnlRecurrenceString, 3);
            this.pnlRecurrenceString.Controls.Add(this.textBox_Recurrence);
            this.pnlRecurrenceString.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRecurrenceString.Location = new System.Drawing.Point(70, 162);
            this.pnlRecurrenceString.Margin = new System.Windows.Forms.Padding(0);
            this.pnlRecurrenceString.Name = "pnlRecurrenceString";
            this.pnlRecurrenceString.Size = new System.Drawing.Size(605, 29);
            this.pnlRecurrenceString.TabIndex = 24;
            // 
            // textBox_Recurrence
            // 
            this.textBox_Recurrence.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Recurrence.BackColor = System.Drawing.Color.White;
            this.textBox_Recurrence.Location = new System.Drawing.Point(4, 4);
            this.textBox_Recurrence.Name = "textBox_Recurrence";
            this.textBox_Recurrence.ReadOnly = true;
            this.textBox_Recurrence.Size = new System.Drawing.Size(598, 20);
            this.textBox_Recurrence.TabIndex = 0;
            // 
            // pnlRecurrence
            // 
            this.pnlRecurrence.Controls.Add(this.lblRecurrence);
            this.pnlRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRecurrence.Location = new System.Drawing.Point(0, 162);
            this.pnlRecurrence.Margin = new System.Windows.Forms.Padding(0);
            this.pnlRecurrence.Name = "pnlRecurrence";
            this.pnlRecurrence.Size = new System.Drawing.Size(70, 29);
            this.pnlRecurrence.TabIndex = 25;
            // 
            // lblRecurrence
            // 
            this.lblRecurrence.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblRecurrence.AutoSize = true;
            this.lblRecurrence.Location = new System.Drawing.Point(2, 4);
            this.lblRecurrence.Name = "lblRecurrence";
            this.lblRecurrence.Size = new System.Drawing.Size(69, 13);
            this.lblRecurrence.TabIndex = 0;
            this.lblRecurrence.Text = "Recurrence :";
            // 
            // richTextBox_msg
            // 
            this.richTextBox_msg.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel_Main.SetColumnSpan(this.richTextBox_msg, 4);
            this.richTextBox_msg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox_msg.Location = new System.Drawing.Point(0, 213);
            this.richTextBox_msg.Margin = new System.Windows.Forms.Padding(0);
            this.richTextBox_msg.Name = "richTextBox_msg";
            this.richTextBox_msg.ReadOnly = true;
            this.richTextBox_msg.Size = new System.Drawing.Size(675, 274);
            this.richTextBox_msg.TabIndex = 21;
            this.richTextBox_msg.Text = "";
            // 
            // pnlAttachment
            // 
            this.pnlAttachment.Controls.Add(this.lblAttachment);
            this.pnlAttachment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAttachment.Location = new System.Drawing.Point(0, 191);
            this.pnlAttachment.Margin = new System.Windows.Forms.Padding(0);
            this.pnlAttachment.Name = "pnlAttachment";
            this.pnlAttachment.Size = new System.Drawing.Size(70, 22);
            this.pnlAttachment.TabIndex = 26;
            // 
            // lblAttachment
            // 
            this.lblAttachment.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAttachment.AutoSize = true;
            this.lblAttachment.Location = new System.Drawing.Point(1, 0);
            this.lblAttachment.Name = "lblAttachment";
            this.lblAttachment.Size = new System.Drawing.Size(72, 13);
            this.lblAttachment.TabIndex = 0;
            this.lblAttachment.Text = "Attachments :";
            // 
            // pnlAttachmentNames
            // 
            this.tableLayoutPanel_Main.SetColumnSpan(this.pnlAttachmentNames, 3);
            this.pnlAttachmentNames.Controls.Add(this.flowLayoutPanel_Attachments);
            this.pnlAttachmentNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAttachmentNames.Location = new System.Drawing.Point(70, 191);
            this.pnlAttachmentNames.Margin = new System.Windows.Forms.Padding(0);
            this.pnlAttachmentNames.Name = "pnlAttachmentNames";
            this.pnlAttachmentNames.Size = new System.Drawing.Size(605, 22);
            this.pnlAttachmentNames.TabIndex = 27;
            // 
            // flowLayoutPanel_Attachments
            // 
            this.flowLayoutPanel_Attachments.Controls.Add(this.toolStrip_Attachments);
            this.flowLayoutPanel_Attachments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel_Attachments.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel_Attachments.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel_Attachments.Name = "flowLayoutPanel_Attachments";
            this.flowLayoutPanel_Attachments.Size = new System.Drawing.Size(605, 22);
            this.flowLayoutPanel_Attachments.TabIndex = 0;
            // 
            // toolStrip_Attachments
            // 
            this.toolStrip_Attachments.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip_Attachments.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStrip_Attachments.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip_Attachments.Location = new System.Drawing.Point(0, 0);
            this.toolStrip_Attachments.Name = "toolStrip_Attachments";
            this.toolStrip_Attachments.Size = new System.Drawing.Size(1, 0);
            this.toolStrip_Attachments.TabIndex = 0;
            this.toolStrip_Attachments.Text = "toolStrip1";
            // 
            // pnlSeperator1
            // 
            this.pnlSeperator1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tableLayoutPanel_Main.SetColumnSpan(this.pnlSeperator1, 4);
            this.pnlSeperator1.Controls.Add(this.lblSeperator1);
            this.pnlSeperator1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSeperator1.Location = new System.Drawing.Point(0, 62);
            this.pnlSeperator1.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSeperator1.Name = "pnlSeperator1";
            this.pnlSeperator1.Size = new System.Drawing.Size(675, 19);
            this.pnlSeperator1.TabIndex = 22;
            // 
            // lblSeperator1
            // 
            this.lblSeperator1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSeperator1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(141)))), ((int)(((byte)(197)))));
            this.lblSeperator1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSeperator1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(141)))), ((int)(((byte)(197)))));
            this.lblSeperator1.Location = new System.Drawing.Point(6, 9);
            this.lblSeperator1.Name = "lblSeperator1";
            this.lblSeperator1.Size = new System.Drawing.Size(35, 2);
            this.lblSeperator1.TabIndex = 1;
            this.lblSeperator1.Text = "label1";
            // 
            // pnlLocation
            // 
            this.pnlLocation.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.pnlLocation.Controls.Add(this.lblLocation);
            this.pnlLocation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLocation.Location = new System.Drawing.Point(0, 29);
            this.pnlLocation.Margin = new System.Windows.Forms.Padding(0);
            this.pnlLocation.Name = "pnlLocation";
            this.pnlLocation.Size = new System.Drawing.Size(70, 33);
            this.pnlLocation.TabIndex = 1;
            // 
            // lblLocation
            // 
            this.lblLocation.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblLocation.AutoSize = true;
            this.lblLocation.Location = new System.Drawing.Point(3, 6);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(54, 13);
            this.lblLocation.TabIndex = 1;
            this.lblLocation.Text = "Location :";
            // 
            // pnlLocationTextBox
            // 
            this.tableLayoutPanel_Main.SetColumnSpan(this.pnlLocationTextBox, 3);
            this.pnlLocationTextBox.Controls.Add(this.comboBox_Location);
            this.pnlLocationTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLocationTextBox.Location = new System.Drawing.Point(70, 29);
            this.pnlLocationTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.pnlLocationTextBox.Name = "pnlLocationTextBox";
            this.pnlLocationTextBox.Size = new System.Drawing.Size(605, 33);
            this.pnlLocationTextBox.TabIndex = 28;
            // 
            // comboBox_Location
            // 
            this.comboBox_Location.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_Location.FormattingEnabled = true;
            this.comboBox_Location.Location = new System.Drawing.Point(3, 6);
            this.comboBox_Location.Name = "comboBox_Location";
            this.comboBox_Location.Size = new System.Drawing.Size(599, 21);
            this.comboBox_Location.TabIndex = 1;
            // 
            // comboBox_StartTime
            // 
            this.comboBox_StartTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_StartTime.FormattingEnabled = true;
            this.comboBox_StartTime.Location = new System.Drawing.Point(3, 4);
            this.comboBox_StartTime.Name = "comboBox_StartTime";
            this.comboBox_StartTime.Size = new System.Drawing.Size(193, 21);
            this.comboBox_StartTime.TabIndex = 0;
            // 
            // pnlAllDayEvent
            // 
            this.pnlAllDayEvent.Controls.Add(this.checkBox_AllDayEvent);
            this.pnlAllDayEvent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAllDayEvent.Location = new System.Drawing.Point(472, 81);
            this.pnlAllDayEvent.Margin = new System.Windows.Forms.Padding(0);
            this.pnlAllDayEvent.Name = "pnlAllDayEvent";
            this.pnlAllDayEvent.Size = new System.Drawing.Size(203, 29);
            this.pnlAllDayEvent.TabIndex = 29;
            // 
            // checkBox_AllDayEvent
            // 
            this.checkBox_AllDayEvent.AutoSize = true;
            this.checkBox_AllDayEvent.Location = new System.Drawing.Point(4, 6);
            this.checkBox_AllDayEvent.Name = "checkBox_AllDayEvent";
            this.checkBox_AllDayEvent.Size = new System.Drawing.Size(87, 17);
            this.checkBox_AllDayEvent.TabIndex = 0;
            this.checkBox_AllDayEvent.Text = "All day event";
            this.checkBox_AllDayEvent.UseVisualStyleBackColor = true;
            // 
            // lblEndTime
            // 
            this.lblEndTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEndTime.AutoSize = true;
            this.lblEndTime.Location = new System.Drawing.Point(3, 6);
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.Size = new System.Drawing.Size(58, 13);
            this.lblEndTime.TabIndex = 3;
            this.lblEndTime.Text = "End Time :";
            // 
            // DetailCalendarView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel_Main);
            this.Name = "DetailCalendarView";
            this.Size = new System.Drawing.Size(675, 487);
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.pnlSubject.ResumeLayout(false);
            this.pnlSubject.PerformLayout();
            this.pnlSubjectTextBox.ResumeLayout(false);
            this.pnlSubjectTextBox.PerformLayout();
            this.pnlReminder.ResumeLayout(false);
            this.pnlReminder.PerformLayout();
            this.pnlReminderDate.ResumeLayout(false);
            this.pnlReminderTime.ResumeLayout(false);
            this.pnlDueDate.ResumeLayout(false);
            this.pnlDueDate.PerformLayout();
            this.pnlDueDateComboBox.ResumeLayout(false);
            this.pnlPriority.ResumeLayout(false);
            this.pnlSeperator2.ResumeLayout(false);
            this.pnlRecurrenceString.ResumeLayout(false);
            this.pnlRecurrenceString.PerformLayout();
            this.pnlRecurrence.ResumeLayout(false);
            this.pnlRecurrence.PerformLayout();
            this.pnlAttachment.ResumeLayout(false);
            this.pnlAttachment.PerformLayout();
            this.pnlAttachmentNames.ResumeLayout(false);
            this.flowLayoutPanel_Attachments.ResumeLayout(false);
            this.flowLayoutPanel_Attachments.PerformLayout();
            this.pnlSeperator1.ResumeLayout(false);
            this.pnlLocation.ResumeLayout(false);
            this.pnlLocation.PerformLayout();
            this.pnlLocationTextBox.ResumeLayout(false);
            this.pnlAllDayEvent.ResumeLayout(false);
            this.pnlAllDayEvent.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Main;
        private System.Windows.Forms.Panel pnlLocation;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Panel pnlDueDate;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.Panel pnlDueDateComboBox;
        private System.Windows.Forms.Panel pnlPriority;
        private System.Windows.Forms.Panel pnlSubjectTextBox;
        private System.Windows.Forms.TextBox textBox_Subject;
        private System.Windows.Forms.Panel pnlReminder;
        private System.Windows.Forms.Panel pnlReminderDate;
        private System.Windows.Forms.DateTimePicker dateTimePicker_EndDate;
        private System.Windows.Forms.Panel pnlReminderTime;
        private System.Windows.Forms.RichTextBox richTextBox_msg;
        private System.Windows.Forms.DateTimePicker dateTimePicker_StartDate;
        private System.Windows.Forms.ComboBox comboBox_EndTime;
        private System.Windows.Forms.Panel pnlSeperator1;
        private System.Windows.Forms.Panel pnlSeperator2;
        private System.Windows.Forms.Label lblSeperator2;
        private System.Windows.Forms.Panel pnlSubject;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.Label lblSeperator1;
        private System.Windows.Forms.Panel pnlRecurrenceString;
        private System.Windows.Forms.TextBox textBox_Recurrence;
        private System.Windows.Forms.Panel pnlRecurrence;
        private System.Windows.Forms.Label lblRecurrence;
        private System.Windows.Forms.Panel pnlAttachment;
        private System.Windows.Forms.Label lblAttachment;
        private System.Windows.Forms.Panel pnlAttachmentNames;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_Attachments;
        private System.Windows.Forms.ToolStrip toolStrip_Attachments;
        private System.Windows.Forms.ComboBox comboBox_Location;
        private System.Windows.Forms.Panel pnlLocationTextBox;
        private System.Windows.Forms.ComboBox comboBox_StartTime;
        private System.Windows.Forms.Label lblEndTime;
        private System.Windows.Forms.Panel pnlAllDayEvent;
        private System.Windows.Forms.CheckBox checkBox_AllDayEvent;
    }
}
