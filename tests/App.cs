/*
 * Each step is queued through Ui.Run, so the form is built, clicked and closed on the single UI
 * thread that also answers dialogs.
 */
using System;
using System.Windows.Forms;

namespace drameNex.Tests
{
    // the program started on a datastore spec as Main starts it, driven through its menu; closed at the end
    public sealed class App : IDisposable
    {
        public App(string spec)
        {
            Frm = Ui.Run(() =>
            {
                AppMainFrm frm = Program.Start(spec);
                frm.Show();
                return frm;
            });
        }

        public AppMainFrm Frm { get; private set; }

        public void Menu(string name, params Func<Form, Action>[] answers)
        {
            // Answers must be queued before the click, because a modal dialog opened by
            // PerformClick blocks it until answered. Ui.Answer also clears Ui.Messages, so the
            // messages read after a Menu call come only from that click.
            Ui.Answer(answers);
            Ui.Run(() => Item(Frm.MainMenuStrip.Items, name).PerformClick());
        }

        /// <summary>
        /// This is a depth-first search by Name through the nested drop-downs. It returns the first
        /// match, or null when no item has that name.
        /// </summary>
        static ToolStripItem Item(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripMenuItem item in items)
                if (item.Name == name || Item(item.DropDownItems, name) != null)
                    return item.Name == name ? item : Item(item.DropDownItems, name);
            return null;
        }

        public void Dispose()
        {
            Ui.Run(() => Frm.Close());
        }
    }
}
