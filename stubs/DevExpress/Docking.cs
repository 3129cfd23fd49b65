// Stand-in for DevExpress XtraBars.Docking (DevExpress WinForms suite, not available): docked, tabbable and floating panels
// with a caption menu and a splitter beside each root panel, built on System.Windows.Forms for drameNex.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle
    {
        Float,
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }

    public enum DockVisibility
    {
        Visible,
        Hidden,
        /// <summary>
        /// AutoHide is treated like Visible throughout this stub, so the panel stays in place,
        /// unlike DevExpress, which collapses an auto-hidden panel to a tab on the form's edge.
        /// </summary>
        AutoHide
    }

    public enum DockManagerStringId
    {
        MenuItemFloat
    }

    public class DockManagerResXLocalizer
    {
        public string GetLocalizedString(DockManagerStringId id)
        {
            // The text comes from the id's name whatever the UI culture, MenuItemFloat giving
            // Float; the DevExpress localizer reads its strings from resources.
            return id.ToString().Substring("MenuItem".Length);
        }
    }

    public class ActivePanelChangedEventArgs : EventArgs
    {
        internal ActivePanelChangedEventArgs(DockPanel panel)
        {
            Panel = panel;
        }

        public DockPanel Panel { get; private set; }
    }

    public class EndSizingEventArgs : EventArgs
    {
        internal EndSizingEventArgs(DockPanel panel)
        {
            Panel = panel;
        }

        public DockPanel Panel { get; private set; }
    }

    public class DockPanelCancelEventArgs : CancelEventArgs
    {
        internal DockPanelCancelEventArgs(DockPanel panel)
        {
            Panel = panel;
        }

        public DockPanel Panel { get; private set; }
    }

    public class EndDockingEventArgs : EventArgs
    {
    }

    public class PopupMenuShowingEventArgs : CancelEventArgs
    {
        internal PopupMenuShowingEventArgs(DXSubMenuItem menu)
        {
            Menu = menu;
        }

        public DXSubMenuItem Menu { get; private set; }
    }

    public class DockPanelOptions
    {
        internal DockPanelOptions()
        {
        }

        public bool AllowFloating { get; set; } = true;
        /// <summary>
        /// ShowCloseButton and ShowAutoHideButton are only stored: this stub's caption is a plain
        /// label with no buttons, unlike DevExpress, where they show or hide the caption's close
        /// and auto-hide buttons.
        /// </summary>
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowAutoHideButton { get; set; } = true;
    }

    public class FloatForm : Form
    {
        internal FloatForm()
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
        }
    }

    public class DockPanelCollection : ReadOnlyCollection<DockPanel>
    {
        internal DockPanelCollection(IEnumerable<DockPanel> panels) : base(panels.ToList())
        {
        }
    }

    public class DockPanel : Control
    {
        internal readonly DockManager m_Manager;
        internal readonly List<DockPanel> m_Children = new List<DockPanel>();
        internal DockPanel m_Parent;
        internal Splitter m_Splitter;
        internal FloatForm m_FloatForm;
        internal DockingStyle m_Dock;
        private readonly Control m_Content = new Control();
        private readonly Label m_Caption = new Label();
        private readonly ToolStrip m_Tabs = new ToolStrip();
        private DockPanel m_ActiveChild;
        private DockVisibility m_Visibility;
        private Size m_FloatSize;

        internal DockPanel(DockManager manager)
        {
            m_Manager = manager;
            m_Caption.Dock = DockStyle.Top;
            m_Caption.BackColor = SystemColors.ActiveCaption;
            m_Caption.MouseDown += (s, e) =>
            {
                m_Manager.ActivePanel = m_ActiveChild ?? this;
                if (e.Button == MouseButtons.Right)
                    m_Manager.ShowMenu(this);
            };
            m_Tabs.Dock = DockStyle.Bottom;
            m_Tabs.GripStyle = ToolStripGripStyle.Hidden;
            m_Tabs.Visible = false;
            m_Content.Dock = DockStyle.Fill;
            Controls.Add(m_Caption);
            Controls.Add(m_Tabs);
            Controls.Add(m_Content);
            Controls.SetChildIndex(m_Content, 0);
        }

        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public FloatForm FloatForm { get { return m_FloatForm; } }
        public bool IsTab { get { return m_Parent != null; } }
        public int Count { get { return m_Children.Count; } }
        public DockPanel this[int index] { get { return m_Children[index]; } }

        public Size FloatSize
        {
            get { return m_FloatForm != null ? m_FloatForm.Size : m_FloatSize; }
        }

        public DockPanel ActiveChild
        {
            get { return m_ActiveChild; }
            set
            {
                m_ActiveChild = value;
                RefreshTabs();
            }
        }

        public DockVisibility Visibility
        {
            get { return m_Visibility; }
            set
            {
                m_Visibility = value;
                if (m_Parent != null)
                    m_Parent.RefreshTabs();
                else
                    UpdateView();
            }
        }

        public new DockingStyle Dock
        {
            get { return m_Dock; }
            set
            {
                if (value == DockingStyle.Float && !Options.AllowFloating)
                    return;

                if (value == DockingStyle.Float ? m_FloatForm == null : m_FloatForm != null || m_Parent != null)
                {
                    Detach();
                    if (value == DockingStyle.Float)
                    {
                        m_FloatForm = new FloatForm();
                        m_FloatForm.Text = Text;
                        m_FloatForm.Size = m_FloatSize.IsEmpty ? Size : m_FloatSize;
                        m_FloatForm.Owner = m_Manager.Form == null ? null : m_Manager.Form.FindForm();
                        m_FloatForm.Controls.Add(this);
                    }
                    else
                        m_Manager.AttachRoot(this);
                }
                m_Dock = value;
                base.Dock = value == DockingStyle.Float ? DockStyle.Fill : (DockStyle)value;
                UpdateView();
            }
        }

        public void DockAsTab(DockPanel panel)
        {
            m_Manager.TabContainer(panel).AddChild(this);
        }

        protected override ControlCollection CreateControlsInstance()
        {
            return new PanelControls(this);
        }

        protected override void SetVisibleCore(bool value)
        {
            Visibility = value ? DockVisibility.Visible : DockVisibility.Hidden;
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            m_Manager.ActivePanel = m_ActiveChild ?? this;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            m_Caption.Text = Text;
            m_Parent?.RefreshTabs();
        }

        internal void AddChild(DockPanel child)
        {
            child.Detach();
            child.m_Parent = this;
            child.m_Dock = DockingStyle.Fill;
            ((Control)child).Dock = DockStyle.Fill;
            m_Children.Add(child);
            m_Content.Controls.Add(child);
            RefreshTabs();
        }

        internal void Detach()
        {
            m_Splitter?.Dispose();
            Parent?.Controls.Remove(this);
            if (m_FloatForm != null)
            {
                m_FloatSize = m_FloatForm.Size;
                m_FloatForm.Dispose();
            }
            m_Splitter = null;
            m_FloatForm = null;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.RefreshTabs();
                m_Parent = null;
            }
        }

        private void RefreshTabs()
        {
            if (!m_Children.Contains(m_ActiveChild) || m_ActiveChild.m_Visibility == DockVisibility.Hidden)
                m_ActiveChild = m_Children.FirstOrDefault(p => p.m_Visibility != DockVisibility.Hidden);
            m_Tabs.Items.Clear();
            foreach (DockPanel child in m_Children)
            {
                child.UpdateView();
                if (child.m_Visibility != DockVisibility.Hidden)
                    m_Tabs.Items.Add(new ToolStripButton(child.Text, null, (s, e) => m_Manager.ActivePanel = child) { Checked = child == m_ActiveChild });
            }
            m_Tabs.Visible = true;
            m_Caption.Text = m_ActiveChild == null ? Text : m_ActiveChild.Text;
        }

        private void UpdateView()
        {
            bool visible = m_Visibility != DockVisibility.Hidden && (m_Parent == null || m_Parent.m_ActiveChild == this);
            base.SetVisibleCore(visible);
            m_Caption.Visible = m_Parent == null;
            if (m_FloatForm != null)
                m_FloatForm.Visible = visible;
            if (m_Splitter != null)
            {
                if (m_Dock != DockingStyle.Fill)
                    m_Splitter.Dock = base.Dock;
                m_Splitter.Visible = visible && m_Dock != DockingStyle.Fill;
            }
        }

        private class PanelControls : ControlCollection
        {
            public PanelControls(DockPanel owner) : base(owner)
            {
            }

            public override void Add(Control value)
            {
                DockPanel panel = (DockPanel)Owner;
                if (panel.m_Content.Parent == panel)
                    panel.m_Content.Controls.Add(value);
                else
                    base.Add(value);
            }
        }
    }

    public class DockManager : Component
    {
        private readonly List<DockPanel> m_Panels = new List<DockPanel>();
        private readonly ContextMenuStrip m_Menu = new ContextMenuStrip();
        private ContainerControl m_Form;
        private DockPanel m_ActivePanel;
        private int m_Containers;

        public DockManager(ContainerControl form)
        {
            m_Form = form;
        }

        public event EventHandler<ActivePanelChangedEventArgs> ActivePanelChanged;
        public event EventHandler<PopupMenuShowingEventArgs> PopupMenuShowing;
        public event EventHandler<DockPanelCancelEventArgs> StartDocking;
        public event EventHandler<EndDockingEventArgs> EndDocking;
        public event EventHandler<EndSizingEventArgs> EndSizing;

        public DockPanelCollection Panels { get { return new DockPanelCollection(m_Panels); } }
        public DockPanelCollection RootPanels { get { return new DockPanelCollection(m_Panels.Where(p => p.m_Parent == null)); } }

        public ContainerControl Form
        {
            get { return m_Form; }
            set
            {
                foreach (DockPanel panel in RootPanels)
                    panel.Detach();
                m_Form = value;
            }
        }

        public DockPanel ActivePanel
        {
            get { return m_ActivePanel; }
            set
            {
                if (value == m_ActivePanel)
                    return;

                m_ActivePanel = value;
                if (value != null && value.m_Parent != null)
                    value.m_Parent.ActiveChild = value;
                ActivePanelChanged?.Invoke(this, new ActivePanelChangedEventArgs(value));
            }
        }

        public DockPanel AddPanel(DockingStyle dock)
        {
            DockPanel panel = new DockPanel(this);
            m_Panels.Add(panel);
            AttachRoot(panel);
            panel.Dock = dock;
            return panel;
        }

        public void BeginUpdate()
        {
            m_Form.SuspendLayout();
        }

        public void EndUpdate()
        {
            m_Form.ResumeLayout();
        }

        public void Clear()
        {
            foreach (DockPanel panel in RootPanels)
                panel.Detach();
            foreach (DockPanel panel in m_Panels)
                panel.Dispose();
            m_Panels.Clear();
            m_ActivePanel = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Clear();
                m_Menu.Dispose();
            }
            base.Dispose(disposing);
        }

        internal void AttachRoot(DockPanel panel)
        {
            panel.m_Splitter = new Splitter();
            panel.m_Splitter.Tag = panel;
            panel.m_Splitter.SplitterMoved += (s, e) => EndSizing?.Invoke(this, new EndSizingEventArgs((DockPanel)((Control)s).Tag));
            m_Form.Controls.Add(panel.m_Splitter);
            m_Form.Controls.Add(panel);
        }

        internal DockPanel TabContainer(DockPanel target)
        {
            if (target.m_Parent != null)
                return target.m_Parent;

            DockPanel container = new DockPanel(this);
            container.Name = "panelContainer" + ++m_Containers;
            container.Size = target.Size;
            m_Panels.Insert(m_Panels.IndexOf(target), container);
            Control host = target.Parent;
            host.Controls.Add(container);
            host.Controls.SetChildIndex(container, host.Controls.GetChildIndex(target));
            container.m_Splitter = target.m_Splitter;
            container.m_FloatForm = target.m_FloatForm;
            container.m_Dock = target.m_Dock;
            ((Control)container).Dock = ((Control)target).Dock;
            target.m_Splitter = null;
            target.m_FloatForm = null;
            if (container.m_Splitter != null)
                container.m_Splitter.Tag = container;
            container.AddChild(target);
            return container;
        }

        internal void ShowMenu(DockPanel panel)
        {
            DXSubMenuItem menu = new DXSubMenuItem(panel.Text);
            if (panel.Options.AllowFloating && panel.Dock != DockingStyle.Float)
                AddItem(menu, DockManagerStringId.MenuItemFloat, () => Redock(panel, DockingStyle.Float));

            PopupMenuShowingEventArgs e = new PopupMenuShowingEventArgs(menu);
            PopupMenuShowing?.Invoke(this, e);
            m_Menu.Items.Clear();
            foreach (DXMenuItem item in menu.Items)
                m_Menu.Items.Add(item.Caption, null, (s, a) => item.Run());
            if (!e.Cancel && m_Menu.Items.Count > 0)
                m_Menu.Show(Cursor.Position);
        }

        private static void AddItem(DXSubMenuItem menu, DockManagerStringId id, Action run)
        {
            DXMenuItem item = new DXMenuItem(new DockManagerResXLocalizer().GetLocalizedString(id));
            item.Run = run;
            menu.Items.Add(item);
        }

        private void Redock(DockPanel panel, DockingStyle dock)
        {
            // StartDocking and EndDocking are raised only from the Float menu item here, as panels
            // can't be dragged in this stub; DevExpress also raises them when the user drags a
            // panel to a new dock position.
            DockPanelCancelEventArgs e = new DockPanelCancelEventArgs(panel);
            StartDocking?.Invoke(this, e);
            if (e.Cancel)
                return;

            panel.Dock = dock;
            EndDocking?.Invoke(this, new EndDockingEventArgs());
        }
    }
}
