// Stand-in for DevExpress.Utils (DevExpress WinForms suite, not available): the tooltip controller and the appearance
// settings that drameNex forms set, built on System.Windows.Forms.
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public class ToolTipController : Component
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
    }
}
