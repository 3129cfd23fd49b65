/*
 * Creates and opens projects. NewProjectAction asks for a title and code in a form, or, for
 * file-based modes, asks for a new file path and derives the code from the file name. It then sets
 * the project up through the host services, marks it InUse and sends a NewProject notification.
 * OpenProjectAction gets a project GID by interactive selection, from the ProjGID flag in RUN
 * mode, or by initialising from the spec, and finishes with the same InUse marking and an
 * OpenProject notification.
 */
using System;
using System.Windows.Forms;

using ILVSLib;
using HostServices;
using ILStandardLIB;
using ILVSLib.Notifications;

using bririzoLib;
using bririzoProject;
using bririzoAppInterfaces;
using ILVSLib.Datastores;

namespace drameNex
{
    /// <summary>
    /// Carries the datastore spec for NewProjectAction; PerformAction writes the chosen file name
    /// back into it.
    /// </summary>
    public class NewProjectActionParameters
    {
        public DatastoreSpec dsSpec { get; set; }
    }

    /// <summary>
    /// Proje oluşturma işlemlerini gerçekleştiren sınıf
    /// </summary>
    public class NewProjectAction : ProjectAction
    {
        /// <summary>
        /// No project exists yet, so the base gets a null project; the project domain is built
        /// later inside PerformAction.
        /// </summary>
        public NewProjectAction(Guid operationId)
            : base(operationId, null)
        {
        }

        public override bool PerformAction(object prms)
        {
            NewProjectActionParameters param = prms as NewProjectActionParameters;
            string projTitle = "";
            string projCode = "";
            string projFilename = "";

            // Every mode other than OFFLINE, OFFLINE_MDB and ONLINE collects the title and code in
            // ProjInfoFrm, and projFilename stays empty on that path. The three listed modes go
            // through a save-file dialog instead.
            if ((param.dsSpec.AppMode != ApplicationMode.OFFLINE) && (param.dsSpec.AppMode != ApplicationMode.OFFLINE_MDB) && (param.dsSpec.AppMode != ApplicationMode.ONLINE))
            {
                using (ProjInfoFrm frm = new ProjInfoFrm(OperationId,
                                                         new Services(new BririzoDataStores{Proj = param.dsSpec})))
                {
                    if (frm.ShowDialog() != DialogResult.OK)
                        return false;
                    projTitle = frm.ProjTitle;
                    projCode = frm.ProjCode;
                }
            }
            else
            {
                using (SaveFileDialog saveDlg = new SaveFileDialog())
                {
                    // OFFLINE offers .SDF plus all files, with localized captions; OFFLINE_MDB and
                    // ONLINE get a fixed .MDB filter.
                    saveDlg.Filter = param.dsSpec.AppMode == ApplicationMode.OFFLINE ? 
                                     string.Format("SDF {0} (*.SDF)|*.SDF|{1} (*.*)|*.*", ilStandardLIB.RsrcMngr.rsrcGetMessage("Files"), ilStandardLIB.RsrcMngr.rsrcGetMessage("AllFiles")) : 
                                     "MDB files (*.MDB)|*.MDB";
                    saveDlg.Title = ilStandardLIB.RsrcMngr.GetStrRsrc("NewProject");

                    if (saveDlg.ShowDialog() != DialogResult.OK)
                        return false;

                    projFilename = saveDlg.FileName;
                    if (!ilLIB.IsValidFileName(System.IO.Path.GetFileNameWithoutExtension(projFilename)))
                    {
                        //2. proje dosyası ismi değişikliği //burada izin verilmeyen char kontrolü yapılmalı.
                        ilLIB.MsgBoxRsrc("IllegalCharsInFileName", false);
                        return false;
                    }
                    // The code is the bare file name: for C:\Work\Bridge.SDF it is 'Bridge'. The
                    // title is the localized NewProject text.
                    projCode = System.IO.Path.GetFileNameWithoutExtension(projFilename);
                    projTitle = ilStandardLIB.RsrcMngr.GetStrRsrc("NewProject");
                }
            }
            // A new GID is made for each new project; it keys both the ProjectDomain and the
            // SetupNewProject call.
            Guid projGId = Guid.NewGuid();

            param.dsSpec.Filename = projFilename; //Run Modülü de filename kullandığı için param.dsSpec.FileName o güncelliyruz.

            IProjectDomainExt proj = new ProjectDomain(OperationId, param.dsSpec, projGId, true);
            // If setup fails, the half-built domain is closed through CloseProjectAction before
            // the method returns false.
            if (proj.Services.ProjectsHostServices.SetupNewProject(projGId, param.dsSpec.Filename, projTitle, projCode, null) == false)
            {
                new CloseProjectAction(OperationId, null).PerformAction(new CloseProjectActionParameters { Proj = proj });
                return false;
            }

            if (param.dsSpec.MoveDB(true)) //file has moved (Offline'da mdb file oluşturulur, yeni bir path e taşınabilir)
                proj = new ProjectDomain(OperationId, param.dsSpec, projGId, true);
            
            // The project is marked InUse before the NewProject notification is sent.
            proj.Services.AppMngmntHostServices.SetObjectsMode(
                proj.Services.GetObjectIds(
                    new DataItem[] { DataItem.Project },
                    new string[] { proj.ProjGID.ToString() }),
                ObjectUseMode.InUse, null);

            // The method's result is whatever the notification call returns.
            return NotificationsManager.SendNotification(new ApplicationNotificationMessage(ApplicationNotificationCode.NewProject, proj));
        }
    }

    /// <summary>
    /// SelectProject chooses between an interactive pick guided by ProjSpec and opening straight
    /// from dsSpec.
    /// </summary>
    public class OpenProjectActionParameters
    {
        public bool SelectProject { get; set; }
        public DatastoreSpec dsSpec { get; set; }
        public string ProjSpec { get; set; }
    }

    /// <summary>
    /// Projeyi açma işlemlerini gerçekleştiren sınıf
    /// </summary>
    public class OpenProjectAction : ProjectAction
    {
        public OpenProjectAction(Guid operationId)
            : base(operationId, null)
        {
        }

        public override bool PerformAction(object prms)
        {
            bool ret = true;
            try
            {
                // A wrong parameter type gives a null param; the exception that follows is caught
                // below, shown as a message and returned as false.
                OpenProjectActionParameters param = prms as OpenProjectActionParameters;
                Guid projGId = Guid.Empty;
                DatastoreSpec dsSpec;
                if (param.SelectProject)
                {
                    Services srv = new Services(new BririzoDataStores{Proj = param.dsSpec});
                    // An empty GID from the selection ends the action with false and no message.
                    projGId = srv.ProjectsHostServices.SelectProject(OperationId, param.ProjSpec);
                    if (projGId == Guid.Empty) return false;
                    // On this path the spec is taken from the selecting services, not from the
                    // parameter.
                    dsSpec = srv.ProjectsHostServices.dsSpec;
                }
                else
                {
                    dsSpec = param.dsSpec;
                    Services srv = new Services(new BririzoDataStores { Proj = param.dsSpec });
                    // RUN mode reads the project GID from the ProjGID flag token. The listed
                    // online, cloned and cost-planning modes, and OFFLINE with a file name, start
                    // from Guid.Empty and use the GID that InitProject returns. Any other mode
                    // throws, and the catch turns that into a message and false.
                    if (dsSpec.AppMode == ApplicationMode.RUN)
                        projGId = srv.ProjectsHostServices.InitProject(OperationId,
                            new Guid((Extensions.StringExtensions.ReadToken(dsSpec.ServiceSpecificFlags, "ProjGID", ";"))));
                    else if ((dsSpec.AppMode == ApplicationMode.ONLINE) || (dsSpec.AppMode == ApplicationMode.ONLINE_CLONED) || (dsSpec.AppMode == ApplicationMode.ONLINE_CLONED_TEMPLATE) || (dsSpec.AppMode == ApplicationMode.COST_PLANNING) || (dsSpec.AppMode == ApplicationMode.COST_PLANNING_PRICELIST) || ((dsSpec.AppMode == ApplicationMode.OFFLINE) && !(string.IsNullOrEmpty(dsSpec.Filename))))
                    {
                        projGId = srv.ProjectsHostServices.InitProject(OperationId, projGId);
                    }
                    else
                        ilLIB.ThrowExceptionSNH("Project not selected");
                }

                // MoveDB runs before the domain is built so the domain gets the spec after MoveDB
                // has updated it; its result is not used here.
                dsSpec.MoveDB(true);
                IProjectDomainExt proj = new ProjectDomain(OperationId, dsSpec, projGId, true);

                proj.Services.AppMngmntHostServices.SetObjectsMode(
                        proj.Services.GetObjectIds(
                            new DataItem[] { DataItem.Project },
                            new string[] { proj.ProjGID.ToString() }),
                        ObjectUseMode.InUse, null);

                ret = NotificationsManager.SendNotification(new ApplicationNotificationMessage(ApplicationNotificationCode.OpenProject, proj));
            }
            catch (Exception ex)
            {
                // Any failure in the sequence, including the SNH throw above, is shown to the user
                // and reported as false instead of propagating.
                ilLIB.MsgBox(ex.Message);
                ret = false;
            }
            return ret;
        }
    }
}
