/*
 * Tab control in which each page hosts a form-like control: FormInTabPage finds that control, and
 * CloseForm removes the page and then disposes both the control and the page.
 */
using System.Windows.Forms;

using DevExpress.XtraTab;

namespace ILVSLib
{
    // tab control whose pages each hold one form-like control (a document, a project)
    public class toXtraTab : XtraTabControl
    {
        public ContainerControl FormInTabPage(XtraTabPage page)
        {
            // A null page, or a page with no ContainerControl child, gives null; otherwise the
            // first ContainerControl found is returned.
            if (page != null)
                foreach (Control ctrl in page.Controls)
                    if (ctrl is ContainerControl)
                        return ctrl as ContainerControl;
            return null;
        }

        public void CloseForm(XtraTabPage page)
        {
            ContainerControl ctrl = FormInTabPage(page);
            TabPages.Remove(page);
            if (ctrl != null)
                ctrl.Dispose();
            page.Dispose();
        }
    }
}
