/*
 * Copies measurement layers between two drawing controls. Each measurement layer that is not
 * frozen is found by name in the target or added there, takes the source layer's measurement GID
 * and, unless figures are cleared, gets clones of that layer's figures. The target then records
 * the action and redraws.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace ILVSLib.DrngMngmnt
{
    public class ProjectDrawingsManagement : IProjectDrawingsManagement
    {
        // copies the visible measurement layers of one drawing into another, with their figures unless cleared
        public void PasteMeasurements(IDocMsrmnts2dCtrl from, IDocMsrmnts2dCtrl to, bool clearMsrmntFigures)
        {
            foreach (vdLayer layer in from.vdDoc.Layers)
                if (layer.IsMeasurementLayer() && !layer.IsFrozen())
                {
                    // A target layer of the same name is reused, so pasting twice adds the figures
                    // a second time but no second layer.
                    vdLayer target = to.vdDoc.Layers.FindName(layer.Name) ?? to.vdDoc.Layers.Add(layer.Name);
                    target.SetMeasurementGID(layer.MeasurementGID());
                    if (!clearMsrmntFigures)
                        foreach (vdFigure figure in new List<vdFigure>(from.vdDoc.Entities))
                            if (figure.Layer == layer)
                            {
                                vdFigure copy = figure.Clone();
                                copy.Layer = target;
                                to.vdDoc.Entities.AddItem(copy);
                            }
                }
            to.m_ActionsList.Add("PasteMeasurements");
            (to as Control).Refresh();
        }
    }
}
