/*
 * Lets the user edit the project's measurement categories in a modal form that reads the
 * Categories table of this action. On OK the changes are saved and two notifications go out: the
 * categories change and the project-in-images view change. ReleaseLocks is then called whether the
 * dialog was confirmed or not.
 */
using System;
using System.Data;
using System.Windows.Forms;

using ILVSLib;
using HostServices;

using bririzoLib;
using bririzoProject;
using ILStandardLIB;
using ILVSLib.Notifications;

namespace drameNex
{
    public class EditProjectCategoriesAction : ProjectAction
    {
        public EditProjectCategoriesAction(Guid operationId, IProjectDomainExt proj)
            : base(operationId, proj)
        {
        }

        public override bool PerformAction(object prms)
        {
            // LoadData runs before the form is built, because the form reads Categories from
            // m_Dataset.
            LoadData();
            using (MeasurementCategsFrm frm = new MeasurementCategsFrm(this))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SaveChanges();
                    NotificationsManager.SendNotification(new ProjectDomainNotificationMessage(ProjectDomainNotificationCode.ProjectCategoriesChanged, Proj.ProjGID, null));
                    NotificationsManager.SendNotification(new ProjectViewNotificationMessage(ProjectViewNotificationCode.ProjectInImagesChanged, Proj.ProjGID, null));
                }
                ReleaseLocks();
            }
            return true;
        }

        public DataTable Categories
        {
            // Categories is the first table of the dataset that LoadData fills.
            get { return m_Dataset.Tables[0]; }
        }

        public override DataItem[] ActionItems
        {
            get { return new DataItem[] { DataItem.ProjMeasurementCategs }; }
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
