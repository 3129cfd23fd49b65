// Stand-in for DevExpress XtraTreeList (DevExpress WinForms suite, not available): a data-bound tree list shown in a
// DataGridView (nodes in tree order, first column indented), built on System.Windows.Forms and System.Data for drameNex.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public enum DragNodesMode
    {
        /// <summary>
        /// This stub defines only Single, while XtraTreeList's DragNodesMode also has None and
        /// Multiple. Drag-and-drop here is always for one node, whatever this option is set to.
        /// </summary>
        Single = 1
    }

    public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);

    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public class GetSelectImageEventArgs : EventArgs
    {
        public TreeListNode Node { get; internal set; }
        public int NodeImageIndex { get; set; } = -1;
    }

    public class GetCustomNodeCellStyleEventArgs : EventArgs
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>
    /// These event args carry nothing. XtraTreeList passes the new and the old node in Node and
    /// OldNode, so handlers here must read TreeList.FocusedNode instead.
    /// </summary>
    public class FocusedNodeChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Only CellText takes effect in this stub: the grid still draws the cell afterwards. There is
    /// no Handled flag and no graphics context, unlike XtraTreeList, where a handler can paint the
    /// cell itself and suppress the default drawing.
    /// </summary>
    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public string CellText { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool ShowExpandCollapseItems { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool InvertSelection { get; set; }
        public bool MultiSelect { get; set; }
        public bool UseIndicatorForSelection { get; set; }
    }

    public class TreeListOptionsLayout
    {
        public string LayoutVersion { get; set; }
    }

    public class TreeListOptionsDragAndDrop
    {
        public DragNodesMode DragNodesMode { get; set; }
    }

    /// <summary>
    /// These navigation settings are only stored and change nothing here. In XtraTreeList they
    /// alter how Enter, Tab and row focus behave.
    /// </summary>
    public class TreeListOptionsNavigation
    {
        public bool AutoMoveRowFocus { get; set; }
        public bool EnterMovesNextColumn { get; set; }
        public bool UseTabKey { get; set; }
    }

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
    }

    public class TreeListMultiSelection : ReadOnlyCollection<TreeListNode>
    {
        private readonly Action m_Clear;

        internal TreeListMultiSelection(List<TreeListNode> nodes, Action clear) : base(nodes)
        {
            m_Clear = clear;
        }

        public void Clear()
        {
            m_Clear();
            Items.Clear();
        }
    }

    public class VisibleColumnsList : ReadOnlyCollection<TreeListColumn>
    {
        internal VisibleColumnsList(List<TreeListColumn> columns) : base(columns)
        {
        }
    }

    public class TreeListNodesIterator
    {
        private readonly TreeList m_Owner;

        internal TreeListNodesIterator(TreeList owner)
        {
            m_Owner = owner;
        }

        public void DoOperation(TreeListOperation operation)
        {
            // The walk visits every node in tree order, collapsed ones included. Unlike
            // XtraTreeList, the operation cannot skip a node's children or stop early through
            // NeedsVisitChildren or NeedsFullIteration.
            foreach (TreeListNode node in TreeList.Collect(m_Owner.Nodes, new List<TreeListNode>()))
                operation.Execute(node);
        }
    }

    public class TreeList : UserControl, ISupportInitialize
    {
        private const int Indent = 16;
        internal readonly List<TreeListNode> m_Visible = new List<TreeListNode>();
        internal bool m_ColumnsDirty = true;
        private readonly Grid m_Grid;
        private Dictionary<DataRow, TreeListNode> m_NodeMap = new Dictionary<DataRow, TreeListNode>();
        private DataView m_View;
        private TreeListNode m_Focused;
        private TreeListColumn m_FocusedColumn;
        private int m_Lock;
        private bool m_Dirty;
        private bool m_Filling;
        private bool m_NoKeyEdit;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            NodesIterator = new TreeListNodesIterator(this);
            AllowDrop = true;
            m_Grid = new Grid(this);
            m_Grid.CellValueNeeded += (s, e) => e.Value = m_Visible[e.RowIndex].GetValue(ColumnAt(e.ColumnIndex));
            m_Grid.CellValuePushed += GridCellValuePushed;
            m_Grid.CellBeginEdit += GridCellBeginEdit;
            m_Grid.CellPainting += GridCellPainting;
            m_Grid.CurrentCellChanged += GridCurrentCellChanged;
            m_Grid.ColumnWidthChanged += (s, e) =>
            {
                if (!m_Filling)
                    ColumnAt(e.Column.Index).Width = e.Column.Width;
            };
            m_Grid.DragOver += (s, e) => OnDragOver(e);
            m_Grid.DragDrop += (s, e) => OnDragDrop(e);
            Controls.Add(m_Grid);
        }

        public event GetSelectImageEventHandler GetSelectImage;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CancelEventHandler ShowingEditor;

        public TreeListColumnCollection Columns { get; }
        public TreeListNodesIterator NodesIterator { get; }
        public TreeListNodes Nodes { get; } = new TreeListNodes();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsLayout OptionsLayout { get; } = new TreeListOptionsLayout();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        public object RootValue { get; set; }
        public object SelectImageList { get; set; }

        public object DataSource
        {
            get { return m_View; }
            set
            {
                if (m_View != null)
                    m_View.ListChanged -= ViewListChanged;
                m_View = value as DataView;
                if (m_View != null)
                    m_View.ListChanged += ViewListChanged;
                Refill();
            }
        }

        public VisibleColumnsList VisibleColumns
        {
            get { return new VisibleColumnsList(Columns.Where(c => c.Visible).OrderBy(c => c.m_VisibleIndex).ToList()); }
        }

        public TreeListNode FocusedNode
        {
            get { return m_Focused; }
            set { SetFocusedNode(value); }
        }

        public TreeListColumn FocusedColumn
        {
            get { return m_FocusedColumn ?? VisibleColumns.FirstOrDefault(); }
            set
            {
                m_FocusedColumn = value;
                MoveCurrentCell();
            }
        }

        public TreeListMultiSelection Selection
        {
            get
            {
                List<TreeListNode> nodes = m_Visible.Where((n, i) => i < m_Grid.RowCount
                    && (m_Grid.Rows.GetRowState(i) & DataGridViewElementStates.Selected) != 0).ToList();
                if (m_Focused != null && !nodes.Contains(m_Focused))
                    nodes.Add(m_Focused);
                return new TreeListMultiSelection(nodes, m_Grid.ClearSelection);
            }
        }

        public void BeginUpdate()
        {
            m_Lock++;
        }

        public void EndUpdate()
        {
            m_Lock--;
            RebuildIfDirty();
        }

        public void BeginSort()
        {
            BeginUpdate();
        }

        public void EndSort()
        {
            EndUpdate();
        }

        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            EndUpdate();
        }

        public void ForceInitialize()
        {
            Rebuild();
        }

        public void RefreshDataSource()
        {
            Rebuild();
        }

        public void ExpandAll()
        {
            SetExpanded(true);
        }

        public void CollapseAll()
        {
            SetExpanded(false);
        }

        public void SetFocusedNode(TreeListNode node)
        {
            for (TreeListNode parent = node == null ? null : node.ParentNode; parent != null; parent = parent.ParentNode)
            {
                m_Dirty |= !parent.m_Expanded;
                parent.m_Expanded = true;
            }
            SetFocus(node, true);
            RebuildIfDirty();
        }

        public TreeListNode GetNodeByVisibleIndex(int index)
        {
            return index >= 0 && index < m_Visible.Count ? m_Visible[index] : null;
        }

        public TreeListNode FindNodeByKeyID(object key)
        {
            return Collect(Nodes, new List<TreeListNode>()).FirstOrDefault(n => string.Equals(
                Convert.ToString(n.m_Row[KeyFieldName]), Convert.ToString(key), StringComparison.OrdinalIgnoreCase));
        }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            return new TreeListHitInfo { Node = GetNodeByVisibleIndex(m_Grid.HitTest(pt.X - m_Grid.Left, pt.Y - m_Grid.Top).RowIndex) };
        }

        public void DeleteNode(TreeListNode node)
        {
            BeginUpdate();
            try
            {
                foreach (TreeListNode n in Collect(node.Nodes, new List<TreeListNode> { node }).Where(n => n.IsAlive))
                    n.m_Row.Delete();
            }
            finally
            {
                EndUpdate();
            }
        }

        public void MoveNode(TreeListNode sourceNode, TreeListNode destinationNode, bool modifySource)
        {
            // The modifySource argument is ignored, and the parent field of the source row is
            // always written. In XtraTreeList, that argument chooses whether the data source is
            // changed.
            sourceNode.m_Row[ParentFieldName] = destinationNode == null ? RootValue ?? DBNull.Value : destinationNode.m_Row[KeyFieldName];
        }

        public void ShowEditor()
        {
            MoveCurrentCell();
            if (m_Grid.CurrentCell != null)
                m_Grid.BeginEdit(true);
        }

        public void CloseEditor()
        {
            m_Grid.EndEdit();
        }

        public void EndCurrentEdit()
        {
            CloseEditor();
        }

        internal static List<TreeListNode> Collect(IEnumerable<TreeListNode> nodes, List<TreeListNode> into)
        {
            foreach (TreeListNode node in nodes)
            {
                into.Add(node);
                Collect(node.Nodes, into);
            }
            return into;
        }

        internal void Refill()
        {
            m_Dirty = true;
            RebuildIfDirty();
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            m_Grid.ContextMenuStrip = ContextMenuStrip;
            base.OnContextMenuStripChanged(e);
        }

        private TreeListColumn ColumnAt(int index)
        {
            return (TreeListColumn)m_Grid.Columns[index].Tag;
        }

        private void ViewListChanged(object sender, ListChangedEventArgs e)
        {
            Refill();
        }

        private void SetExpanded(bool expanded)
        {
            foreach (TreeListNode node in m_NodeMap.Values)
                node.m_Expanded = expanded;
            Refill();
        }

        private void RebuildIfDirty()
        {
            if (m_Dirty && m_Lock == 0)
                Rebuild();
        }

        // Nodes are kept per DataRow (callers hold them across changes); structure, visible rows and grid are made anew.
        private void Rebuild()
        {
            m_Grid.EndEdit();
            m_Dirty = false;
            int focusedIndex = m_Visible.IndexOf(m_Focused), topIndex = m_Grid.FirstDisplayedScrollingRowIndex;
            List<TreeListNode> selected = Selection.ToList();
            m_Filling = true;
            m_Grid.RowCount = 0;
            Dictionary<DataRow, TreeListNode> map = new Dictionary<DataRow, TreeListNode>();
            if (m_View != null && m_View.Table.Columns.Contains(KeyFieldName) && m_View.Table.Columns.Contains(ParentFieldName))
                foreach (DataRowView view in m_View)
                {
                    TreeListNode node;
                    if (!m_NodeMap.TryGetValue(view.Row, out node))
                        node = new TreeListNode(this, view.Row);
                    node.m_Parent = null;
                    node.m_Index = map.Count;
                    map[view.Row] = node;
                }
            m_NodeMap = map;
            ILookup<string, TreeListNode> children = map.Values.ToLookup(n => Convert.ToString(n.m_Row[ParentFieldName]), StringComparer.OrdinalIgnoreCase);
            // Only the first column with a sort order is used. Further sorted columns have no
            // effect, whereas XtraTreeList sorts by several columns in turn.
            TreeListColumn sortColumn = Columns.FirstOrDefault(c => c.SortOrder != SortOrder.None);
            Attach(null, Nodes, children, Convert.ToString(RootValue), sortColumn, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            m_Visible.Clear();
            AddVisible(Nodes);
            if (m_ColumnsDirty)
            {
                m_ColumnsDirty = false;
                m_Grid.Columns.Clear();
                foreach (TreeListColumn column in VisibleColumns)
                    m_Grid.Columns.Add(new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable, Tag = column });
            }
            foreach (DataGridViewColumn gridColumn in m_Grid.Columns)
            {
                TreeListColumn column = ColumnAt(gridColumn.Index);
                gridColumn.HeaderText = column.Caption;
                gridColumn.MinimumWidth = Math.Max(2, column.MinWidth);
                gridColumn.Width = column.Width;
            }
            m_Grid.MultiSelect = OptionsSelection.MultiSelect;
            m_Grid.RowCount = m_Grid.ColumnCount > 0 ? m_Visible.Count : 0;
            if (topIndex >= 0 && topIndex < m_Grid.RowCount)
                m_Grid.FirstDisplayedScrollingRowIndex = topIndex;
            m_Filling = false;
            TreeListNode focus = m_Focused;
            while (focus != null && !m_Visible.Contains(focus))
                focus = focus.ParentNode;
            SetFocus(focus ?? GetNodeByVisibleIndex(Math.Min(focusedIndex, m_Visible.Count - 1)), true);
            foreach (int index in selected.Select(n => m_Visible.IndexOf(n)).Where(i => i >= 0 && i < m_Grid.RowCount))
                m_Grid.Rows[index].Selected = true;
        }

        private void Attach(TreeListNode parent, TreeListNodes into, ILookup<string, TreeListNode> children, string key,
            TreeListColumn sortColumn, HashSet<string> done)
        {
            into.List.Clear();
            if (!done.Add(key))
                return;
            foreach (TreeListNode node in children[key].OrderBy(n => n, Comparer<TreeListNode>.Create((a, b) => Compare(a, b, sortColumn))))
            {
                node.m_Parent = parent;
                into.List.Add(node);
                Attach(node, node.Nodes, children, Convert.ToString(node.m_Row[KeyFieldName]), sortColumn, done);
            }
        }

        // Siblings by the sort column (empty values last), otherwise in data order.
        private static int Compare(TreeListNode a, TreeListNode b, TreeListColumn column)
        {
            object x = column == null ? null : a.GetValue(column), y = column == null ? null : b.GetValue(column);
            bool xNull = x == null || x is DBNull, yNull = y == null || y is DBNull;
            int result = xNull || yNull ? xNull.CompareTo(yNull)
                : ((IComparable)x).CompareTo(y) * (column.SortOrder == SortOrder.Descending ? -1 : 1);
            return result != 0 ? result : a.m_Index - b.m_Index;
        }

        private void AddVisible(IEnumerable<TreeListNode> nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                m_Visible.Add(node);
                if (node.m_Expanded)
                    AddVisible(node.Nodes);
            }
        }

        private void SetFocus(TreeListNode node, bool moveGrid)
        {
            bool changed = node != m_Focused;
            m_Focused = node;
            if (moveGrid)
                MoveCurrentCell();
            if (changed && FocusedNodeChanged != null)
                FocusedNodeChanged(this, new FocusedNodeChangedEventArgs());
        }

        private void MoveCurrentCell()
        {
            int row = m_Visible.IndexOf(m_Focused);
            if (row < 0 || row >= m_Grid.RowCount)
                return;
            DataGridViewColumn column = m_Grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == m_FocusedColumn);
            m_Filling = true;
            try
            {
                m_Grid.CurrentCell = m_Grid[column != null ? column.Index : m_Grid.CurrentCell != null ? m_Grid.CurrentCell.ColumnIndex : 0, row];
            }
            finally
            {
                m_Filling = false;
            }
        }

        private void GridCurrentCellChanged(object sender, EventArgs e)
        {
            if (m_Filling || m_Grid.CurrentCell == null)
                return;
            m_FocusedColumn = ColumnAt(m_Grid.CurrentCell.ColumnIndex);
            SetFocus(m_Visible[m_Grid.CurrentCell.RowIndex], false);
        }

        private void GridCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            e.Cancel = m_NoKeyEdit || (ModifierKeys & (Keys.Control | Keys.Alt)) != 0;
            if (e.Cancel)
                return;
            m_FocusedColumn = ColumnAt(e.ColumnIndex);
            SetFocus(m_Visible[e.RowIndex], false);
            CancelEventArgs args = new CancelEventArgs();
            if (ShowingEditor != null)
                ShowingEditor(this, args);
            e.Cancel = args.Cancel;
        }

        // The DataRow converts the edited text; when it cannot, the old value stays. The rebuild waits for the grid.
        private void GridCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            m_Lock++;
            try
            {
                m_Visible[e.RowIndex].SetValue(ColumnAt(e.ColumnIndex), e.Value);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is DataException)
            {
            }
            finally
            {
                m_Lock--;
            }
            if (m_Dirty && IsHandleCreated)
                BeginInvoke(new MethodInvoker(RebuildIfDirty));
        }

        private void GridCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            TreeListNode node = m_Visible[e.RowIndex];
            TreeListColumn column = ColumnAt(e.ColumnIndex);
            GetCustomNodeCellStyleEventArgs style = new GetCustomNodeCellStyleEventArgs { Node = node, Column = column };
            if (NodeCellStyle != null)
                NodeCellStyle(this, style);
            // Only Appearance.BackColor from a NodeCellStyle handler is applied. Fore color, font
            // and other appearance settings are ignored here, while XtraTreeList applies them to
            // the cell.
            if (!style.Appearance.BackColor.IsEmpty)
                e.CellStyle.BackColor = style.Appearance.BackColor;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            Rectangle bounds = e.CellBounds;
            if (e.ColumnIndex == 0)
            {
                int x = bounds.X + node.Level * Indent, y = bounds.Y + bounds.Height / 2;
                if (node.Nodes.Count > 0)
                {
                    e.Graphics.DrawRectangle(Pens.Gray, x + 4, y - 4, 8, 8);
                    e.Graphics.DrawLine(Pens.Black, x + 6, y, x + 10, y);
                    if (!node.m_Expanded)
                        e.Graphics.DrawLine(Pens.Black, x + 8, y - 2, x + 8, y + 2);
                }
                x += Indent;
                GetSelectImageEventArgs image = new GetSelectImageEventArgs { Node = node };
                if (GetSelectImage != null)
                    GetSelectImage(this, image);
                ImageList images = SelectImageList as ImageList;
                if (images != null && image.NodeImageIndex >= 0 && image.NodeImageIndex < images.Images.Count)
                {
                    e.Graphics.DrawImage(images.Images[image.NodeImageIndex], x, y - images.ImageSize.Height / 2);
                    x += images.ImageSize.Width + 2;
                }
                bounds = new Rectangle(x, bounds.Y, Math.Max(0, bounds.Right - x), bounds.Height);
            }
            CustomDrawNodeCellEventArgs draw = new CustomDrawNodeCellEventArgs { Node = node, Column = column, CellText = Convert.ToString(e.Value) };
            if (CustomDrawNodeCell != null)
                CustomDrawNodeCell(this, draw);
            TextRenderer.DrawText(e.Graphics, draw.CellText, e.CellStyle.Font, bounds,
                (e.State & DataGridViewElementStates.Selected) != 0 ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            e.Handled = true;
        }

        private sealed class Grid : DataGridView
        {
            private readonly TreeList m_Owner;
            private TreeListNode m_DragNode;
            private Rectangle m_DragBox;

            public Grid(TreeList owner)
            {
                m_Owner = owner;
                DoubleBuffered = true;
                Dock = DockStyle.Fill;
                VirtualMode = true;
                AllowDrop = true;
                AllowUserToAddRows = false;
                AllowUserToDeleteRows = false;
                AllowUserToResizeRows = false;
                RowHeadersVisible = false;
                SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                BackgroundColor = SystemColors.Window;
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                m_Owner.OnKeyDown(e);
                if (!e.Handled)
                    base.OnKeyDown(e);
            }

            // Mono's DataGridView enters edit mode on any key message, also key-up and characters left by form
            // shortcuts; only a key-down without Ctrl/Alt may start editing.
            protected override bool ProcessKeyEventArgs(ref Message m)
            {
                m_Owner.m_NoKeyEdit = m.Msg != 0x100;
                bool result = base.ProcessKeyEventArgs(ref m);
                m_Owner.m_NoKeyEdit = false;
                return result;
            }

            // Mono's DataGridView does not commit an edit on Enter.
            protected override bool ProcessKeyPreview(ref Message m)
            {
                if (m.Msg != 0x100 || (Keys)(int)m.WParam != Keys.Enter || !IsCurrentCellInEditMode)
                    return base.ProcessKeyPreview(ref m);
                EndEdit();
                return true;
            }

            // A click on the expand marker toggles the node; a left-button drag starts DoDragDrop with the node.
            protected override void OnMouseDown(MouseEventArgs e)
            {
                HitTestInfo hit = HitTest(e.X, e.Y);
                m_DragNode = e.Button == MouseButtons.Left ? m_Owner.GetNodeByVisibleIndex(hit.RowIndex) : null;
                if (m_DragNode != null && hit.ColumnIndex == 0 && m_DragNode.Nodes.Count > 0 && (e.X - hit.ColumnX) / Indent == m_DragNode.Level)
                {
                    m_DragNode.m_Expanded = !m_DragNode.m_Expanded;
                    m_DragNode = null;
                    m_Owner.Refill();
                    return;
                }
                Size size = SystemInformation.DragSize;
                m_DragBox = new Rectangle(e.X - size.Width / 2, e.Y - size.Height / 2, size.Width, size.Height);
                base.OnMouseDown(e);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (e.Button != MouseButtons.Left || m_DragNode == null || m_DragBox.Contains(e.Location))
                    return;
                TreeListNode node = m_DragNode;
                m_DragNode = null;
                DoDragDrop(new DataObject(node), DragDropEffects.Move);
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : ReadOnlyCollection<TreeListNode>
    {
        internal TreeListNodes() : base(new List<TreeListNode>())
        {
        }

        public TreeListNode LastNode
        {
            get { return Count == 0 ? null : this[Count - 1]; }
        }

        internal IList<TreeListNode> List
        {
            get { return Items; }
        }
    }

    public class TreeListNode
    {
        internal readonly DataRow m_Row;
        internal TreeListNode m_Parent;
        internal bool m_Expanded;
        internal int m_Index;

        internal TreeListNode(TreeList owner, DataRow row)
        {
            TreeList = owner;
            m_Row = row;
        }

        public TreeList TreeList { get; }
        public TreeListNodes Nodes { get; } = new TreeListNodes();

        public TreeListNode ParentNode
        {
            get { return m_Parent; }
        }

        public int Level
        {
            get { return m_Parent == null ? 0 : m_Parent.Level + 1; }
        }

        public TreeListNode PrevNode
        {
            get
            {
                TreeListNodes siblings = m_Parent == null ? TreeList.Nodes : m_Parent.Nodes;
                int index = siblings.IndexOf(this);
                return index > 0 ? siblings[index - 1] : null;
            }
        }

        public TreeListNode NextVisibleNode
        {
            get
            {
                int index = TreeList.m_Visible.IndexOf(this);
                return index < 0 ? null : TreeList.GetNodeByVisibleIndex(index + 1);
            }
        }

        internal bool IsAlive
        {
            get { return m_Row.RowState != DataRowState.Deleted && m_Row.RowState != DataRowState.Detached; }
        }

        public object GetValue(TreeListColumn column)
        {
            return IsAlive && m_Row.Table.Columns.Contains(column.FieldName) ? m_Row[column.FieldName] : null;
        }

        public void SetValue(TreeListColumn column, object value)
        {
            if (m_Row.Table.Columns.Contains(column.FieldName))
                m_Row[column.FieldName] = value ?? DBNull.Value;
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class OptionsColumn
    {
        public bool AllowSort { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        private readonly TreeList m_Owner;

        internal TreeListColumnCollection(TreeList owner)
        {
            m_Owner = owner;
        }

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn column in columns)
                Add(column);
        }

        protected override void InsertItem(int index, TreeListColumn item)
        {
            item.m_Owner = m_Owner;
            base.InsertItem(index, item);
            item.Changed();
        }
    }

    // Caption, Width and MinWidth are shown from the next rebuild on; visibility and sorting changes rebuild at once.
    public class TreeListColumn
    {
        internal TreeList m_Owner;
        internal int m_VisibleIndex = -1;
        private SortOrder m_SortOrder;

        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; } = "";
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        public SortOrder SortOrder
        {
            get { return m_SortOrder; }
            set
            {
                m_SortOrder = value;
                Changed();
            }
        }

        public bool Visible
        {
            get { return m_VisibleIndex >= 0; }
            set
            {
                if (value != Visible)
                    VisibleIndex = value ? int.MaxValue : -1;
            }
        }

        public int VisibleIndex
        {
            get { return m_Owner == null ? m_VisibleIndex : m_Owner.VisibleColumns.IndexOf(this); }
            set
            {
                m_VisibleIndex = value;
                Changed();
            }
        }

        internal void Changed()
        {
            if (m_Owner == null)
                return;
            m_Owner.m_ColumnsDirty = true;
            m_Owner.Refill();
        }
    }
}
