// Stand-in for Infragistics' UltraDockManager, written for this project: the controls it is given are
// hosted in panes (a caption with a close button over the control) in a panel docked at one edge of the
// host form, with a splitter. Right-clicking a caption opens the pane navigator (a menu of the panes),
// after BeforeNavigatorDisplayed, which can cancel it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    public enum DockedLocation { DockedLeft, DockedRight, DockedTop, DockedBottom }

    public delegate void BeforeNavigatorDisplayedEventHandler(object sender, BeforeNavigatorDisplayedEventArgs e);

    public class BeforeNavigatorDisplayedEventArgs : CancelEventArgs
    {
    }

    /// <summary>The panes docked together at one edge.</summary>
    public class DockAreaPane
    {
        internal readonly Panel panel = new Panel();
        internal readonly Splitter splitter = new Splitter();
        internal readonly List<DockableControlPane> panes = new List<DockableControlPane>();

        internal DockAreaPane(DockedLocation location_)
        {
            DockStyle d = location_ == DockedLocation.DockedLeft ? DockStyle.Left
                : location_ == DockedLocation.DockedRight ? DockStyle.Right
                : location_ == DockedLocation.DockedTop ? DockStyle.Top : DockStyle.Bottom;
            panel.Dock = d;
            splitter.Dock = d;
            if (d == DockStyle.Left || d == DockStyle.Right) panel.Width = 240; else panel.Height = 180;
        }

        /// <summary>Shows the area while any of its panes is open.</summary>
        internal void UpdateVisible()
        {
            bool any = panes.Exists(p => !p.Closed);
            panel.Visible = any;
            splitter.Visible = any;
        }
    }

    /// <summary>A pane hosting one control.</summary>
    public class DockableControlPane
    {
        internal readonly Panel panel = new Panel();
        readonly Label caption = new Label();
        bool closed;

        internal DockableControlPane(UltraDockManager manager_, DockAreaPane area_, Control control_)
        {
            Control = control_;
            DockAreaPane = area_;
            Key = string.IsNullOrEmpty(control_.Name) ? control_.GetType().Name : control_.Name;
            Panel bar = new Panel { Dock = DockStyle.Top, Height = 20, BackColor = SystemColors.ActiveCaption };
            caption.Dock = DockStyle.Fill;
            caption.ForeColor = SystemColors.ActiveCaptionText;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            caption.Text = string.IsNullOrEmpty(control_.Text) ? Key : control_.Text;
            caption.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) manager_.ShowNavigator(caption, e.Location); };
            Label close = new Label { Text = "×", Dock = DockStyle.Right, Width = 20, TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.ActiveCaptionText };
            close.Click += delegate { Close(); };
            bar.Controls.Add(caption);
            bar.Controls.Add(close);
            control_.Dock = DockStyle.Fill;
            panel.Controls.Add(control_);
            panel.Controls.Add(bar);
        }

        public Control Control { get; private set; }
        public string Key { get; set; }
        public DockAreaPane DockAreaPane { get; private set; }

        public string Text
        {
            get { return caption.Text; }
        }

        /// <summary>True while the pane is hidden.</summary>
        public bool Closed
        {
            get { return closed; }
            set
            {
                closed = value;
                panel.Visible = !value;
                DockAreaPane.UpdateVisible();
            }
        }

        public void Close() { Closed = true; }
        public void Show() { Closed = false; }
    }

    public class DockableControlPanesCollection : IEnumerable<DockableControlPane>
    {
        internal readonly List<DockableControlPane> list = new List<DockableControlPane>();

        /// <summary>The pane hosting that control, or null.</summary>
        public DockableControlPane this[Control control_] { get { return list.Find(p => p.Control == control_); } }

        public IEnumerator<DockableControlPane> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class UltraDockManager : Component
    {
        readonly ContextMenuStrip navigator = new ContextMenuStrip();

        public UltraDockManager() { ControlPanes = new DockableControlPanesCollection(); }
        public UltraDockManager(IContainer container_) : this() { container_.Add(this); }

        public event BeforeNavigatorDisplayedEventHandler BeforeNavigatorDisplayed;

        /// <summary>The form the panes dock in.</summary>
        public Control HostControl { get; set; }
        public DockableControlPanesCollection ControlPanes { get; private set; }

        /// <summary>Docks the controls, each in its own pane, together at one edge of the host.</summary>
        public DockAreaPane DockControls(Control[] controls_, DockedLocation location_)
        {
            if (HostControl == null) throw new InvalidOperationException("HostControl is not set.");
            DockAreaPane area = new DockAreaPane(location_);
            for (int i = 0; i < controls_.Length; i++)
            {
                DockableControlPane pane = new DockableControlPane(this, area, controls_[i]);
                // Panes stack in the area: the last one fills what the others leave.
                pane.panel.Dock = i == controls_.Length - 1 ? DockStyle.Fill : DockStyle.Top;
                if (i < controls_.Length - 1) pane.panel.Height = 150;
                area.panes.Add(pane);
                ControlPanes.list.Add(pane);
            }
            for (int i = area.panes.Count - 1; i >= 0; i--) area.panel.Controls.Add(area.panes[i].panel);
            // A later control docks first, so the panel goes after its splitter to sit outside it.
            HostControl.Controls.Add(area.splitter);
            HostControl.Controls.Add(area.panel);
            return area;
        }

        internal void ShowNavigator(Control at_, Point location_)
        {
            BeforeNavigatorDisplayedEventArgs e = new BeforeNavigatorDisplayedEventArgs();
            if (BeforeNavigatorDisplayed != null) BeforeNavigatorDisplayed(this, e);
            if (e.Cancel) return;
            navigator.Items.Clear();
            foreach (DockableControlPane p in ControlPanes)
            {
                ToolStripMenuItem mi = new ToolStripMenuItem(p.Text) { Checked = !p.Closed };
                mi.Click += delegate { p.Show(); p.Control.Focus(); };
                navigator.Items.Add(mi);
            }
            navigator.Show(at_, location_);
        }
    }
}
