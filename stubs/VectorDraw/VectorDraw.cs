// Stand-in for the VectorDraw Professional CAD engine (not available): a plain in-memory
// document of layers, figures and extended properties for drameNex; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.geometry
{
    // Placeholder: only imported by callers, nothing uses it.
    public struct gPoint
    {
    }
}

namespace VectorDraw.Professional.vdObjects
{
    public class vdDocument
    {
        private readonly vdLayers m_Layers = new vdLayers();
        private readonly vdEntities m_Entities = new vdEntities();
        private readonly vdXProperties m_XProperties = new vdXProperties();

        public vdLayers Layers { get { return m_Layers; } }
        public vdEntities Entities { get { return m_Entities; } }
        public vdXProperties XProperties { get { return m_XProperties; } }
    }
}

namespace VectorDraw.Professional.vdObjects.CommandAction
{
    // Placeholder: only imported by callers, nothing uses it.
    public class vdCommandAction
    {
    }
}

namespace VectorDraw.Serialize
{
    // Placeholder: only imported by callers, nothing uses it.
    public class vdSerializer
    {
    }
}

namespace VectorDraw.Professional.vdPrimaries
{
    public class vdLayer
    {
        private readonly vdXProperties m_XProperties = new vdXProperties();

        public string Name { get; set; }
        public bool Frozen { get; set; }
        public bool Lock { get; set; }
        public vdXProperties XProperties { get { return m_XProperties; } }
    }
}

namespace VectorDraw.Professional.vdFigures
{
    public class vdFigure
    {
        public vdLayer Layer { get; set; }

        public vdFigure Clone()
        {
            return (vdFigure)MemberwiseClone();
        }
    }
}

namespace VectorDraw.Professional.vdCollections
{
    public class vdLayers : IEnumerable<vdLayer>
    {
        private readonly List<vdLayer> m_Items = new List<vdLayer>();

        public vdLayer Add(string name)
        {
            vdLayer layer = new vdLayer { Name = name };
            m_Items.Add(layer);
            return layer;
        }

        public vdLayer FindName(string name)
        {
            return m_Items.Find(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<vdLayer> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class vdEntities : IEnumerable<vdFigure>
    {
        private readonly List<vdFigure> m_Items = new List<vdFigure>();

        public void AddItem(vdFigure f)
        {
            m_Items.Add(f);
        }

        public IEnumerator<vdFigure> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class vdXProperties
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public object this[string name]
        {
            get
            {
                object value;
                return m_Values.TryGetValue(name, out value) ? value : null;
            }
            set { m_Values[name] = value; }
        }
    }
}
