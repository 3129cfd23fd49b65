using System.Windows.Forms;

using ILVSLib;
using exnLib;

namespace bririzoLib.AppForms
{
    // a plain stand-in for the panel views of the drawing, IFC and rebar modules, which are not part of this module:
    // it shows the panel's caption and nothing else, and edits nothing
    public class ModulePanelStandIn : UserControl, IMainCtrl, IRebarElmntCtrl
    {
        readonly Label lblCaption = new Label();

        public ModulePanelStandIn(string name, string caption)
        {
            Name = name;
            lblCaption.Dock = DockStyle.Fill;
            lblCaption.Text = caption;
            Controls.Add(lblCaption);
        }

        public void DoActivate()
        {
            Focus();
        }

        // the stand-in has nothing to save
        public void Save(bool askUser)
        {
        }
    }
}
