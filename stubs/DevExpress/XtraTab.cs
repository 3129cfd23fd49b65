// Stand-in for DevExpress XtraTab and DevExpress.Utils.DefaultBoolean (DevExpress WinForms suite, not available): a tab
// control whose header strip selects pages and offers to close them, built on System.Windows.Forms for drameNex.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        /// <summary>
        /// Only False and Default exist here; the DevExpress DefaultBoolean also has True.
        /// </summary>
        False,
        Default
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    public class ClosePageButtonEventArgs : EventArgs
    {
        internal ClosePageButtonEventArgs(XtraTabPage page)
        {
            Page = page;
        }

        public XtraTabPage Page { get; private set; }
    }
}

namespace DevExpress.XtraTab
{
    public enum ClosePageButtonShowMode
    {
        Default,
        InActiveTabPageHeaderAndOnMouseHover
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        internal TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; private set; }
        public XtraTabPage Page { get; private set; }
    }

    public class TabPageChangingEventArgs : TabPageChangedEventArgs
    {
        internal TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page)
        {
        }

        public bool Cancel { get; set; }
    }

    public class XtraTabPage : Panel
    {
        private bool m_PageVisible = true;

        public bool PageVisible
        {
            get { return m_PageVisible; }
            set
            {
                m_PageVisible = value;
                (Parent as XtraTabControl)?.RefreshHeader();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            (Parent as XtraTabControl)?.RefreshHeader();
        }
    }

    public class XtraTabPageCollection : ReadOnlyCollection<XtraTabPage>
    {
        private readonly XtraTabControl m_Owner;

        internal XtraTabPageCollection(XtraTabControl owner) : base(new List<XtraTabPage>())
        {
            m_Owner = owner;
        }

        public XtraTabPage Add(string text)
        {
            XtraTabPage page = new XtraTabPage();
            page.Text = text;
            page.Dock = DockStyle.Fill;
            Items.Add(page);
            m_Owner.Controls.Add(page);
            m_Owner.RefreshHeader();
            if (m_Owner.SelectedTabPage == null)
                m_Owner.SelectedTabPage = page;
            return page;
        }

        public void Remove(XtraTabPage page)
        {
            int i = IndexOf(page);
            if (page == m_Owner.SelectedTabPage)
                m_Owner.ChangePage(Count > 1 ? this[i == 0 ? 1 : i - 1] : null, false);
            Items.Remove(page);
            m_Owner.Controls.Remove(page);
            m_Owner.RefreshHeader();
        }
    }

    public class XtraTabControl : Control
    {
        private readonly ToolStrip m_Header = new ToolStrip();
        private readonly ContextMenuStrip m_Menu = new ContextMenuStrip();
        private XtraTabPage m_Selected;
        private DefaultBoolean m_ShowTabHeader = DefaultBoolean.Default;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            m_Header.Dock = DockStyle.Top;
            m_Header.GripStyle = ToolStripGripStyle.Hidden;
            m_Menu.Items.Add("Close", null, (s, e) => CloseButtonClick?.Invoke(this, new ClosePageButtonEventArgs((XtraTabPage)m_Menu.Tag)));
            Controls.Add(m_Header);
        }

        public event TabPageChangingEventHandler SelectedPageChanging;
        public event TabPageChangedEventHandler SelectedPageChanged;
        public event EventHandler CloseButtonClick;

        public XtraTabPageCollection TabPages { get; private set; }
        /// <summary>
        /// Only stored: headers in this stub have no close button, and CloseButtonClick is raised
        /// from a right-click Close menu on a header instead, whereas DevExpress draws a close
        /// button as this mode sets.
        /// </summary>
        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }

        public DefaultBoolean ShowTabHeader
        {
            get { return m_ShowTabHeader; }
            set
            {
                m_ShowTabHeader = value;
                m_Header.Visible = value != DefaultBoolean.False;
            }
        }

        public XtraTabPage SelectedTabPage
        {
            get { return m_Selected; }
            set { ChangePage(value, true); }
        }

        internal void ChangePage(XtraTabPage page, bool cancelable)
        {
            if (page == m_Selected)
                return;

            XtraTabPage prevPage = m_Selected;
            TabPageChangingEventArgs e = new TabPageChangingEventArgs(prevPage, page);
            SelectedPageChanging?.Invoke(this, e);
            if (e.Cancel && cancelable)
                return;

            m_Selected = page;
            RefreshHeader();
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prevPage, page));
        }

        internal void RefreshHeader()
        {
            m_Header.SendToBack();
            m_Header.Items.Clear();
            foreach (XtraTabPage page in TabPages)
            {
                page.Visible = page == m_Selected;
                if (page.PageVisible)
                {
                    ToolStripButton button = new ToolStripButton(page.Text, null, (s, e) => SelectedTabPage = page);
                    button.Checked = page == m_Selected;
                    button.MouseUp += (s, e) =>
                    {
                        if (e.Button == MouseButtons.Right)
                        {
                            m_Menu.Tag = page;
                            m_Menu.Show(Cursor.Position);
                        }
                    };
                    m_Header.Items.Add(button);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Menu.Dispose();
            base.Dispose(disposing);
        }
    }
}
