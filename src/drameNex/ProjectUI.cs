/*
 * Builds and manages one project's UI. It adds a project tab to the main frame's views container
 * and nests a modules tab control in it, with one page per licensed module (2D, rebars, IFC). Each
 * module's ProjectModuleUI is created the first time its page is selected. Most document queries
 * forward to the active module, which is read from the selected page's Tag. A module switch first
 * asks the outgoing module and broadcasts pre- and post-change notifications. The last active
 * module is saved on close and reselected on the next open, and project view notifications drive
 * measurement editing and layer locking.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using ILVSLib;
using ILStandardLIB;

using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

using HostServices;
using Activatar;
using Licensing;

using DevExpress.XtraTab;

using exnLib;

namespace drameNex
{
	public class ProjectUI : INotificationClient, IProjectUI
	{
		/// <summary>
		/// Setting name that OnCloseProject writes and InitTabs reads to choose which module page
		/// to select.
		/// </summary>
		protected const string LastActiveModule = "LastActiveModule";

		#region props

		// supports the following IProjectUI members:
		// IProjectUI.GetOpenSheets(), IProjectUI.ClearUndoLists()
		IProjectDomainExt m_Proj = null;

		/// <summary>
		/// Panel set handed to every module UI built in ModulesContainer_SelectedPageChanged.
		/// </summary>
		private ProjectPanel m_ProjPanels;

		#endregion

		#region IProjectUI members

		/// <summary>
		/// Every listed spec gets the same kind of ProjectUI, built with the main frame's panel
		/// set; any other spec yields null.
		/// </summary>
		public static ProjectUI Create(System.Guid operationId, IProjectDomainExt proj, ProjectUISpec puis)
		{
			switch (puis)
			{
				case ProjectUISpec.prjSpecCurrent:
				case ProjectUISpec.prjSpec2d:
				case ProjectUISpec.prjSpecIfc:
				case ProjectUISpec.prjSpec2dIfc:
				case ProjectUISpec.prjSpecRebars:
				case ProjectUISpec.prjSpec2dRebars:
					return new ProjectUI(operationId, proj, proj.MainFrmOps.Panels);
			}
			return null;
		}

		/// <summary>
		/// Returns Guid.Empty as the client id, while the group id is the project's GID.
		/// </summary>
		public System.Guid NtfctnClientId { get { return System.Guid.Empty; } }

		public System.Guid NtfctnGroupId { get { return Proj.ProjGID; } }

		public NotificationClientClass NtfctnClass { get { return NotificationClientClass.nccBase; } }

		public IProjectDomainExt Proj { get { return m_Proj; } }

		// management of the project (has no associated doc, thus not an ExnDocObject/PrismGateDocumentMDIChild)
		public XtraTabPage ProjectContainer { get; set; }

		// management of modules
		private toXtraTab ModulesContainer { get; set; }

		/// <summary>
		/// Holds one module UI per module page that has been selected at least once; entries are
		/// added by ModulesContainer_SelectedPageChanged and iterated when closing pages and the
		/// project.
		/// </summary>
		public List<ProjectModuleUI> m_ProjectModuleUIs = new List<ProjectModuleUI>();

		// retrieves the currently active project module (i.e. Standard 2D Module or the Rebars Module)
		// at the moment (30/01/2012) it uses the active tab page of the above components, however it it possible to use DockingManaber.ActivePanel and (m_Proj as ProjectDomain).ActivePanel
		public IProjectModuleUI ActiveModule
		{
			// The module is read from the selected page's Tag; no selection, or a Tag that is not
			// an IProjectModuleUI, yields null.
			get { return ModulesContainer != null && ModulesContainer.SelectedTabPage != null ? ModulesContainer.SelectedTabPage.Tag as IProjectModuleUI : null; }
		}

		// management of documents/views of the project
		public toXtraTab DocsContainer
		{
			get { return ActiveModule != null ? ActiveModule.DocsContainer : null; }
		}

		public bool IsDrawing { get { return ActiveModule != null ? ActiveModule.IsDrawing : false; } }

		public System.Windows.Forms.UserControl ActiveDocumentCtrl { get { return ActiveModule != null ? ActiveModule.DocumentCtrl : null; } }

		public exnLib.ProjectPanel ActivePanel
		{
			get
			{
				return ActiveModule.ActivePanel;
			}
		}

		public IOperationModeBase CurOperationModeBase { get { return ActiveModule == null ? null : ActiveModule.CurOperationModeBase; } }

		/// <summary>
		/// True only while the constructor runs.
		/// </summary>
		public bool OpeningProject { get; set; }

		#endregion

		#region constructors & init

		// constructor
		public ProjectUI(System.Guid operationId, IProjectDomainExt proj, ProjectPanel projPanels)
		{
			// The finally resets OpeningProject even if setup throws.
			try
			{
				OpeningProject = true;
				m_Proj = proj;
				// Registers this UI on the project before InitTabs, because selecting a page there
				// builds module UIs that are given this object.
				m_Proj.ProjUI = this;

				m_ProjPanels = projPanels;

				InitTabs();
				// Registers for notifications only after the tabs exist.
				ILVSLib.Notifications.NotificationsManager.AddNotificationClient(this);
			}
			finally
			{
				OpeningProject = false;
			}
		}

		private void InitTabs()
		{
			Proj.MainFrmOps.ViewsContainer.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
			ProjectContainer = Proj.MainFrmOps.ViewsContainer.TabPages.Add("Project");
			ProjectContainer.Name = "xtProject_" + Proj.ProjGID.ToString();
			ProjectContainer.PageVisible = true;

			ModulesContainer = new toXtraTab();
			ModulesContainer.Dock = DockStyle.Fill;
			ModulesContainer.ClosePageButtonShowMode = DevExpress.XtraTab.ClosePageButtonShowMode.Default;
			ModulesContainer.Name = "xtProjectModules_" + Proj.ProjGID.ToString();
			ProjectContainer.Controls.Add(ModulesContainer);

			// Reads the last active module name; a missing setting becomes an empty string, which
			// matches no module.
			object moduleProjectLast = ilStandardLIB.ReadSetting(ilStandardLIB.RegKey("Extraxion"), LastActiveModule, null, Microsoft.Win32.RegistryValueKind.String);
			string lastActiveModule = moduleProjectLast == null ? string.Empty : moduleProjectLast.ToString();
			XtraTabPage activeModule = null;

			// adds tabs for the project modules
			foreach (Activatar.lncModules mdlProj in new Activatar.lncModules[] { Activatar.lncModules.lncModelLayoutMultiSheets, Activatar.lncModules.lncRebars2dMulti, Activatar.lncModules.lncIfcModels })
				if (LicenseController.LicCtrl.ModuleIsAvailable(mdlProj))
				{
					// Pages are added in the fixed order 2D, rebars, IFC, skipping unlicensed
					// modules; the saved name is compared case-insensitively.
					var tabPage = AddModulePage(mdlProj);
					if (string.Compare(mdlProj.ToString(), lastActiveModule, true) == 0)
						activeModule = tabPage;
				}
			ModulesContainer.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
			// Handlers are attached before any selection, so the selection below runs them and
			// builds the chosen module's UI.
			ModulesContainer.SelectedPageChanged += ModulesContainer_SelectedPageChanged;
			ModulesContainer.SelectedPageChanging += ModulesContainer_SelectedPageChanging;
			// Resetting to null first makes the next assignment a real change, so the page-changed
			// handler runs even if the page was already selected when it was added.
			ModulesContainer.SelectedTabPage = null;
			ModulesContainer.SelectedTabPage = activeModule;

			// Falls back to the first licensed module when nothing was saved or the saved module
			// is unavailable; with no licensed module, nothing is selected.
			if (ModulesContainer.SelectedTabPage == null && ModulesContainer.TabPages.Count > 0)
				ModulesContainer.SelectedTabPage = ModulesContainer.TabPages[0];

			// Reports the selected page's Name, which is the module enum name, to the main frame,
			// or null when no module page exists.
			if (ModulesContainer.SelectedTabPage != null)
				Proj.MainFrmOps.SetCurrentModule(ModulesContainer.SelectedTabPage.Name);
			else
				Proj.MainFrmOps.SetCurrentModule(null);
		}

		private void ModulesContainer_SelectedPageChanging(object sender, DevExpress.XtraTab.TabPageChangingEventArgs e)
		{
			// Only a page whose Tag is a ProjectModuleUI is checked; e.g. the null selection made
			// in InitTabs skips this block.
			if (e.PrevPage != null && e.PrevPage.Tag is ProjectModuleUI)
			{
				ProjectModuleUI modulePrev = e.PrevPage.Tag as ProjectModuleUI;

				// first the module is checked
				e.Cancel = !modulePrev.ModuleChanging(e);
				if (!e.Cancel)
				{
					// then content/properties,... are checked
					ILVSLib.Notifications.NotificationsManager.SendNotification(new ProjectViewNotificationMessage(ProjectViewNotificationCode.pncPreModuleChange, Proj.ProjGID, new ILVSLib.pncModulesInfo { CurrentModule = null, PrevModule = modulePrev.ModuleSpec.ToString() }));
					ILVSLib.Notify.SetButtons(Proj.ProjGID);
				}
			}
			// Processes pending window messages on every change attempt, whether cancelled or not.
			Application.DoEvents();
		}

		// this event handler is associated at run time, as well as panel settings used by the AX controls
		private void ModulesContainer_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
		{
			// A cleared selection, such as the one in InitTabs, does nothing.
			if (e.Page == null)
				return;

			// A page with no child controls is treated as having no module UI yet, so the module
			// class matching the page name is constructed with that page.
			if (e.Page.Controls.Count == 0)
			{
				var prevCrsr = Cursor.Current;
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					if (e.Page.Name == Activatar.lncModules.lncModelLayoutMultiSheets.ToString())
						m_ProjectModuleUIs.Add(new ProjectModuleUI2d(this, m_ProjPanels, e.Page));
					else if (e.Page.Name == Activatar.lncModules.lncRebars2dMulti.ToString())
						m_ProjectModuleUIs.Add(new ProjectModuleUIRebars(this, m_ProjPanels, e.Page));
					else if (e.Page.Name == Activatar.lncModules.lncIfcModels.ToString())
						m_ProjectModuleUIs.Add(new ProjectModuleUIIfc(this, m_ProjPanels, e.Page));
				}
				finally
				{
					// Restores the previous cursor even if building the module throws.
					Cursor.Current = prevCrsr;
				}
			}

			// A page whose Tag is not a ProjectModuleUI gets no ModuleChanged call and no
			// post-change notification, but the buttons below are still updated.
			ProjectModuleUI projModuleUI = e.Page.Tag as ProjectModuleUI;
			if (projModuleUI != null)
			{
				projModuleUI.ModuleChanged(e);
				ILVSLib.Notifications.NotificationsManager.SendNotification(new ProjectViewNotificationMessage(ProjectViewNotificationCode.pncPostModuleChange, Proj.ProjGID, new ILVSLib.pncModulesInfo { CurrentModule = projModuleUI.ModuleSpec.ToString(), PrevModule = null }));
			}
			ILVSLib.Notify.SetButtons(Proj.ProjGID);
		}

		private XtraTabPage AddModulePage(Activatar.lncModules projectModuleType)
		{
			// The enum name is both key and Name, which is how SelectedPageChanged and
			// SelectModule identify the module; only the caption comes from resources, looked up
			// by the name plus ".Text".
			XtraTabPage tp = ModulesContainer.TabPages.Add(projectModuleType.ToString());
			tp.Name = projectModuleType.ToString();
			tp.Text = ilStandardLIB.RsrcMngr.rsrcGet(exnLibExt.RsrcMainFrmName, tp.Name + ".Text");
			tp.PageVisible = true;
			return tp;
		}

		#endregion

		#region public / protected methods

		/// <summary>
		/// With no active module, closing is allowed (true).
		/// </summary>
		public bool CloseDocPage(XtraTabPage tp)
		{
			if (ActiveModule != null)
				return ActiveModule.CloseDocPage(tp);
			return true;
		}

		/// <summary>
		/// Closes pages in every module built so far, not just the active one.
		/// </summary>
		public void CloseDocPages()
		{
			foreach (var pm in m_ProjectModuleUIs)
				pm.CloseDocPages();
		}

		// frees up resources by destroying controls
		public void OnCloseProject()
		{
			foreach (var pm in m_ProjectModuleUIs)
				pm.OnCloseProject();

			// Module UIs are closed before the project tab is removed; the active module is read
			// afterwards to save its name for the next InitTabs.
			Proj.MainFrmOps.ViewsContainer.TabPages.Remove(ProjectContainer);
			if (ActiveModule != null)
				ilStandardLIB.SaveSetting(ilStandardLIB.RegKey("Extraxion"), LastActiveModule, ActiveModule.ModuleSpec.ToString(), Microsoft.Win32.RegistryValueKind.String);
		}

		public bool IsOnActivePanel(Control ctrl)
		{
			if (ActiveModule != null)
				return ActiveModule.IsOnActivePanel(ctrl);
			return false;
		}

		/// <summary>
		/// Always returns false, so SetLockedMeasurementLayers unlocks each measurement layer it
		/// visits.
		/// </summary>
		public bool MeasurementIsLocked(System.Guid msrmntGID)
		{
			return false;
		}

		private void SetLockedMeasurementLayers(object obj)
		{
			// Objects that are not document controls, and controls without a vdDocument, are
			// ignored.
			IDocCtrl dctrl = obj as IDocCtrl;
			if (dctrl == null)
				return;
			vdDocument vDoc = dctrl.vdDoc;
			if (vDoc != null)
			{
				foreach (vdLayer layer in vDoc.Layers)
					if (layer.IsMeasurementLayer())
						layer.Lock = MeasurementIsLocked(new Guid(vdLayerExt.MeasurementGID(layer)));
			}
		}

		protected void RefreshLocked(bool updateDocs)
		{
			// Nothing is refreshed when updateDocs is false; HandleNotification calls it that way.
			if (updateDocs)
			{
				// Refresh locked mrmnts in drawings
				foreach (DevExpress.XtraTab.XtraTabPage p in DocsContainer.TabPages)
				{
					ContainerControl chldView = DocsContainer.FormInTabPage(p);
					SetLockedMeasurementLayers(chldView);
				}
			}
		}
		#endregion

		#region helper functions

		public void ClearUndoLists(Guid drawingId)
		{
			// undo commands are stored with the corresponding doc-view
			for (int iView = 0; iView < DocsContainer.TabPages.Count; iView++)
			{
				// by casting with as rather than with () we avoid exceptions for views other than DocView
				IDocCtrl view = DocsContainer.FormInTabPage(DocsContainer.TabPages[iView]) as IDocCtrl;
				// Guid.Empty clears the undo lists of every doc view in the active module; any
				// other id clears only views whose drawing GID matches it.
				if (view != null && (drawingId == Guid.Empty || drawingId == new Guid(vdDocumentExt.DrawingGID(view.vdDoc))))
					view.m_ActionsList.Clear();
			}
		}

		public List<VectorDraw.Professional.vdObjects.vdDocument> GetOpenSheets(DrawingOperationMode dm, bool lockedSheetsOnly)
		{
			List<VectorDraw.Professional.vdObjects.vdDocument> openSheets = new List<VectorDraw.Professional.vdObjects.vdDocument>();

			for (int iView = 0; iView < DocsContainer.TabPages.Count; iView++)
			{
				var view = DocsContainer.FormInTabPage(DocsContainer.TabPages[iView]);
				// With lockedSheetsOnly set, read-only views are skipped; the mode test is a
				// bitwise AND, so a sheet matches if its mode shares any bit with dm.
				if (view is IDocCtrl && (!lockedSheetsOnly || !(view as IDocCtrl).FrmIsReadOnly))
				{
					var sheetMode = (view as IDocCtrl).vdDoc.OperationMode();
					if ((sheetMode & dm) != 0)
						openSheets.Add((view as IDocCtrl).vdDoc);
				}
			}
			return openSheets;
		}

		/// <summary>
		/// Reports false (not handled) when no module is active.
		/// </summary>
		public bool DoDocEvent(KeyEventArgs e)
		{
			if (ActiveModule != null)
				return ActiveModule.DoDocEvent(e);
			return false;
		}

		public string SelectModule(Activatar.lncModules mdl)
		{
			// Searches only when a different module is wanted; an unknown or unlicensed module
			// leaves the selection as it is, and the returned name tells the caller which module
			// is actually selected, or null.
			if (ModulesContainer.SelectedTabPage == null || ModulesContainer.SelectedTabPage.Name != mdl.ToString())
				foreach (DevExpress.XtraTab.XtraTabPage p in ModulesContainer.TabPages)
					if (mdl.ToString() == p.Name)
					{
						// This selection runs the changing and changed handlers, so the outgoing
						// module can cancel it, and the name returned is then the old page's.
						ModulesContainer.SelectedTabPage = p;
						break;
					}

			return ModulesContainer.SelectedTabPage == null ? null : ModulesContainer.SelectedTabPage.Name;
		}

		#endregion

		#region INotificationClient implementation

		public bool HandleNotification(INotificationMessage message)
		{
			if (message is ProjectViewNotificationMessage)
			{
				ProjectViewNotificationMessage notificationMessage = message as ProjectViewNotificationMessage;
				// Only project view messages for this project are acted on; every message returns
				// true.
				if (notificationMessage.ProjId == Proj.ProjGID)
				{
					switch (notificationMessage.Code)
					{
						case ProjectViewNotificationCode.pncShowMeasurementProperties:
							// The message data is passed as text to the current operation mode,
							// and only when a mode exists.
							if (CurOperationModeBase != null)
								CurOperationModeBase.EditMeasurement(notificationMessage.Data.ToString(), null);
							break;
						case ProjectViewNotificationCode.pncShowMeasurementInDrawing:
							// Passes the message data on; data that is not a document control is
							// ignored.
							SetLockedMeasurementLayers(notificationMessage.Data);
							break;
						case ProjectViewNotificationCode.pncUpdateAllDocuments:
							// Passes false, so no documents are updated.
							RefreshLocked(false);
							break;
					}
				}
			}
			return true;
		}

		#endregion
	}
}
