/*
 * Module UI for 2D measurement documents held in tab pages. Most properties read the document
 * control of the selected tab and fall back to null, false or true when no tab holds one. Copying
 * measurements takes two steps: CopyVisible flags the current document as the copy source; later,
 * CanPaste and PasteMeasurements find that flagged document among all tabs and paste into the
 * current one.
 */
using System.Data;

using System.Windows.Forms;

using ILVSLib;
using ILVSLib.Notifications;

using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

using DevExpress.XtraTab;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using bririzoLib;
using bririzoLib.AppForms;

using bririzoLib.MenuMngr;
using Extensions;
using Licensing;
using ILVSLib.Datastores;
using ILVSLib.TempTables;
using VectorDraw.Professional.vdCollections;
using ILStandardLIB;
using VectorDraw.Professional.vdObjects.CommandAction;
using VectorDraw.geometry;
using ILVSLib.DrngMngmnt;
using HostServices;
using ILVSLib.vdExt;
using DevExpress.XtraGrid.Views.Grid;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Serialize;
using exnLib;


namespace drameNex
{
    public class ProjectModuleMsrmnts2dUI : ProjectModuleUI, IProjectModuleMsrmnts2dUI
    {
        /// <summary>
        /// Each Cur* member re-reads the selected tab on every access, so the values follow tab
        /// switches without any cached state.
        /// </summary>
        public override IOperationModeBase CurOperationModeBase { get { return CurDocCtrl == null ? null : CurDocCtrl.DrngOperations; } }

        public override UserControl DocumentCtrl { get { return CurDocCtrl as UserControl; } }

        public IDocMsrmnts2dCtrl CurDocCtrl { get { return DocsContainer.FormInTabPage(DocsContainer.SelectedTabPage) as IDocMsrmnts2dCtrl; } }

        public vdDocument CurDoc { get { return CurDocCtrl == null ? null : CurDocCtrl.vdDoc; } }

        /// <summary>
        /// With no document open, this reports editable (true).
        /// </summary>
        public bool CurDocIsEditable { get { return CurDocCtrl == null ? true : !CurDocCtrl.FrmIsReadOnly; } }

        public override bool IsDrawing { get { return CurDocCtrl == null ? false : CurDocCtrl.IsDrawing; } }

        /// <summary>
        /// Scans the tabs in order and returns the first control whose CopyFormVisibleMeasurements
        /// flag is set, or null if none is.
        /// </summary>
        private IDocMsrmnts2dCtrl CopyMeasurementsFrom
        {
            get
            {
                for (int i = 0; i < DocsContainer.TabPages.Count; i++)
                {
                    ContainerControl lForm = DocsContainer.FormInTabPage(DocsContainer.TabPages[i]);
                    if ((lForm is IDocMsrmnts2dCtrl) && (lForm as IDocMsrmnts2dCtrl).CopyFormVisibleMeasurements)
                        return lForm as IDocMsrmnts2dCtrl;
                }
                return null;
            }
        }

        public bool CanPaste
        {
            get
            {
                // Pasting needs a flagged source, an editable target that is not the source
                // itself, and both documents in the same operation mode. CopyMeasurementsFrom
                // rescans the tabs each time it is read here.
                if ((CopyMeasurementsFrom == null) || !CurDocIsEditable)
                    return false;
                else
                    return ((CopyMeasurementsFrom != CurDocCtrl) && (CopyMeasurementsFrom.vdDoc.OperationMode() == CurDoc.OperationMode()));
            }
        }

        public ProjectModuleMsrmnts2dUI(ProjectUI projectUI, ProjectPanel modulePanels, XtraTabPage modulePage)
            : base(projectUI, modulePanels, modulePage)
        {
        }

        public void PasteMeasurements(bool clearMsrmntFigures)
        {
            // Only the current document is tested for null before the paste is handed to the
            // drawings management.
            if (CurDocCtrl != null) Proj.ProjectDrawingsManagement.PasteMeasurements(CopyMeasurementsFrom, CurDocCtrl, clearMsrmntFigures);
        }

        private void SetDocCtrl4CopyMeasurements()
        {
            // Sets the flag on the current tab's control and clears it on every other one, so at
            // most one source exists and a new copy replaces the previous source.
            for (int i = 0; i < DocsContainer.TabPages.Count; i++)
            {
                ContainerControl lForm = DocsContainer.FormInTabPage(DocsContainer.TabPages[i]);
                if (lForm is IDocMsrmnts2dCtrl)
                    (lForm as IDocMsrmnts2dCtrl).CopyFormVisibleMeasurements = (lForm == CurDocCtrl);
            }
        }

        public void CopyVisible()
        {
            if (CurDocCtrl != null)
            {
                SetDocCtrl4CopyMeasurements();
                // Button states are refreshed because the copy source, and with it CanPaste, has
                // changed.
                ILVSLib.Notify.SetButtons(Proj.ProjGID);
            }
        }

        public void SumVisibleMeasurements(DataTable msrmntsTable, string valueField)
        {
            double lSumValues = 0;
            Cursor lCur = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (CurDoc != null)
                {
                    foreach (vdLayer lLayer in CurDoc.Layers)
                        if (!lLayer.IsFrozen() && lLayer.IsMeasurementLayer())
                        {
                            DataRow[] drMeasurements = msrmntsTable.Select(string.Format("MSRMNTGID = '{0}'", lLayer.MeasurementGID()));
                            foreach (DataRow drMeasurement in drMeasurements)
                                lSumValues += drMeasurement[valueField].ToString().ToDoubleV2();
                        }
                }
            }
            finally
            {
                // The wait cursor is undone in finally even if a select or a parse throws; the
                // total is shown only after the cursor is restored.
                Cursor.Current = lCur;
            }
            MessageBox.Show(string.Format("Total={0}", lSumValues.ToString()));
        }

        public override bool DoDocEvent(KeyEventArgs e)
        {
            // Returns false when no document is open; otherwise the document control decides.
            return CurDocCtrl != null && CurDocCtrl.DoDocEvent(e);
        }
    }
}
