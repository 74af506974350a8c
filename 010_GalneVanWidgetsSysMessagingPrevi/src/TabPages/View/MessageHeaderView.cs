/*
 * Read-only, borderless rich text box that fills the view and shows a message header. The view
 * creates a MessageHeaderViewPresenter as its presenter. LoadViewDetails turns the details object
 * into text and shows it. ResetControl hides and empties the box before handing on to the base
 * reset. Every method catches its own exceptions and passes them to MainUserControl.LogError, so
 * none of them throws to the caller.
 */
namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.View
{
    using System.Windows.Forms;
    using System;
    using GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter;

    internal partial class MessageHeaderView : ViewUserControl
    {
        private string CLASS_NAME;

        public MessageHeaderView()
        {
            // The fallback name is assigned before the try so that logging in the catch still has
            // a class name if GetType or InitializeComponent throws.
            this.CLASS_NAME = "MessageHeaderView";
            
            try
            {
                this.CLASS_NAME = Convert.ToString(this.GetType().Name);
                
                this.InitializeComponent();
                // Docking is set after InitializeComponent so the view fills whatever container
                // hosts it.
                this.Dock = DockStyle.Fill;
            }
            catch (Exception e)
            {
                MainUserControl.LogError(this.CLASS_NAME, "Constructor", e);
            }
        }

        /// <summary>
        /// This hook overrides the base class and stores a new MessageHeaderViewPresenter in
        /// ObjViewPresenter; a failure is logged and the presenter stays unset.
        /// </summary>
        protected override void createPresenter()
        {
            try
            {
                this.ObjViewPresenter = new MessageHeaderViewPresenter();
            }
            catch (Exception e)
            {
                MainUserControl.LogError(this.CLASS_NAME, "createPresenter", e);
            }
        }

        /// <summary>
        /// Returns true only when the details are non-null and their text has been shown. Null
        /// input leaves the box hidden and returns false, and an exception is logged and also
        /// returns false.
        /// </summary>
        internal override bool LoadViewDetails(object p_viewDetails)
        {
            bool v_Result = false;
            string v_Message = string.Empty;

            try
            {
                // Hiding the box first means that a null or failing load leaves no stale header
                // visible.
                this.txtMessageHeader.Visible = false;
                if (p_viewDetails == null)
                {
                    return v_Result;
                }

                this.txtMessageHeader.Visible = true;
                // Convert.ToString uses the object's own ToString, so a string passes through
                // unchanged.
                v_Message = Convert.ToString(p_viewDetails);
                this.txtMessageHeader.Text = v_Message;

                v_Result = true;
            }
            catch (Exception e)
            {
                MainUserControl.LogError(this.CLASS_NAME, "LoadViewDetails", e);
            }
            finally
            {
                p_viewDetails = null;
                v_Message = null;
            }

            return v_Result;
        }

        internal override void ResetControl()
        {
            try
            {
                // The box is cleared before base.ResetControl runs, so the base reset always finds
                // this view's own content already gone.
                this.txtMessageHeader.Visible = false;
                this.txtMessageHeader.Text = string.Empty;

                base.ResetControl();
            }
            catch (Exception e)
            {
                MainUserControl.LogError(this.CLASS_NAME, "ResetControl", e);
            }
        }
    }

    partial class MessageHeaderView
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
            this.txtMessageHeader = new Tarro.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // txtMessageHeader
            // 
            this.txtMessageHeader.BackColor = System.Drawing.Color.White;
            this.txtMessageHeader.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMessageHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMessageHeader.Location = new System.Drawing.Point(0, 0);
            this.txtMessageHeader.Margin = new System.Windows.Forms.Padding(0);
            this.txtMessageHeader.Name = "txtMessageHeader";
            this.txtMessageHeader.ReadOnly = true;
            this.txtMessageHeader.Size = new System.Drawing.Size(150, 150);
            this.txtMessageHeader.TabIndex = 0;
            this.txtMessageHeader.Text = "";
            // 
            // MessageHeaderView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(218)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.txtMessageHeader);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MessageHeaderView";
            this.ResumeLayout(false);

        }

        #endregion

        private Tarro.Windows.Forms.RichTextBox txtMessageHeader;
    }
}
