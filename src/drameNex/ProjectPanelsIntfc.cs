using System.Data;

using ILVSLib;
using bririzoLib.AppForms;
using exnMediatorLib;

namespace drameNex
{
    // the views of the project's dock panels: its work packages, and the project's own data for the others
    public class ProjectPanelsIntfc : MediatorIntfc
    {
        readonly IProjectDomainExt m_Proj;

        public ProjectPanelsIntfc(MediatorBase mediatorBase, IProjectDomainExt proj) : base(mediatorBase)
        {
            m_Proj = proj;
        }

        public override object IntfcExec(ProjMdtrActions actionId, object prms)
        {
            if (actionId == ProjMdtrActions.prjPanelWpnts)
                return new ProjectDataView(actionId.ToString(), m_Proj.Services.ProjectsHostServices.WPs, null);
            DataTable project = m_Proj.Services.ProjectsHostServices.Datastore.LoadTable("Project", string.Format("select * from Project where ProjGID = '{0}'", m_Proj.ProjGID), false);
            return new ProjectDataView(actionId.ToString(), project, actionId == ProjMdtrActions.GetRebarElmntChainUI ? m_Proj.Services.ProjectsHostServices.Datastore : null);
        }
    }
}
