/*
 * Describes where projects are kept, parsed from a semicolon-separated key=value text, and decides
 * which application modes keep one project in a file. The whole text stays in
 * ServiceSpecificFlags, and UserId and the other flags are read from it on each access.
 */
using System;
using System.IO;

namespace ILVSLib
{
    public enum ApplicationMode { OFFLINE, OFFLINE_MDB, ONLINE, ONLINE_CLONED, ONLINE_CLONED_TEMPLATE, COST_PLANNING, COST_PLANNING_PRICELIST, RUN }

    /// <summary>
    /// Each value also names a table; the services walk them in this declaration order.
    /// </summary>
    public enum DataItem { Project, WPs, ProjMeasurementCategs }

    public enum ObjectUseMode { None, InUse, Edit }

    // where the program keeps its projects: "AppMode=OFFLINE;Filename=...;UserId=1" or
    // "AppMode=ONLINE_CLONED;ServerName=...;DBName=...;ServerUserId=...;ServerPassword=...;UserId=1"
    public class DatastoreSpec
    {
        public DatastoreSpec()
        {
            ServiceSpecificFlags = "";
        }

        public DatastoreSpec(string spec)
        {
            // The full text is kept so that UserId and the flags the services read (ProjGID,
            // EstimateId, CostCenterId) come from one string.
            ServiceSpecificFlags = spec;
            // Case is ignored, but a value that names no mode makes Enum.Parse throw.
            AppMode = (ApplicationMode)Enum.Parse(typeof(ApplicationMode), ilLIB.ReadToken("AppMode", spec, ";"), true);
            Filename = ilLIB.ReadToken("Filename", spec, ";");
            ServerName = ilLIB.ReadToken("ServerName", spec, ";");
            DBName = ilLIB.ReadToken("DBName", spec, ";");
            ServerUserId = ilLIB.ReadToken("ServerUserId", spec, ";");
            ServerPassword = ilLIB.ReadToken("ServerPassword", spec, ";");
        }

        public ApplicationMode AppMode { get; set; }
        public string Filename { get; set; }
        public string ServerName { get; set; }
        public string DBName { get; set; }
        public string ServerUserId { get; set; }
        public string ServerPassword { get; set; }
        public string ServiceSpecificFlags { get; set; }

        // the modes that keep one project in a file
        public bool IsFileMode
        {
            // ONLINE is counted among the file modes here.
            get { return AppMode == ApplicationMode.OFFLINE || AppMode == ApplicationMode.OFFLINE_MDB || AppMode == ApplicationMode.ONLINE; }
        }

        public int UserId
        {
            // Read from the flags at every call, so changing ServiceSpecificFlags changes the
            // user.
            get { return ilLIB.ToInt(ilLIB.ReadToken("UserId", ServiceSpecificFlags, ";"), 0); }
        }

        // a copy that later changes of this spec do not reach
        public DatastoreSpec Copy()
        {
            // MemberwiseClone copies each property; all are strings or an enum, so no setter on
            // one object reaches the other.
            return (DatastoreSpec)MemberwiseClone();
        }

        // a project file named without extension is moved to its .SDF name
        public bool MoveDB(bool move)
        {
            // An existing file "proj" becomes "proj.SDF". A name with an extension, or a missing
            // file, gives false. With move false, it only reports whether a move would happen.
            if (!IsFileMode || string.IsNullOrEmpty(Filename) || Path.HasExtension(Filename) || !File.Exists(Filename))
                return false;
            if (move)
            {
                File.Move(Filename, Filename + ".SDF");
                Filename = Filename + ".SDF";
            }
            return true;
        }
    }
}
