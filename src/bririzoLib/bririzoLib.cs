using System.Collections.Generic;
using System.Data;

using ILStandardLIB;

namespace bririzoLib
{
    public static class bririzoLibExt
    {
        public const string RsrcMainFrmName = "MainFrm";
    }

    // WBS rows: ObjType is the module's 2 characters followed by "02" (group) or "03" (work item);
    // the kind is read from the last 2 characters, so the suffix alone is accepted too
    public static class bririzoLibUtils
    {
        public static bool IsGroupRow(string objType)
        {
            return objType.EndsWith("02");
        }

        public static bool IsWIRow(string objType)
        {
            return objType.EndsWith("03");
        }
    }

    public class AppSpecFlags
    {
        // dock panel captions that replace the resource texts, by panel name
        public Dictionary<string, string> DockPanelText { get; set; }
    }

    public static class AppSpec
    {
        public static readonly AppSpecFlags Flags = new AppSpecFlags();
    }

    // the program's defaults, from its data files
    public class BririzoLibSpec
    {
        public DataTable MeasurementsParams { get; private set; }

        public static BririzoLibSpec Load()
        {
            DataTable mp = new DataTable("MeasurementsParams");
            mp.Columns.Add("MPNo", typeof(int));
            mp.Columns.Add("MPName", typeof(string));
            mp.Columns.Add("MPValue", typeof(string));
            foreach (string line in ilStandardLIB.RsrcMngr.GetTextRsrc("Data.MeasurementsParams.txt").Split('\n'))
                if (line.Trim() != "")
                    mp.Rows.Add(line.Trim().Split(';'));
            return new BririzoLibSpec { MeasurementsParams = mp };
        }
    }
}

namespace bririzoLib.MenuMngr
{
    // only imported by ProjectModuleMsrmnts2dUI.cs; nothing is taken from it
    public static class MenuMngrNamespace
    {
    }
}
