/*
 * Routes project UI commands that arrive through the mediator. IntfcExec accepts only the project
 * UI action id and dispatches on the parameter's action to edit categories, data, parameters or
 * WBS, or to export, all on the project given at construction. Every path returns null.
 */
using System;
using System.Windows.Forms;

using ILVSLib;
using ILStandardLIB;

using VectorDraw.Professional.vdObjects;

using HostServices;

using exnLib;
using exnLib.exnServices;

using exnMediatorLib;

namespace drameNex
{
	public class ProjectUIIntfc : MediatorIntfc
	{
		public IProjectDomainExt m_Proj;

		#region Predefined methods

		/// <summary>
		/// Static helper that deletes the project held by the application data stores, not an
		/// instance's m_Proj, and returns the action's result.
		/// </summary>
		public static bool DeleteProjectAction()
		{
			return new DeleteProjectAction(Guid.Empty, null).PerformAction(ExnAppServices.ExnDataStores.Proj);
		}

		#endregion

		#region Constructors
		public ProjectUIIntfc(MediatorBase mediatorBase, IProjectDomainExt proj) : base(mediatorBase)
		{
			m_Proj = proj;
		}

		#endregion


		public override object IntfcExec(ProjMdtrActions actionId, object prms)
		{
			switch (actionId)
			{
				case ProjMdtrActions.ProjectUIAction:
					return ExecAction(prms as ProjectUIActionPrms);
			}
			return null;
		}

		private object ExecAction(ProjectUIActionPrms prms)
		{
			switch (prms.ActionId)
			{
				case ProjectUIAction.EditCategories:
						new EditProjectCategoriesAction(prms.OperationId, m_Proj).PerformAction(null);
					break;
				case ProjectUIAction.EditData:
					new EditProjectDataAction(prms.OperationId, m_Proj).PerformAction(null);
					break;
				case ProjectUIAction.EditParams:
					new EditProjectParametersAction(prms.OperationId, m_Proj).PerformAction(null);
					break;
				case ProjectUIAction.EditWBS:
					EditWBSAction.EditWBS(prms.OperationId, m_Proj, null);
					break;
				case ProjectUIAction.Export:
					// The completion message is shown only when the export action reports success.
					if (new ExportProjectAction(prms.OperationId, m_Proj).PerformAction(ExnAppServices.ExnDataStores.Proj))
						ilLIB.MsgBoxRsrc("ProjectExportCompleted", false);
					break;
			}
			return null;
		}
	}
}
