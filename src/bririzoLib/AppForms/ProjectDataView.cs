using System.Data;
using System.Windows.Forms;

using ILVSLib;

namespace bririzoLib.AppForms
{
    // a dock panel view: a read-only grid over a table of the project
    public class ProjectDataView : UserControl, IMainCtrl
    {
        readonly DataGridView grdData = new DataGridView();

        public ProjectDataView(string name, DataTable table)
        {
            Name = name;
            grdData.Dock = DockStyle.Fill;
            grdData.ReadOnly = true;
            grdData.AllowUserToAddRows = false;
            grdData.DataSource = table;
            Controls.Add(grdData);
        }

        public void DoActivate()
        {
            grdData.Focus();
        }
    }
}
