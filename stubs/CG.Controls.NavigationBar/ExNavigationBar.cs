// Stand-in for CG.Controls.NavigationBar (an Outlook-style navigation bar, not served):
// panels added to the bar get a caption button at its bottom; a click on one shows that
// panel, makes it SelectedPanel and raises the bar's Click event.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CG.Controls.NavigationBar
{
    public class ExNavigationPanel : Panel
    {
    }

    public class ExNavigationBar : Panel
    {
        private readonly Panel m_pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 0 };
        private readonly Dictionary<ExNavigationPanel, Button> m_dicButtons = new Dictionary<ExNavigationPanel, Button>();
        private ExNavigationPanel m_objSelectedPanel;
        private bool m_blExpanded = true;

        public event EventHandler ExpansionStateChanged;

        public ExNavigationBar()
        {
            Controls.Add(m_pnlButtons);
        }

        public ExNavigationPanel SelectedPanel
        {
            get { return m_objSelectedPanel; }
            set
            {
                m_objSelectedPanel = value;
                foreach (KeyValuePair<ExNavigationPanel, Button> pair in m_dicButtons)
                {
                    pair.Key.Visible = pair.Key == value;
                    pair.Value.Font = new Font(pair.Value.Font, pair.Key == value ? FontStyle.Bold : FontStyle.Regular);
                }
                if (value != null)
                {
                    value.BringToFront();
                }
            }
        }

        public bool Expanded
        {
            get { return m_blExpanded; }
            set
            {
                if (m_blExpanded == value)
                {
                    return;
                }
                m_blExpanded = value;
                if (ExpansionStateChanged != null)
                {
                    ExpansionStateChanged(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ExNavigationPanel objPanel = e.Control as ExNavigationPanel;
            if (objPanel == null)
            {
                return;
            }
            objPanel.Dock = DockStyle.Fill;
            Button objButton = new Button { Text = objPanel.Text, Height = 28, Dock = DockStyle.Top, FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft };
            objPanel.TextChanged += delegate { objButton.Text = objPanel.Text; };
            objButton.Click += delegate
            {
                SelectedPanel = objPanel;
                OnClick(EventArgs.Empty);
            };
            m_pnlButtons.Controls.Add(objButton);
            objButton.BringToFront();
            m_pnlButtons.Height += objButton.Height;
            m_dicButtons[objPanel] = objButton;
            SelectedPanel = m_objSelectedPanel ?? objPanel;
        }
    }
}
