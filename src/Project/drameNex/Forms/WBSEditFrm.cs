/*
 * Edits a work breakdown structure kept in the action's WBS data table, shown as a tree keyed by
 * WPGID, linked to parents through ObjParentGID, and ordered among siblings by ObjPos. Rows are
 * either groups or work items, told apart through their ObjType value. Toolbar buttons and drag
 * and drop add, delete and move nodes: the move paths first shift ObjPos values and reparent the
 * node, then Renumber runs over the whole tree. Most edit handlers first call PostChanges so a
 * cell still being typed into is committed before rows change. Save sets DialogResult OK, which is
 * what makes EditWPs return true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using ILVSLib;
using Action = System.Action;
using DevExpress.XtraTreeList;
using System.ComponentModel;
using DevExpress.XtraTreeList.Nodes;
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraBars.Docking;
using ILStandardLIB;
using System.Drawing;
using bririzoProject;
using bririzoLib;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace drameNex
{
    public partial class WBSEditFrm :ilForm
    {
        #region fields
        DevExpress.XtraBars.BarManager bmWPs;
        DevExpress.XtraBars.Bar bar1;
        DevExpress.XtraBars.Bar bar2;
        DevExpress.XtraBars.Bar bar3;
        DevExpress.XtraBars.BarDockControl barDockControlTop;
        DevExpress.XtraBars.BarDockControl barDockControlBottom;
        DevExpress.XtraBars.BarDockControl barDockControlLeft;
        DevExpress.XtraBars.BarDockControl barDockControlRight;
        public DevExpress.XtraTreeList.TreeList tlWPs;
        DevExpress.XtraTreeList.Columns.TreeListColumn tlcWPDescr;
        DevExpress.XtraTreeList.Columns.TreeListColumn tlcObjType;
        DevExpress.XtraTreeList.Columns.TreeListColumn tlcUnit;
        DevExpress.XtraTreeList.Columns.TreeListColumn tlcPrice;
        DevExpress.XtraBars.BarButtonItem bbiAddNode;
        /// <summary>
        /// Image list indexes for the work item and group icons; they stay -1 until the Load
        /// handler finds the images by key.
        /// </summary>
        int fWPImageId = -1; int fGroupImageId = -1;
        DevExpress.XtraBars.BarButtonItem bbiAddGroup;
        DevExpress.XtraBars.BarButtonItem bbiAddWP;
        DevExpress.XtraBars.BarButtonItem bbiDeleteNode;
        DevExpress.XtraBars.BarButtonItem bbiMoveLeft;
        DevExpress.XtraBars.BarButtonItem bbiMoveRight;
        DevExpress.XtraBars.PopupMenu ppmWPsAdd;
        DevExpress.XtraTreeList.Columns.TreeListColumn tlcObjParentGID;
        DevExpress.XtraTreeList.Columns.TreeListColumn tlcWPGID;
        private DevExpress.XtraBars.BarButtonItem bbiSave;
        private DevExpress.XtraBars.BarButtonItem bbiXLS;
        private DevExpress.XtraBars.BarButtonItem bbiCollapseTree;
        private DevExpress.XtraBars.BarButtonItem bbiExpandTree;
        DevExpress.XtraTreeList.Columns.TreeListColumn tlcWPCode;
        DevExpress.XtraTreeList.Columns.TreeListColumn tlcWPId;
        #endregion fields
        public WBSEditFrm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The form becomes read-only when the action reports that its data is not locked.
        /// </summary>
        public WBSEditFrm(EditWBSAction action) : base(action.OperationId)
        {
            InitializeComponent();
            m_Action = action;
            if (m_Action != null)
                FrmIsReadOnly = !m_Action.DataLocked;
        }
        /// <summary>
        /// Shows or hides the code and id columns according to application flags; Load calls it
        /// after the saved layout has been restored.
        /// </summary>
        protected override void FixColmnsVisibility()
        {
            ilLIB.SetColumnVisibility(tlcWPCode, ilLIB.AppFlags.ShowWPCode);
            ilLIB.SetColumnVisibility(tlcWPId, ilLIB.AppFlags.ShowWPId);
        }
        /// <summary>
        /// Holds each row's position among its siblings; it is the only column left sortable, so
        /// the tree displays in ObjPos order.
        /// </summary>
        public DevExpress.XtraTreeList.Columns.TreeListColumn tlcObjPos;
        /// <summary>
        /// Supplies the WBS table, the host services and the lock state used throughout the form.
        /// </summary>
        EditWBSAction m_Action { get;  set; }
        #region methods
        public override void ExportFormToXLS(string XLSFilename)
        {
            ilLIB.ExportFormControls(XLSFilename, this, bmWPs);
        }
        #region Events
        /// <summary>
        /// Order matters: the icon indexes are resolved and the image list assigned before
        /// RefreshTree, so GetSelectImage has valid indexes when nodes are first drawn.
        /// </summary>
        private void WPsEditFrm_Load(object sender, EventArgs e)
        {
            if (m_Action != null)
                m_Action.WarnIfDataNotEditable();
            // The layout key must match the one used in WBSEditFrm_FormClosing, or the saved
            // layout would not be found again.
            ilLIB.RestoreControlLayout(this, "Extraxion");
            PrepareControls(bmWPs);
            ilLIB.SetupTreeListColumns(tlWPs);
            FixColmnsVisibility();
            tlWPs.OptionsMenu.ShowExpandCollapseItems = false;
            tlWPs.OptionsSelection.MultiSelect = true;
            ILStandardLIB.ilStandardLIB.RsrcMngr.LoadImages(bmWPs.Images as ImageList, "WorkItem_16;GroupItem_16");
            fWPImageId = (bmWPs.Images as ImageList).Images.IndexOfKey("WorkItem_16");
            fGroupImageId = (bmWPs.Images as ImageList).Images.IndexOfKey("GroupItem_16");
            tlWPs.SelectImageList = bmWPs.Images;
            PrepareDXPopupMenuItem(tlWPs, "ResetLayout");
            RefreshTree();
            // Focusing is posted to the message queue so it runs after loading has finished rather
            // than inside the Load handler.
            this.BeginInvoke(new MethodInvoker(AfterLoad));
        }
        /// <summary>
        /// Focuses the first visible node, which raises FocusedNodeChanged and so lets SetButtons
        /// set the initial button states.
        /// </summary>
        private void AfterLoad()
        {
            tlWPs.SetFocusedNode(tlWPs.GetNodeByVisibleIndex(0));
        }
        /// <summary>
        /// Fixed identifiers stored alongside the saved layouts of the form and of the tree.
        /// </summary>
        public override void SetControlsLayoutVersion()
        {
            base.SetControlsLayoutVersion();
            FrmLayoutVersion = "91A2A6BE-F1CD-47DE-8E32-F889866E2845";
            tlWPs.OptionsLayout.LayoutVersion = "35960351-F415-4565-8944-B1CE74F9130A";
        }
        /// <summary>
        /// Shows the form modally; the result is true only when Save and close set DialogResult to
        /// OK, and false for any other way of closing.
        /// </summary>
        public bool EditWPs()
        {
            return ShowDialog() == DialogResult.OK;
        }
        #region TreeList methods
        /// <summary>
        /// Rebinds the tree to a data view of the WBS table and restores sort and expansion; the
        /// previous cursor is put back in the finally block even if binding throws.
        /// </summary>
        private void RefreshTree()
        {
            Cursor currCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                tlWPs.BeginUpdate();
                tlWPs.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Single;
                tlWPs.OptionsNavigation.EnterMovesNextColumn = true;
                tlWPs.OptionsNavigation.AutoMoveRowFocus = true;
                tlWPs.OptionsNavigation.UseTabKey = true;
                tlWPs.KeyFieldName = "WPGID";
                tlWPs.ParentFieldName = "ObjParentGID";
                // Rows whose ObjParentGID equals this root value become top-level nodes.
                tlWPs.RootValue = m_Action.Services.ProjectsHostServices.WBSRootGID;
                ilUIUtils.AssignDataSource(tlWPs, m_Action.WBS.AsDataView());
                tlWPs.ForceInitialize();
                // Disable sorting for all columns
                foreach (TreeListColumn col in tlWPs.Columns)
                    col.OptionsColumn.AllowSort = false;
                tlcObjPos.OptionsColumn.AllowSort = true;
                SortTree();

                tlWPs.ExpandAll();
            }
            finally
            {
                tlWPs.EndUpdate();
                Cursor.Current = currCursor;
            }
        }
        /// <summary>
        /// Sets ascending ObjPos sort inside a BeginSort/EndSort pair so the tree is re-sorted
        /// once.
        /// </summary>
        private void SortTree()
        {
            tlWPs.BeginSort();
            tlcObjPos.SortOrder = SortOrder.Ascending;
            tlWPs.EndSort();
        }
        /// <summary>
        /// Any node that is not a work item, including one with no type, receives the group icon.
        /// </summary>
        private void tlWPs_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            if (e.Node != null)
                if (bririzoLibUtils.IsWIRow(ObjType(e.Node)))
                    e.NodeImageIndex = fWPImageId;
                else
                    e.NodeImageIndex = fGroupImageId;
        }
        #endregion TreeList methods
        #region adding tree nodes
        /// <summary>
        /// Finds the node under which a new work item goes. A focused work item yields its parent,
        /// so the new item becomes its sibling; a focused group yields itself unless it already has
        /// a group child; any other case shows a message and returns null.
        /// </summary>
        TreeListNode GetWPParent()
        {
            string objType = "";
            if (tlWPs.FocusedNode != null)
                objType = ObjType(tlWPs.FocusedNode);
            if (!bririzoLibUtils.IsGroupRow(objType)
                && !bririzoLibUtils.IsWIRow(objType))
            {
                ilLIB.MsgBoxRsrc("GroupNotFound", false);
                return null;
            }
            if (bririzoLibUtils.IsWIRow(objType))
                return tlWPs.FocusedNode.ParentNode;
            else
                {
                foreach (TreeListNode curNode in tlWPs.FocusedNode.Nodes)
                    if (bririzoLibUtils.IsGroupRow(ObjType(curNode)))
                    {
                        ilLIB.MsgBoxRsrc("WorksUnderGroupNotAllowed",false);
                        return null;
                    }
                return tlWPs.FocusedNode;
            }
        }

        /// <summary>
        /// Returns the next position under the given parent: the last child's ObjPos plus 1, for
        /// example children at 1, 2 and 3 give 4, and no children give 1. This relies on children
        /// being sorted by ObjPos so that LastNode carries the largest value.
        /// </summary>
        int GetPos(TreeList tl, TreeListNode parentNode)
        {
            TreeListNodes nodeList = (parentNode == null) ? tl.Nodes : parentNode.Nodes;
            if (nodeList.Count == 0)
                return 1; //we begin from 1
            else
                return Convert.ToInt32(nodeList.LastNode.GetValue(tlcObjPos).ToString()) + 1;
        }

        /// <summary>
        /// Creates a new row with a fresh Guid key. A group's parent GID comes from the host
        /// services, while a work item's parent comes from GetWPParent, and the method returns with
        /// nothing added when that is null. The ObjType suffix "02" or "03" is what the rest of the
        /// form reads at character index 2.
        /// </summary>
        void AddNode(bool IsGroup)
        {
            PostChanges();
            TreeListNode parent = null;
            object parentGID;
            if (IsGroup)
                parentGID = m_Action.Services.ProjectsHostServices.GetGroupParent(m_Action.WBS);
            else
            {
                parent = GetWPParent();
                if (parent == null) return;
                parentGID = parent.GetValue(tlcWPGID);
            }
            Guid gid = Guid.NewGuid();
            try
            {
                tlWPs.BeginUpdate();
                DataRow newWP = m_Action.WBS.NewRow();
                newWP["WPGID"] = gid;
                newWP["ObjParentGID"] = parentGID;
                if (IsGroup)
                {
                    newWP["ObjType"] = m_Action.Proj.Services.ProjectsHostServices.Module + "02";
                    newWP["WPDescr"] = ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("NewGroup");
                }
                else
                {
                    newWP["ObjType"] = m_Action.Proj.Services.ProjectsHostServices.Module + "03";
                    newWP["WPDescr"] = ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("NewWork");
                }
                // A group's position is counted among the top-level nodes, because the parent
                // passed for groups is null.
                newWP["ObjPos"] = GetPos(tlWPs, IsGroup ? null: parent);
                // The host services get the new row before it joins the table, so it can fill
                // other fields first.
                m_Action.Services.ProjectsHostServices.AddingWP(newWP);
                m_Action.WBS.Rows.Add(newWP);
            }
            finally
            {
                // The finally block ends the update before searching for the new key, so the node
                // exists when it is focused; the description column is then focused so the user
                // can type a name.
                tlWPs.EndUpdate();
                tlWPs.SetFocusedNode(tlWPs.FindNodeByKeyID(gid));
                tlWPs.FocusedColumn = tlcWPDescr;
            }
        }

        private void bbiAddGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddNode(true);
        }

        private void bbiAddWP_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddNode(false);
        }
        #endregion adding tree nodes

        #region deleting nodes
        /// <summary>
        /// Removes the node through the tree list, then renumbers the whole tree; a null node is
        /// ignored.
        /// </summary>
        void DeleteNode(TreeListNode node)
        {
            if (node != null)
            {
                tlWPs.DeleteNode(node);
                Renumber();
            }
        }

        private void bbiDeleteWP_ItemClick(object sender, ItemClickEventArgs e)
        {
            PostChanges();
            if (tlWPs.Selection == null || tlWPs.Selection.Count == 0) return;
            if (XtraMessageBox.Show(ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("DeleteRecord"),
                ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("ConfirmDelete"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;                       
            List<TreeListNode> nodes = new List<TreeListNode>();
            // The selection is copied first because deleting nodes changes tlWPs.Selection while
            // it is being walked.
            foreach (TreeListNode node in tlWPs.Selection)
                nodes.Add(node);
            foreach (TreeListNode node in nodes)
                DeleteNode(node);
            tlWPs.Selection.Clear();
        }
        #endregion deleting nodes
        #region moving nodes
        /// <summary>
        /// Only a group that has a parent and a level above 0, and for which the host services
        /// allow it, moves up one level. It is placed right after its old parent: with the parent
        /// at ObjPos 2, the moved group gets 3 under the grandparent.
        /// </summary>
        void MoveLeft(TreeListNode node)
        {
            if (node == null || node.ParentNode == null) return;

            if (!bririzoLibUtils.IsGroupRow(ObjType(node)))
                return;
            if (node.Level == 0 || !m_Action.Services.ProjectsHostServices.AllowMoveLeft(m_Action.WBS,node.GetValue(tlcWPGID)))
                return;
            MoveNode(tlWPs, node, node.ParentNode, node.ParentNode.ParentNode, true);
        }

        private void bbiMoveLeft_ItemClick(object sender, ItemClickEventArgs e)
        {
            PostChanges();
            if (tlWPs.Selection == null || tlWPs.Selection.Count == 0) return;
            List<TreeListNode> nodes = new List<TreeListNode>();
            foreach (TreeListNode node in tlWPs.Selection)
                nodes.Add(node);
            foreach (TreeListNode node in nodes)
                MoveLeft(node);
        }

        /// <summary>
        /// Makes a group the last child of the group just before it. The move is refused when that
        /// previous sibling is missing, is not a group, or already holds work items. With no target
        /// node, MoveNode appends at position count plus 1.
        /// </summary>
        void MoveRight(TreeListNode node)
        {
            if (node == null) return;
            if (!bririzoLibUtils.IsGroupRow(ObjType(node)))
                return;
            TreeListNode prevNode = node.PrevNode;
            if (prevNode == null || !bririzoLibUtils.IsGroupRow(ObjType(prevNode)) || HasChildrenOfType(prevNode, "03"))
                return;
            object nodeGID = node.GetValue(tlcWPGID);
            MoveNode(tlWPs, node, null, prevNode, false);
            // The node is found again by its key and refocused, since the move reparents it.
            tlWPs.SetFocusedNode(tlWPs.FindNodeByKeyID(nodeGID));
        }

        private void bbiMoveRight_ItemClick(object sender, ItemClickEventArgs e)
        {
            PostChanges();
            if (tlWPs.Selection == null || tlWPs.Selection.Count == 0) return;
            List<TreeListNode> nodes = new List<TreeListNode>();
            foreach (TreeListNode node in tlWPs.Selection)
                nodes.Add(node);
            foreach (TreeListNode node in nodes)
                MoveRight(node);    
        }
        /// <summary>
        /// Checks direct children only. A child matches when the first occurrence of aObjType in
        /// its type string starts at index 2, so a type that also holds those characters earlier
        /// does not match.
        /// </summary>
        bool HasChildrenOfType(TreeListNode aNode, string aObjType)
        {
            foreach (TreeListNode node in aNode.Nodes)
                if (ObjType(node).IndexOf(aObjType) == 2)
                    return true;
            return false;
        }

        /// <summary>
        /// Works out drop feedback from the current mouse position. A missing target, or a node
        /// dropped on itself, gives None; a work item cannot go onto a node that has group
        /// children, and a group cannot go onto a work item.
        /// </summary>
        DragDropEffects GetDragDropEffect(TreeList tl, TreeListNode dragNode)
        {
            Point formPoint = tl.PointToClient(Control.MousePosition);
            TreeListNode targetNode = tl.CalcHitInfo(formPoint).Node;
            if (dragNode == null || targetNode == null || dragNode == targetNode)
                return DragDropEffects.None;
            string dragNodeObjType = ObjType(dragNode).Substring(2, 2);
            string targetNodeObjType = ObjType(targetNode).Substring(2, 2);
            if (bririzoLibUtils.IsWIRow(dragNodeObjType) && HasChildrenOfType(targetNode, "02"))
                return DragDropEffects.None;
            if (bririzoLibUtils.IsGroupRow(dragNodeObjType) && bririzoLibUtils.IsWIRow(targetNodeObjType))
                return DragDropEffects.None;
            return DragDropEffects.Move;
        }

        /// <summary>
        /// Returns a snapshot list of the top-level nodes when parentNode is null, otherwise of
        /// that parent's children, so later changes to the nodes do not disturb the walk.
        /// </summary>
        List<TreeListNode> GetNodes(TreeList tl, TreeListNode parentNode)
        {
            List<TreeListNode> res = new List<TreeListNode>();
            if (parentNode == null)
            {
                foreach (TreeListNode node in tl.Nodes)
                    res.Add(node);
            }
            else
            {
                foreach (TreeListNode node in parentNode.Nodes)
                    res.Add(node);
            }
            return res;
        }

        /// <summary>
        /// Inserts dragNode under parentNode at a computed position, opening a gap by shifting
        /// later siblings, then reparents it, sets its ObjPos and renumbers.
        /// </summary>
        public void MoveNode(TreeList tl, TreeListNode dragNode, TreeListNode targetNode, TreeListNode parentNode, bool belowTargetNode = false)
        {
            // With a target, the new position is the target's ObjPos, plus 1 when placing below
            // it; without a target, it is count plus 1 under parentNode, or 1 at the top level.
            int NewObjPos = (targetNode != null) ? (int)targetNode.GetValue(tlcObjPos) + (belowTargetNode ? 1 : 0) : (parentNode != null ? parentNode.Nodes.Count + 1 : 1);
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                tlWPs.BeginUpdate();
                List<TreeListNode> targetNodes = GetNodes(tl, parentNode);
                // Walks the siblings from the end and adds 1 to every one at list index NewObjPos
                // or higher. This assumes ObjPos matches list order, which Renumber keeps. For
                // example, with siblings 1 to 4 and NewObjPos 2, they become 1, 3, 4 and 5.
                for (int i = targetNodes.Count; i > 0; i--)
                {
                    if (i < NewObjPos) break;
                    targetNodes[i - 1].SetValue(tlcObjPos, Convert.ToInt32(targetNodes[i - 1].GetValue(tlcObjPos)) + 1);
                }
            }
            finally
            {
                tlWPs.EndUpdate();
                Cursor.Current = Cursors.Default;
            }
            // The node is reparented only when its parent changes; a reorder among the same
            // siblings keeps the parent.
            if (dragNode.ParentNode != parentNode)
                tl.MoveNode(dragNode, parentNode, true);
            dragNode.SetValue(tlcObjPos, NewObjPos);
            tl.RefreshDataSource();
            // Renumber runs after the new ObjPos is written, so the whole tree is renumbered once
            // all values are set.
            Renumber();
        }
        /// <summary>
        /// Performs a drop itself, following the node types. Among siblings the dragged node takes
        /// the target's position. A work item dropped on another work item joins the target's group
        /// at the target's position, and one dropped on a group is appended to that group. A group
        /// dropped on a group takes the target's position beside it, unless the target holds work
        /// items. Every other drop does nothing.
        /// </summary>
        private void tlWPs_DragDrop(object sender, DragEventArgs e)
        {
            TreeListNode dragNode, targetNode;
            TreeList tl = sender as TreeList;
            Point formPoint = tl.PointToClient(new Point(e.X, e.Y));
            dragNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            targetNode = tl.CalcHitInfo(formPoint).Node;
            if (dragNode.ParentNode == targetNode.ParentNode)
            {
                // Move inside the same folder.
                MoveNode(tl, dragNode, targetNode, dragNode.ParentNode);
                // The effect is cleared after the custom move so the tree list does not also apply
                // its own move.
                e.Effect = DragDropEffects.None;
                return;
            }
            string dragNodeObjType = ObjType(dragNode).Substring(2, 2);
            string targetNodeObjType = ObjType(targetNode).Substring(2, 2);
            if (bririzoLibUtils.IsWIRow(dragNodeObjType))
            {
                if (dragNodeObjType == targetNodeObjType)
                {
                    // Work items move under one group. 
                    MoveNode(tl, dragNode, targetNode, targetNode.ParentNode);
                    e.Effect = DragDropEffects.None;
                    return;
                }
                else
                    if (bririzoLibUtils.IsGroupRow(targetNodeObjType))
                {
                    // Work item is moving to another group.
                    MoveNode(tl, dragNode, null, targetNode);
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }
            if (bririzoLibUtils.IsGroupRow(dragNodeObjType))
            {
                if (dragNodeObjType == targetNodeObjType)
                {
                    // Group moves under one group. 
                    if (bririzoLibUtils.IsGroupRow(dragNodeObjType) && dragNodeObjType == targetNodeObjType && HasChildrenOfType(targetNode, "03"))
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                    MoveNode(tl, dragNode, targetNode, targetNode.ParentNode);
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }
            e.Effect = DragDropEffects.None;
        }
        /// <summary>
        /// Updates the drag cursor as the mouse moves, using the same rules the drop then checks.
        /// </summary>
        private void tlWPs_DragOver(object sender, DragEventArgs e)
        {
            TreeListNode dragNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            e.Effect = GetDragDropEffect(sender as TreeList, dragNode);
        }
        #endregion moving nodes

        /// <summary>
        /// Applies a RenumberWPNodes operation, built with this form, to every node through the
        /// nodes iterator, inside one update. The cursor is reset to Default, not to its previous
        /// value.
        /// </summary>
        void Renumber()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                RenumberWPNodes renumberNodes = new RenumberWPNodes(this);
                tlWPs.BeginUpdate();
                tlWPs.NodesIterator.DoOperation(renumberNodes);
                tlWPs.EndUpdate();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #region common button Save/Close
        /// <summary>
        /// Pending edits are committed before closing, so the last typed value is in the table when
        /// the caller reads it.
        /// </summary>
        private void bbiSaveAndClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            PostChanges();
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Closes the in-place editor and then ends the row edit, so a changed cell value is
        /// written to the data source.
        /// </summary>
        private void PostChanges()
        {
            tlWPs.CloseEditor();
            tlWPs.EndCurrentEdit();
        }
        #endregion  common button Save/Close
        #region controls color and editing restrictions
        /// <summary>
        /// Stops the in-place editor from opening on any cell that CellIsReadOnly reports.
        /// </summary>
        private void tlWPs_ShowingEditor(object sender, CancelEventArgs e)
        {
            e.Cancel = CellIsReadOnly(tlWPs.FocusedNode, tlWPs.FocusedColumn);
        }

        /// <summary>
        /// Read-only cells are painted with the main form's default back colour, except the focused
        /// cell, which keeps its focus appearance.
        /// </summary>
        private void tlWPs_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (CellIsReadOnly(e.Node, e.Column))
                if (e.Node != tlWPs.FocusedNode || e.Column != tlWPs.FocusedColumn)
                    e.Appearance.BackColor = ilLIB.MainFrmIntfc.DefAppearance.BackColor;
        }
        /// <summary>
        /// Unit and Price are read-only on rows that have a type but are not work items; a row with
        /// a null type is editable everywhere.
        /// </summary>
        bool CellIsReadOnly(TreeListNode aNode, TreeListColumn aColumn)
        {
            return aNode != null && aNode.GetValue(tlcObjType)!=null
                                 && !bririzoLibUtils.IsWIRow(ObjType(aNode))
                                 && (aColumn == tlcUnit || aColumn == tlcPrice);
        }
        /// <summary>
        /// When Enter is pressed on a read-only cell, focus moves to the next visible column, or to
        /// the first column of the next visible node, and the editor opens there. On the last
        /// column of the last node the key is left unhandled.
        /// </summary>
        private void tlWPs_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
                if (CellIsReadOnly(tlWPs.FocusedNode, tlWPs.FocusedColumn))
                {
                    int index = tlWPs.FocusedColumn.VisibleIndex;
                    if (index < tlWPs.VisibleColumns.Count - 1)
                    {
                        index++;
                        e.Handled = true;
                    }
                    else
                        if (tlWPs.FocusedNode.NextVisibleNode != null)
                    {
                        tlWPs.FocusedNode = tlWPs.FocusedNode.NextVisibleNode;
                        index = 0;
                        e.Handled = true;
                    }
                    if (e.Handled)
                    {
                        tlWPs.FocusedColumn = tlWPs.VisibleColumns[index];
                        tlWPs.ShowEditor();
                    }
                }
        }
        /// <summary>
        /// Returns an empty string for a null node or a null type, so the type checks always
        /// receive a string.
        /// </summary>
        string ObjType(TreeListNode nd)
        {
            if (nd != null && nd.GetValue(tlcObjType)!=null)
                return nd.GetValue(tlcObjType).ToString();
            else
                return "";
        }
        #endregion controls color and editing restrictions
        #region form buttons enabling/disabling
        /// <summary>
        /// Does nothing when the form is read-only or nothing is focused, so the buttons keep their
        /// earlier states. Move buttons are enabled only for groups; Delete is enabled for groups
        /// and work items.
        /// </summary>
        void SetButtons()
        {
            if (tlWPs.FocusedNode == null || FrmIsReadOnly) return;
            bool groupRow = bririzoLibUtils.IsGroupRow(ObjType(tlWPs.FocusedNode));
            bool wiRow = bririzoLibUtils.IsWIRow(ObjType(tlWPs.FocusedNode));
            bbiMoveLeft.Enabled = groupRow;
            bbiMoveRight.Enabled = groupRow;
            bbiDeleteNode.Enabled = groupRow | wiRow;
        }

        private void tlWPs_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            SetButtons();
        }
        #endregion form buttons enabling/disabling
        #region import from excel
        /// <summary>
        /// An empty file name means the dialog was cancelled. When the import throws, its message
        /// is shown and the tree is neither expanded nor reported as finished, while EndUpdate
        /// still runs in the finally block.
        /// </summary>
        private void bbiImportFromXLS_ItemClick(object sender, ItemClickEventArgs e)
        {
            PostChanges();
            string FileName = ilLIB.GetFileToOpen(MsgsConsts.XLSFileFilter);
            if (FileName == "") return;
            bool importSucceeded = true;
            try
            {
                tlWPs.BeginUpdate();
                WBSImportFromXLS WBSImport = new WBSImportFromXLS(m_Action.Services, m_Action.WBS);
                WBSImport.Import(FileName);
            }
            catch (Exception ex)
            {
                importSucceeded = false;
                ilLIB.MsgBox(ex.Message);
            }
            finally
            {
                tlWPs.EndUpdate();
            }
            if (importSucceeded)
            {
                tlWPs.ExpandAll();
                ilLIB.MsgBoxRsrc("ImportHasBeenFinished", false);
            }
        }
        #endregion  import from excel


        /// <summary>
        /// Only the displayed text of Price is formatted, using the "F=n2" format given to
        /// Double2Str; the stored value stays unchanged.
        /// </summary>
        private void tlWPs_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            if (e.Column == tlcPrice)
                e.CellText = ilLIB.Double2Str(e.Node.GetValue(tlcPrice), "F=n2");
        }
        #endregion Events
        #region f5 refresh
        private void bbiExpandTree_ItemClick(object sender, ItemClickEventArgs e)
        {
            tlWPs.ExpandAll();
        }

        private void bbiCollapseTree_ItemClick(object sender, ItemClickEventArgs e)
        {
            tlWPs.CollapseAll();
        }
        /// <summary>
        /// After the base class has handled the item, the tree is rebuilt from the WBS table.
        /// </summary>
        protected override void HandleDXItemOnClick(object sender, EventArgs args)
        {
            base.HandleDXItemOnClick(sender, args);
            RefreshTree();
        }
        #endregion f5 refresh

        #endregion methods

        /// <summary>
        /// Saves the control layout under the same key that WPsEditFrm_Load restores from.
        /// </summary>
        private void WBSEditFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ilLIB.SaveControlLayout(this, "Extraxion", null);
        }
    }
}
