// Stand-in for MRG.Controls.UI.LoadingCircle (a spinning "busy" indicator, not served):
// a small control that draws a rotating arc while Active is set.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MRG.Controls.UI
{
    public class LoadingCircle : Control
    {
        private readonly Timer m_objTimer = new Timer { Interval = 100 };
        private int m_intAngle;
        private Color m_objColor = Color.DarkGray;

        public LoadingCircle()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            m_objTimer.Tick += delegate { m_intAngle = (m_intAngle + 30) % 360; Invalidate(); };
        }

        public bool Active
        {
            get { return m_objTimer.Enabled; }
            set { m_objTimer.Enabled = value; Invalidate(); }
        }

        public Color Color
        {
            get { return m_objColor; }
            set { m_objColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int intSide = Math.Min(Width, Height) - 5;
            if (!Active || intSide < 1)
            {
                return;
            }
            using (Pen objPen = new Pen(m_objColor, 3))
            {
                e.Graphics.DrawArc(objPen, 2, 2, intSide, intSide, m_intAngle, 270);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_objTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
