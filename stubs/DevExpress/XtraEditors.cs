// Stand-in for DevExpress XtraEditors (DevExpress WinForms suite, not available): XtraMessageBox over the WinForms
// MessageBox, and the DevExpress.XtraGrid.Views.Grid namespace that drameNex imports.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    // Placeholder: nothing uses it; it only makes the namespace exist, since drameNex imports the namespace.
    public sealed class GridView
    {
        private GridView()
        {
        }
    }
}
