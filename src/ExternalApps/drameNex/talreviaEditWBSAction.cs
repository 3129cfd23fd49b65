/*
 * Adds items chosen in talreviaSelectItemsFrm to the cost center named in the project's flags by
 * calling database functions. Afterwards it reloads the WPs table and asks the view to focus the
 * work package of the first added item. AddItems reads estimate, numbering and pricing settings
 * from the ';'-separated flags and resolves the target link from an interface table. It then
 * issues one copy call per item and keeps the link returned for the first.
 */
using System.Data;
using ILVSLib;
using ILVSLib.Notifications;
using HostServices;
using System.Collections.Generic;
using System.Windows.Forms;
using System;

using bririzoLib;
using bririzoProject;
using bririzoAppInterfaces;

namespace drameNex
{
    public class talreviaEditWBSAction : ProjectAction
    {
        public talreviaEditWBSAction(Guid operationId, IProjectDomainExt proj)
            : base(operationId, proj)
        {
        }

        public override bool PerformAction(object prms)
        {
            using (talreviaSelectItemsFrm frm = new talreviaSelectItemsFrm(Proj))
            {
                // Nothing is added unless the dialog returns OK.
                if (frm.ShowDialog() == DialogResult.OK) AddItems(frm.ItemsType, frm.Items);
            }

            return true;
        }

        private void AddItems(int itemsType, List<talreviaItemToAdd> items)
        {
            // An empty selection returns before any query or notification.
            if (items.Count == 0) return;

            Cursor original = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                string flags = Proj.Services.ProjectsHostServices.dsSpec.ServiceSpecificFlags;
                // Each integer flag is converted with ToInt and 0 as its second argument; the
                // CostCenterId flag becomes a Guid for the link lookup.
                int estimateId = ilLIB.ToInt(ilLIB.ReadToken("EstimateId", flags, ";"), 0);
                int itemsInCostCenter = ilLIB.ToInt(ilLIB.ReadToken("ItemsInCostCenter", flags, ";"), 0);
                int pricingPolicy = ilLIB.ToInt(ilLIB.ReadToken("PricingPolicy", flags, ";"), 0);
                int estimateFilter = ilLIB.ToInt(ilLIB.ReadToken("Estimate_Filter", flags, ";"), 0);
                string taxRate = ilLIB.Num2Calc(ilLIB.ReadToken("DefaultTaxRate", flags, ";"));
                Guid costCenterId = ilLIB.o2g(ilLIB.ReadToken("CostCenterId", flags, ";"));

                DataTable dtLink = Proj.Services.ProjectsHostServices.Datastore.CreateAndLoadDatatable("temp",
                    string.Format("select * From ALCPMWPSINTERFACETOBZPRC Where WPGID = '{0}'", costCenterId));
                // With no interface row for the cost center, dstLink is 0.
                int dstLink = dtLink.Rows.Count == 0 ? 0 : ilLIB.o2i(dtLink.Rows[0]["BZPRCID"], 0);

                string sql;
                int newProductLinkID = 0;
                foreach (talreviaItemToAdd item in items)
                {
                    // ItemsInCostCenter acts as a running position: it is raised before each call,
                    // so with 4 existing items the first two added get 5 and 6.
                    ++itemsInCostCenter;
                    // itemsType 1 calls COPY_PRODUCT_FROM_PRICELIST and any other value calls
                    // COPY_MASTERSTRUCTURETOESTIMATE. The two functions take estimate id, link and
                    // item id in different positions, and only the second gets the tax rate.
                    if (itemsType == 1)
                        sql = string.Format(
                            "SELECT RECORDLINK FROM COPY_PRODUCT_FROM_PRICELIST({0}, {1}, {2}, {3}, 0, {4}, {5}, {6})",
                            estimateId, dstLink, item.Id, itemsInCostCenter, item.InfoId, pricingPolicy, estimateFilter);
                    else
                        sql = string.Format(
                            "SELECT HEADERRECORDLINK FROM COPY_MASTERSTRUCTURETOESTIMATE({0}, {1}, {2}, 0, 0, {3}, 0, {4}, {5}, {6})",
                            item.Id, dstLink, estimateId, itemsInCostCenter, taxRate, pricingPolicy, estimateFilter);

                    dtLink = Proj.Services.ProjectsHostServices.Datastore.CreateAndLoadDatatable("t", sql);
                    // Only the first item's result is kept, read from the first cell of the first
                    // returned row.
                    if (newProductLinkID == 0)
                        newProductLinkID = Convert.ToInt32(dtLink.Rows[0][0]);
                }

                // The WPs table is reloaded once, after all copies, and before the
                // AddedNewItemsToCostCenter notification.
                Proj.Services.ProjectsHostServices.UpdateWPsTable(OperationId);

                NotificationsManager.SendNotification(new
                    ProjectDomainNotificationMessage(ProjectDomainNotificationCode.AddedNewItemsToCostCenter,
                        Proj.ProjGID, null));


                // The follow-up query finds the work package for that first link. For itemsType 1
                // it goes through PRODUCT_LINK's record link; otherwise it matches talreviaId
                // directly against the link.
                if (itemsType == 1)
                    sql = string.Format(
                        "Select WPGID From alcPMWPsInterfaceToTalrevia intfc Inner Join PRODUCT_LINK pl on (pl.PLK_ID = intfc.talreviaId) and (pl.PLK_QLINKCODE = intfc.talreviaEstimateId) Where (talreviaEstimateId = {0}) and (PLK_RECORDLINK = {1})",
                        estimateId, newProductLinkID);
                else
                    sql = string.Format(
                        "Select WPGID From alcPMWPsInterfaceToTalrevia Where (talreviaEstimateId = {0}) and (talreviaId = {1})",
                        estimateId, newProductLinkID);

                dtLink = Proj.Services.ProjectsHostServices.Datastore.CreateAndLoadDatatable("t", sql);
                // Focus is requested only when exactly one work package matches.
                if (dtLink.Rows.Count == 1)
                    NotificationsManager.SendNotification(new
                        ProjectViewNotificationMessage(ProjectViewNotificationCode.FocusWorkingPackage,
                            Proj.ProjGID,
                            new pncFocusNodeInfo() {WPId = new Guid(dtLink.Rows[0][0].ToString())}));


            }
            finally
            {
                // The original cursor comes back even if a query or conversion throws.
                Cursor.Current = original;
            }
        }
    }
}
