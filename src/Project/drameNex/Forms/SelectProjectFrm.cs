/*
 * Dialog listing projects from the given table; double-clicking a row accepts it, and ProjGID
 * returns the selected row's GID.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace drameNex
{
    // a project of the server's list (ProjGID, ProjCode, ProjTitle)
    public partial class SelectProjectFrm : Form
    {
        public SelectProjectFrm(DataTable projects)
        {
            InitializeComponent();
            // The computed column is added to the caller's own table. A row with code P01 and
            // title Bridge shows as "P01 - Bridge".
            projects.Columns.Add("Descr", typeof(string), "ProjCode + ' - ' + ProjTitle");
            lbProjects.DataSource = projects;
            lbProjects.DisplayMember = "Descr";
        }

        public Guid ProjGID
        {
            // Gives Guid.Empty when nothing is selected.
            get { return lbProjects.SelectedItem == null ? Guid.Empty : new Guid((lbProjects.SelectedItem as DataRowView)["ProjGID"].ToString()); }
        }

        private void lbProjects_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
