using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using Activatar;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTab;
using ILVSLib;
using ILVSLib.Notifications;
using ILVSLib.vdExt;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using exnLib;

namespace drameNex.Tests
{
    public class WorkspaceTests
    {
        /// <summary>
        /// also the order of the pages and of the built modules checked below
        /// </summary>
        static readonly lncModules[] s_Modules = { lncModules.lncModelLayoutMultiSheets, lncModules.lncRebars2dMulti, lncModules.lncIfcModels };

        // behind the licence check: the pages ProjectUI.InitTabs adds for licensed modules (selection cleared as there),
        // each selected so that ProjectUI builds it
        static List<ProjectModuleUI> Modules(ProjectUI ui)
        {
            return Ui.Run(() =>
            {
                foreach (lncModules module in s_Modules)
                    typeof(ProjectUI).GetMethod("AddModulePage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ui, new object[] { module });
                ((toXtraTab)ui.ProjectContainer.Controls[0]).SelectedTabPage = null;
                foreach (lncModules module in s_Modules)
                    ui.SelectModule(module);
                return ui.m_ProjectModuleUIs;
            });
        }

        static DockManager Dock(ProjectModuleUI module)
        {
            // the module's private dock manager
            return (DockManager)typeof(ProjectModuleUI).GetField("m_dmProj", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(module);
        }

        static DockPanel Panel(ProjectModuleUI module, string name)
        {
            return Dock(module).Panels.First(p => p.Name == name);
        }

        static App NewProject(string file)
        {
            App app = new App("AppMode=OFFLINE;UserId=1");
            app.Menu("mnuNew", Ui.File(file));
            return app;
        }

        static DocMsrmnts2dCtrl Open(ProjectModuleUI module, vdDocument doc)
        {
            // each document gets a new GID as a 2D drawing before a control wraps it
            doc.SetDrawing(Guid.NewGuid(), DrawingOperationMode.su2d);
            DocMsrmnts2dCtrl ctrl = new DocMsrmnts2dCtrl(doc, false);
            Ui.Run(() => module.DocsContainer.SelectedTabPage = module.DocsContainer.TabPages.Add("Doc"));
            Ui.Run(() => module.DocsContainer.SelectedTabPage.Controls.Add(ctrl));
            return ctrl;
        }

        static vdLayer Layer(vdDocument doc, string name, string msrmntGID, bool frozen)
        {
            // one figure per layer gives a paste something to copy; a null GID ties the layer to
            // no measurement
            vdLayer layer = doc.Layers.Add(name);
            layer.Frozen = frozen;
            layer.SetMeasurementGID(msrmntGID);
            vdFigure figure = new vdFigure { Layer = layer };
            doc.Entities.AddItem(figure);
            return layer;
        }

        [Fact]
        public void ModulesAreBuiltWithTheirPanelsAndKeepTheirActivePanelAndWidthButNoModuleChangesWhileACommandRuns()
        {
            string file = Ui.TempFile("m.SDF");
            // earlier runs' saved layouts would set the panels and width; false means no error
            // when the key is missing
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(ILStandardLIB.ilStandardLIB.RegKey("Obletix"), false);
            using (App app = NewProject(file))
            {
                ProjectUI ui = app.Frm.ProjectUI;
                // no module page before Modules adds them past the licence check
                Assert.Empty(((toXtraTab)ui.ProjectContainer.Controls[0]).TabPages);
                List<ProjectModuleUI> modules = Modules(ui);
                Assert.Equal(new[] { typeof(ProjectModuleUI2d), typeof(ProjectModuleUIRebars), typeof(ProjectModuleUIIfc) }, modules.Select(m => m.GetType()));
                Assert.Equal(ProjectPanel.Drawings, modules[0].ActivePanel);
                Assert.Equal("Drawings", Panel(modules[0], "Drawings").Controls[0].Controls[0].Controls[0].Text);
                Assert.Equal(DockVisibility.Hidden, Panel(modules[0], "VertAxisPanel").Visibility);
                Assert.Equal(ProjectPanel.Docs2d, modules[2].ActivePanel);
                Assert.Equal("IFC models", Panel(modules[2], "Docs2d").Controls[0].Controls[0].Controls[0].Text);
                DockPanel container = Panel(modules[2], "panelContainer1");
                Ui.Run(() =>
                {
                    Dock(modules[2]).ActivePanel = Panel(modules[2], "Props");
                    // the splitter is tagged with its panel container; 321 has to come back after
                    // the reopen
                    container.Parent.Controls.OfType<Splitter>().First(s => s.Tag == container).SplitPosition = 321;
                    ui.SelectModule(lncModules.lncRebars2dMulti);
                    Dock(modules[1]).ActivePanel = Panel(modules[1], "RebarElmntChain");
                });
                Assert.Equal(new[] { "Rebar elements" }, Panel(modules[1], "RebarElmntChain").Controls[0].Controls[0].Controls.Cast<Control>().Select(c => c.Text));
                // the panel asked for is not kept here: ActivePanel reads None
                Assert.Equal(ProjectPanel.None, Ui.Run(() => new ProjectModuleUIRebars(ui, ProjectPanel.Drawings, new XtraTabPage()).ActivePanel));

                Ui.Run(() => ui.SelectModule(lncModules.lncModelLayoutMultiSheets));
                // false when no command runs for Escape to end
                Assert.False(ui.DoDocEvent(new KeyEventArgs(Keys.Escape)));
                vdDocument doc = new vdDocument();
                string msrmntGID = Guid.NewGuid().ToString();
                Layer(doc, "Walls", msrmntGID, false);
                Open(modules[0], doc);
                // clears Messages so that only the notification's message is checked
                Ui.Answer();
                // showing a measurement's properties starts a command in the drawing
                NotificationsManager.SendNotification(new ProjectViewNotificationMessage(ProjectViewNotificationCode.pncShowMeasurementProperties, ui.Proj.ProjGID, msrmntGID));
                Assert.True(app.Frm.IsDrawing);
                // SelectModule returns the module in force: the change is refused while the
                // command runs
                Assert.Equal("lncModelLayoutMultiSheets", Ui.Run(() => ui.SelectModule(lncModules.lncIfcModels)));
                Assert.Equal(new[] { "The page cannot change while a command runs." }, Ui.Messages);
                // Escape ends the command; the change then goes through
                Assert.True(ui.DoDocEvent(new KeyEventArgs(Keys.Escape)));
                Assert.Equal("lncIfcModels", Ui.Run(() => ui.SelectModule(lncModules.lncIfcModels)));

                app.Menu("mnuClose");
                // the active panel and width come back from the saved layout
                app.Menu("mnuOpen", Ui.File(file));
                modules = Modules(app.Frm.ProjectUI);
                Assert.Equal(ProjectPanel.Props, modules[2].ActivePanel);
                Assert.Equal(321, Panel(modules[2], "panelContainer1").Width);
            }
        }

        [Fact]
        public void VisibleMeasurementsAreCopiedPastedAndSummedAndTheDrawingsCloseWithTheirNotifications()
        {
            using (App app = NewProject(Ui.TempFile("d.SDF")))
            using (Listener listener = new Listener())
            {
                ProjectUI ui = app.Frm.ProjectUI;
                ProjectModuleUI2d module = (ProjectModuleUI2d)Modules(ui)[0];
                Ui.Run(() => ui.SelectModule(lncModules.lncModelLayoutMultiSheets));
                vdDocument source = new vdDocument(), kept = new vdDocument(), cleared = new vdDocument();
                string[] gids = { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
                vdLayer walls = Layer(source, "Walls", gids[0], false);
                // frozen, so not visible and left out of copy and sum
                Layer(source, "Slabs", gids[1], true);
                // visible but tied to no measurement
                vdLayer axis = Layer(source, "Axis", null, false);
                DocMsrmnts2dCtrl sourceCtrl = Open(module, source);
                XtraTabPage sourcePage = module.DocsContainer.SelectedTabPage;
                // only Walls is copied: visible and tied to a measurement
                Ui.Run(() => module.CopyVisible());
                DocMsrmnts2dCtrl keptCtrl = Open(module, kept);
                Assert.True(module.CanPaste);
                Ui.Run(() => module.PasteMeasurements(false));
                Open(module, cleared);
                // true pastes the layers without their figures
                Ui.Run(() => module.PasteMeasurements(true));
                Assert.Equal(new[] { "Walls" }, kept.Layers.Select(l => l.Name));
                Assert.Equal(gids[0], kept.Layers.FindName("Walls").MeasurementGID());
                Assert.Single(kept.Entities);
                Assert.Equal(new[] { "Walls" }, cleared.Layers.Select(l => l.Name));
                Assert.Empty(cleared.Entities);

                DataTable msrmnts = new DataTable();
                msrmnts.Columns.Add("MSRMNTGID");
                msrmnts.Columns.Add("Qty");
                // only Walls' measurement counts: 2 + 3.5 = 5.5; frozen Slabs' 10 and the untied
                // 100 are left out
                foreach (string[] row in new[] { new[] { gids[0], "2" }, new[] { gids[0], "3.5" }, new[] { gids[1], "10" }, new[] { "", "100" } })
                    msrmnts.Rows.Add(row);
                Ui.Answer();
                Ui.Run(() =>
                {
                    // the sum follows the selected page's drawing, so the source page is selected
                    // first
                    module.DocsContainer.SelectedTabPage = sourcePage;
                    module.SumVisibleMeasurements(msrmnts, "Qty");
                });
                Assert.Equal(new[] { "Total=5.5" }, Ui.Messages);

                // the notification unlocks only the layer tied to a measurement; Axis stays locked
                walls.Lock = axis.Lock = true;
                NotificationsManager.SendNotification(new ProjectViewNotificationMessage(ProjectViewNotificationCode.pncShowMeasurementInDrawing, ui.Proj.ProjGID, sourceCtrl));
                Assert.False(walls.Lock);
                Assert.True(axis.Lock);
                // source, kept and cleared are all open
                Assert.Equal(3, ui.GetOpenSheets(DrawingOperationMode.su2d, false).Count);
                // the paste into kept left one undo step; Guid.Empty clears it too
                Assert.Single(keptCtrl.m_ActionsList);
                ui.ClearUndoLists(Guid.Empty);
                Assert.Empty(keptCtrl.m_ActionsList);

                Assert.True(Ui.Run(() => ui.CloseDocPage(sourcePage)));
                // Closing comes before Closed, both for the source control
                Assert.Equal(new[] { DrawingNotificationCode.ClosingDrawing, DrawingNotificationCode.ClosedDrawing },
                    listener.Messages.OfType<SheetNotificationMessage>().Where(m => ((SheetSpecNtfMsg)m.Data).DocCtrl == sourceCtrl).Select(m => m.Code).ToArray());
                Ui.Run(() => ui.CloseDocPages());
                Assert.Empty(module.DocsContainer.TabPages);
            }
        }
    }
}
