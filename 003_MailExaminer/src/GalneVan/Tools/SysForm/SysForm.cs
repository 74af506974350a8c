/*
 * Base form that adds focus and hover styling to its controls and can clip itself to rounded
 * corners. A derived form calls RegisterControlEvents with its Controls once they exist. That
 * hooks panels to draw a border around the focused TextBox inside them, makes TextBox focus
 * changes trigger that repaint, and makes Button hover set and clear a background image loaded
 * from a satellite assembly. The Paint handler wired in InitializeComponent applies the rounded
 * region when IsRoundedEdges is on. Every handler catches its own exceptions and logs them through
 * the shared static logger, so none reaches the message loop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Logger;

namespace GalneVan.Tools.SysForm
{
    public class SysForm : Form
    {
        #region Constant Declarations

        public const String CLASS_NAME = "SysForm";

        #endregion Constant Declarations

        #region Static Declarations
        
        /// <summary>
        /// Shared by every instance because it is static; errors in this class are reported through it.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");
        private static Color FocusColor = Color.Red;
        /// <summary>
        /// The satellite file is looked up beside the executing assembly, and the second name is
        /// the embedded resource read from inside it.
        /// </summary>
        private static String SatelliteDllName = "SatelliteAssembly.dll";
        private static String SatelliteButtonImage = "SatelliteAssembly.OUTLOOKBUTTONHIGHLIGHT.png";
        #endregion Static Declarations

        #region Private Declarations

        /// <summary>
        /// Set on the first paint that builds the rounded region, so the region is built only once
        /// per form instance.
        /// </summary>
        private Boolean IsPainted;
        private Boolean f_IsRoundedEdges;
        /// <summary>
        /// Read by SysForm_Paint. Turning it on later still takes effect at the next paint, but
        /// turning it off does not remove a region already applied.
        /// </summary>
        [DefaultValue(false)]
        public Boolean IsRoundedEdges
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.f_IsRoundedEdges; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.f_IsRoundedEdges = value; }
        }

        #endregion Private Declarations

        #region Constructor & Destructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SysForm()
        {
            // Designer setup failures are logged rather than thrown, so construction still
            // completes.
            try
            {
                InitializeComponent();
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, Ex);
            }
        }

        #endregion Constructor & Destructor

        /// <summary>
        /// Hooks the focus-border, hover-image and focus handlers below to the given controls and
        /// all controls inside them.
        /// </summary>
        public void RegisterControlEvents(Control.ControlCollection p_objControls)
        {
            // The type checks use is, so subclasses of Panel, Button, TextBox and ToolStrip match
            // too. Each call adds handlers again, so registering the same controls twice makes
            // each handler run twice.
            foreach (Control control in p_objControls)
            {
                if (control is Panel)
                {
                    control.Paint += new PaintEventHandler(ControlPaintEvent);
                }
                else if (control is Button)
                {
                    control.MouseEnter += new EventHandler(ControlMouseEnter);
                    control.MouseLeave += new EventHandler(ControlMouseLeave);
                }
                else if (control is TextBox)
                {
                    control.GotFocus += new EventHandler(ControlReceivedFocus);
                    // Gaining and losing focus both go to the same handler, so the panel repaints
                    // to draw the border on entry and to leave it out on exit.
                    control.LostFocus += new EventHandler(ControlReceivedFocus);
                }
                else if (control is ToolStrip)
                {
                    // Only top-level ToolStrip items are hooked; buttons inside drop-downs are not
                    // visited.
                    foreach (ToolStripItem item in ((ToolStrip)control).Items)
                    {
                        if (item is ToolStripButton)
                        {
                            item.MouseEnter += new EventHandler(ControlMouseEnter);
                            item.MouseLeave += new EventHandler(ControlMouseLeave);
                        }
                    }
                }
                // Recurses into every control's children, including those of panels, so nested
                // text boxes and buttons are hooked too.
                RegisterControlEvents(control.Controls);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ControlPaintEvent(object sender, PaintEventArgs e)
        {
            // Runs on each registered panel's paint. It draws a border just outside the focused
            // TextBox only when that box sits directly on the panel being painted; every other
            // panel draws nothing, which is how the border vanishes once focus moves.
            Pen myPen = null;
            // Follows the active control down from this form; null when nothing here has focus.
            Control focussedControl = this;
            // Descends through nested ContainerControls via ActiveControl to the innermost active
            // control; if that control does not actually hold focus, the result becomes null.
            while (focussedControl is ContainerControl && ((ContainerControl)focussedControl).ActiveControl != null)
            {
                focussedControl = ((ContainerControl)focussedControl).ActiveControl;
            }
            focussedControl = focussedControl.Focused ? focussedControl : null;
            Color focussedBorderColor = Color.Orange;
            Color leavedControlSelectionBkColor = Color.FromArgb(227, 239, 255);

            try
            {
                // Orange stays when the box's parent uses the fixed light back color; any other
                // parent color switches the border to CornflowerBlue.
                if (focussedControl is TextBox && focussedControl.Parent != null)
                {
                    if (focussedControl.Parent.BackColor != leavedControlSelectionBkColor)
                    {
                        focussedBorderColor = Color.CornflowerBlue;
                    }
                }

                if (focussedControl != null && focussedControl is TextBox && sender is Panel && focussedControl.Parent == (Control)sender)
                {
                    myPen = new Pen(focussedBorderColor);

                    // wid / 2 is integer division, giving 1. A 100x20 box at (10,5) gives the
                    // rectangle (9,4,101,21), and DrawRectangle then outlines x 9 to 110 and y 4
                    // to 25, one pixel outside the box on every side.
                    Int32 wid = 3;

                    Rectangle rect = new Rectangle
                        (
                        (focussedControl.Location.X - wid / 2),
                        (focussedControl.Location.Y - wid / 2),
                        (focussedControl.Width + wid / 2),
                        (focussedControl.Height + wid / 2)
                        );
                    e.Graphics.DrawRectangle(myPen, rect);
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ControlPaintEvent", ex);
            }
            finally
            {
                // The pen is disposed in finally, so a failed draw still releases it.
                if (myPen != null)
                {
                    myPen.Dispose();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ControlMouseLeave(object sender, EventArgs e)
        {
            try
            {
                // ToolStripButton is not a Control, so it is tested first; the cast to Control
                // below would throw for it.
                if (sender is ToolStripButton)
                {
                    ((ToolStripButton)sender).BackgroundImage = null;
                }
                else
                {
                    Control control = (Control)sender;
                    if (control is Button)
                    {
                        ((Button)control).BackgroundImage = null;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ControlMouseLeave", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ControlMouseEnter(object sender, EventArgs e)
        {
            try
            {
                // For toolstrip buttons only the layout is changed and the whole form repaints; no
                // image is assigned here.
                if (sender is ToolStripButton)
                {
                    ((ToolStripButton)sender).BackgroundImageLayout = ImageLayout.Stretch;
                    this.Refresh();
                }
                else
                {
                    Control control = (Control)sender;
                    if (control is Button)
                    {
                        // The image is loaded afresh on every hover. When it cannot be found, the
                        // button keeps its current background.
                        Image img = this.GetBackGroundImageOfButton();
                        if (img != null)
                        {
                            control.BackgroundImage = img;
                            control.BackgroundImageLayout = ImageLayout.Stretch;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ControlMouseEnter", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Image GetBackGroundImageOfButton()
        {
            try
            {
                // Loads the satellite assembly from the folder of the executing assembly and reads
                // the embedded PNG into a new Bitmap. Returns null when the resource stream is
                // missing or any step throws, which the caller treats as no highlight.
                System.Reflection.Assembly thisAssemblyExe;
                String strExecutionPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                thisAssemblyExe = System.Reflection.Assembly.LoadFrom(strExecutionPath + @"\" + SatelliteDllName);
                System.IO.Stream s = thisAssemblyExe.GetManifestResourceStream(SatelliteButtonImage);

                if (s != null)
                {
                    return new Bitmap(s);
                }
                return null;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetBackGroundImageOfButton", ex);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ControlReceivedFocus(object sender, EventArgs e)
        {
            try
            {
                // Invalidating the parent is what reruns ControlPaintEvent for the panel holding
                // the text box, drawing or dropping its border.
                Control control = (Control)sender;
                if (sender is TextBox)
                {
                    this.Refresh();
                    control.Parent.Invalidate();
                }
                else
                {
                    control.Invalidate();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ControlReceivedFocus", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SysForm_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Builds the region once from the form's size at that moment: four 50x50 corner
                // arcs joined into one closed figure. For example, at 388x322 the right arcs start
                // at x 338 and the bottom arcs at y 272, and later size changes keep this first
                // shape.
                if (this.IsRoundedEdges && !this.IsPainted)
                {
                    this.IsPainted = true;
                    this.FormBorderStyle = FormBorderStyle.None;
                    System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                    path.AddArc(0, 0, 50, 50, 180, 90);
                    path.AddArc(this.Width - 50, 0, 50, 50, 270, 90);
                    path.AddArc(this.Width - 50, this.Height - 50, 50, 50, 0, 90);
                    path.AddArc(0, this.Height - 50, 50, 50, 90, 90);
                    path.CloseFigure();
                    this.Region = new Region(path);
                }
            }

            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SysForm_Paint", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SysForm_Enter(object sender, EventArgs e)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void textBox1_MouseEnter(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton2_MouseEnter(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(Boolean disposing)
        {
            // Releases the designer components, including the binding source, before the base form
            // cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wiring Paint here is what makes IsRoundedEdges take effect; the Enter handler does
        /// nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // SysForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(388, 322);
            this.Name = "SysForm";
            this.Text = "Form2";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SysForm_Paint);
            this.Enter += new System.EventHandler(this.SysForm_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private BindingSource bindingSource1;
    }
}
