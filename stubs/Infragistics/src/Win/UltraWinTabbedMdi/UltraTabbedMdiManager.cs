// Stand-in for Infragistics' UltraTabbedMdiManager, written for this project: a tab strip above the
// MDI client of a Windows Forms MDI parent, one tab per MDI child (shown maximized), kept in step as
// children open, close, change their text or are activated. A click on a tab raises TabSelecting
// (cancel keeps the current child), then activates the child, which raises TabActivated. Dragging a
// tab onto another moves it (TabMoving, TabMoved).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabbedMdi
{
    /// <summary>
    /// Setting MdiParent hooks the form's MdiChildActivate and Load events and, once the form is an
    /// MDI container, finds its MdiClient, docks the strip right above it and listens for controls
    /// being added to or removed from the client. Each such change, as well as setting Enabled or
    /// the last EndUpdate, runs Sync, which matches the tab list to the client's live forms and
    /// then rebuilds every strip button in RedrawStrip, checking the active child's button.
    /// BeginUpdate and EndUpdate nest through a counter that holds off redraws until it returns to
    /// zero.
    /// </summary>
    public delegate void MdiTabEventHandler(object sender, MdiTabEventArgs e);
    public delegate void CancelableMdiTabEventHandler(object sender, CancelableMdiTabEventArgs e);
    public delegate void MdiTabGroupEventHandler(object sender, MdiTabGroupEventArgs e);
    public delegate void MdiTabMovingEventHandler(object sender, MdiTabMovingEventArgs e);

    public class MdiTab
    {
        internal MdiTab(Form form_) { Form = form_; }
        public Form Form { get; private set; }
    }

    public class MdiTabGroup
    {
        internal MdiTabGroup() { }
    }

    /// <summary>
    /// Keeps no list of groups and only reports whether the manager's single group exists. The
    /// library's manager can split tabs into several groups.
    /// </summary>
    public class MdiTabGroupsCollection
    {
        readonly UltraTabbedMdiManager manager;
        internal MdiTabGroupsCollection(UltraTabbedMdiManager manager_) { manager = manager_; }
        /// <summary>One group holds all tabs; there is none while no child is open.</summary>
        public int Count { get { return manager.group == null ? 0 : 1; } }
    }

    public class MdiTabEventArgs : EventArgs
    {
        public MdiTabEventArgs(MdiTab tab_) { Tab = tab_; }
        public MdiTab Tab { get; private set; }
    }

    public class CancelableMdiTabEventArgs : CancelEventArgs
    {
        public CancelableMdiTabEventArgs(MdiTab tab_) { Tab = tab_; }
        public MdiTab Tab { get; private set; }
    }

    public class MdiTabMovingEventArgs : CancelableMdiTabEventArgs
    {
        public MdiTabMovingEventArgs(MdiTab tab_) : base(tab_) { }
    }

    public class MdiTabGroupEventArgs : EventArgs
    {
    }

    public class UltraTabbedMdiManager : Component
    {
        Form parent;
        MdiClient client;
        readonly ToolStrip strip = new ToolStrip();
        readonly ToolStripButton closeButton = new ToolStripButton("×");
        readonly List<MdiTab> tabs = new List<MdiTab>();
        internal MdiTabGroup group;
        bool enabled = true;
        int updating;
        ToolStripItem downItem;

        public UltraTabbedMdiManager()
        {
            TabGroups = new MdiTabGroupsCollection(this);
            strip.Dock = DockStyle.Top;
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.Visible = false;
            strip.MouseDown += Strip_MouseDown;
            strip.MouseUp += Strip_MouseUp;
            closeButton.Alignment = ToolStripItemAlignment.Right;
            closeButton.ToolTipText = "閉じる";
            closeButton.Click += delegate { if (parent != null && parent.ActiveMdiChild != null) parent.ActiveMdiChild.Close(); };
        }

        public UltraTabbedMdiManager(IContainer container_) : this() { container_.Add(this); }

        public event MdiTabEventHandler TabActivated;
        public event CancelableMdiTabEventHandler TabSelecting;
        public event MdiTabGroupEventHandler InitializeTabGroup;
        public event MdiTabMovingEventHandler TabMoving;
        public event MdiTabEventHandler TabMoved;

        public MdiTabGroupsCollection TabGroups { get; private set; }

        /// <summary>The MDI parent whose children get tabs.</summary>
        public Form MdiParent
        {
            get { return parent; }
            set
            {
                if (parent == value) return;
                if (parent != null)
                {
                    parent.MdiChildActivate -= Parent_MdiChildActivate;
                    parent.Load -= Parent_Load;
                    parent.Controls.Remove(strip);
                    if (client != null) { client.ControlAdded -= Client_Changed; client.ControlRemoved -= Client_Changed; }
                    client = null;
                }
                parent = value;
                if (parent != null)
                {
                    parent.MdiChildActivate += Parent_MdiChildActivate;
                    parent.Load += Parent_Load;
                    AttachClient();
                }
            }
        }

        /// <summary>Whether the children are shown as tabs; when false the tab strip is hidden and no tab events are raised.</summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Sync(null); }
        }

        public void BeginUpdate() { updating++; strip.SuspendLayout(); }

        public void EndUpdate()
        {
            if (updating == 0) return;
            updating--;
            strip.ResumeLayout();
            if (updating == 0) Sync(null);
        }

        public MdiTab TabFromForm(Form form_)
        {
            foreach (MdiTab t in tabs) if (t.Form == form_) return t;
            return null;
        }

        void Parent_Load(object sender, EventArgs e) { AttachClient(); }

        void AttachClient()
        {
            if (client != null || !parent.IsMdiContainer) return;
            foreach (Control c in parent.Controls) if (c is MdiClient) client = (MdiClient)c;
            if (client == null) return;
            client.ControlAdded += Client_Changed;
            client.ControlRemoved += Client_Changed;
            parent.Controls.Add(strip);
            // The strip docks after every other edge control, right above the MDI client.
            parent.Controls.SetChildIndex(client, 0);
            parent.Controls.SetChildIndex(strip, 1);
            Sync(null);
        }

        void Client_Changed(object sender, ControlEventArgs e)
        {
            Sync(e.Control.Parent == client ? null : e.Control as Form);
        }

        void Parent_MdiChildActivate(object sender, EventArgs e)
        {
            Sync(null);
            Form active = parent.ActiveMdiChild;
            if (!enabled || active == null) return;
            // Mono restores the next child when a maximized one closes: tabbed children stay maximized.
            if (active.WindowState != FormWindowState.Maximized) active.WindowState = FormWindowState.Maximized;
            MdiTab tab = TabFromForm(active);
            if (tab != null && TabActivated != null) TabActivated(this, new MdiTabEventArgs(tab));
        }

        /// <summary>Brings the tabs in step with the parent's children (leaving out one being removed).</summary>
        void Sync(Form removed_)
        {
            if (client == null) return;
            List<Form> children = new List<Form>();
            foreach (Control c in client.Controls)
                if (c is Form && c != removed_ && !c.IsDisposed) children.Add((Form)c);
            foreach (MdiTab t in tabs.ToArray())
            {
                if (children.Contains(t.Form)) continue;
                t.Form.TextChanged -= Child_TextChanged;
                tabs.Remove(t);
            }
            // Mono shows the child it activates as another closes at its normal size, while it reports Maximized.
            Form active = parent.ActiveMdiChild;
            if (enabled && removed_ != null && children.Contains(active)) { active.WindowState = FormWindowState.Normal; active.WindowState = FormWindowState.Maximized; }
            foreach (Form f in children)
            {
                if (TabFromForm(f) != null) continue;
                tabs.Add(new MdiTab(f));
                f.TextChanged += Child_TextChanged;
                if (enabled) f.WindowState = FormWindowState.Maximized;
            }
            if (tabs.Count == 0) group = null;
            else if (group == null)
            {
                group = new MdiTabGroup();
                if (InitializeTabGroup != null) InitializeTabGroup(this, new MdiTabGroupEventArgs());
            }
            if (updating == 0) RedrawStrip();
        }

        void Child_TextChanged(object sender, EventArgs e) { if (updating == 0) RedrawStrip(); }

        void RedrawStrip()
        {
            strip.SuspendLayout();
            strip.Items.Clear();
            Form active = parent.ActiveMdiChild;
            foreach (MdiTab t in tabs)
            {
                ToolStripButton b = new ToolStripButton(t.Form.Text.Replace("&", "&&"));
                b.Tag = t;
                b.Checked = t.Form == active;
                strip.Items.Add(b);
            }
            strip.Items.Add(closeButton);
            strip.ResumeLayout();
            strip.Visible = enabled && tabs.Count > 0;
        }

        void Strip_MouseDown(object sender, MouseEventArgs e)
        {
            downItem = e.Button == MouseButtons.Left ? strip.GetItemAt(e.Location) : null;
        }

        void Strip_MouseUp(object sender, MouseEventArgs e)
        {
            ToolStripItem down = downItem;
            downItem = null;
            MdiTab tab = down == null ? null : down.Tag as MdiTab;
            if (tab == null || e.Button != MouseButtons.Left) return;
            ToolStripItem up = strip.GetItemAt(e.Location);
            MdiTab target = up == null ? null : up.Tag as MdiTab;
            if (target == tab) Select(tab);
            else if (target != null) Move(tab, tabs.IndexOf(target));
        }

        void Select(MdiTab tab_)
        {
            if (!enabled || tab_.Form == parent.ActiveMdiChild) return;
            CancelableMdiTabEventArgs e = new CancelableMdiTabEventArgs(tab_);
            if (TabSelecting != null) TabSelecting(this, e);
            if (!e.Cancel && !tab_.Form.IsDisposed && tab_.Form.MdiParent == parent)
            {
                tab_.Form.Activate();
            }
            RedrawStrip();
        }

        void Move(MdiTab tab_, int newIndex_)
        {
            MdiTabMovingEventArgs e = new MdiTabMovingEventArgs(tab_);
            if (TabMoving != null) TabMoving(this, e);
            if (e.Cancel) return;
            tabs.Remove(tab_);
            tabs.Insert(Math.Min(newIndex_, tabs.Count), tab_);
            RedrawStrip();
            if (TabMoved != null) TabMoved(this, new MdiTabEventArgs(tab_));
        }
    }
}
