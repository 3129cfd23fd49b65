/*
 * All test UI work runs on one background STA thread, created by the static constructor, which
 * runs queued work items in order. A WinForms timer on that thread looks every 100 ms for the
 * innermost visible modal form and posts one answer for each new form. Run blocks the test thread
 * for up to 60 seconds and rethrows either the work's exception or the first one raised by an
 * answer. Test parallelization is disabled because the queue, the messages and the seen forms are
 * static and shared.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace drameNex.Tests
{
    // runs the tests' UI work on one thread, as the program does, and answers the dialogs the jobs open there:
    // each answer handles the next dialog it fits; other message boxes are OK'd, other dialogs cancelled
    public static class Ui
    {
        /// <summary>
        /// Each key ends with ';', so further keys such as UserId can be appended straight after it
        /// in a spec.
        /// </summary>
        public const string Server = "ServerName=localhost;DBName=dramenex;ServerUserId=drame;ServerPassword=drame;";
        /// <summary>
        /// Holds the texts of the message boxes shown, plus "unexpected &lt;title&gt;" for other
        /// dialogs that no answer fitted. Answer clears it.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();
        static readonly BlockingCollection<Action> s_Work = new BlockingCollection<Action>();
        /// <summary>
        /// Only the front answer is ever tried against a dialog.
        /// </summary>
        static readonly Queue<Func<Form, Action>> s_Answers = new Queue<Func<Form, Action>>();
        /// <summary>
        /// Makes sure each form is answered only once, although the timer keeps finding it while it
        /// stays open.
        /// </summary>
        static readonly HashSet<Form> s_Seen = new HashSet<Form>();
        /// <summary>
        /// Holds the first exception thrown by an answer until the next Run rethrows it.
        /// </summary>
        static Exception s_Error;

        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                // The timer is created on the UI thread, so its ticks arrive there whenever that
                // thread pumps messages, such as inside a modal dialog's loop or DoEvents.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) => AnswerDialog();
                timer.Start();
                foreach (Action work in s_Work.GetConsumingEnumerable())
                    work();
            });
            // A background thread does not keep the test process alive while it waits for work.
            thread.IsBackground = true;
            // WinForms forms and dialogs need an STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static T Run<T>(Func<T> work)
        {
            T res = default(T);
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                s_Work.Add(() =>
                {
                    try { res = work(); } catch (Exception ex) { error = ex; }
                    // Handles messages the work left queued, such as posted answers, before the
                    // caller is released.
                    Application.DoEvents();
                    done.Set();
                });
                if (!done.WaitOne(TimeSpan.FromSeconds(60)))
                    throw new TimeoutException("open dialogs: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.Text)));
            }
            // The work's own exception wins over an answer's. Clearing s_Error keeps it from being
            // rethrown by a later Run.
            error = error ?? s_Error;
            s_Error = null;
            if (error != null)
                throw new TargetInvocationException(error);
            return res;
        }

        public static void Run(Action work)
        {
            Run(() => { work(); return 0; });
        }

        /// <summary>
        /// Replaces any answers still queued, rather than adding to them.
        /// </summary>
        public static void Answer(params Func<Form, Action>[] answers)
        {
            Messages.Clear();
            s_Answers.Clear();
            foreach (Func<Form, Action> answer in answers)
                s_Answers.Enqueue(answer);
        }

        /// <summary>
        /// A test asserts 0 here to prove that every queued answer was used.
        /// </summary>
        public static int Unanswered { get { return s_Answers.Count; } }

        /// <summary>
        /// Fits only forms whose type name contains "CommonDialog". It types the path into the
        /// editable ComboBox and clicks the Save or Open button.
        /// </summary>
        public static Func<Form, Action> File(string path)
        {
            return f => !f.GetType().FullName.Contains("CommonDialog") ? null : (Action)(() =>
                Click(f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown), path, f.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open")));
        }

        public static Func<Form, Action> Reply(DialogResult res)
        {
            // Setting DialogResult on the modal message box closes it with that result.
            return f => f.GetType().Name != "MessageBoxForm" ? null : (Action)(() => f.DialogResult = res);
        }

        public static Func<Form, Action> Form<T>(Action<T> fill) where T : Form
        {
            // Returns null for any other form, so the answer stays at the front for a later
            // dialog.
            return f => !(f is T) ? null : (Action)(() => fill(f as T));
        }

        // a project's code and title in the new-project form, then OK
        public static Func<Form, Action> ProjInfo(string code, string title)
        {
            return Form<ProjInfoFrm>(f =>
            {
                Find<TextBox>(f, "txtProjCode").Text = code;
                Click(Find<TextBox>(f, "txtProjTitle"), title, Find<Button>(f, "btnOK"));
                // If OK is refused, for example because of a duplicate code, the form stays open,
                // so it is closed to end the dialog.
                if (f.Visible)
                    f.Close();
            });
        }

        // the project of the code in the server's list, then OK
        public static Func<Form, Action> SelectProject(string code)
        {
            return Form<SelectProjectFrm>(f =>
            {
                ListBox projects = Find<ListBox>(f, "lbProjects");
                // Selects the last row whose ProjCode matches. If none matches, the selection is
                // left as it is and OK is pressed anyway.
                for (int i = 0; i < projects.Items.Count; i++)
                    if ((projects.Items[i] as System.Data.DataRowView)["ProjCode"].ToString() == code)
                        projects.SelectedIndex = i;
                Find<Button>(f, "btnOK").PerformClick();
            });
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls. A missing name throws because there is no element [0].
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static void Click(Control field, string text, Button button)
        {
            field.Text = text;
            button.PerformClick();
        }

        static void AnswerDialog()
        {
            // The last visible modal form among the open forms is the innermost dialog.
            Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (dlg != null && s_Seen.Add(dlg))
                dlg.BeginInvoke(new Action(() => AnswerDialog(dlg)));
        }

        // outside the timer's tick, so that the dialogs this answer opens are answered too
        static void AnswerDialog(Form dlg)
        {
            // The message text is read by reflection from the form's private msgbox_text field.
            // Every message box is recorded, whether an answer fits it or not.
            bool isMessage = dlg.GetType().Name == "MessageBoxForm";
            if (isMessage)
                Messages.Add((string)dlg.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg));
            Action answer = s_Answers.Count > 0 ? s_Answers.Peek()(dlg) : null;
            if (answer != null)
            {
                // The answer is dequeued before it runs, so a dialog it opens is matched against
                // the next answer.
                s_Answers.Dequeue();
                try
                {
                    answer();
                }
                catch (Exception ex)
                {
                    s_Error = s_Error ?? ex;
                    // Closing the dialog lets the blocked work return, so that Run can rethrow the
                    // error.
                    dlg.Close();
                }
            }
            else
            {
                if (!isMessage)
                    Messages.Add("unexpected " + dlg.Text);
                dlg.DialogResult = isMessage ? DialogResult.OK : DialogResult.Cancel;
            }
        }

        public static string TempFile(string name)
        {
            // Each call gets its own new folder, so no two tests share files.
            string dir = Path.Combine(Path.GetTempPath(), "drameNexTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }
    }
}
