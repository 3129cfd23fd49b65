/*
 * Imports a project into the datastore given as the parameter. GetProjectTables lets the user pick
 * a project from an offline store and loads its tables. The target services then adjust the
 * project code in that dataset and save all its tables under the ImportingProject label.
 */
using System;
using System.Data;

using HostServices;
using ILVSLib.Notifications;

using bririzoLib;
using bririzoProject;
using ILVSLib;

namespace drameNex
{
    public class ImportProjectAction : ProjectAction
    {
        public ImportProjectAction(Guid operationId, IProjectDomainExt proj)
            : base(operationId, proj)
        {
        }

        public override bool PerformAction(object prms)
        {
            DatastoreSpec dsSpec = prms as DatastoreSpec;
            // A null or wrong-typed parameter returns false before any dialog opens.
            if (dsSpec == null) return false;

            DataSet dsetProject = GetProjectTables(dsSpec);
            if (dsetProject == null) return false;

            Services services = new Services(new BririzoDataStores { Proj = dsSpec });
            // AdjustProjCode changes the dataset before the save, so the save writes the adjusted
            // code.
            services.ProjectsHostServices.AdjustProjCode(OperationId, dsetProject);
            services.ProjectsHostServices.SaveProjectTables(OperationId, dsetProject, "ImportingProject", null);

            return true;
        }

        /// <summary>
        /// A fresh OFFLINE spec drives the selection. An empty GID from SelectProject yields null,
        /// which PerformAction treats as a stop and returns false.
        /// </summary>
        private DataSet GetProjectTables(DatastoreSpec dsSpecServer)
        {
            DatastoreSpec dsSpec = new DatastoreSpec();
            dsSpec.AppMode = ApplicationMode.OFFLINE;
            Services services = new Services(new BririzoDataStores { Proj = dsSpec });
            Guid projGId = services.ProjectsHostServices.SelectProject(OperationId, null);
            return (projGId == Guid.Empty) ? null : services.ProjectsHostServices.LoadProjectTables(OperationId, projGId, Guid.NewGuid(), null);
        }
    }
}
