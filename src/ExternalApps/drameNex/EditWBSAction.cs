/*
 * Edits the project's work breakdown structure. The static EditWBS picks the editor by license:
 * the AMP products get the external-program action, the talrevia product gets the item-selection
 * action, and every other case uses this class. Here, PerformAction loads the data and runs
 * WBSEditFrm.EditWPs; on success it saves, notifies and refreshes the buttons, and it always
 * releases locks in a finally block.
 */
using System;
using System.Data;
using System.Windows.Forms;

using ILVSLib;
using HostServices;
using Licensing;

using bririzoLib;
using bririzoProject;
using ILStandardLIB;
using ILVSLib.Notifications;

namespace drameNex
{
    public class EditWBSAction : ProjectAction
    {
        public EditWBSAction(Guid operationId, IProjectDomainExt proj)
            : base(operationId, proj)
        {
        }

        // Pozlarımızda items kontrolü kullanılırken wbs, ampwbsedit ile yapılacağı için 
        // bulunduğumuz yere kontrol ekledim.
        public static bool EditWBS(Guid operationId, IProjectDomainExt proj, object prms)
        {
            // Only the talrevia branch receives prms; both other branches pass null.
            if (LicenseController.LicCtrl.IsAMPHYMProduct || LicenseController.LicCtrl.IsAMPKHYMProduct)
                return new AMPEditWBSAction(operationId, proj).PerformAction(null);
            else if (LicenseController.LicCtrl.IsTalreviaProduct)
                return new talreviaEditWBSAction(operationId, proj).PerformAction(prms);
            else 
                return new EditWBSAction(operationId, proj).PerformAction(null);
        }

        public override bool PerformAction(object prms)
        {
            LoadData();
            using (WBSEditFrm frm = new WBSEditFrm(this))
            {
                try
                {
                    // Saving, notifying and the button refresh happen only when EditWPs returns
                    // true.
                    if (frm.EditWPs())
                    {
                        SaveChanges();
                        NotificationsManager.SendNotification(new ProjectDomainNotificationMessage(ProjectDomainNotificationCode.WPsTableChanged, Proj.ProjGID, null));

                        ILVSLib.Notify.SetButtons(Proj.ProjGID);
                    }
                }
                finally
                {
                    // The finally block releases the locks even when editing or saving throws.
                    ReleaseLocks();
                }
            }
            return true;
        }

        /// <summary>
        /// WBS is the first table of the loaded dataset, exposed for the edit form.
        /// </summary>
        public DataTable WBS
        {
            get { return m_Dataset.Tables[0]; }
        }

        public override DataItem[] ActionItems
        {
            get { return new DataItem[] { DataItem.WPs }; }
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
