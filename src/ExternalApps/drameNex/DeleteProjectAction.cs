/*
 * Deletes the current project from the datastore described by the parameter. When deletion yields
 * a non-empty GID, it clears the status entries that match that GID and shows a completion
 * message. A null or wrong-typed parameter ends in the ThrowExceptionSNH call before anything is
 * deleted.
 */
using System;
using ILVSLib;
using HostServices;

using bririzoLib;
using bririzoProject;

namespace drameNex
{
    public class DeleteProjectAction : ProjectAction
    {
        public DeleteProjectAction(Guid operationId, IProjectDomainExt proj)
            : base(operationId, proj)
        {
        }

        public override bool PerformAction(object prms)
        {
            DatastoreSpec dsSpec = prms as DatastoreSpec;
            if (dsSpec == null)
                ilLIB.ThrowExceptionSNH("Data store spec is null");

            Services services = new Services(new BririzoDataStores { Proj = dsSpec.Copy() });
            // With no current project, an empty string is passed as the project code.
            Guid projGid = services.ProjectsHostServices.DeleteProject(Proj != null ? Proj.ProjGID.ToString() : "");
            if (projGid != Guid.Empty)
            {
                // Clear Project Status
                services.AppMngmntHostServices.ClearObjectStatus(string.Format("%{0}%", projGid));

                // Project deletion completed.
                ilLIB.MsgBoxRsrc("ProjectDeletionCompleted", false);
            }

            return true;
        }
    }
}
