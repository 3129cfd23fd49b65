using ILVSLib;
using ILStandardLIB;
using bririzoLib.AppForms;
using exnLib;
using exnMediatorLib;

namespace drameNex
{
    // the views of the project's dock panels: its work packages, and the stand-in for the other modules' panels
    public class ProjectPanelsIntfc : MediatorIntfc
    {
        // the panel each action answers, in the order of ProjMdtrActions
        static readonly ProjectPanel[] s_Panels = { ProjectPanel.None, ProjectPanel.Drawings, ProjectPanel.WaitingPoints, ProjectPanel.VertAxisPanel, ProjectPanel.RebarElmntChain, ProjectPanel.Docs2d, ProjectPanel.ProjIfcProject, ProjectPanel.Props };
        readonly IProjectDomainExt m_Proj;

        public ProjectPanelsIntfc(MediatorBase mediatorBase, IProjectDomainExt proj) : base(mediatorBase)
        {
            m_Proj = proj;
        }

        public override object IntfcExec(ProjMdtrActions actionId, object prms)
        {
            if (actionId == ProjMdtrActions.prjPanelWpnts)
                return new ProjectDataView(actionId.ToString(), m_Proj.Services.ProjectsHostServices.WPs);
            return new ModulePanelStandIn(actionId.ToString(), ilStandardLIB.RsrcMngr.rsrcGet(exnLibExt.RsrcMainFrmName, s_Panels[(int)actionId] + ".Text"));
        }
    }
}
