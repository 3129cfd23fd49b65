/*
 * Main window that hosts at most one open project. Menu items either create project actions or
 * pass a tagged ProjectUIAction through the project's mediator. Results come back as
 * notifications, which HandleNotification turns into creating or tearing down the ProjectUI before
 * it refreshes the menu. The constructor registers the form as the main-frame interface and as a
 * notification client, and OnFormClosed closes any open project before unregistering.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraTab;
using ILVSLib;
using ILVSLib.Notifications;
using ILStandardLIB;
using bririzoProject;
using exnLib;

namespace drameNex
{
    // the host frame: the project menu, the views container that holds the open project, the current module
    public partial class AppMainFrm : Form, IMainFrmOps, INotificationClient
    {
        readonly DatastoreSpec m_DsSpec;
        readonly AppearanceObject m_DefAppearance = new AppearanceObject { BackColor = SystemColors.Control };

        public AppMainFrm(DatastoreSpec dsSpec)
        {
            InitializeComponent();
            m_DsSpec = dsSpec;
            // Each tag is the ProjectUIAction that mnuProjectUIAction_Click reads back and sends
            // to the mediator.
            mnuExport.Tag = ProjectUIAction.Export;
            mnuEditData.Tag = ProjectUIAction.EditData;
            mnuEditParams.Tag = ProjectUIAction.EditParams;
            mnuEditCategories.Tag = ProjectUIAction.EditCategories;
            mnuEditWBS.Tag = ProjectUIAction.EditWBS;
            // Registered here so that ProjectDomain.MainFrmOps returns this form.
            ilLIB.MainFrmIntfc = this;
            NotificationsManager.AddNotificationClient(this);
            Notify.ButtonsChanged += SetButtons;
            // Starts with the project items disabled, since no project is open yet.
            SetButtons(Guid.Empty);
        }

        public ProjectUI ProjectUI { get; private set; }

        #region IMainFrmOps

        public ProjectPanel Panels { get { return ProjectPanelsLib.AllPanels; } }
        public toXtraTab ViewsContainer { get { return tabViews; } }
        public bool IsDrawing { get { return ProjectUI != null && ProjectUI.IsDrawing; } }
        public object MainFrm { get { return this; } }
        public AppearanceObject DefAppearance { get { return m_DefAppearance; } }

        public void SetDocsContainerPageFocus(XtraTabPage page, bool focused)
        {
            if (page != null)
                page.BackColor = focused ? SystemColors.Window : SystemColors.Control;
        }

        public void SetCurrentModule(string moduleName)
        {
            // The caption is the module's "<name>.Text" resource of the main form; a null name
            // clears it.
            lblModule.Text = moduleName == null ? "" : ilStandardLIB.RsrcMngr.rsrcGet(exnLibExt.RsrcMainFrmName, moduleName + ".Text");
        }

        #endregion

        #region INotificationClient

        public Guid NtfctnGroupId { get { return Guid.Empty; } }

        // a project that opens replaces the open one, which is closed; a project that closes leaves the window;
        // the open project's work packages are reloaded when its WBS changes
        public bool HandleNotification(INotificationMessage message)
        {
            ApplicationNotificationMessage msg = message as ApplicationNotificationMessage;
            ProjectDomainNotificationMessage domainMsg = message as ProjectDomainNotificationMessage;
            // A WBS change reloads work packages only for the project that is open.
            if (domainMsg != null && domainMsg.Code == ProjectDomainNotificationCode.WPsTableChanged && ProjectUI != null && ProjectUI.Proj.ProjGID == domainMsg.ProjId)
                ProjectUI.Proj.Services.ProjectsHostServices.ReloadWPs();
            // A close is acted on only for the open project: the UI is told, unregistered as a
            // client and dropped.
            if (msg != null && msg.Code == ApplicationNotificationCode.CloseProject && ProjectUI != null && ProjectUI.Proj == msg.Proj)
            {
                ProjectUI.OnCloseProject();
                NotificationsManager.RemoveNotificationClient(ProjectUI);
                ProjectUI = null;
            }
            else if (msg != null && msg.Code != ApplicationNotificationCode.CloseProject)
            {
                // Any other application message opens its project; an open project is first closed
                // through the same path as the Close menu item.
                if (ProjectUI != null)
                {
                    // mnuClose runs CloseProjectAction, which sets the project's use mode to None
                    // and sends CloseProject.
                    mnuClose.PerformClick();
                    // the project that opens may be the one just closed: it stays in use
                    msg.Proj.Services.AppMngmntHostServices.SetObjectsMode(msg.Proj.Services.GetObjectIds(new DataItem[] { DataItem.Project }, new string[] { msg.Proj.ProjGID.ToString() }), ObjectUseMode.InUse, null);
                }
                // The new project's UI replaces whatever was held before.
                ProjectUI = ProjectUI.Create(Guid.NewGuid(), msg.Proj, ProjectUISpec.prjSpecCurrent);
            }
            // Runs for every message, so the menu always follows whether a project is open.
            SetButtons(Guid.Empty);
            return true;
        }

        #endregion

        void SetButtons(Guid projGID)
        {
            foreach (ToolStripItem item in new ToolStripItem[] { mnuExport, mnuClose, mnuEditData, mnuEditParams, mnuEditCategories, mnuEditWBS })
                item.Enabled = ProjectUI != null;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The project is closed while this form is still a notification client.
            if (ProjectUI != null)
                mnuClose.PerformClick();
            NotificationsManager.RemoveNotificationClient(this);
            Notify.ButtonsChanged -= SetButtons;
            base.OnFormClosed(e);
        }

        #region menu

        private void mnuNew_Click(object sender, EventArgs e)
        {
            new NewProjectAction(Guid.NewGuid()).PerformAction(new NewProjectActionParameters { dsSpec = m_DsSpec });
        }

        private void mnuOpen_Click(object sender, EventArgs e)
        {
            new OpenProjectAction(Guid.NewGuid()).PerformAction(new OpenProjectActionParameters { SelectProject = true, dsSpec = m_DsSpec });
        }

        private void mnuImport_Click(object sender, EventArgs e)
        {
            // Import passes the open project, or null if none is open.
            new ImportProjectAction(Guid.NewGuid(), ProjectUI == null ? null : ProjectUI.Proj).PerformAction(m_DsSpec);
        }

        private void mnuDelete_Click(object sender, EventArgs e)
        {
            ProjectUIIntfc.DeleteProjectAction();
        }

        private void mnuClose_Click(object sender, EventArgs e)
        {
            // Reachable only with a project open, since SetButtons disables the item otherwise.
            new CloseProjectAction(Guid.NewGuid(), ProjectUI.Proj).PerformAction(new CloseProjectActionParameters { Proj = ProjectUI.Proj });
        }

        private void mnuProjectUIAction_Click(object sender, EventArgs e)
        {
            // The tag set in the constructor picks the action, and each click gets a new operation
            // id.
            ProjectUI.Proj.MdtrExec(ProjMdtrActions.ProjectUIAction, new ProjectUIActionPrms { ActionId = (ProjectUIAction)(sender as ToolStripItem).Tag, OperationId = Guid.NewGuid() }, true);
        }

        #endregion
    }
}
