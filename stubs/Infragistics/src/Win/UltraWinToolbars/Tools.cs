// Stand-in for Infragistics' toolbar tools, written for this project on Windows Forms ToolStrip items.
// A root tool lives in UltraToolbarsManager.Tools; each place it is shown (a menu, a popup, a toolbar)
// holds an instance of it that shares the root's SharedProps and has its own InstanceProps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum ToolDisplayStyle { Default, ImageAndText, TextOnlyAlways, ImageOnly }

    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    public class ToolClickEventArgs : EventArgs
    {
        /// <summary>
        /// The listToolItem_ argument is dropped in this stub, so the event args carry only the
        /// tool; Infragistics' ToolClickEventArgs also exposes the clicked list item through its
        /// ListToolItem property.
        /// </summary>
        public ToolClickEventArgs(ToolBase tool_, object listToolItem_) { Tool = tool_; }
        public ToolBase Tool { get; private set; }
    }

    /// <summary>Properties shared by a tool and all its instances; a change updates every shown item.</summary>
    public class ToolSharedProps
    {
        readonly ToolBase root;
        string caption = "", toolTipText = "";
        bool enabled = true, visible = true;
        ToolDisplayStyle displayStyle;
        Keys shortcut;

        internal ToolSharedProps(ToolBase root_) { root = root_; }

        public string Caption { get { return caption; } set { caption = value ?? ""; root.Apply(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; root.Apply(); } }
        public bool Visible { get { return visible; } set { visible = value; root.Apply(); } }
        public string ToolTipText { get { return toolTipText; } set { toolTipText = value ?? ""; root.Apply(); } }
        public ToolDisplayStyle DisplayStyle { get { return displayStyle; } set { displayStyle = value; root.Apply(); } }
        public Keys Shortcut { get { return shortcut; } set { shortcut = value; root.Apply(); } }
    }

    /// <summary>Properties of one instance of a tool.</summary>
    public class ToolInstanceProps
    {
        readonly ToolBase tool;
        bool isFirstInGroup;

        internal ToolInstanceProps(ToolBase tool_) { tool = tool_; }

        /// <summary>Puts a separator before this instance.</summary>
        public bool IsFirstInGroup
        {
            get { return isFirstInGroup; }
            set
            {
                if (isFirstInGroup == value) return;
                isFirstInGroup = value;
                if (tool.owner != null) tool.owner.Changed();
            }
        }
    }

    public abstract class ToolBase
    {
        internal ToolBase root;
        internal List<ToolBase> instances;                              // on the root only
        internal ToolsCollection owner;                                 // menu/toolbar holding an instance
        internal UltraToolbarsManager manager;
        internal List<ToolStripItem> shown = new List<ToolStripItem>(); // items (and separators) showing this instance
        readonly ToolSharedProps sharedProps;
        ToolInstanceProps instanceProps;

        protected ToolBase(string key_)
        {
            Key = key_;
            root = this;
            instances = new List<ToolBase>();
            sharedProps = new ToolSharedProps(this);
            instanceProps = new ToolInstanceProps(this);
        }

        public string Key { get; private set; }
        public ToolSharedProps SharedProps { get { return root.sharedProps; } }
        public ToolInstanceProps InstanceProps { get { return instanceProps; } }

        internal ToolBase NewInstance(ToolsCollection owner_)
        {
            ToolBase t = (ToolBase)root.MemberwiseClone();
            t.owner = owner_;
            t.instances = null;
            t.shown = new List<ToolStripItem>();
            t.instanceProps = new ToolInstanceProps(t);
            root.instances.Add(t);
            return t;
        }

        internal abstract ToolStripItem CreateItem(bool inMenu_);

        /// <summary>Brings every shown item of every instance in step with the shared props.</summary>
        internal void Apply()
        {
            foreach (ToolBase inst in root.instances)
                foreach (ToolStripItem item in inst.shown)
                    root.ApplyTo(item);
        }

        internal virtual void ApplyTo(ToolStripItem item_)
        {
            ToolSharedProps sp = root.sharedProps;
            item_.Visible = sp.Visible; // Mono: Available alone does not lay a shown toolbar out again
            if (item_ is ToolStripSeparator) return;
            item_.Text = sp.Caption;
            item_.ToolTipText = sp.ToolTipText;
            item_.Enabled = sp.Enabled;
            bool inMenu = item_ is ToolStripMenuItem;
            switch (sp.DisplayStyle)
            {
                case ToolDisplayStyle.TextOnlyAlways: item_.DisplayStyle = ToolStripItemDisplayStyle.Text; break;
                case ToolDisplayStyle.ImageOnly:
                    item_.DisplayStyle = inMenu ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image; break;
                default:
                    item_.DisplayStyle = ToolStripItemDisplayStyle.Text; break;
            }
            ToolStripMenuItem mi = item_ as ToolStripMenuItem;
            if (mi != null && mi.ShortcutKeys != sp.Shortcut)
            {
                try { mi.ShortcutKeys = sp.Shortcut; } catch (Exception) { }
            }
        }

        internal void Clicked()
        {
            if (root.manager != null) root.manager.OnToolClick(new ToolClickEventArgs(root, null));
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key_) : base(key_) { }

        internal override ToolStripItem CreateItem(bool inMenu_)
        {
            ToolStripItem item = inMenu_ ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            item.Click += delegate { Clicked(); };
            return item;
        }
    }

    /// <summary>A button that keeps a checked state, toggled by a click.</summary>
    public class StateButtonTool : ButtonTool
    {
        bool isChecked;

        public StateButtonTool(string key_) : base(key_) { }

        /// <summary>Setting a new value shows it on every instance and raises ToolClick, as a click does.</summary>
        public bool Checked
        {
            get { return ((StateButtonTool)root).isChecked; }
            set
            {
                StateButtonTool r = (StateButtonTool)root;
                if (r.isChecked == value) return;
                r.isChecked = value;
                Apply();
                Clicked();
            }
        }

        internal override ToolStripItem CreateItem(bool inMenu_)
        {
            ToolStripItem item = inMenu_ ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            item.Click += delegate { Checked = !Checked; };
            return item;
        }

        internal override void ApplyTo(ToolStripItem item_)
        {
            base.ApplyTo(item_);
            if (item_ is ToolStripMenuItem) ((ToolStripMenuItem)item_).Checked = isChecked;
            else if (item_ is ToolStripButton) ((ToolStripButton)item_).Checked = isChecked;
        }
    }

    /// <summary>A menu of tools; its Tools are shared by all its instances.</summary>
    public class PopupMenuTool : ToolBase
    {
        readonly ToolsCollection tools;

        public PopupMenuTool(string key_) : base(key_) { tools = new ToolsCollection(null, this); }

        public ToolsCollection Tools { get { return tools; } }

        internal override ToolStripItem CreateItem(bool inMenu_)
        {
            return inMenu_ ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
        }
    }

    /// <summary>
    /// The manager's root tools (Add) or the tool instances of a menu or toolbar
    /// (AddTool, Remove).
    /// </summary>
    public class ToolsCollection : IEnumerable<ToolBase>
    {
        readonly List<ToolBase> list = new List<ToolBase>();
        readonly UltraToolbarsManager rootOf;
        readonly object ownerOf;

        internal ToolsCollection(UltraToolbarsManager rootOf_, object ownerOf_) { rootOf = rootOf_; ownerOf = ownerOf_; }

        public int Count { get { return list.Count; } }
        public ToolBase this[int index_] { get { return list[index_]; } }

        public ToolBase this[string key_]
        {
            get
            {
                foreach (ToolBase t in list) if (t.Key == key_) return t;
                throw new KeyNotFoundException("Tool '" + key_ + "' is not in the collection.");
            }
        }

        public bool Exists(string key_)
        {
            foreach (ToolBase t in list) if (t.Key == key_) return true;
            return false;
        }

        /// <summary>Adds a root tool to the manager.</summary>
        public void Add(ToolBase tool_)
        {
            if (rootOf == null) throw new InvalidOperationException("Use AddTool on a menu or toolbar.");
            if (Exists(tool_.Key)) throw new ArgumentException("Tool '" + tool_.Key + "' already exists.");
            tool_.manager = rootOf;
            list.Add(tool_);
        }

        /// <summary>Adds an instance of the manager's tool with that key and returns it.</summary>
        public ToolBase AddTool(string key_)
        {
            UltraToolbarsManager m = Manager;
            if (m == null) throw new InvalidOperationException("The menu or toolbar is not in a toolbars manager.");
            ToolBase inst = m.Tools[key_].NewInstance(this);
            list.Add(inst);
            Changed();
            return inst;
        }

        public void Remove(ToolBase tool_)
        {
            ToolBase t = list.Contains(tool_) ? tool_ : list.Find(x => x.Key == tool_.Key);
            if (t == null) return;
            list.Remove(t);
            if (t.root.instances != null && t != t.root) t.root.instances.Remove(t);
            t.owner = null;
            Changed();
        }

        UltraToolbarsManager Manager
        {
            get
            {
                if (rootOf != null) return rootOf;
                UltraToolbarBase tb = ownerOf as UltraToolbarBase;
                return tb != null ? tb.manager : ((ToolBase)ownerOf).manager;
            }
        }

        /// <summary>Rebuilds the items shown for this collection.</summary>
        internal void Changed()
        {
            UltraToolbarsManager m = Manager;
            if (m == null || rootOf != null) return;
            UltraToolbarBase tb = ownerOf as UltraToolbarBase;
            if (tb != null) { m.RebuildToolbar(tb); return; }
            foreach (ToolBase inst in ((ToolBase)ownerOf).instances)
                foreach (ToolStripItem item in inst.shown.ToArray())
                    if (item is ToolStripDropDownItem) m.Fill(((ToolStripDropDownItem)item).DropDownItems, this, true);
        }

        public IEnumerator<ToolBase> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }
}
