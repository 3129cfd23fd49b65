// Stand-in for DevExpress.Utils.Menu (DevExpress WinForms suite, not available): the menu items a DockManager hands to its
// PopupMenuShowing handlers before showing them, for drameNex.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        internal Action Run;

        public DXMenuItem(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; private set; }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem(string caption) : base(caption)
        {
            Items = new DXMenuItemCollection();
        }

        public DXMenuItemCollection Items { get; private set; }
    }

    public class DXMenuItemCollection : ReadOnlyCollection<DXMenuItem>
    {
        internal DXMenuItemCollection() : base(new List<DXMenuItem>())
        {
        }

        internal void Add(DXMenuItem item)
        {
            Items.Add(item);
        }

        public void Remove(DXMenuItem item)
        {
            Items.Remove(item);
        }
    }
}
