namespace drameNex
{
    partial class AppMainFrm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.mnuProject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNew = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClose = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditParams = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditCategories = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditWBS = new System.Windows.Forms.ToolStripMenuItem();
            this.tabViews = new ILVSLib.toXtraTab();
            this.stsMain = new System.Windows.Forms.StatusStrip();
            this.lblModule = new System.Windows.Forms.ToolStripStatusLabel();
            this.mnuMain.SuspendLayout();
            this.stsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuProject,
            this.mnuEdit});
            this.mnuMain.Name = "mnuMain";
            // 
            // mnuProject
            // 
            this.mnuProject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNew,
            this.mnuOpen,
            this.mnuImport,
            this.mnuExport,
            this.mnuDelete,
            this.mnuClose});
            this.mnuProject.Name = "mnuProject";
            this.mnuProject.Text = "&Project";
            this.mnuNew.Name = "mnuNew";
            this.mnuNew.Text = "&New...";
            this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.Text = "&Open...";
            this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
            this.mnuImport.Name = "mnuImport";
            this.mnuImport.Text = "&Import...";
            this.mnuImport.Click += new System.EventHandler(this.mnuImport_Click);
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.Text = "&Export...";
            this.mnuExport.Click += new System.EventHandler(this.mnuProjectUIAction_Click);
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Text = "&Delete...";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            this.mnuClose.Name = "mnuClose";
            this.mnuClose.Text = "&Close";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditData,
            this.mnuEditParams,
            this.mnuEditCategories,
            this.mnuEditWBS});
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Text = "&Edit";
            this.mnuEditData.Name = "mnuEditData";
            this.mnuEditData.Text = "Project &data...";
            this.mnuEditData.Click += new System.EventHandler(this.mnuProjectUIAction_Click);
            this.mnuEditParams.Name = "mnuEditParams";
            this.mnuEditParams.Text = "Measurement &parameters...";
            this.mnuEditParams.Click += new System.EventHandler(this.mnuProjectUIAction_Click);
            this.mnuEditCategories.Name = "mnuEditCategories";
            this.mnuEditCategories.Text = "Measurement &categories...";
            this.mnuEditCategories.Click += new System.EventHandler(this.mnuProjectUIAction_Click);
            this.mnuEditWBS.Name = "mnuEditWBS";
            this.mnuEditWBS.Text = "&WBS...";
            this.mnuEditWBS.Click += new System.EventHandler(this.mnuProjectUIAction_Click);
            // 
            // tabViews
            // 
            this.tabViews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabViews.Name = "tabViews";
            // 
            // stsMain
            // 
            this.stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblModule});
            this.stsMain.Name = "stsMain";
            this.lblModule.Name = "lblModule";
            // 
            // MainFrm
            // 
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.tabViews);
            this.Controls.Add(this.stsMain);
            this.Controls.Add(this.mnuMain);
            this.MainMenuStrip = this.mnuMain;
            this.Name = "AppMainFrm";
            this.Text = "drameNex";
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.stsMain.ResumeLayout(false);
            this.stsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem mnuProject;
        private System.Windows.Forms.ToolStripMenuItem mnuNew;
        private System.Windows.Forms.ToolStripMenuItem mnuOpen;
        private System.Windows.Forms.ToolStripMenuItem mnuImport;
        private System.Windows.Forms.ToolStripMenuItem mnuExport;
        private System.Windows.Forms.ToolStripMenuItem mnuDelete;
        private System.Windows.Forms.ToolStripMenuItem mnuClose;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuEditData;
        private System.Windows.Forms.ToolStripMenuItem mnuEditParams;
        private System.Windows.Forms.ToolStripMenuItem mnuEditCategories;
        private System.Windows.Forms.ToolStripMenuItem mnuEditWBS;
        private ILVSLib.toXtraTab tabViews;
        private System.Windows.Forms.StatusStrip stsMain;
        private System.Windows.Forms.ToolStripStatusLabel lblModule;
    }
}
