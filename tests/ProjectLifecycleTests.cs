/*
 * Walks a project through the File menu, first in offline file mode and then against the server.
 * Each menu click gets its dialog answers from Ui; the message boxes shown during the click are
 * then compared with Ui.Messages. After the first App closes, a second App is started on a spec
 * that names the project: an existing file, or RUN with a ProjGID. This checks that Program.Start
 * opens that project on its own.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace drameNex.Tests
{
    public class ProjectLifecycleTests
    {
        [Fact]
        public void ProjectFileIsCreatedClosedAndOpenedAgainKeepsItsFileWhenAnotherIsDeletedButAnIllegalNameIsRefused()
        {
            // p1 and p2 share one fresh temp folder, so the delete, export and existence checks
            // all look at the same place.
            string file = Ui.TempFile("p1.SDF"), other = Path.Combine(Path.GetDirectoryName(file), "p2.SDF");
            Guid projGID;
            using (App app = new App("AppMode=OFFLINE;UserId=1"))
            {
                // '<' is not allowed in Windows file names. The New command must refuse the name
                // with that message and leave no project open.
                app.Menu("mnuNew", Ui.File(Path.Combine(Path.GetDirectoryName(file), "a<b.SDF")));
                Assert.Equal(new[] { "The file name contains characters that are not allowed." }, Ui.Messages);
                Assert.Null(app.Frm.ProjectUI);

                app.Menu("mnuNew", Ui.File(other));
                // The second New replaces the open project, so p1 is current from here on and
                // projGID is p1's.
                app.Menu("mnuNew", Ui.File(file));
                projGID = app.Frm.ProjectUI.Proj.ProjGID;
                Assert.True(File.Exists(file));
                app.Menu("mnuClose");
                Assert.Null(app.Frm.ProjectUI);

                app.Menu("mnuOpen", Ui.File(file));
                Assert.Equal(projGID, app.Frm.ProjectUI.Proj.ProjGID);
                // Deleting p2 while p1 is open must remove p2's file and leave p1 open.
                app.Menu("mnuDelete", Ui.File(other));
                Assert.Equal(new[] { "The project has been deleted." }, Ui.Messages);
                Assert.False(File.Exists(other));
                string export = Path.Combine(Path.GetDirectoryName(file), "p3.SDF");
                app.Menu("mnuExport", Ui.File(export));
                Assert.Equal(new[] { "The project has been exported." }, Ui.Messages);
                Assert.Equal("p1", new ILVSLib.Datastores.Datastore(new ILVSLib.DatastoreSpec("AppMode=OFFLINE;Filename=" + export)).Scalar("select ProjCode from Project"));
                // The export must not bring the deleted p2 back.
                Assert.False(File.Exists(other));
                string shown = null;
                app.Menu("mnuEditData", Ui.Form<ProjInfoFrm>(f =>
                {
                    shown = Ui.Find<TextBox>(f, "txtProjCode").Text + "/" + Ui.Find<TextBox>(f, "txtProjTitle").Text;
                    f.Close();
                }));
                Assert.Equal("p1/New project", shown);

                app.Menu("mnuOpen", Ui.File(file));
                // Reopening the same file must still leave exactly one ObjectStatus row for the
                // project and user 1.
                Assert.Equal(1L, app.Frm.ProjectUI.Proj.Services.ProjectsHostServices.Datastore.Scalar("select count(*) from ObjectStatus where ObjId = @p0 and UserId = 1", "Project:" + projGID));
                Assert.Equal(0, Ui.Unanswered);
            }
            using (App app = new App("AppMode=OFFLINE;UserId=1;Filename=" + file))
                Assert.Equal(projGID, app.Frm.ProjectUI.Proj.ProjGID);
        }
    
        [Fact]
        public void ServerProjectIsExportedThenImportedUnderAnAdjustedCodeAndDeleted()
        {
            // A code that is unique per run keeps this test apart from earlier runs on the shared
            // server database.
            string code = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string file = Ui.TempFile("export.SDF");
            Guid projGID;
            using (App app = new App("AppMode=ONLINE_CLONED;" + Ui.Server + "UserId=1"))
            {
                app.Menu("mnuNew", Ui.ProjInfo(code, "Bridge"));
                ILVSLib.Datastores.Datastore store = app.Frm.ProjectUI.Proj.Services.ProjectsHostServices.Datastore;
                Assert.Equal("Bridge", store.Scalar("select ProjTitle from Project where ProjCode = @p0", code));
                projGID = app.Frm.ProjectUI.Proj.ProjGID;

                // A second New with the same code is refused, and the project already open stays
                // current.
                app.Menu("mnuNew", Ui.ProjInfo(code, "Other"));
                Assert.Equal(new[] { "A project with this code exists already." }, Ui.Messages);
                Assert.Equal(projGID, app.Frm.ProjectUI.Proj.ProjGID);

                app.Menu("mnuClose");
                app.Menu("mnuOpen", Ui.SelectProject(code));
                Assert.Equal(projGID, app.Frm.ProjectUI.Proj.ProjGID);

                app.Menu("mnuExport", Ui.File(file));
                Assert.Equal(new[] { "The project has been exported." }, Ui.Messages);
                // Importing the export under the same code stores it as code + "_1" with a new
                // ProjGID, and the title is kept.
                app.Menu("mnuImport", Ui.File(file));
                Assert.Equal("Bridge", store.Scalar("select ProjTitle from Project where ProjCode = @p0", code + "_1"));
                Assert.NotEqual(projGID.ToString(), store.Scalar("select ProjGID from Project where ProjCode = @p0", code + "_1"));

                app.Menu("mnuDelete", Ui.SelectProject(code + "_1"));
                Assert.Equal(new[] { "The project has been deleted." }, Ui.Messages);
                // Scalar returns null when no row matches, which is how the deletion is checked.
                Assert.Null(store.Scalar("select ProjGID from Project where ProjCode = @p0", code + "_1"));
                Assert.Equal(0, Ui.Unanswered);
            }
            // Only the "_1" copy was deleted, so RUN mode with the first ProjGID must still open
            // it.
            using (App app = new App("AppMode=RUN;" + Ui.Server + "UserId=1;ProjGID=" + projGID))
                Assert.Equal(projGID, app.Frm.ProjectUI.Proj.ProjGID);
        }
    }
}
