using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FlexCel.XlsAdapter;
using ILVSLib;
using bririzoProject;

namespace drameNex.Tests
{
    public class WBSEditorTests
    {
        /// <summary>
        /// every control below parent, depth first, parent itself excluded
        /// </summary>
        static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            // takes in the items of nested drop-downs as well
            return items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem ? Items((i as ToolStripDropDownItem).DropDownItems) : new ToolStripItem[0]));
        }

        static void Bar(Form f, string caption)
        {
            // the first toolbar item of that caption anywhere in the form; throws when there is
            // none
            All(f).OfType<ToolStrip>().SelectMany(s => Items(s.Items)).First(i => i.Text == caption).PerformClick();
        }

        static TreeListColumn Col(TreeList tl, string field)
        {
            return tl.Columns.First(c => c.FieldName == field);
        }

        static void Name(TreeList tl, string text)
        {
            tl.FocusedNode.SetValue(Col(tl, "WPDescr"), text);
        }

        // "description(children),..." with each level's positions checked to run 1, 2, ...
        static string Tree(TreeListNodes nodes)
        {
            return string.Join(",", nodes.Select((n, i) =>
            {
                Assert.Equal(i + 1, Convert.ToInt32(n.GetValue(Col(n.TreeList, "ObjPos"))));
                return n.GetValue(Col(n.TreeList, "WPDescr")) + (n.Nodes.Count > 0 ? "(" + Tree(n.Nodes) + ")" : "");
            }));
        }

        static TreeListNode Node(TreeList tl, string text)
        {
            // only visible (expanded) nodes are searched; null when none has the text
            for (int i = 0; tl.GetNodeByVisibleIndex(i) != null; i++)
                if (tl.GetNodeByVisibleIndex(i).GetValue(Col(tl, "WPDescr")).ToString() == text)
                    return tl.GetNodeByVisibleIndex(i);
            return null;
        }

        // drops the node on the target's row, as the mouse does
        static void Drop(TreeList tl, string node, string target)
        {
            // a node's visible index is also its row in the grid
            DataGridView grid = All(tl).OfType<DataGridView>().First();
            int row = 0;
            while (tl.GetNodeByVisibleIndex(row) != Node(tl, target))
                row++;
            Rectangle r = grid.GetRowDisplayRectangle(row, false);
            // 40 px into the row at mid-height, in screen coordinates, as DragEventArgs carries
            // them
            Point p = grid.PointToScreen(new Point(r.X + 40, r.Y + r.Height / 2));
            // OnDragDrop is protected, so it is called through reflection
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tl,
                new object[] { new DragEventArgs(new DataObject(Node(tl, node)), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move) });
        }

        [Fact]
        public void GroupsAndWorkItemsAreAddedMovedDraggedDeletedAndSavedButALockedWBSIsNotSaved()
        {
            using (App app = new App("AppMode=OFFLINE;UserId=1"))
            {
                app.Menu("mnuNew", Ui.File(Ui.TempFile("w.SDF")));
                DataTable wps = app.Frm.ProjectUI.Proj.Services.ProjectsHostServices.WPs;
                app.Menu("mnuEditWBS", Ui.Form<WBSEditFrm>(f =>
                {
                    TreeList tl = f.tlWPs;
                    // with no group yet a work item is refused; this gives the first of the two
                    // messages checked below
                    Bar(f, "New work item");
                    Bar(f, "New group");
                    Name(tl, "A");
                    Bar(f, "New work item");
                    Name(tl, "a1");
                    Bar(f, "New work item");
                    Name(tl, "a2");
                    Bar(f, "New group");
                    Name(tl, "B");
                    Bar(f, "New group");
                    Name(tl, "C");
                    // C goes under B, the group above it; Move left then takes it back out
                    Bar(f, "Move right");
                    Assert.Equal("A(a1,a2),B(C)", Tree(tl.Nodes));
                    Bar(f, "Move left");
                    Assert.Equal("A(a1,a2),B,C", Tree(tl.Nodes));
                    tl.SetFocusedNode(Node(tl, "B"));
                    Bar(f, "New work item");
                    Name(tl, "b1");
                    // a work item dropped on a group goes last into it: B(b1,a2)
                    Drop(tl, "a2", "B");
                    // a group dropped on a group goes before it at the same level: C,A
                    Drop(tl, "C", "A");
                    Assert.Equal("C,A(a1),B(b1,a2)", Tree(tl.Nodes));
                    tl.SetFocusedNode(Node(tl, "a1"));
                    // the confirmation is answered Yes by the Reply given with this form
                    Bar(f, "Delete");
                    tl.SetFocusedNode(Node(tl, "A"));
                    tl.FocusedColumn = Col(tl, "WPPrice");
                    tl.ShowEditor();
                    // the price editor must not open on a group row
                    Assert.False(All(tl).OfType<DataGridView>().First().IsCurrentCellInEditMode);
                    // the width is saved with the layout and checked on the next open
                    f.Width = 700;
                    Bar(f, "Save and close");
                }), Ui.Reply(DialogResult.Yes));
                Assert.Equal(new[] { "Select a group or a work item of the group first.", "Delete the selected records?" }, Ui.Messages);
                Assert.Contains(wps.Rows.Cast<DataRow>(), r => r["WPDescr"].ToString() == "b1");

                app.Menu("mnuEditWBS", Ui.Form<WBSEditFrm>(f =>
                {
                    Assert.Equal("C,A,B(b1,a2)", Tree(f.tlWPs.Nodes));
                    Assert.Equal(700, f.Width);
                    // dropping the saved layout also drops the saved width
                    f.tlWPs.ContextMenuStrip.Items["ResetLayout"].PerformClick();
                    Assert.NotEqual(700, f.Width);
                    f.Close();
                }));

                // a second user on the same file takes the WBS lock before the editor opens
                EditWBSAction holder = new EditWBSAction(Guid.NewGuid(), new ProjectDomain(Guid.NewGuid(), new DatastoreSpec("AppMode=OFFLINE;UserId=2;Filename=" + app.Frm.ProjectUI.Proj.Services.ProjectsHostServices.dsSpec.Filename), app.Frm.ProjectUI.Proj.ProjGID, false));
                holder.LoadData();
                app.Menu("mnuEditWBS", Ui.Form<WBSEditFrm>(f =>
                {
                    Bar(f, "New group");
                    Bar(f, "Save and close");
                }));
                Assert.Equal(new[] { "The data is being edited by another user; it opens read-only." }, Ui.Messages);
                // 5 rows, C, A, B, b1 and a2: the new group of the read-only editor was not saved
                Assert.Equal(5L, app.Frm.ProjectUI.Proj.Services.ProjectsHostServices.Datastore.Scalar("select count(*) from WPs"));
                Assert.Equal(0, Ui.Unanswered);
            }
        }

        /// <summary>
        /// FlexCel rows and columns start at 1; each row fills from column 1
        /// </summary>
        static string Sheet(string name, params object[][] rows)
        {
            string file = Ui.TempFile(name);
            XlsFile xls = new XlsFile(true);
            xls.NewFile(1);
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    xls.SetCellValue(r + 1, c + 1, rows[r][c]);
            xls.Save(file);
            return file;
        }

        [Fact]
        public void WBSIsImportedFromXlsxAndXlsAndExportedToExcelButAWorkItemBeforeAnyGroupIsRefused()
        {
            string longText = new string('x', 300);
            // a lone cell is a group, four cells a work item: description, unit, price, code; 300
            // characters test the cut to 255, and "-C25" tests the join to its group's name
            string xlsx = Sheet("a.xlsx", new object[] { "TYPE=1" }, new object[] { "Earthworks" }, new object[] { longText, "m3", 12.5, "E1" },
                new object[] { "Concrete" }, new object[] { "-C25", "m3", 95.0, "C1" });
            // the price given as the text "0" is imported as no price
            string xls = Sheet("b.xls", new object[] { "WBS" }, new object[] { "Walls" }, new object[] { "Brick wall", "m2", "0", "W1" });
            // a work item with no group before it
            string bad = Sheet("c.xlsx", new object[] { "WBS" }, new object[] { "Plaster", "m2", 4.0 });
            string export = Ui.TempFile("export.xlsx");
            using (App app = new App("AppMode=OFFLINE;UserId=1"))
            {
                app.Menu("mnuNew", Ui.File(Ui.TempFile("x.SDF")));
                app.Menu("mnuEditWBS", Ui.Form<WBSEditFrm>(f =>
                {
                    Bar(f, "Import WBS from Excel");
                    Bar(f, "Import WBS from Excel");
                    Bar(f, "Import WBS from Excel");
                    f.tlWPs.ContextMenuStrip.Items["ExportToXLS"].PerformClick();
                    Bar(f, "Save and close");
                }), Ui.File(xlsx), Ui.File(xls), Ui.File(bad), Ui.File(export));
                Assert.Equal(new[] { "The import has finished.", "The import has finished.", "A work item must come after a group in the file." }, Ui.Messages);

                app.Menu("mnuEditWBS", Ui.Form<WBSEditFrm>(f =>
                {
                    TreeList tl = f.tlWPs;
                    Assert.Equal(new string('x', 255), Node(tl, new string('x', 255)).GetValue(Col(tl, "WPDescr")));
                    Assert.Equal(DBNull.Value, Node(tl, "Brick wall").GetValue(Col(tl, "WPPrice")));
                    Assert.Equal(95.0, Node(tl, "Concrete -C25").GetValue(Col(tl, "WPPrice")));
                    XlsFile exported = new XlsFile(export);
                    Assert.Equal("Description", exported.GetCellValue(1, 1));
                    // export: header in row 1, then groups and work items in tree order
                    string[] rows = { "Earthworks", new string('x', 255), "Concrete -C25", "Walls", "Brick wall" };
                    for (int i = 0; i < rows.Length; i++)
                        Assert.Equal(rows[i], exported.GetCellValue(i + 2, 1));
                    // row 3 is the long-named work item; column 3 its price
                    Assert.Equal(12.5, exported.GetCellValue(3, 3));
                    // nothing follows the five rows: the refused file added nothing
                    Assert.Null(exported.GetCellValue(7, 1));
                    f.Close();
                }));
                Assert.Equal(0, Ui.Unanswered);
            }
        }
    }
}
