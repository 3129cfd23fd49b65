using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using ILVSLib;
using ILVSLib.Notifications;
using Licensing;
using Activatar;

namespace drameNex.Tests
{
    // the notifications a job sends, as a client of the program sees them
    public sealed class Listener : INotificationClient, IDisposable
    {
        /// <summary>
        /// Messages are kept in arrival order; the tests read the last one or filter them by type
        /// and code.
        /// </summary>
        public readonly List<INotificationMessage> Messages = new List<INotificationMessage>();

        public Listener()
        {
            NotificationsManager.AddNotificationClient(this);
        }

        public Guid NtfctnGroupId { get { return Guid.Empty; } }

        public bool HandleNotification(INotificationMessage message)
        {
            Messages.Add(message);
            return true;
        }

        /// <summary>
        /// Unregisters the listener, so that later tests do not keep filling this list.
        /// </summary>
        public void Dispose()
        {
            NotificationsManager.RemoveNotificationClient(this);
        }
    }

    public class EditionTests
    {
        [Fact]
        public void TheLicenceServerGrantsNoEditionModuleOrFeature()
        {
            LicenseController lic = LicenseController.LicCtrl;
            Assert.False(lic.IsAMPHYMProduct || lic.IsAMPKHYMProduct || lic.IsTalreviaProduct || LicenseController.FeatureSupported(LicenseController.WPs));
            Assert.DoesNotContain(Enum.GetValues(typeof(lncModules)).Cast<lncModules>(), lic.ModuleIsAvailable);
        }

        [Fact]
        public void AMPEditorIsStartedWithTheProjectFileAndUserThenTheWPsAreReloaded()
        {
            string file = Ui.TempFile("a b.SDF");
            string log = Path.Combine(Path.GetTempPath(), "ampEditWBSApp.log");
            File.Delete(log);
            using (App app = new App("AppMode=OFFLINE;UserId=7"))
            using (Listener listener = new Listener())
            {
                app.Menu("mnuNew", Ui.File(file));
                IProjectDomainExt proj = app.Frm.ProjectUI.Proj;
                Assert.Equal(0, proj.Services.ProjectsHostServices.WPs.Rows.Count);
                proj.Services.ProjectsHostServices.Datastore.Execute("insert into WPs (WPGID, ProjGID, ObjParentGID, ObjType, ObjPos) values (@p0, @p1, @p1, 'WP02', 1)", Guid.NewGuid().ToString(), proj.ProjGID.ToString());

                Assert.True(new AMPEditWBSAction(Guid.NewGuid(), proj).PerformAction(null));
                // The arguments carry the project file and the UserId 7 from the spec, but not the
                // AppMode.
                Assert.Equal("ampEditWBSApp Filename=" + file.Replace(" ", "$ymi$") + ";UserId=7", File.ReadAllText(log).Trim());
                Assert.Equal(1, proj.Services.ProjectsHostServices.WPs.Rows.Count);
                // The reload must end with a WPsTableChanged notification as the last message
                // received.
                Assert.Equal(ProjectDomainNotificationCode.WPsTableChanged, (listener.Messages.Last() as ProjectDomainNotificationMessage).Code);
            }
        }

        /// <summary>
        /// Builds an answer for talreviaSelectItemsFrm. rbStructures picks structures (true) or
        /// products (false); exactly the items whose display text is listed get checked; then OK is
        /// clicked.
        /// </summary>
        static Func<Form, Action> Choose(bool structures, params string[] items)
        {
            return Ui.Form<talreviaSelectItemsFrm>(f =>
            {
                Ui.Find<RadioButton>(f, "rbStructures").Checked = structures;
                CheckedListBox list = Ui.Find<CheckedListBox>(f, "clbItems");
                for (int i = 0; i < list.Items.Count; i++)
                    list.SetItemChecked(i, items.Contains(list.GetItemText(list.Items[i])));
                Ui.Find<Button>(f, "btnOK").PerformClick();
            });
        }

        [Fact]
        public void TalreviaProductsAndStructuresAreCopiedIntoTheCostCentreAndBecomeWorkItems()
        {
            // The run suffix keeps the descriptions unique on the shared server database, so
            // queries by description match only this run's rows.
            string run = Guid.NewGuid().ToString("N").Substring(0, 8);
            int estimate = new Random().Next(100000, int.MaxValue);
            string costCentre = Guid.NewGuid().ToString();
            using (App app = new App(string.Format("AppMode=ONLINE_CLONED;{0}UserId=1;EstimateId={1};ItemsInCostCenter=0;PricingPolicy=0;Estimate_Filter=0;DefaultTaxRate=18;CostCenterId={2}", Ui.Server, estimate, costCentre)))
            using (Listener listener = new Listener())
            {
                app.Menu("mnuNew", Ui.ProjInfo("T" + run, "Talrevia"));
                IProjectDomainExt proj = app.Frm.ProjectUI.Proj;
                ILVSLib.Datastores.Datastore store = proj.Services.ProjectsHostServices.Datastore;
                // Runs the talrevia.sql script, read from the working directory, before any of the
                // inserts below.
                store.Execute(File.ReadAllText("talrevia.sql"));
                store.Execute("insert into WPs (WPGID, ProjGID, ObjParentGID, ObjType, ObjPos, WPDescr) values (@p0, @p1, @p1, 'WP02', 1, 'Cost centre')", costCentre, proj.ProjGID.ToString());
                store.Execute("insert into ALCPMWPSINTERFACETOBZPRC (WPGID, BZPRCID) values (@p0, @p1)", costCentre, estimate);
                store.Execute("insert into PRICELIST_PRODUCT (PP_INFOID, PP_DESCR, PP_UNIT, PP_PRICE) values (5, @p0, 'm3', 90), (6, @p1, 'kg', 1.5), (7, @p2, 'kg', 2)", "Concrete " + run, "Rebar " + run, "Unused " + run);
                store.Execute("insert into MASTERSTRUCTURE (MS_DESCR, MS_UNIT) values (@p0, 'm2'), (@p1, 'm2')", "Wall " + run, "Slab " + run);
                // Only Wall gets an item (Bricks at 30); Slab has none.
                store.Execute("insert into MASTERSTRUCTURE_ITEM (MSI_MSID, MSI_POS, MSI_DESCR, MSI_PRICE) select MS_ID, 1, 'Bricks', 30 from MASTERSTRUCTURE where MS_DESCR = @p0", "Wall " + run);

                // Both actions open the same form type and only the front answer is tried. The
                // first action therefore gets the products and the second gets the structures, by
                // queue order.
                Ui.Answer(Choose(false, "Concrete " + run, "Rebar " + run), Choose(true, "Wall " + run, "Slab " + run));
                Ui.Run(() => new talreviaEditWBSAction(Guid.NewGuid(), proj).PerformAction(null));
                Ui.Run(() => new talreviaEditWBSAction(Guid.NewGuid(), proj).PerformAction(null));

                // The expected 5 rows come from 2 products, 2 structures and Wall's one Bricks
                // item.
                Assert.Equal(5L, store.Scalar("select count(*) from ESTIMATE_ITEM where ESTIMATEID = @p0 and COSTCENTERID = @p0", estimate));
                // The Wall header line (HEADERLINK null) is expected at 30, the price of its
                // single item.
                Assert.Equal(30m, store.Scalar("select PRICE from ESTIMATE_ITEM where HEADERLINK is null and DESCR = @p0", "Wall " + run));
                // Sorted by WPDescr, the four chosen entries become work packages under the cost
                // centre, and "Unused" does not.
                Assert.Equal(new[] { "Concrete " + run, "Rebar " + run, "Slab " + run, "Wall " + run },
                    proj.Services.ProjectsHostServices.WPs.Select("ObjParentGID = '" + costCentre + "'", "WPDescr").Select(r => r["WPDescr"].ToString()));
                // Each action sends one focus notification, and the first one points at the
                // Concrete work package.
                ProjectViewNotificationMessage[] focus = listener.Messages.OfType<ProjectViewNotificationMessage>().Where(m => m.Code == ProjectViewNotificationCode.FocusWorkingPackage).ToArray();
                Assert.Equal(2, focus.Length);
                Assert.Equal("Concrete " + run, store.Scalar("select WPDescr from WPs where WPGID = @p0", ((pncFocusNodeInfo)focus[0].Data).WPId.ToString()));
                // Zero means both queued answers were used by a dialog.
                Assert.Equal(0, Ui.Unanswered);
            }
        }
    }
}
