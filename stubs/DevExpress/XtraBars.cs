// Stand-in for DevExpress XtraBars bars (DevExpress WinForms suite, not available): a bar manager that shows its bars
// as ToolStrips in the form's bar dock controls and raises item clicks and shortcuts, built on System.Windows.Forms for drameNex.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle
    {
        Top = 2,
        Bottom = 4
    }

    public enum BarCanDockStyle
    {
        Bottom = 16
    }

    public enum BarItemPaintStyle
    {
        CaptionInMenu = 2
    }

    public enum BarButtonStyle
    {
        DropDown = 2
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>
    /// Carries no data in this stub, unlike DevExpress, whose args expose the clicked Item and
    /// Link; handlers here get the BarManager as sender.
    /// </summary>
    public class ItemClickEventArgs : EventArgs
    {
    }

    public class Bars : List<Bar>
    {
    }

    public class BarItems : List<BarItem>
    {
    }

    public class BarDockControls : List<BarDockControl>
    {
    }

    public class LinksInfo : List<LinkPersistInfo>
    {
    }

    public class BarManager : Component, ISupportInitialize
    {
        private bool m_Initializing;
        private Control m_Form;
        private object m_Images;

        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public Bars Bars { get; } = new Bars();
        public BarItems Items { get; } = new BarItems();
        public BarDockControls DockControls { get; } = new BarDockControls();
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public int MaxItemId { get; set; }

        public Control Form
        {
            get { return m_Form; }
            set
            {
                m_Form = value;
                Form form = value as Form;
                if (form != null)
                    form.KeyPreview = true;
                value.KeyDown += FormKeyDown;
                Build();
            }
        }

        public object Images
        {
            get { return m_Images; }
            set
            {
                m_Images = value;
                foreach (BarItem item in Items)
                    item.Refresh();
            }
        }

        void ISupportInitialize.BeginInit()
        {
            m_Initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            m_Initializing = false;
            Build();
        }

        private void Build()
        {
            if (m_Initializing || m_Form == null)
                return;
            foreach (BarItem item in Items)
                item.m_Views.Clear();
            foreach (BarDockControl dock in DockControls)
            {
                dock.Controls.Clear();
                // Each visible bar gets a strip of its own, ordered by DockRow alone; DockCol,
                // CanDockStyle and OptionsBar are never read, whereas DevExpress lays bars out by
                // row and column.
                foreach (Bar bar in Bars.Where(b => b.Visible && dock.Dock == (b.DockStyle == BarDockStyle.Top ? DockStyle.Top : DockStyle.Bottom)).OrderBy(b => b.DockRow))
                {
                    ToolStrip strip = new ToolStrip();
                    strip.Dock = DockStyle.Top;
                    strip.GripStyle = ToolStripGripStyle.Hidden;
                    strip.Text = bar.Text;
                    AddLinks(strip.Items, bar.LinksPersistInfo, false);
                    dock.Controls.Add(strip);
                    strip.BringToFront();
                }
                if (dock.Dock == DockStyle.Top || dock.Dock == DockStyle.Bottom)
                    dock.Height = dock.Controls.Cast<Control>().Sum(c => c.Height);
            }
        }

        private void AddLinks(ToolStripItemCollection target, LinksInfo links, bool inMenu)
        {
            foreach (LinkPersistInfo link in links)
            {
                if (link.m_BeginGroup && target.Count > 0)
                    target.Add(new ToolStripSeparator());
                BarItem item = link.m_Item;
                BarButtonItem button = item as BarButtonItem;
                PopupMenu popup = button != null && button.ButtonStyle == BarButtonStyle.DropDown ? button.DropDownControl : null;
                ToolStripItem view = inMenu ? new ToolStripMenuItem() : popup != null ? new ToolStripDropDownButton() : (ToolStripItem)new ToolStripButton();
                if (popup != null)
                    AddLinks(((ToolStripDropDownItem)view).DropDownItems, popup.LinksPersistInfo, true);
                else
                    view.Click += delegate { item.PerformClick(); };
                item.m_Manager = this;
                item.m_Views.Add(view);
                item.Refresh();
                target.Add(view);
            }
        }

        private void FormKeyDown(object sender, KeyEventArgs e)
        {
            BarItem item = Items.FirstOrDefault(i => i.Enabled && i.ItemShortcut != null && i.ItemShortcut.m_Keys == e.KeyData);
            if (item == null)
                return;
            e.SuppressKeyPress = true;
            item.PerformClick();
        }
    }

    public class Bar
    {
        public string BarName { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarOptions OptionsBar { get; } = new BarOptions();
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class LinkPersistInfo
    {
        internal readonly BarItem m_Item;
        internal readonly bool m_BeginGroup;

        public LinkPersistInfo(BarItem item) : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            m_Item = item;
            m_BeginGroup = beginGroup;
        }
    }

    public class BarShortcut
    {
        internal readonly Keys m_Keys;

        public BarShortcut(Keys keys)
        {
            m_Keys = keys;
        }
    }

    public class BarItemImageOptions
    {
        public int ImageIndex { get; set; } = -1;
        public int DisabledImageIndex { get; set; } = -1;
    }

    public class BarItem
    {
        internal readonly List<ToolStripItem> m_Views = new List<ToolStripItem>();
        internal BarManager m_Manager;
        private bool m_Enabled = true;

        public event ItemClickEventHandler ItemClick;

        /// <summary>
        /// Setting Caption or Hint after the bars are built changes no view until the next Refresh,
        /// which runs on Enabled, Images or a rebuild; DevExpress updates the item at once.
        /// </summary>
        public string Caption { get; set; }
        public string Hint { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public int ImageIndexDisabled { get; set; } = -1;
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public BarShortcut ItemShortcut { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }

        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                Refresh();
            }
        }

        internal void PerformClick()
        {
            if (ItemClick != null)
                ItemClick(m_Manager, new ItemClickEventArgs());
        }

        internal void Refresh()
        {
            ImageList images = m_Manager == null ? null : m_Manager.Images as ImageList;
            int index = ImageOptions.ImageIndex;
            foreach (ToolStripItem view in m_Views)
            {
                view.Text = Caption;
                view.ToolTipText = Hint;
                view.Enabled = m_Enabled;
                // Images come only from an ImageList, and ImageIndexDisabled and
                // DisabledImageIndex are never read, so no separate disabled image is shown,
                // unlike DevExpress, which uses that index for a disabled item.
                view.Image = images != null && index >= 0 && index < images.Images.Count ? images.Images[index] : null;
                if (!(view is ToolStripMenuItem))
                    view.DisplayStyle = view.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            }
        }
    }

    public class BarButtonItem : BarItem
    {
        public bool ActAsDropDown { get; set; }
        public BarButtonStyle ButtonStyle { get; set; }
        public PopupMenu DropDownControl { get; set; }
    }

    public class PopupMenu : Component, ISupportInitialize
    {
        public PopupMenu(IContainer container)
        {
            container.Add(this);
        }

        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarManager Manager { get; set; }
        public string Name { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class BarDockControl : Control
    {
        public BarManager Manager { get; set; }
    }
}
