/*
 * Host-side services over one project datastore. Services builds two service objects from a single
 * BririzoDataStores. ProjectsHostServices creates, opens, picks, deletes, exports and copies
 * projects, and keeps a cached table of work packages. AppMngmntHostServices records in
 * ObjectStatus which user uses or edits which object. The shared state is
 * BririzoDataStores.ProjGID: SetupNewProject and InitProject set it, and the WBS members read it,
 * so a project must be created or opened before they are used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;

using ILVSLib;
using ILVSLib.Datastores;
using ILStandardLIB;
using bririzoLib;
using drameNex;

namespace HostServices
{
    /// <summary>
    /// Shared by both services; ProjectsHostServices writes ProjGID when a project is created or
    /// opened.
    /// </summary>
    public class BririzoDataStores
    {
        /// <summary>
        /// This spec object is handed to each Datastore, so changes to its fields reach them, as
        /// with SelectProject setting Filename. Assigning a new spec later changes dsSpec but not
        /// the Datastore built in the constructor.
        /// </summary>
        public DatastoreSpec Proj { get; set; }
        // the project of Proj the services work on
        public Guid ProjGID { get; set; }
    }

    public class Services
    {
        /// <summary>
        /// Both services get the same spec, so the ObjectStatus rows and the project tables live in
        /// one datastore.
        /// </summary>
        public Services(BririzoDataStores dataStores)
        {
            ProjectsHostServices = new ProjectsHostServices(dataStores);
            AppMngmntHostServices = new AppMngmntHostServices(dataStores.Proj);
        }

        public ProjectsHostServices ProjectsHostServices { get; private set; }
        public AppMngmntHostServices AppMngmntHostServices { get; private set; }

        // the status ids of data items: "<item>:<code>"
        public string[] GetObjectIds(DataItem[] items, string[] codes)
        {
            string[] ids = new string[items.Length];
            for (int i = 0; i < items.Length; i++)
                ids[i] = items[i] + ":" + codes[i];
            return ids;
        }
    }

    // who uses which data: the ObjectStatus table
    public class AppMngmntHostServices
    {
        readonly Datastore m_Datastore;

        public AppMngmntHostServices(DatastoreSpec dsSpec)
        {
            this.dsSpec = dsSpec;
            m_Datastore = new Datastore(dsSpec);
        }

        public DatastoreSpec dsSpec { get; private set; }

        // sets the use mode of the objects for the user (null: the spec's user); Edit is refused while another user edits one of them
        public bool SetObjectsMode(string[] objIds, ObjectUseMode mode, int? userId)
        {
            int user = userId ?? dsSpec.UserId;
            // Every id is checked before any row is touched, so a refused Edit leaves all statuses
            // as they were.
            foreach (string id in objIds)
                if (mode == ObjectUseMode.Edit && Convert.ToInt32(m_Datastore.Scalar("select count(*) from ObjectStatus where ObjId = @p0 and UseMode = @p1 and UserId <> @p2", id, (int)ObjectUseMode.Edit, user)) > 0)
                    return false;
            foreach (string id in objIds)
            {
                // The user's rows for the id are removed first, so through this method a user
                // holds at most one mode per object; None only removes.
                m_Datastore.Execute("delete from ObjectStatus where ObjId = @p0 and UserId = @p1", id, user);
                if (mode != ObjectUseMode.None)
                    m_Datastore.Execute("insert into ObjectStatus (ObjId, UseMode, UserId) values (@p0, @p1, @p2)", id, (int)mode, user);
            }
            return true;
        }

        // (a deleted project file has no status left)
        public void ClearObjectStatus(string likePattern)
        {
            // In file modes the delete is skipped for a missing file, because Datastore.Open on a
            // missing file runs the schema script as for a new one.
            if (!dsSpec.IsFileMode || File.Exists(dsSpec.Filename))
                m_Datastore.Execute("delete from ObjectStatus where ObjId like @p0", likePattern);
        }
    }

    public class ProjectsHostServices
    {
        readonly BririzoDataStores m_DataStores;
        /// <summary>
        /// Filled lazily by WPs and refreshed in place by ReloadWPs, so a table handed out earlier
        /// stays the same instance.
        /// </summary>
        DataTable m_WPs;

        public ProjectsHostServices(BririzoDataStores dataStores)
        {
            m_DataStores = dataStores;
            Datastore = new Datastore(dataStores.Proj);
        }

        public DatastoreSpec dsSpec { get { return m_DataStores.Proj; } }
        public Datastore Datastore { get; private set; }
        /// <summary>
        /// Used as the prefix of ObjType values, as in "WP03" in UpdateWPsTable.
        /// </summary>
        public string Module { get { return "WP"; } }
        Guid ProjGID { get { return m_DataStores.ProjGID; } }

        #region projects

        // creates the project (file modes: in a new project file); a code that exists is refused
        public bool SetupNewProject(Guid projGID, string fileName, string projTitle, string projCode, IProgress<string> progress)
        {
            // In file modes an existing file of that name is removed before anything is written.
            if (dsSpec.IsFileMode && File.Exists(fileName))
                File.Delete(fileName);
            if (progress != null)
                progress.Report(ilStandardLIB.RsrcMngr.GetStrRsrc("NewProject"));
            try
            {
                Datastore.Execute("insert into Project (ProjGID, ProjCode, ProjTitle, ProjType, ProjMeasurementParams) values (@p0, @p1, @p2, 0, '')", projGID.ToString(), projCode, projTitle);
            }
            catch (DbException ex)
            {
                ilLIB.MsgBox(ilStandardLIB.RsrcMngr.GetStrRsrc("ProjectNotCreated") + " " + ex.Message);
                return false;
            }
            // Set only after the insert succeeds, so a failed creation leaves the current project
            // unchanged.
            m_DataStores.ProjGID = projGID;
            return true;
        }

        // the project to open: the given one, else the one of the ProjGID flag, else (file modes) the file's project
        public Guid InitProject(Guid operationId, Guid projGID)
        {
            if (projGID == Guid.Empty)
                projGID = ilLIB.o2g(ilLIB.ReadToken("ProjGID", dsSpec.ServiceSpecificFlags, ";"));
            // "@p1 = 1" switches the GID filter off. In file modes with no GID, the file's single
            // project is taken. In server modes an empty GID matches no row.
            object gid = Datastore.Scalar("select ProjGID from Project where ProjGID = @p0 or @p1 = 1", projGID.ToString(), projGID == Guid.Empty && dsSpec.IsFileMode ? 1 : 0);
            // ExecuteScalar yields null when no row matches.
            if (gid == null)
                ilLIB.MessageExceptionRsrc("ProjectNotFound");
            // The GID text stored in the datastore is parsed back and becomes the shared current
            // project.
            m_DataStores.ProjGID = new Guid(gid.ToString());
            return ProjGID;
        }

        // file modes: the project of a file picked in a dialog; server modes: a project picked from the list;
        // projSpec (a file name or a project code) is picked without the dialog; Guid.Empty when cancelled
        public Guid SelectProject(Guid operationId, string projSpec)
        {
            if (dsSpec.IsFileMode)
            {
                if (string.IsNullOrEmpty(projSpec))
                    using (OpenFileDialog dlg = new OpenFileDialog())
                    {
                        dlg.Filter = string.Format("SDF {0} (*.SDF)|*.SDF;*.sdf|{1} (*.*)|*.*", ilStandardLIB.RsrcMngr.rsrcGetMessage("Files"), ilStandardLIB.RsrcMngr.rsrcGetMessage("AllFiles"));
                        // A cancelled dialog gives "", which the next test turns into Guid.Empty.
                        projSpec = dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : "";
                    }
                if (projSpec == "")
                    return Guid.Empty;
                // The shared spec now names the picked file, and Datastore reads Filename at each
                // open. Guid.Empty lets InitProject take that file's only project.
                dsSpec.Filename = projSpec;
                return InitProject(operationId, Guid.Empty);
            }
            DataTable projects = Datastore.CreateAndLoadDatatable("Project", "select ProjGID, ProjCode, ProjTitle from Project order by ProjCode");
            Guid projGID = Guid.Empty;
            if (!string.IsNullOrEmpty(projSpec))
                foreach (DataRow row in projects.Select(string.Format("ProjCode = '{0}'", projSpec.Replace("'", "''"))))
                    projGID = new Guid(row["ProjGID"].ToString());
            else
                using (SelectProjectFrm frm = new SelectProjectFrm(projects))
                    if (frm.ShowDialog() == DialogResult.OK)
                        projGID = frm.ProjGID;
            // Only a picked project is opened; Guid.Empty passes through unchanged.
            return projGID == Guid.Empty ? projGID : InitProject(operationId, projGID);
        }

        // deletes a project (file modes: its file); "" picks it; Guid.Empty when none was deleted
        public Guid DeleteProject(string projGIDText)
        {
            // Non-empty text must be a valid GUID or the Guid constructor throws FormatException.
            // Picking goes through SelectProject, which in file modes points the spec at the
            // picked file that is then deleted.
            Guid projGID = projGIDText == "" ? SelectProject(Guid.Empty, null) : new Guid(projGIDText);
            if (projGID == Guid.Empty)
                return projGID;
            if (dsSpec.IsFileMode)
                File.Delete(dsSpec.Filename);
            else
                foreach (DataItem item in Enum.GetValues(typeof(DataItem)))
                    Datastore.Execute("delete from " + item + " where ProjGID = @p0", projGID.ToString());
            return projGID;
        }

        // writes the project into a new project file
        public bool ExportProject(Guid operationId, Guid projGID, string fileName)
        {
            // The same GID as old and new keeps every id, so the file receives an exact copy whose
            // rows are all pending inserts.
            DataSet ds = LoadProjectTables(operationId, projGID, projGID, null);
            if (File.Exists(fileName))
                File.Delete(fileName);
            // A fresh OFFLINE spec gives a separate Datastore on the new file, and its first open
            // runs the schema script because the file does not exist yet.
            DatastoreSpec fileSpec = new DatastoreSpec { AppMode = ApplicationMode.OFFLINE, Filename = fileName };
            // A separate ProjectsHostServices writes the tables, so this instance's spec and
            // current project are untouched.
            new ProjectsHostServices(new BririzoDataStores { Proj = fileSpec }).SaveProjectTables(operationId, ds, "ExportingProject", null);
            return true;
        }

        // the project's tables as rows to insert; under another project GID every row gets a new id
        public DataSet LoadProjectTables(Guid operationId, Guid projGID, Guid newProjGID, IProgress<string> progress)
        {
            DataSet ds = new DataSet();
            // Maps each row's first-column value to its replacement: the Project row to
            // newProjGID, every other row to a fresh GUID.
            Dictionary<string, string> ids = new Dictionary<string, string>();
            foreach (DataItem item in Enum.GetValues(typeof(DataItem)))
            {
                if (progress != null)
                    progress.Report(item.ToString());
                // asNew leaves the rows Added, so SaveTable inserts them. projGID is written into
                // the SQL as its text form.
                DataTable dt = Datastore.LoadTable(item.ToString(), string.Format("select * from {0} where ProjGID = '{1}'", item, projGID), true);
                foreach (DataRow row in dt.Rows)
                    ids[row[0].ToString()] = item == DataItem.Project ? newProjGID.ToString() : Guid.NewGuid().ToString();
                ds.Tables.Add(dt);
            }
            // Every cell whose text equals a known old id is replaced, rewriting keys and the
            // references to them. A row whose first column holds x gets a fresh y, and a child's
            // ObjParentGID holding x becomes y too.
            if (newProjGID != projGID)
                foreach (DataTable dt in ds.Tables)
                    foreach (DataRow row in dt.Rows)
                        foreach (DataColumn col in dt.Columns)
                            if (ids.ContainsKey(row[col].ToString()))
                                row[col] = ids[row[col].ToString()];
            return ds;
        }

        // a code that exists in the datastore gets the first free "_n" suffix
        public void AdjustProjCode(Guid operationId, DataSet ds)
        {
            DataRow proj = ds.Tables[DataItem.Project.ToString()].Rows[0];
            string code = proj["ProjCode"].ToString();
            // The count is re-read for each candidate. With "A" and "A_1" taken, it tries "A_1",
            // then "A_2". The suffix always builds on the original code, so "A_1_1" never appears.
            for (int n = 1; Convert.ToInt32(Datastore.Scalar("select count(*) from Project where ProjCode = @p0", proj["ProjCode"])) > 0; n++)
                proj["ProjCode"] = code + "_" + n;
        }

        public void SaveProjectTables(Guid operationId, DataSet ds, string rsrcId, IProgress<string> progress)
        {
            foreach (DataTable dt in ds.Tables)
            {
                if (progress != null)
                    progress.Report(ilStandardLIB.RsrcMngr.GetStrRsrc(rsrcId) + " " + dt.TableName);
                // Tables are saved in DataSet order, which for LoadProjectTables is the DataItem
                // order.
                Datastore.SaveTable(dt);
            }
        }

        #endregion

        #region WBS

        /// <summary>
        /// The project GID doubles as the id of the WBS root, so groups added at the root get it as
        /// their parent.
        /// </summary>
        public object WBSRootGID { get { return ProjGID.ToString(); } }

        // groups are added at the root of the WBS
        public object GetGroupParent(DataTable wbs)
        {
            return WBSRootGID;
        }

        public void AddingWP(DataRow newRow)
        {
            object maxId = newRow.Table.Compute("max(WPId)", "");
            newRow["ProjGID"] = ProjGID.ToString();
            // The new id is one past the highest WPId in the row's table, so ids 3 and 7 give 8.
            // In an empty table max is DBNull and the id starts at 1.
            newRow["WPId"] = maxId == DBNull.Value ? 1 : Convert.ToInt32(maxId) + 1;
        }

        // a group moves left only from under another group
        public bool AllowMoveLeft(DataTable wbs, object wpGID)
        {
            // Returns on the first match: true only when the row and its parent row are both in
            // the table and the parent is a group. A missing row or parent gives false.
            foreach (DataRow row in wbs.Select(string.Format("WPGID = '{0}'", wpGID)))
                foreach (DataRow parent in wbs.Select(string.Format("WPGID = '{0}'", row["ObjParentGID"])))
                    return bririzoLibUtils.IsGroupRow(parent["ObjType"].ToString());
            return false;
        }

        // the project's work packages, as the views show them
        public DataTable WPs
        {
            get
            {
                if (m_WPs == null)
                    ReloadWPs();
                return m_WPs;
            }
        }

        // adds a work item under the cost centre for each new record of the Talrevia estimate (flags EstimateId,
        // CostCenterId), linked through alcPMWPsInterfaceToTalrevia, then reloads WPs
        public void UpdateWPsTable(Guid operationId)
        {
            int estimateId = ilLIB.ToInt(ilLIB.ReadToken("EstimateId", dsSpec.ServiceSpecificFlags, ";"), 0);
            string costCenterId = ilLIB.ReadToken("CostCenterId", dsSpec.ServiceSpecificFlags, ";");
            // With an EstimateId of 0 nothing is imported, but WPs is still reloaded.
            if (estimateId != 0)
                foreach (DataRow item in Datastore.CreateAndLoadDatatable("t", string.Format(
                    "select coalesce(pl.PLK_ID, ei.RECORDLINK) as talreviaId, ei.DESCR, ei.UNIT, ei.PRICE from ESTIMATE_ITEM ei left join PRODUCT_LINK pl on pl.PLK_RECORDLINK = ei.RECORDLINK " +
                    "where ei.ESTIMATEID = {0} and ei.HEADERLINK is null and coalesce(pl.PLK_ID, ei.RECORDLINK) not in (select talreviaId from alcPMWPsInterfaceToTalrevia where talreviaEstimateId = {0}) order by ei.POS", estimateId)).Rows)
                {
                    string wpGID = Guid.NewGuid().ToString();
                    // ObjPos is one past the highest under the cost centre, and WPId one past the
                    // project's highest. The select is an aggregate with no grouping, so it yields
                    // exactly one row even when the cost centre has no children yet, giving ObjPos
                    // 1.
                    Datastore.Execute("insert into WPs (WPGID, ProjGID, ObjParentGID, ObjType, ObjPos, WPDescr, WPUnit, WPPrice, WPId) select @p0, @p1, @p2, @p3, coalesce(max(ObjPos), 0) + 1, @p4, @p5, @p6, " +
                        "(select coalesce(max(WPId), 0) + 1 from WPs where ProjGID = @p1) from WPs where ObjParentGID = @p2", wpGID, ProjGID.ToString(), costCenterId, Module + "03", item["DESCR"], item["UNIT"], item["PRICE"]);
                    // This link row keeps a later run from importing the same item again.
                    Datastore.Execute("insert into alcPMWPsInterfaceToTalrevia (WPGID, talreviaId, talreviaEstimateId) values (@p0, @p1, @p2)", wpGID, item["talreviaId"], estimateId);
                }
            ReloadWPs();
        }

        public void ReloadWPs()
        {
            // Loaded with its rows accepted, so the cache starts with no pending changes.
            DataTable wps = Datastore.LoadTable("WPs", string.Format("select * from WPs where ProjGID = '{0}' order by ObjPos", ProjGID), false);
            // The first load fixes the columns. Later loads clear and merge into the same
            // instance, so anyone holding WPs sees the new rows.
            if (m_WPs == null)
                m_WPs = wps.Clone();
            m_WPs.Clear();
            m_WPs.Merge(wps);
        }

        #endregion
    }
}
