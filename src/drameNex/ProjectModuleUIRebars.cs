using System.Linq;
using System.Windows.Forms;

using ILVSLib;
using ILStandardLIB;

using HostServices;
using Activatar;
using Licensing;

using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraBars.Docking;

using exnLib;

namespace drameNex
{
	public class ProjectModuleUIRebars: ProjectModuleMsrmnts2dUI
	{
		protected override DrawingOperationMode DrawingOperation { get { return DrawingOperationMode.kRebars2d; } }

		public override lncModules ModuleSpec { get { return lncModules.lncRebars2dMulti; } }

		#region constructors and init

		public ProjectModuleUIRebars(ProjectUI projectUI, exnLib.ProjectPanel modulePanels, XtraTabPage modulePage) : base(projectUI, modulePanels, modulePage)
		{
		}

		// the order of the arguments passed is important because every next control is docked at the top of the previous 
		public override void CreatePanels(exnLib.ProjectPanel projPanels)
		{
			// The panel is added only when the project's panel set includes RebarElmntChain;
			// otherwise pnlElmntChain stays null and floating is not enabled.
			var pnlElmntChain = exnLib.ProjectPanelsLib.PanelExists(projPanels, ProjectPanel.RebarElmntChain) ? AddPanel(ProjectPanel.RebarElmntChain.ToString(), null) : null;
			if (pnlElmntChain != null)
				pnlElmntChain.Options.AllowFloating = true;

			if (Container == null)
				return;
			SaveOrder(Container);
			pnlElmntChain.Visibility = LicenseController.LicCtrl.ModuleIsAvailable(lncModules.lncRebars2dMulti) ? DockVisibility.Visible : DockVisibility.Hidden;

			// A panel that is already active for the project is kept; this panel becomes active
			// only when none is.
			if (m_dmProj.ActivePanel == null)
				SetActivePanel(pnlElmntChain, true);
		}

		// the controls passed from DM should be marked as MdiChild so that to be forwarded by the Dock Manager when activated
		// otherwise message transfer is not allways active, e.g. on 2-panel arrangements
		protected override System.Windows.Forms.UserControl PanelCtrl(DockPanel panel)
		{
			return Proj.MdtrExec(ProjMdtrActions.GetRebarElmntChainUI, null, false) as UserControl;
		}

		/// <summary>
		/// Depth-first search: each child is tested, then its whole subtree, before the next
		/// sibling. Returns the first IRebarElmntCtrl found, or null when the tree has none.
		/// </summary>
		private IRebarElmntCtrl GetRebarElmntCtrl(Control parent)
		{
			IRebarElmntCtrl rebarCtrl = null;
			foreach (Control ctrl in parent.Controls)
			{
				if (ctrl is IRebarElmntCtrl)
					return ctrl as IRebarElmntCtrl;
				if ((rebarCtrl = GetRebarElmntCtrl(ctrl)) != null)
					break;
			}
			return rebarCtrl;
		}

		public override bool ModuleChanging(TabPageChangingEventArgs e)
		{
			bool result = base.ModuleChanging(e);
			// The rebar control is saved only when the base class allows the page change, so a
			// refused change saves nothing.
			if (result)
			{
				IRebarElmntCtrl rbrElmntCtrl = GetRebarElmntCtrl(e.PrevPage);
				if (rbrElmntCtrl != null)
					rbrElmntCtrl.Save(false);
			}
			return result;
		}
		#endregion
	}
}
