/*
 * Dialogs that show a project action's DataTable in a grid, editable only while the action holds
 * its data lock. Without the lock the grid is read-only, adding, deleting and OK are off, and a
 * warning shows on load. One subclass sets up the categories table and stamps new rows with ids;
 * the other sets up the parameters table, where only values can change.
 */
using System;
using System.Data;
using System.Windows.Forms;

using bririzoProject;

namespace drameNex
{
    // a table of a project action in a grid; read-only, with the warning, without the action's edit lock
    public partial class GridEditFrm : Form
    {
        readonly ProjectAction m_Action;

        protected GridEditFrm(ProjectAction action, DataTable table)
        {
            InitializeComponent();
            m_Action = action;
            grdData.DataSource = table;
            grdData.ReadOnly = !action.DataLocked;
            // Add, delete and OK follow the lock; subclasses may switch add and delete off again
            // after this runs.
            grdData.AllowUserToAddRows = grdData.AllowUserToDeleteRows = btnOK.Enabled = action.DataLocked;
        }

        private void GridEditFrm_Load(object sender, EventArgs e)
        {
            m_Action.WarnIfDataNotEditable();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits the cell being edited, so its value reaches the table before the dialog
            // closes.
            grdData.EndEdit();
            DialogResult = DialogResult.OK;
        }
    }

    public class MeasurementCategsFrm : GridEditFrm
    {
        readonly EditProjectCategoriesAction m_Action;

        public MeasurementCategsFrm(EditProjectCategoriesAction action) : base(action, action.Categories)
        {
            m_Action = action;
            Text = "Measurement categories";
            action.Categories.TableNewRow += Categories_TableNewRow;
        }

        protected override void OnLoad(EventArgs e)
        {
            foreach (DataGridViewColumn col in grdData.Columns)
                col.Visible = string.Compare(col.DataPropertyName, "MCNo", true) == 0 || string.Compare(col.DataPropertyName, "MCName", true) == 0;
            base.OnLoad(e);
        }

        private void Categories_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // New rows get a fresh GID and the project's GID, neither of which the grid shows.
            e.Row["MCGID"] = Guid.NewGuid().ToString();
            e.Row["ProjGID"] = m_Action.Proj.ProjGID.ToString();
        }
    }

    // the values over the program's defaults; numbers and names stay
    public class MeasurementParamsFrm : GridEditFrm
    {
        public MeasurementParamsFrm(EditProjectParametersAction action) : base(action, action.ProjectParameters)
        {
            Text = "Measurement parameters";
            // Set after the base constructor, so rows cannot be added or removed even while the
            // lock is held.
            grdData.AllowUserToAddRows = grdData.AllowUserToDeleteRows = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            grdData.Columns["MPNo"].ReadOnly = grdData.Columns["MPName"].ReadOnly = true;
            base.OnLoad(e);
        }
    }
}
