/*
 * Tests the project data, measurement parameter and measurement category editors. EditGrid edits
 * the grid's bound DataTable directly and then presses OK or Cancel. The first test reopens the
 * project and checks that only the OK'd edits reached the datastore. The second test holds the
 * project data as user 1 through a separate ProjectDomain; user 2's editor must then open
 * read-only with a warning, and after the lock is released user 2 can save.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Xunit;

using ILVSLib;
using bririzoProject;

namespace drameNex.Tests
{
    public class ProjectPropertiesTests
    {
        /// <summary>
        /// Expects grdData to be bound to a DataTable, since DataSource is cast to one.
        /// </summary>
        static Func<Form, Action> EditGrid<T>(Action<DataTable> edit, string button) where T : GridEditFrm
        {
            return Ui.Form<T>(f =>
            {
                edit((DataTable)Ui.Find<DataGridView>(f, "grdData").DataSource);
                Ui.Find<Button>(f, button).PerformClick();
            });
        }

        [Fact]
        public void DataParametersAndCategoriesAreKeptAfterReopeningButCancelChangesNothing()
        {
            string file = Ui.TempFile("p.SDF");
            using (App app = new App("AppMode=OFFLINE;UserId=1"))
            {
                app.Menu("mnuNew", Ui.File(file));
                app.Menu("mnuEditData", Ui.Form<ProjInfoFrm>(f => Ui.Click(Ui.Find<TextBox>(f, "txtProjTitle"), "Tunnel", Ui.Find<Button>(f, "btnOK"))));
                app.Menu("mnuEditData", Ui.Form<ProjInfoFrm>(f => Ui.Click(Ui.Find<TextBox>(f, "txtProjTitle"), "Cancelled", Ui.Find<Button>(f, "btnCancel"))));
                app.Menu("mnuEditParams", EditGrid<MeasurementParamsFrm>(t =>
                {
                    t.Rows[1]["MPValue"] = "0.25";
                    t.Rows[2]["MPValue"] = DBNull.Value;
                }, "btnOK"));
                // The "9" is cancelled, so parameter 1 stays 2.80.
                app.Menu("mnuEditParams", EditGrid<MeasurementParamsFrm>(t => t.Rows[0]["MPValue"] = "9", "btnCancel"));
                app.Menu("mnuEditCategories", EditGrid<MeasurementCategsFrm>(t =>
                {
                    DataRow categ = t.NewRow();
                    categ["MCNo"] = 1;
                    categ["MCName"] = "Walls";
                    t.Rows.Add(categ);
                }, "btnOK"));
                app.Menu("mnuClose");
                app.Menu("mnuOpen", Ui.File(file));

                ILVSLib.Datastores.Datastore store = app.Frm.ProjectUI.Proj.Services.ProjectsHostServices.Datastore;
                Assert.Equal("Tunnel", store.Scalar("select ProjTitle from Project"));
                Assert.Equal("1=2.80;2=0.25;3=;4=5;5=40;", store.Scalar("select ProjMeasurementParams from Project"));
                Assert.Equal("Walls", store.Scalar("select MCName from ProjMeasurementCategs where MCNo = 1"));
                // The editor must show the stored values again, with an empty stored value reading
                // as DBNull.
                app.Menu("mnuEditParams", EditGrid<MeasurementParamsFrm>(t =>
                {
                    Assert.Equal("0.25", t.Rows[1]["MPValue"]);
                    Assert.Equal(DBNull.Value, t.Rows[2]["MPValue"]);
                }, "btnCancel"));
                Assert.Equal(0, Ui.Unanswered);
            }
        }

        [Fact]
        public void ProjectDataThatOneUserHoldsOpensReadOnlyWithTheWarningForAnother()
        {
            using (App app = new App("AppMode=ONLINE_CLONED;" + Ui.Server + "UserId=2"))
            {
                app.Menu("mnuNew", Ui.ProjInfo("L" + Guid.NewGuid().ToString("N").Substring(0, 8), "Locked"));
                IProjectDomainExt proj = app.Frm.ProjectUI.Proj;
                // This holder is a separate ProjectDomain for the same ProjGID, opened as user 1.
                // Its LoadData must leave DataLocked true before user 2 opens the editor.
                EditProjectDataAction holder = new EditProjectDataAction(Guid.NewGuid(), new ProjectDomain(Guid.NewGuid(), new DatastoreSpec("AppMode=ONLINE_CLONED;" + Ui.Server + "UserId=1"), proj.ProjGID, false));
                holder.LoadData();
                Assert.True(holder.DataLocked);

                bool readOnly = false;
                app.Menu("mnuEditData", Ui.Form<ProjInfoFrm>(f =>
                {
                    // Read-only here means both that the title cannot be typed in and that OK is
                    // disabled.
                    readOnly = Ui.Find<TextBox>(f, "txtProjTitle").ReadOnly && !Ui.Find<Button>(f, "btnOK").Enabled;
                    f.Close();
                }));
                Assert.True(readOnly);
                // No answer fits the warning box, so Ui OKs it by default and records its text.
                Assert.Equal(new[] { "The data is being edited by another user; it opens read-only." }, Ui.Messages);

                // Once the lock is released, the edit is saved and no message box appears.
                holder.ReleaseLocks();
                app.Menu("mnuEditData", Ui.Form<ProjInfoFrm>(f => Ui.Click(Ui.Find<TextBox>(f, "txtProjTitle"), "Free", Ui.Find<Button>(f, "btnOK"))));
                Assert.Empty(Ui.Messages);
                Assert.Equal("Free", proj.Services.ProjectsHostServices.Datastore.Scalar("select ProjTitle from Project where ProjGID = @p0", proj.ProjGID.ToString()));
            }
        }
    }
}
