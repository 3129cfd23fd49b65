/*
 * Asks for an .SDF target file and rejects names with illegal characters. It then exports the
 * current project to that file through host services built on the spec passed as the parameter.
 * The export call's result is the return value, and a cancelled dialog returns false.
 */
using System;
using System.IO;
using System.Windows.Forms;

using ILVSLib;
using HostServices;
using ILStandardLIB;

using bririzoLib;
using bririzoProject;

namespace drameNex
{
    public class ExportProjectAction : ProjectAction
    {
        public ExportProjectAction(Guid operationId, IProjectDomainExt proj)
            : base(operationId, proj)
        {
        }

        public override bool PerformAction(object prms)
        {
            SaveFileDialog saveDlg = new SaveFileDialog();
            saveDlg.Filter = "SDF files (*.SDF)|*.SDF";
            saveDlg.Title = ilStandardLIB.RsrcMngr.GetStrRsrc("NewProject");
            if (saveDlg.ShowDialog() != DialogResult.OK) return false;

            // Only the name without extension is checked; the folder part of the path is not
            // validated here.
            if (!ilLIB.IsValidFileName(Path.GetFileNameWithoutExtension(saveDlg.FileName)))
            {
                //2. proje dosyası ismi değişikliği // burada izin verilmeyen char kontrolü yapılmalı
                ilLIB.MsgBoxRsrc("IllegalCharsInFileName", false);
                return false;
            }

            // The services are built from prms as the datastore spec, while the project GID comes
            // from the current project.
            Services services = new Services(new BririzoDataStores { Proj = prms as DatastoreSpec });
            return services.ProjectsHostServices.ExportProject(OperationId, Proj.ProjGID, saveDlg.FileName);            
        }
    }
}
