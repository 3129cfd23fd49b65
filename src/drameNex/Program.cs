using System;
using System.IO;
using System.Windows.Forms;

using ILVSLib;
using bririzoLib;
using exnLib.exnServices;

namespace drameNex
{
    public static class Program
    {
        public static BririzoLibSpec BririzoLib { get; private set; }

        // the one argument is the datastore spec, e.g. "AppMode=OFFLINE;Filename=/path/p.sdf;UserId=1"
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(Start(args.Length > 0 ? args[0] : "AppMode=OFFLINE;UserId=1"));
        }

        // the datastore, the defaults and the main window; a project the spec names (RUN, or a file that exists) is opened
        public static AppMainFrm Start(string spec)
        {
            DatastoreSpec dsSpec = new DatastoreSpec(spec);
            ExnAppServices.ExnDataStores.Proj = dsSpec;
            BririzoLib = BririzoLibSpec.Load();
            AppMainFrm frm = new AppMainFrm(dsSpec);
            if (dsSpec.AppMode == ApplicationMode.RUN || (dsSpec.IsFileMode && File.Exists(dsSpec.Filename)))
                new OpenProjectAction(Guid.NewGuid()).PerformAction(new OpenProjectActionParameters { dsSpec = dsSpec });
            return frm;
        }
    }
}
