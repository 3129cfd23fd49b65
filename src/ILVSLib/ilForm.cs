/*
 * Base form that records, at load, its size and the width of every column in each TreeList nested
 * anywhere in its controls, so that a ResetLayout popup item can restore them.
 * PrepareDXPopupMenuItem builds a control's context menu. The first call adds an Excel export
 * item, and each named item sends its clicks to HandleDXItemOnClick, which derived forms may
 * override. The export item shows a save dialog and then calls ExportFormToXLS. PrepareControls
 * gives a BarManager a list of blank images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using ILStandardLIB;

namespace ILVSLib
{
    // base of the program's forms: layout kept between sessions, shared images, Excel export, popup items
    public class ilForm : Form
    {
        protected ToolTipController ttcCommon = new ToolTipController();
        Size m_DefaultSize;
        /// <summary>
        /// Filled once in OnLoad and read only by the ResetLayout branch, so columns added after
        /// load are not reset.
        /// </summary>
        Dictionary<TreeListColumn, int> m_DefaultWidths = new Dictionary<TreeListColumn, int>();

        public ilForm()
        {
        }

        public ilForm(Guid operationId)
        {
            OperationId = operationId;
        }

        public Guid OperationId { get; private set; }
        public bool FrmIsReadOnly { get; set; }
        public string FrmLayoutVersion { get; set; }

        public IEnumerable<TreeList> TreeLists
        {
            get { return FindTreeLists(this, new List<TreeList>()); }
        }

        /// <summary>
        /// Depth-first walk that appends to one shared list. It does not look inside a TreeList, so
        /// a TreeList nested in another TreeList is not collected.
        /// </summary>
        static List<TreeList> FindTreeLists(Control parent, List<TreeList> res)
        {
            foreach (Control ctrl in parent.Controls)
                if (ctrl is TreeList)
                    res.Add(ctrl as TreeList);
                else
                    FindTreeLists(ctrl, res);
            return res;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Captured before base.OnLoad raises the Load event, so layout changes made by Load
            // handlers are not taken as the defaults.
            m_DefaultSize = Size;
            foreach (TreeList tl in TreeLists)
                foreach (TreeListColumn col in tl.Columns)
                    m_DefaultWidths[col] = col.Width;
            base.OnLoad(e);
        }

        protected virtual void FixColmnsVisibility()
        {
        }

        public virtual void SetControlsLayoutVersion()
        {
            FrmLayoutVersion = GetType().Name;
        }

        public virtual void ExportFormToXLS(string XLSFilename)
        {
            ilLIB.ExportFormControls(XLSFilename, this, null);
        }

        // the image list the bar items' ImageIndex values refer to (blank placeholders)
        protected void PrepareControls(BarManager bm)
        {
            ImageList images = new ImageList();
            // Eleven blank 16x16 bitmaps, so ImageIndex values 0 to 10 on the bar items all
            // resolve.
            for (int i = 0; i < 11; i++)
                images.Images.Add(new Bitmap(16, 16));
            bm.Images = images;
        }

        // adds an item to the control's popup menu, which the framework opens with its Excel export item
        public void PrepareDXPopupMenuItem(Control ctrl, string itemName)
        {
            // Only a control with no menu yet gets the export item; a menu that already exists is
            // reused as it is and gets none.
            if (ctrl.ContextMenuStrip == null)
            {
                ctrl.ContextMenuStrip = new ContextMenuStrip();
                ctrl.ContextMenuStrip.Items.Add(ilStandardLIB.RsrcMngr.GetStrRsrc("ExportToXLS"), null, ExportToXLS_Click).Name = "ExportToXLS";
            }
            // The item's Name is the resource key, and HandleDXItemOnClick compares against it.
            ctrl.ContextMenuStrip.Items.Add(ilStandardLIB.RsrcMngr.GetStrRsrc(itemName), null, HandleDXItemOnClick).Name = itemName;
        }

        void ExportToXLS_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = MsgsConsts.XLSFileFilter;
                if (dlg.ShowDialog() == DialogResult.OK)
                    ExportFormToXLS(dlg.FileName);
            }
        }

        protected virtual void HandleDXItemOnClick(object sender, EventArgs args)
        {
            // Items other than ResetLayout are left to overrides. A reset puts back the size and
            // widths saved in OnLoad.
            if ((sender as ToolStripItem).Name != "ResetLayout")
                return;
            Size = m_DefaultSize;
            foreach (KeyValuePair<TreeListColumn, int> width in m_DefaultWidths)
                width.Key.Width = width.Value;
        }
    }
}
