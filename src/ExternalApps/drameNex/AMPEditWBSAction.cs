/*
 * Runs an external WBS editor program for the current project, then reloads the work-package
 * table. PerformAction calls EditAMPWBS, which builds a semicolon-separated key=value argument
 * string from the host datastore specs, starts ampEditWBSApp.exe and blocks until the program
 * exits. Only after that does PerformAction reload the WPs table through the host services and
 * send the WPsTableChanged notification.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using bririzoLib;
using bririzoProject;
using bririzoAppInterfaces;

using ILVSLib;
using ILVSLib.Datastores;
using ILVSLib.Notifications;
using HostServices;
using Licensing;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace drameNex
{
    public class AMPEditWBSAction : ProjectAction
    {
        public AMPEditWBSAction(Guid operationId, IProjectDomainExt proj) : base(operationId, proj)
        {
        }

        public override bool PerformAction(object prms)
        {
            EditAMPWBS(prms as DatastoreSpec);

            // The reload and the notification come after EditAMPWBS returns, which is after the
            // editor process has exited, so listeners are told about the table only after the
            // editor has closed.
            Services.ProjectsHostServices.UpdateWPsTable(OperationId);

            NotificationsManager.SendNotification(new ProjectDomainNotificationMessage(ProjectDomainNotificationCode.WPsTableChanged, Proj.ProjGID, null));

            return true;
        }

        /// <summary>
        /// ActionItems and ItemsCode together name what this action works on: the WPs item, keyed
        /// by the project GID.
        /// </summary>
        public override DataItem[] ActionItems
        {
            get { return new DataItem[] { DataItem.WPs }; }
        }
        public override string[] ItemsCode
        {
            get
            {
                return new string[] { Proj.ProjGID.ToString() };
            }
        }

        [DllImport("ampprjym.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool AMPHYMPozlar(string aProjeMDBFileName, int aUserID);
        [DllImport("ampprjkhym.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool AMPHYMPozlar(string Servername, string DataBaseName, string UserName,
                                         string Password, int aUserID, int aProjeID);

        [System.Security.SecuritySafeCritical]
        private bool EditAMPWBS(DatastoreSpec dsSpec)
        {
            // The user id is the UserId token from the application-management spec's flags, split
            // on ';', and its text is turned into an int with Convert.ToInt32.
            int UserId = Convert.ToInt32(ilLIB.ReadToken("UserId", Proj.Services.AppMngmntHostServices.dsSpec.ServiceSpecificFlags, ";"));

            string FPrmtr = "";
            System.Diagnostics.ProcessStartInfo procInfo = new System.Diagnostics.ProcessStartInfo();

            // In the KHYM product branch the editor gets connection details: server, database,
            // server user, project id and user id. The project id comes from the ProjId token of
            // the projects spec. In the other branch only the project file name and the user id
            // are passed.
            if (LicenseController.LicCtrl.IsAMPKHYMProduct)
            {
                DatastoreSpec lDSSpec = Proj.Services.ProjectsHostServices.dsSpec;
                int lProjectId = Convert.ToInt32(ilLIB.ReadToken("ProjId", lDSSpec.ServiceSpecificFlags, ";"));
                FPrmtr = string.Format("IsAMPSSProduct=1;ServerName={0};DBName={1};ServerUserId={2};ProjId={3};UserId={4}",
                                       lDSSpec.ServerName, lDSSpec.DBName, lDSSpec.ServerUserId, lProjectId, UserId);
                // the password goes to the editor in its environment: a command line is visible to every local user
                procInfo.UseShellExecute = false;
                procInfo.EnvironmentVariables["ServerPassword"] = lDSSpec.ServerPassword;
            }
            else
                FPrmtr = string.Format("Filename={0};UserId={1}", Proj.Services.ProjectsHostServices.dsSpec.Filename, UserId);
            // Spaces in any value are replaced by the $ymi$ marker so the string holds no blanks
            // for the command line to split on. For example, 'Filename=C:\My Proj.mdb;UserId=3'
            // becomes 'Filename=C:\My$ymi$Proj.mdb;UserId=3'.
            FPrmtr = FPrmtr.Replace(" ", "$ymi$");

            procInfo.WindowStyle = ProcessWindowStyle.Normal;
            // The editor is looked for in the folder of this assembly, not in the current working
            // directory.
            procInfo.FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ampEditWBSApp.exe");
            procInfo.Arguments = FPrmtr;
            // WaitForExit makes the call modal: the calling thread stays blocked until the editor
            // closes.
            using (System.Diagnostics.Process proc = System.Diagnostics.Process.Start(procInfo))
                proc.WaitForExit();
            return true;
        }
    }
}
