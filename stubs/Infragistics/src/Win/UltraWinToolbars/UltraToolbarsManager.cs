// Stand-in for Infragistics' UltraToolbarsManager, written for this project: the main-menu toolbar is
// shown as the form's MenuStrip and every other toolbar as a ToolStrip docked at the top, in DockedRow
// order, built from the tool instances the toolbars hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A toolbar gets a strip only once its manager has a container. Adding the toolbar to
    /// Toolbars, or setting DockWithinContainer, calls RebuildToolbar, which makes a MenuStrip or a
    /// ToolStrip, refills its items from the toolbar's tools (recursing into popups, with a
    /// separator before each tool marked first in group) and then re-sorts the strips. Changing
    /// IsMainMenuBar disposes the strip and builds one of the other kind, and changing DockedRow or
    /// DockedColumn only reorders. Items are tagged with their tool and listed in its shown list,
    /// and Drop undoes both before disposing them.
    /// </summary>
    public abstract class UltraToolbarBase
    {
        internal UltraToolbarsManager manager;
        internal ToolStrip strip;
        readonly ToolsCollection tools;
        string text;
        bool visible = true, isMainMenuBar;
        int dockedRow, dockedColumn;

        protected UltraToolbarBase(string key_)
        {
            Key = key_;
            text = key_;
            isMainMenuBar = key_ == "MainMenu";
            ShowInToolbarList = true;
            tools = new ToolsCollection(null, this);
        }

        public string Key { get; private set; }
        public ToolsCollection Tools { get { return tools; } }
        /// <summary>Whether the toolbar is offered in the toolbar list (right click on a toolbar).</summary>
        public bool ShowInToolbarList { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; if (strip != null) strip.Text = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (strip != null) strip.Visible = value; }
        }

        public int DockedRow
        {
            get { return dockedRow; }
            set { dockedRow = value; if (manager != null) manager.Order(); }
        }

        public int DockedColumn
        {
            get { return dockedColumn; }
            set { dockedColumn = value; if (manager != null) manager.Order(); }
        }

        public bool IsMainMenuBar
        {
            get { return isMainMenuBar; }
            set
            {
                if (isMainMenuBar == value) return;
                isMainMenuBar = value;
                if (manager != null) manager.DropStrip(this);
                if (manager != null) manager.RebuildToolbar(this);
            }
        }
    }

    /// <summary>
    /// Cannot float or dock at another edge, as the library's toolbars can: it has no docked
    /// position, and its strip always docks at the top.
    /// </summary>
    public class UltraToolbar : UltraToolbarBase
    {
        public UltraToolbar(string key_) : base(key_) { }
    }

    public class UltraToolbarsCollection : IEnumerable<UltraToolbar>
    {
        readonly List<UltraToolbar> list = new List<UltraToolbar>();
        readonly UltraToolbarsManager manager;

        internal UltraToolbarsCollection(UltraToolbarsManager manager_) { manager = manager_; }

        public UltraToolbar this[string key_]
        {
            get
            {
                foreach (UltraToolbar t in list) if (t.Key == key_) return t;
                throw new KeyNotFoundException("Toolbar '" + key_ + "' is not in the collection.");
            }
        }

        public bool Exists(string key_)
        {
            foreach (UltraToolbar t in list) if (t.Key == key_) return true;
            return false;
        }

        public void Add(UltraToolbar toolbar_)
        {
            if (Exists(toolbar_.Key)) throw new ArgumentException("Toolbar '" + toolbar_.Key + "' already exists.");
            toolbar_.manager = manager;
            list.Add(toolbar_);
            manager.RebuildToolbar(toolbar_);
        }

        public UltraToolbar AddToolbar(string key_)
        {
            UltraToolbar t = new UltraToolbar(key_);
            Add(t);
            return t;
        }

        public IEnumerator<UltraToolbar> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class UltraToolbarsManager : Component
    {
        Control container;
        bool ordering;
        readonly ContextMenuStrip listMenu = new ContextMenuStrip();

        public UltraToolbarsManager()
        {
            Tools = new ToolsCollection(this, null);
            Toolbars = new UltraToolbarsCollection(this);
        }

        public UltraToolbarsManager(IContainer container_) : this() { container_.Add(this); }

        /// <summary>The root tools; menus and toolbars hold instances of them.</summary>
        public ToolsCollection Tools { get; private set; }
        public UltraToolbarsCollection Toolbars { get; private set; }

        public event ToolClickEventHandler ToolClick;

        /// <summary>The control (form) the toolbars are docked in; setting it builds them there.</summary>
        public Control DockWithinContainer
        {
            get { return container; }
            set
            {
                if (container == value) return;
                if (container != null)
                {
                    container.ControlAdded -= Container_ControlAdded;
                    foreach (UltraToolbar t in Toolbars) DropStrip(t);
                }
                container = value;
                if (container != null) container.ControlAdded += Container_ControlAdded;
                Refresh();
            }
        }

        /// <summary>Rebuilds every toolbar from its tools.</summary>
        public void Refresh()
        {
            foreach (UltraToolbar t in Toolbars) RebuildToolbar(t);
        }

        protected internal virtual void OnToolClick(ToolClickEventArgs e_)
        {
            if (ToolClick != null) ToolClick(this, e_);
        }

        internal void RebuildToolbar(UltraToolbarBase toolbar_)
        {
            if (container == null) return;
            if (toolbar_.strip == null)
            {
                ToolStrip s = toolbar_.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
                s.Dock = DockStyle.Top;
                s.Text = toolbar_.Text;
                s.Visible = toolbar_.Visible;
                s.MouseUp += Strip_MouseUp;
                if (!toolbar_.IsMainMenuBar) s.GripStyle = ToolStripGripStyle.Hidden;
                toolbar_.strip = s;
                container.Controls.Add(s);
                Form f = container as Form;
                if (f != null && s is MenuStrip) f.MainMenuStrip = (MenuStrip)s;
            }
            Fill(toolbar_.strip.Items, toolbar_.Tools, toolbar_.IsMainMenuBar);
            Order();
        }

        internal void DropStrip(UltraToolbarBase toolbar_)
        {
            if (toolbar_.strip == null) return;
            Drop(toolbar_.strip.Items);
            if (container != null) container.Controls.Remove(toolbar_.strip);
            Form f = container as Form;
            if (f != null && f.MainMenuStrip == toolbar_.strip) f.MainMenuStrip = null;
            toolbar_.strip.Dispose();
            toolbar_.strip = null;
        }

        /// <summary>Shows the instances of a collection as items; popups get their tools as drop-down items.</summary>
        internal void Fill(ToolStripItemCollection items_, ToolsCollection tools_, bool inMenu_)
        {
            Drop(items_);
            foreach (ToolBase t in tools_)
            {
                if (t.InstanceProps.IsFirstInGroup && items_.Count > 0)
                {
                    ToolStripSeparator sep = new ToolStripSeparator();
                    sep.Tag = t;
                    t.shown.Add(sep);
                    items_.Add(sep);
                    t.root.ApplyTo(sep);
                }
                ToolStripItem item = t.CreateItem(inMenu_);
                item.Tag = t;
                t.shown.Add(item);
                t.root.ApplyTo(item); // before Add: Mono registers a menu shortcut only when the item joins a menu
                items_.Add(item);
                PopupMenuTool p = t as PopupMenuTool;
                if (p != null) Fill(((ToolStripDropDownItem)item).DropDownItems, p.Tools, true);
            }
        }

        static void Drop(ToolStripItemCollection items_)
        {
            ToolStripItem[] old = new ToolStripItem[items_.Count];
            items_.CopyTo(old, 0);
            items_.Clear();
            foreach (ToolStripItem item in old)
            {
                ToolBase t = item.Tag as ToolBase;
                if (t != null) t.shown.Remove(item);
                if (item is ToolStripDropDownItem) Drop(((ToolStripDropDownItem)item).DropDownItems);
                try { item.Dispose(); } catch (Exception) { }
            }
        }

        /// <summary>Puts the main menu on top, then the toolbars by DockedRow and DockedColumn.</summary>
        internal void Order()
        {
            if (container == null || ordering) return;
            List<UltraToolbar> shown = new List<UltraToolbar>();
            foreach (UltraToolbar t in Toolbars) if (t.strip != null) shown.Add(t);
            shown.Sort((a, b) => a.IsMainMenuBar != b.IsMainMenuBar ? (a.IsMainMenuBar ? -1 : 1)
                : a.DockedRow != b.DockedRow ? a.DockedRow.CompareTo(b.DockedRow) : a.DockedColumn.CompareTo(b.DockedColumn));
            ordering = true;
            try
            {
                // A control later in Controls docks first, so the top strip goes last.
                for (int i = shown.Count - 1; i >= 0; i--)
                    container.Controls.SetChildIndex(shown[i].strip, container.Controls.Count - 1);
            }
            finally { ordering = false; }
        }

        void Container_ControlAdded(object sender, ControlEventArgs e)
        {
            foreach (UltraToolbar t in Toolbars) if (t.strip == e.Control) return;
            Order();
        }

        /// <summary>Right click on a toolbar lists the toolbars to show or hide.</summary>
        void Strip_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            listMenu.Items.Clear();
            foreach (UltraToolbar t in Toolbars)
            {
                if (!t.ShowInToolbarList || t.IsMainMenuBar) continue;
                ToolStripMenuItem mi = new ToolStripMenuItem(t.Text);
                mi.Checked = t.Visible;
                mi.Click += delegate { t.Visible = !t.Visible; };
                listMenu.Items.Add(mi);
            }
            if (listMenu.Items.Count > 0) listMenu.Show((Control)sender, e.Location);
        }
    }
}
