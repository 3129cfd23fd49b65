/*
 * Checked-list dialog that loads either price-list products or master structures from the
 * project's datastore, depending on the products radio button. It returns the checked rows as
 * talreviaItemToAdd values, along with ItemsType.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using ILVSLib;
using bririzoAppInterfaces;

namespace drameNex
{
    // the Talrevia price-list products (ItemsType 1) or master structures (2) to add to the cost centre
    public partial class talreviaSelectItemsFrm : Form
    {
        readonly IProjectDomainExt m_Proj;

        public talreviaSelectItemsFrm(IProjectDomainExt proj)
        {
            InitializeComponent();
            m_Proj = proj;
            LoadItems();
        }

        /// <summary>
        /// 1 when products are shown and 2 otherwise, matching what LoadItems queried.
        /// </summary>
        public int ItemsType { get { return rbProducts.Checked ? 1 : 2; } }

        public List<talreviaItemToAdd> Items
        {
            get
            {
                List<talreviaItemToAdd> items = new List<talreviaItemToAdd>();
                foreach (DataRowView item in clbItems.CheckedItems)
                    items.Add(new talreviaItemToAdd { Id = Convert.ToInt32(item["Id"]), InfoId = Convert.ToInt32(item["InfoId"]) });
                return items;
            }
        }

        private void LoadItems()
        {
            // Master structures get a constant InfoId of 0, so both queries give the same Id,
            // InfoId and Descr columns that Items reads.
            clbItems.DataSource = m_Proj.Services.ProjectsHostServices.Datastore.CreateAndLoadDatatable("Items", rbProducts.Checked
                ? "select PP_ID as \"Id\", PP_INFOID as \"InfoId\", PP_DESCR as \"Descr\" from PRICELIST_PRODUCT order by PP_DESCR"
                : "select MS_ID as \"Id\", 0 as \"InfoId\", MS_DESCR as \"Descr\" from MASTERSTRUCTURE order by MS_DESCR");
            clbItems.DisplayMember = "Descr";
        }

        private void rbProducts_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both checking and unchecking. The new data source replaces the list, so
            // earlier checks are lost.
            LoadItems();
        }
    }
}
