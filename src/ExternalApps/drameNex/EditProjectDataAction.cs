/*
 * Edits the project's main data in ProjInfoFrm, passing this action so the form can reach
 * ProjectData, the first table of the loaded dataset. On OK the changes are saved and
 * ProjectDataChanged is sent. ReleaseLocks is called after the dialog closes either way.
 */
using System;
using System.Data;
using System.Windows.Forms;

using ILVSLib;
using HostServices;
using ILVSLib.Notifications;

using bririzoLib;
using bririzoProject;

namespace drameNex
{
    public class EditProjectDataAction : ProjectAction
    {
        public EditProjectDataAction(Guid operationId, IProjectDomainExt proj)
            : base(operationId, proj)
        {
        }

        public override bool PerformAction(object prms)
        {
            LoadData();
            // NewProjectAction uses the same form class, built with a Services object instead of
            // an action.
            using (ProjInfoFrm frm = new ProjInfoFrm(OperationId, this))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SaveChanges();
                    NotificationsManager.SendNotification(new ProjectDomainNotificationMessage(ProjectDomainNotificationCode.ProjectDataChanged, Proj.ProjGID, null));
                }
                ReleaseLocks();
            }
            return true;
        }

        public DataTable ProjectData
        {
            get { return m_Dataset.Tables[0]; }
        }
        
        public override DataItem[] ActionItems
        {
            get { return new DataItem[] { DataItem.Project }; }
        }
        public override string[] ItemsCode
        {
            get
            {
                return new string[] { Proj.ProjGID.ToString() };
            }
        }
    }
}
