using System.Data;
using System.Windows.Forms;

using ILVSLib;
using ILVSLib.Datastores;
using ILStandardLIB;
using exnLib;

namespace bririzoLib.AppForms
{
    // a dock panel view: a grid over a table of the project; with a datastore its edits are saved back
    public class ProjectDataView : UserControl, IMainCtrl, IRebarElmntCtrl
    {
        readonly DataGridView grdData = new DataGridView();
        readonly DataTable m_Table;
        readonly Datastore m_Datastore;

        public ProjectDataView(string name, DataTable table, Datastore datastore)
        {
            Name = name;
            m_Table = table;
            m_Datastore = datastore;
            grdData.Dock = DockStyle.Fill;
            grdData.ReadOnly = datastore == null;
            grdData.AllowUserToAddRows = false;
            grdData.DataSource = table;
            Controls.Add(grdData);
        }

        public void DoActivate()
        {
            grdData.Focus();
        }

        public void Save(bool askUser)
        {
            grdData.EndEdit();
            if (m_Datastore == null || m_Table.GetChanges() == null)
                return;
            if (!askUser || MessageBox.Show(ilStandardLIB.RsrcMngr.GetStrRsrc("SaveChanges"), Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                m_Datastore.SaveTable(m_Table);
        }
    }
}
