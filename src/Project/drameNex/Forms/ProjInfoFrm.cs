/*
 * Dialog for a project's code and title. Without an action it collects them for a new project, and
 * the caller reads them through ProjCode and ProjTitle. With an EditProjectDataAction it fills
 * from and writes back to the first row of the action's project data, and is editable only while
 * the action holds the lock.
 */
using System;
using System.Windows.Forms;

using ILVSLib;
using HostServices;

namespace drameNex
{
    // the code and title of a new project, or of the open project (read-only without the edit lock)
    public partial class ProjInfoFrm : Form
    {
        readonly Services m_Services;
        readonly EditProjectDataAction m_Action;

        public ProjInfoFrm(Guid operationId, Services services)
        {
            InitializeComponent();
            m_Services = services;
        }

        public ProjInfoFrm(Guid operationId, EditProjectDataAction action)
        {
            InitializeComponent();
            m_Action = action;
            m_Services = action.Services;
            txtProjCode.Text = action.ProjectData.Rows[0]["ProjCode"].ToString();
            txtProjTitle.Text = action.ProjectData.Rows[0]["ProjTitle"].ToString();
            txtProjCode.ReadOnly = txtProjTitle.ReadOnly = !action.DataLocked;
            btnOK.Enabled = action.DataLocked;
        }

        public string ProjCode { get { return txtProjCode.Text.Trim(); } }
        public string ProjTitle { get { return txtProjTitle.Text.Trim(); } }

        private void ProjInfoFrm_Load(object sender, EventArgs e)
        {
            if (m_Action != null)
                m_Action.WarnIfDataNotEditable();
        }

        // a code that another project has is refused
        private void btnOK_Click(object sender, EventArgs e)
        {
            // A new project has no GID of its own, so the empty string excludes no project and any
            // existing use of the code counts.
            string projGID = m_Action == null ? "" : m_Action.Proj.ProjGID.ToString();
            // Codes are compared after trimming. An edited project's own row is excluded, so
            // keeping its code, say A1, passes the check.
            if (Convert.ToInt32(m_Services.ProjectsHostServices.Datastore.Scalar("select count(*) from Project where ProjCode = @p0 and ProjGID <> @p1", ProjCode, projGID)) > 0)
            {
                ilLIB.MsgBoxRsrc("ProjectCodeExists", true);
                return;
            }
            if (m_Action != null)
            {
                // Written only after the check passes, so a refused code leaves the row unchanged.
                m_Action.ProjectData.Rows[0]["ProjCode"] = ProjCode;
                m_Action.ProjectData.Rows[0]["ProjTitle"] = ProjTitle;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
