/*
 * Base for project actions that load their tables from the datastore, take an edit lock on the
 * matching objects and save back only while locked. Each ActionItems entry is paired by index with
 * the ItemsCode entry used as its ProjGID filter. SaveChanges writes only if LoadData obtained the
 * lock, and ReleaseLocks drops the objects back to in-use. CloseProjectAction lets go of the
 * project entirely and notifies the application.
 */
using System;
using System.Data;

using ILVSLib;
using ILVSLib.Notifications;
using HostServices;

namespace bririzoProject
{
    public static class ProjDBCols
    {
        public const string ProjMeasurementParams = "ProjMeasurementParams";
    }

    public static class MSRMNTS_DBCols
    {
        public const string MPValue = "MPValue";
    }

    // an action on a project: LoadData reads the tables of its ActionItems (rows of ItemsCode) and takes the
    // edit lock on them; without the lock its data is read-only; SaveChanges writes them back, ReleaseLocks frees them
    public abstract class ProjectAction
    {
        protected DataSet m_Dataset = new DataSet();
        bool m_DataLocked;

        protected ProjectAction(Guid operationId, IProjectDomainExt proj)
        {
            OperationId = operationId;
            Proj = proj;
        }

        public Guid OperationId { get; private set; }
        public IProjectDomainExt Proj { get; private set; }
        public Services Services { get { return Proj.Services; } }
        public bool DataLocked { get { return m_DataLocked; } }

        public virtual DataItem[] ActionItems { get { return new DataItem[0]; } }
        public virtual string[] ItemsCode { get { return new string[0]; } }

        public abstract bool PerformAction(object prms);

        public virtual void LoadData()
        {
            // A fresh dataset on each call, so tables from an earlier load are discarded.
            m_Dataset = new DataSet();
            for (int i = 0; i < ActionItems.Length; i++)
                m_Dataset.Tables.Add(Services.ProjectsHostServices.Datastore.LoadTable(ActionItems[i].ToString(),
                    string.Format("select * from {0} where ProjGID = '{1}'", ActionItems[i], ItemsCode[i]), false));
            // Whether the lock was obtained is kept. With the base's empty lists no table is
            // loaded, but the lock call still runs.
            m_DataLocked = Services.AppMngmntHostServices.SetObjectsMode(Services.GetObjectIds(ActionItems, ItemsCode), ObjectUseMode.Edit, null);
        }

        public virtual void SaveChanges()
        {
            if (m_DataLocked)
                foreach (DataTable dt in m_Dataset.Tables)
                    Services.ProjectsHostServices.Datastore.SaveTable(dt);
        }

        public void ReleaseLocks()
        {
            if (m_DataLocked)
                Services.AppMngmntHostServices.SetObjectsMode(Services.GetObjectIds(ActionItems, ItemsCode), ObjectUseMode.InUse, null);
            m_DataLocked = false;
        }

        public void WarnIfDataNotEditable()
        {
            if (!m_DataLocked)
                ilLIB.MsgBoxRsrc("DataNotEditable", false);
        }
    }

    public class CloseProjectActionParameters
    {
        public IProjectDomainExt Proj { get; set; }
    }

    // the user no longer uses the project; the host closes its window
    public class CloseProjectAction : ProjectAction
    {
        public CloseProjectAction(Guid operationId, IProjectDomainExt proj)
            : base(operationId, proj)
        {
        }

        public override bool PerformAction(object prms)
        {
            // The project comes from the parameters, not from the action's own Proj, and prms must
            // be a CloseProjectActionParameters.
            IProjectDomainExt proj = (prms as CloseProjectActionParameters).Proj;
            proj.Services.AppMngmntHostServices.SetObjectsMode(
                proj.Services.GetObjectIds(new DataItem[] { DataItem.Project }, new string[] { proj.ProjGID.ToString() }),
                ObjectUseMode.None, null);
            // Use mode None lets go of the project; the result returned is whatever sending the
            // notification returns.
            return NotificationsManager.SendNotification(new ApplicationNotificationMessage(ApplicationNotificationCode.CloseProject, proj));
        }
    }
}
