using System;
using System.Data;
using System.IO;
using Xunit;

using Extensions;
using HostServices;
using ILStandardLIB;
using ILVSLib;
using bririzoLib;

namespace drameNex.Tests
{
    public class RulesTests
    {
        [Fact]
        public void TokensAreReadInBothArgumentOrdersWrittenInPlaceAndCut()
        {
            Assert.Equal("3", ilLIB.ReadToken("userid", "AppMode=RUN;UserId=3;", ";"));
            Assert.Equal("", ilLIB.ReadToken("ProjGID", "AppMode=RUN;UserId=3;", ";"));
            Assert.Equal(300, "Width=300;Height=200".ReadToken("Width", ";").toInt(false));
            Assert.Equal(0, "".toInt(false));
            Assert.Throws<FormatException>(() => "x".toInt(true));
            Assert.Equal("1=a;2=b;", ilLIB.WriteToken("2", "1=a;2=c;", "b", ";"));
            Assert.Equal("1=a;2=;", ilLIB.WriteToken("2", "1=a;", "", ";"));
            string s = "1=2.5;2=";
            Assert.Equal("1=2.5", ilStandardLIB.StrUpToToken(ref s, ";"));
            Assert.Equal("2=", ilStandardLIB.StrUpToToken(ref s, ";"));
            Assert.Equal("", s);
            Assert.Equal("1,234.50", ilLIB.Double2Str(1234.5, "F=n2"));
            Assert.Equal("", ilLIB.Double2Str(DBNull.Value, "F=n2"));
        }

        [Fact]
        public void WBSRowKindIsReadFromTheObjTypeOrItsSuffixAndFileNamesAreCheckedForWindows()
        {
            Assert.True(bririzoLibUtils.IsWIRow("WP03") && bririzoLibUtils.IsWIRow("03") && bririzoLibUtils.IsGroupRow("02"));
            Assert.False(bririzoLibUtils.IsWIRow("WP02") || bririzoLibUtils.IsGroupRow("") || bririzoLibUtils.IsGroupRow("WP03"));
            Assert.True(ilLIB.IsValidFileName("Bridge 1"));
            Assert.False(ilLIB.IsValidFileName("a:b") || ilLIB.IsValidFileName("a?b") || ilLIB.IsValidFileName(" "));
        }

        [Fact]
        public void ProjectFileWithoutExtensionIsMovedToItsSDFName()
        {
            DatastoreSpec spec = new DatastoreSpec("AppMode=OFFLINE;Filename=" + Ui.TempFile("p"));
            File.WriteAllText(spec.Filename, "");
            Assert.True(spec.MoveDB(true));
            Assert.True(File.Exists(spec.Filename) && spec.Filename.EndsWith("p.SDF"));
            Assert.False(spec.MoveDB(true));
        }

        [Fact]
        public void EditLockRefusesOtherUsersUntilReleasedAndImportedCodesGetTheFirstFreeSuffix()
        {
            string file = Ui.TempFile("l.SDF");
            Services user1 = new Services(new BririzoDataStores { Proj = new DatastoreSpec("AppMode=OFFLINE;UserId=1;Filename=" + file) });
            Services user2 = new Services(new BririzoDataStores { Proj = new DatastoreSpec("AppMode=OFFLINE;UserId=2;Filename=" + file) });
            string[] ids = user1.GetObjectIds(new[] { DataItem.WPs }, new[] { "p" });
            Assert.True(user1.AppMngmntHostServices.SetObjectsMode(ids, ObjectUseMode.Edit, null));
            Assert.True(user1.AppMngmntHostServices.SetObjectsMode(ids, ObjectUseMode.Edit, null));
            Assert.False(user2.AppMngmntHostServices.SetObjectsMode(ids, ObjectUseMode.Edit, null));
            Assert.True(user2.AppMngmntHostServices.SetObjectsMode(ids, ObjectUseMode.InUse, null));
            user1.AppMngmntHostServices.SetObjectsMode(ids, ObjectUseMode.InUse, null);
            Assert.True(user2.AppMngmntHostServices.SetObjectsMode(ids, ObjectUseMode.Edit, null));
            user1.AppMngmntHostServices.ClearObjectStatus("%:p");
            Assert.Equal(0L, user1.ProjectsHostServices.Datastore.Scalar("select count(*) from ObjectStatus"));

            Assert.True(user1.ProjectsHostServices.SetupNewProject(Guid.NewGuid(), file, "A", "C", null));
            Assert.True(user1.ProjectsHostServices.SetupNewProject(Guid.NewGuid(), "", "B", "C_1", null));
            Ui.Answer();
            Assert.False(Ui.Run(() => user1.ProjectsHostServices.SetupNewProject(Guid.NewGuid(), "", "D", "C", null)));
            DataSet import = new DataSet();
            import.Tables.Add("Project").Columns.Add("ProjCode");
            import.Tables[0].Rows.Add("C");
            user1.ProjectsHostServices.AdjustProjCode(Guid.Empty, import);
            Assert.Equal("C_2", import.Tables[0].Rows[0]["ProjCode"]);
        }
    }
}
