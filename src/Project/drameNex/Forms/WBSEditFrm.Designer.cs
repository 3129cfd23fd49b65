namespace drameNex
{
    partial class WBSEditFrm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bmWPs = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bbiSave = new DevExpress.XtraBars.BarButtonItem();
            this.bbiXLS = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddNode = new DevExpress.XtraBars.BarButtonItem();
            this.ppmWPsAdd = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bbiAddGroup = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddWP = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDeleteNode = new DevExpress.XtraBars.BarButtonItem();
            this.bbiMoveLeft = new DevExpress.XtraBars.BarButtonItem();
            this.bbiMoveRight = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCollapseTree = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExpandTree = new DevExpress.XtraBars.BarButtonItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.tlWPs = new DevExpress.XtraTreeList.TreeList();
            this.tlcWPDescr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcObjType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcUnit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcPrice = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcObjPos = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcObjParentGID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcWPGID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcWPCode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcWPId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.bmWPs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmWPsAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlWPs)).BeginInit();
            this.SuspendLayout();
            // 
            // ttcCommon
            // 
            this.ttcCommon.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.ttcCommon.Appearance.Options.UseFont = true;
            // 
            // bmWPs
            // 
            this.bmWPs.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2,
            this.bar3});
            this.bmWPs.DockControls.Add(this.barDockControlTop);
            this.bmWPs.DockControls.Add(this.barDockControlBottom);
            this.bmWPs.DockControls.Add(this.barDockControlLeft);
            this.bmWPs.DockControls.Add(this.barDockControlRight);
            this.bmWPs.Form = this;
            this.bmWPs.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiAddNode,
            this.bbiAddGroup,
            this.bbiAddWP,
            this.bbiDeleteNode,
            this.bbiMoveLeft,
            this.bbiMoveRight,
            this.bbiSave,
            this.bbiXLS,
            this.bbiCollapseTree,
            this.bbiExpandTree});
            this.bmWPs.MainMenu = this.bar2;
            this.bmWPs.MaxItemId = 11;
            this.bmWPs.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiXLS),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddNode),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDeleteNode),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiMoveLeft),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiMoveRight),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCollapseTree, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExpandTree)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Tools";
            // 
            // bbiSave
            // 
            this.bbiSave.Caption = "Save and close";
            this.bbiSave.Hint = "Close window";
            this.bbiSave.Id = 6;
            this.bbiSave.ImageOptions.ImageIndex = 10;
            this.bbiSave.Name = "bbiSave";
            this.bbiSave.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.bbiSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSaveAndClose_ItemClick);
            // 
            // bbiXLS
            // 
            this.bbiXLS.Caption = "Import WBS from Excel";
            this.bbiXLS.Hint = "Import WBS from Excel";
            this.bbiXLS.Id = 7;
            this.bbiXLS.ImageOptions.ImageIndex = 9;
            this.bbiXLS.Name = "bbiXLS";
            this.bbiXLS.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiImportFromXLS_ItemClick);
            // 
            // bbiAddNode
            // 
            this.bbiAddNode.ActAsDropDown = true;
            this.bbiAddNode.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.bbiAddNode.Caption = "New group/work item";
            this.bbiAddNode.DropDownControl = this.ppmWPsAdd;
            this.bbiAddNode.Hint = "New group/work item";
            this.bbiAddNode.Id = 0;
            this.bbiAddNode.ImageOptions.ImageIndex = 2;
            this.bbiAddNode.Name = "bbiAddNode";
            // 
            // ppmWPsAdd
            // 
            this.ppmWPsAdd.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddWP)});
            this.ppmWPsAdd.Manager = this.bmWPs;
            this.ppmWPsAdd.Name = "ppmWPsAdd";
            // 
            // bbiAddGroup
            // 
            this.bbiAddGroup.Caption = "New group";
            this.bbiAddGroup.Hint = "New group";
            this.bbiAddGroup.Id = 1;
            this.bbiAddGroup.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G));
            this.bbiAddGroup.Name = "bbiAddGroup";
            this.bbiAddGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddGroup_ItemClick);
            // 
            // bbiAddWP
            // 
            this.bbiAddWP.Caption = "New work item";
            this.bbiAddWP.Id = 2;
            this.bbiAddWP.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H));
            this.bbiAddWP.Name = "bbiAddWP";
            this.bbiAddWP.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddWP_ItemClick);
            // 
            // bbiDeleteNode
            // 
            this.bbiDeleteNode.Caption = "Delete";
            this.bbiDeleteNode.Hint = "Delete";
            this.bbiDeleteNode.Id = 3;
            this.bbiDeleteNode.ImageOptions.ImageIndex = 3;
            this.bbiDeleteNode.Name = "bbiDeleteNode";
            this.bbiDeleteNode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDeleteWP_ItemClick);
            // 
            // bbiMoveLeft
            // 
            this.bbiMoveLeft.Caption = "Move left";
            this.bbiMoveLeft.Hint = "Move left";
            this.bbiMoveLeft.Id = 4;
            this.bbiMoveLeft.ImageIndexDisabled = 8;
            this.bbiMoveLeft.ImageOptions.DisabledImageIndex = 8;
            this.bbiMoveLeft.ImageOptions.ImageIndex = 4;
            this.bbiMoveLeft.Name = "bbiMoveLeft";
            this.bbiMoveLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiMoveLeft_ItemClick);
            // 
            // bbiMoveRight
            // 
            this.bbiMoveRight.Caption = "Move right";
            this.bbiMoveRight.Hint = "Move right";
            this.bbiMoveRight.Id = 5;
            this.bbiMoveRight.ImageIndexDisabled = 7;
            this.bbiMoveRight.ImageOptions.DisabledImageIndex = 7;
            this.bbiMoveRight.ImageOptions.ImageIndex = 5;
            this.bbiMoveRight.Name = "bbiMoveRight";
            this.bbiMoveRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiMoveRight_ItemClick);
            // 
            // bbiCollapseTree
            // 
            this.bbiCollapseTree.Caption = "CollapseTree";
            this.bbiCollapseTree.Id = 8;
            this.bbiCollapseTree.Name = "bbiCollapseTree";
            this.bbiCollapseTree.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCollapseTree_ItemClick);
            // 
            // bbiExpandTree
            // 
            this.bbiExpandTree.Caption = "ExpandTree";
            this.bbiExpandTree.Id = 9;
            this.bbiExpandTree.Name = "bbiExpandTree";
            this.bbiExpandTree.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiExpandTree_ItemClick);
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            this.bar2.Visible = false;
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            this.bar3.Visible = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.bmWPs;
            this.barDockControlTop.Size = new System.Drawing.Size(852, 49);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 533);
            this.barDockControlBottom.Manager = this.bmWPs;
            this.barDockControlBottom.Size = new System.Drawing.Size(852, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 49);
            this.barDockControlLeft.Manager = this.bmWPs;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 484);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(852, 49);
            this.barDockControlRight.Manager = this.bmWPs;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 484);
            // 
            // tlWPs
            // 
            this.tlWPs.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcWPDescr,
            this.tlcObjType,
            this.tlcUnit,
            this.tlcPrice,
            this.tlcObjPos,
            this.tlcObjParentGID,
            this.tlcWPGID,
            this.tlcWPCode,
            this.tlcWPId});
            this.tlWPs.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlWPs.DataSource = null;
            this.tlWPs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlWPs.KeyFieldName = "WPGID";
            this.tlWPs.Location = new System.Drawing.Point(0, 49);
            this.tlWPs.Name = "tlWPs";
            this.tlWPs.OptionsSelection.InvertSelection = true;
            this.tlWPs.OptionsSelection.UseIndicatorForSelection = true;
            this.tlWPs.ParentFieldName = "ObjParentGID";            
            this.tlWPs.Size = new System.Drawing.Size(852, 484);
            this.tlWPs.TabIndex = 4;
            this.tlWPs.GetSelectImage += new DevExpress.XtraTreeList.GetSelectImageEventHandler(this.tlWPs_GetSelectImage);
            this.tlWPs.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.tlWPs_NodeCellStyle);
            this.tlWPs.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.tlWPs_FocusedNodeChanged);
            this.tlWPs.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.tlWPs_CustomDrawNodeCell);
            this.tlWPs.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.tlWPs_ShowingEditor);
            this.tlWPs.DragDrop += new System.Windows.Forms.DragEventHandler(this.tlWPs_DragDrop);
            this.tlWPs.DragOver += new System.Windows.Forms.DragEventHandler(this.tlWPs_DragOver);
            this.tlWPs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tlWPs_KeyDown);
            // 
            // tlcWPDescr
            // 
            this.tlcWPDescr.Caption = "Description";
            this.tlcWPDescr.FieldName = "WPDescr";
            this.tlcWPDescr.MinWidth = 33;
            this.tlcWPDescr.Name = "tlcWPDescr";
            this.tlcWPDescr.OptionsColumn.AllowSort = false;
            this.tlcWPDescr.Visible = true;
            this.tlcWPDescr.VisibleIndex = 0;
            this.tlcWPDescr.Width = 633;
            // 
            // tlcObjType
            // 
            this.tlcObjType.Caption = "ObjType";
            this.tlcObjType.FieldName = "ObjType";
            this.tlcObjType.Name = "tlcObjType";
            this.tlcObjType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcUnit
            // 
            this.tlcUnit.Caption = "Unit";
            this.tlcUnit.FieldName = "WPUnit";
            this.tlcUnit.Name = "tlcUnit";
            this.tlcUnit.OptionsColumn.AllowSort = false;
            this.tlcUnit.Visible = true;
            this.tlcUnit.VisibleIndex = 1;
            this.tlcUnit.Width = 88;
            // 
            // tlcPrice
            // 
            this.tlcPrice.Caption = "Price";
            this.tlcPrice.FieldName = "WPPrice";
            this.tlcPrice.Name = "tlcPrice";
            this.tlcPrice.OptionsColumn.AllowSort = false;
            this.tlcPrice.Visible = true;
            this.tlcPrice.VisibleIndex = 2;
            this.tlcPrice.Width = 110;
            // 
            // tlcObjPos
            // 
            this.tlcObjPos.Caption = "ObjPos";
            this.tlcObjPos.FieldName = "ObjPos";
            this.tlcObjPos.Name = "tlcObjPos";
            this.tlcObjPos.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcObjParentGID
            // 
            this.tlcObjParentGID.Caption = "ObjParentGID";
            this.tlcObjParentGID.FieldName = "ObjParentGID";
            this.tlcObjParentGID.Name = "tlcObjParentGID";
            this.tlcObjParentGID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcWPGID
            // 
            this.tlcWPGID.Caption = "WPGID";
            this.tlcWPGID.FieldName = "WPGID";
            this.tlcWPGID.Name = "tlcWPGID";
            this.tlcWPGID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcWPCode
            // 
            this.tlcWPCode.Caption = "WPCode";
            this.tlcWPCode.FieldName = "WPCode";
            this.tlcWPCode.Name = "tlcWPCode";
            this.tlcWPCode.Visible = true;
            this.tlcWPCode.VisibleIndex = 3;
            // 
            // tlcWPId
            // 
            this.tlcWPId.Caption = "Id";
            this.tlcWPId.FieldName = "WPId";
            this.tlcWPId.Name = "tlcWPId";
            this.tlcWPId.Visible = true;
            this.tlcWPId.VisibleIndex = 4;
            // 
            // WBSEditFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(852, 556);
            this.Controls.Add(this.tlWPs);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "WBSEditFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit project work items";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WBSEditFrm_FormClosing);
            this.Load += new System.EventHandler(this.WPsEditFrm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bmWPs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmWPsAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlWPs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
