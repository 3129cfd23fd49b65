/*
 * User control that lists the layers of one VectorDraw document with their flags, beside a hidden
 * property grid. EditMeasurement opens an edit on the layer carrying a given measurement GID and
 * snapshots its name, frozen and lock state. DoDocEvent ends that edit: Enter logs it in
 * m_ActionsList, and Escape restores the snapshot. IsDrawing is true exactly while an edit is
 * open.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace ILVSLib.vdExt
{
    // the program's document control: one drawing in a page of a module's documents container, listed by its
    // layers; editing a measurement is a command (IsDrawing) that Enter applies and Escape undoes
    public class DocMsrmnts2dCtrl : UserControl, IDocMsrmnts2dCtrl, IMainCtrl, IOperationModeBase
    {
        readonly ListBox lbLayers = new ListBox();
        readonly PropertyGrid pgMeasurement = new PropertyGrid();
        vdLayer m_EditLayer;
        /// <summary>
        /// Holds Name, Frozen and Lock in that order; DoDocEvent casts them back by index.
        /// </summary>
        object[] m_EditStart;

        public DocMsrmnts2dCtrl(vdDocument doc, bool readOnly)
        {
            vdDoc = doc;
            FrmIsReadOnly = readOnly;
            m_ActionsList = new List<string>();
            lbLayers.Dock = DockStyle.Fill;
            pgMeasurement.Dock = DockStyle.Right;
            pgMeasurement.Visible = false;
            // The Fill list is added before the right-docked grid, so the grid is laid out first
            // and the list takes the remaining space.
            Controls.Add(lbLayers);
            Controls.Add(pgMeasurement);
            Refresh();
        }

        public vdDocument vdDoc { get; private set; }
        public bool FrmIsReadOnly { get; private set; }
        public List<string> m_ActionsList { get; private set; }
        public bool CopyFormVisibleMeasurements { get; set; }
        public bool IsDrawing { get { return m_EditLayer != null; } }
        public IOperationModeBase DrngOperations { get { return this; } }

        public override void Refresh()
        {
            lbLayers.Items.Clear();
            foreach (vdLayer layer in vdDoc.Layers)
                lbLayers.Items.Add(layer.Name + (layer.Frozen ? " [frozen]" : "") + (layer.Lock ? " [locked]" : ""));
            base.Refresh();
        }

        public void DoActivate()
        {
            lbLayers.Focus();
        }

        // the measurement's layer shows in the properties grid until the command ends
        public void EditMeasurement(string msrmntGID, Control owner)
        {
            foreach (vdLayer layer in vdDoc.Layers)
                if (layer.MeasurementGID() == msrmntGID && !FrmIsReadOnly)
                {
                    m_EditLayer = layer;
                    m_EditStart = new object[] { layer.Name, layer.Frozen, layer.Lock };
                    pgMeasurement.SelectedObject = layer;
                    pgMeasurement.Visible = true;
                }
        }

        public bool DoDocEvent(KeyEventArgs e)
        {
            // Returning false lets the caller handle the key when no edit is open or the key is
            // neither Enter nor Escape.
            if (m_EditLayer == null || (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape))
                return false;
            if (e.KeyCode == Keys.Enter)
                m_ActionsList.Add("EditMeasurement " + m_EditLayer.MeasurementGID());
            else
            {
                m_EditLayer.Name = (string)m_EditStart[0];
                m_EditLayer.Frozen = (bool)m_EditStart[1];
                m_EditLayer.Lock = (bool)m_EditStart[2];
            }
            // Both keys end the edit, hide the grid and relist the layers so that changed names or
            // flags show.
            m_EditLayer = null;
            pgMeasurement.Visible = false;
            Refresh();
            return true;
        }
    }
}
