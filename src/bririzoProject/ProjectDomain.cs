/*
 * An open project: it holds its GID, data services built over dsSpec.Copy(), a drawings manager
 * and a mediator. When asked to register, the mediator sends ProjectUIAction to a ProjectUIIntfc
 * and every other ProjMdtrActions value to one shared ProjectPanelsIntfc. MdtrExec forwards calls
 * to this mediator.
 */
using System;

using ILVSLib;
using ILVSLib.DrngMngmnt;
using HostServices;
using exnMediatorLib;
using drameNex;

namespace bririzoProject
{
    // an open project on its own copy of the datastore spec: its data services, the host frame and the mediator that serves its views and actions
    public class ProjectDomain : IProjectDomainExt
    {
        readonly MediatorBase m_Mediator = new MediatorBase();

        public ProjectDomain(Guid operationId, DatastoreSpec dsSpec, Guid projGID, bool registerIntfcs)
        {
            ProjGID = projGID;
            Services = new Services(new BririzoDataStores { Proj = dsSpec.Copy(), ProjGID = projGID });
            ProjectDrawingsManagement = new ProjectDrawingsManagement();
            // Without registration no handler is added, but the domain still carries its data
            // services and drawings manager.
            if (!registerIntfcs)
                return;
            m_Mediator.Register(ProjMdtrActions.ProjectUIAction, new ProjectUIIntfc(m_Mediator, this));
            ProjectPanelsIntfc panels = new ProjectPanelsIntfc(m_Mediator, this);
            foreach (ProjMdtrActions action in Enum.GetValues(typeof(ProjMdtrActions)))
                if (action != ProjMdtrActions.ProjectUIAction)
                    m_Mediator.Register(action, panels);
        }

        public Guid ProjGID { get; private set; }
        public Services Services { get; private set; }
        public IProjectUI ProjUI { get; set; }
        public IProjectDrawingsManagement ProjectDrawingsManagement { get; private set; }
        public IMainFrmOps MainFrmOps { get { return ilLIB.MainFrmIntfc; } }

        public ProjectType ProjType
        {
            // Read from the datastore on every access rather than kept.
            get { return (ProjectType)ilLIB.o2i(Services.ProjectsHostServices.Datastore.Scalar("select ProjType from Project where ProjGID = @p0", ProjGID.ToString()), 0); }
        }

        public object MdtrExec(ProjMdtrActions action, object prms = null, bool mustBeHandled = false)
        {
            return m_Mediator.Exec(action, prms, mustBeHandled);
        }
    }
}
