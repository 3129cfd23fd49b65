/*
 * Extension methods that store and read the program's values in the XProperties of VectorDraw
 * layers and documents: a measurement GID per layer, and a drawing GID with an operation mode per
 * document.
 */
using System;

using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace ILVSLib
{
    // the product's data kept in the extended properties of VectorDraw layers and documents
    public static class vdLayerExt
    {
        const string MsrmntGID = "MeasurementGID";

        public static string MeasurementGID(this vdLayer layer)
        {
            // Null when the property is absent or is not a string.
            return layer.XProperties[MsrmntGID] as string;
        }

        public static void SetMeasurementGID(this vdLayer layer, string msrmntGID)
        {
            layer.XProperties[MsrmntGID] = msrmntGID;
        }

        public static bool IsMeasurementLayer(this vdLayer layer)
        {
            // A layer counts as a measurement layer only when its GID is neither null nor empty.
            return !string.IsNullOrEmpty(layer.MeasurementGID());
        }

        public static bool IsFrozen(this vdLayer layer)
        {
            return layer.Frozen;
        }
    }

    public static class vdDocumentExt
    {
        public static string DrawingGID(this vdDocument doc)
        {
            return doc.XProperties["DrawingGID"] as string;
        }

        public static DrawingOperationMode OperationMode(this vdDocument doc)
        {
            object mode = doc.XProperties["OperationMode"];
            // An absent mode reads as None. A present one is unboxed, so it must have been stored
            // as a DrawingOperationMode, as SetDrawing does.
            return mode == null ? DrawingOperationMode.None : (DrawingOperationMode)mode;
        }

        public static void SetDrawing(this vdDocument doc, Guid drawingGID, DrawingOperationMode mode)
        {
            // The GID is stored as text, which DrawingGID reads back as a string.
            doc.XProperties["DrawingGID"] = drawingGID.ToString();
            doc.XProperties["OperationMode"] = mode;
        }
    }
}
