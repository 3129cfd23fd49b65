/*
 * Specializes the project module UI for the IFC module. It reports the IFC drawing mode and
 * licence module, and builds up to three docking panels (project, model list and properties), each
 * chained on the one before it. It restores the last active panel from a saved setting and gets
 * each panel's control by asking the project's mediator. When the selected document tab changes to
 * an IFC document page or to no page, it broadcasts a refresh of the project views, and it hides
 * the properties panel once no document tabs remain.
 */
using System;
using System.Windows.Forms;
using System.Linq;

using ILVSLib;
using ILStandardLIB;

using HostServices;
using Activatar;

using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraBars.Docking;

using exnLib;

namespace drameNex
{
	public class ProjectModuleUIIfc: ProjectModuleUI
	{
		protected override DrawingOperationMode DrawingOperation { get { return DrawingOperationMode.kIFC; } }

		public override System.Windows.Forms.UserControl DocumentCtrl
		{
			get
			{
				// The 'as' cast yields null when the form in the selected document tab is not a
				// UserControl.
				return DocsContainer.FormInTabPage(DocsContainer.SelectedTabPage) as System.Windows.Forms.UserControl;
			}
		}

		public override lncModules ModuleSpec { get { return lncModules.lncIfcModels; } }

		#region constructors and init

		public ProjectModuleUIIfc(ProjectUI projectUI, exnLib.ProjectPanel modulePanels, XtraTabPage modulePage) : base(projectUI, modulePanels, modulePage)
		{
		}

		public override void CreatePanels(exnLib.ProjectPanel projPanels)
		{
			// A panel is created only if the requested panel set includes it, and each later panel
			// gets the one before it as its second argument, so a missing earlier panel passes
			// null.
			var pnlIfcProject = exnLib.ProjectPanelsLib.PanelExists(projPanels, ProjectPanel.ProjIfcProject) ? AddPanel(ProjectPanel.ProjIfcProject.ToString(), null) : null;
			var pnlIfcModels = exnLib.ProjectPanelsLib.PanelExists(projPanels, ProjectPanel.Docs2d) ? AddPanel(ProjectPanel.Docs2d.ToString(), pnlIfcProject) : null;
			var pnlProperties = exnLib.ProjectPanelsLib.PanelExists(projPanels, ProjectPanel.Props) ? AddPanel(ProjectPanel.Props.ToString(), pnlIfcModels) : null;

			// Without a container, no order is saved and no active panel is restored, although the
			// panels above have already been added.
			if (Container == null)
				return;
			SaveOrder(Container);

			// Reads the panel name stored under the container's settings key; an unknown name, or
			// a listed panel that was not created, leaves newActivePanel null.
			string lastActivePanel = (string)ilStandardLIB.ReadSetting(ilStandardLIB.CtrlRegKey(Container, "Obletix"), DockPanelActiveChild, "", Microsoft.Win32.RegistryValueKind.String);
			if (!string.IsNullOrEmpty(lastActivePanel))
			{
				DockPanel newActivePanel = null;
				if (lastActivePanel == ProjectPanel.ProjIfcProject.ToString())
					newActivePanel = pnlIfcProject;
				else if (lastActivePanel == ProjectPanel.Docs2d.ToString())
					newActivePanel = pnlIfcModels;
				else if (lastActivePanel == ProjectPanel.Props.ToString())
					newActivePanel = pnlProperties;
				SetActivePanel(newActivePanel, true);
			}

			// Falls back to the model-list panel when nothing became active, e.g. when no panel
			// name was saved.
			if (m_dmProj.ActivePanel == null)
				SetActivePanel(pnlIfcModels, true);
		}

		// the controls passed from DM should be marked as MdiChild so that to be forwarded by the Dock Manager when activated
		// otherwise message transfer is not allways active, e.g. on 2-panel arrangements
		protected override System.Windows.Forms.UserControl PanelCtrl(DockPanel panel)
		{
			System.Windows.Forms.UserControl pnlCtrl = null;
			// Matches the panel by its Name against the enum names used in CreatePanels; a panel
			// with no match gets null.
			if (panel.Name == ProjectPanel.Docs2d.ToString())
				pnlCtrl = Proj.MdtrExec(ProjMdtrActions.GetIfcModelListUI, null, false) as System.Windows.Forms.UserControl;
			else if (panel.Name == ProjectPanel.ProjIfcProject.ToString())
				pnlCtrl = Proj.MdtrExec(ProjMdtrActions.GetIfcPnlUI, null, false) as System.Windows.Forms.UserControl;
			else if (panel.Name == ProjectPanel.Props.ToString())
				pnlCtrl = Proj.MdtrExec(ProjMdtrActions.GetIfcProperties, null, false) as System.Windows.Forms.UserControl;
			return pnlCtrl;
		}

		protected override void DocPageChanged(DevExpress.XtraTab.XtraTabPage prevPage, DevExpress.XtraTab.XtraTabPage currentPage)
		{
			if (currentPage != null)
			{
				// Tab changes to non-IFC documents are ignored, so only an IFC page or a cleared
				// selection reaches the refresh below.
				if (!(DocsContainer.FormInTabPage(currentPage) is IIfcDocCtrl))
					return;
			}
			ILVSLib.Notifications.NotificationsManager.SendNotification(new ILVSLib.ProjectViewNotificationMessage(ILVSLib.ProjectViewNotificationCode.pncRefreshProjectViews, Proj.ProjGID, new ILVSLib.pncRefreshViewsInfo { IsIfcModel = true }));

			// Hides the properties panel once the last document tab is gone.
			if (DocsContainer.TabPages.Count == 0)
				SetPanelVisibility(ProjectPanel.Props, false);
		}

		#endregion
	}
}
