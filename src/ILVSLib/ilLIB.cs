/*
 * Shared UI helpers: message boxes and exceptions built from resource texts, reading and writing
 * "key=value" token strings, culture-aware number conversion, and keeping form layouts in the
 * current user's registry. SaveControlLayout writes a layout version with the form size and the
 * column widths of its tree lists, and RestoreControlLayout applies them only while the stored
 * version still equals the form's, so a form whose version changed keeps its designed layout.
 * ExportFormControls writes each tree list of a form to a spreadsheet as a caption row followed by
 * its nodes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using ILStandardLIB;

namespace ILVSLib
{
    public class AppFlagsSpec
    {
        public bool ShowAutoHideButton { get; set; }
        public bool EnableWPs { get; set; }
        public bool ShowWPCode { get; set; }
        public bool ShowWPId { get; set; }
    }

    public static class MsgsConsts
    {
        public const string XLSFileFilter = "Excel files (*.xls;*.xlsx)|*.xls;*.xlsx";
    }

    public static class Notify
    {
        public static event Action<Guid> ButtonsChanged;

        // the host refreshes its commands for the project (Guid.Empty: for no project)
        public static void SetButtons(Guid projGID)
        {
            // With no subscribers the event is null, and raising it then would throw.
            if (ButtonsChanged != null)
                ButtonsChanged(projGID);
        }
    }

    public static class ilUIUtils
    {
        // System.Data.DataSetExtensions' AsDataView throws PlatformNotSupportedException on Mono
        public static DataView AsDataView(this DataTable table)
        {
            return new DataView(table);
        }

        public static void AssignDataSource(TreeList tl, DataView dv)
        {
            tl.DataSource = dv;
        }
    }

    public static class ilLIB
    {
        public const string DockPanelWidth = "DockPanelWidth";
        public const string DockPanelHeight = "DockPanelHeight";
        public const string FloatSize = "FloatSize";

        public static AppFlagsSpec AppFlags = new AppFlagsSpec { ShowAutoHideButton = true, EnableWPs = true, ShowWPCode = true, ShowWPId = false };
        public static IMainFrmOps MainFrmIntfc { get; set; }

        #region messages

        public static void MsgBox(string msg)
        {
            MessageBox.Show(msg, Application.ProductName);
        }

        public static void MsgBoxRsrc(string rsrcId, bool isError)
        {
            MessageBox.Show(ilStandardLIB.RsrcMngr.GetStrRsrc(rsrcId), Application.ProductName, MessageBoxButtons.OK, isError ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }

        public static void MessageExceptionRsrc(string rsrcId)
        {
            // Always throws; the resource id itself becomes the message when the resources have no
            // text for it.
            throw new Exception(ilStandardLIB.RsrcMngr.GetStrRsrc(rsrcId));
        }

        // for states that should not happen
        public static void ThrowExceptionSNH(string msg)
        {
            throw new InvalidOperationException(msg);
        }

        #endregion

        #region tokens and conversions

        // "key1=value1;key2=value2;" → the value of key ("" when absent)
        public static string ReadToken(string key, string buffer, string sep)
        {
            // A null buffer reads as empty. Keys match trimmed and ignoring case, the value is
            // returned untrimmed, and the first match wins: ReadToken("b", "a=1;B=2;", ";") gives
            // "2". A token starting with "=" has no key and is skipped.
            foreach (string token in (buffer ?? "").Split(new string[] { sep }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = token.IndexOf('=');
                if (i > 0 && string.Compare(token.Substring(0, i).Trim(), key, true) == 0)
                    return token.Substring(i + 1);
            }
            return "";
        }

        // sets the value of key in buffer, appending the token when absent
        public static string WriteToken(string key, string buffer, string value, string sep)
        {
            // The buffer is rebuilt with every token ending in sep and empty entries dropped;
            // every token matching key is replaced, written with key as given. WriteToken("F",
            // "a=1", "n2", ";") gives "a=1;F=n2;".
            string res = "";
            bool found = false;
            foreach (string token in buffer.Split(new string[] { sep }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = token.IndexOf('=');
                bool isKey = i > 0 && string.Compare(token.Substring(0, i).Trim(), key, true) == 0;
                found |= isKey;
                res += (isKey ? key + "=" + value : token) + sep;
            }
            return found ? res : res + key + "=" + value + sep;
        }

        // numbers as the user reads them (decimal separator of the culture) and as they are stored (".")
        public static string Num2View(string s)
        {
            // With a "," decimal separator, "1.5" becomes "1,5" and Num2Calc turns it back; group
            // separators are left as they are.
            return s.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
        }

        public static string Num2Calc(string s)
        {
            return s.Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
        }

        public static bool IsNumeric(string s)
        {
            double d;
            // NumberStyles.Float allows signs, a decimal point and exponents but no group
            // separators, so in en-US "1,000" is not numeric.
            return double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d);
        }

        public static double s2d(string s)
        {
            double d;
            // Text that does not parse gives 0, the same as "0".
            return double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d) ? d : 0;
        }

        public static bool IsZero(double d)
        {
            // An absolute tolerance, so it does not scale with the size of the values compared.
            return Math.Abs(d) < 1e-9;
        }

        public static int ToInt(string s, int defValue)
        {
            int i;
            return int.TryParse(s, out i) ? i : defValue;
        }

        public static int o2i(object o, int defValue)
        {
            // Null and DBNull give defValue; anything else goes through its text, so 3.7 gives
            // defValue too.
            return o == null || o == DBNull.Value ? defValue : ToInt(o.ToString(), defValue);
        }

        public static Guid o2g(object o)
        {
            Guid g;
            // Null or text that is not a GUID gives Guid.Empty.
            return o != null && Guid.TryParse(o.ToString(), out g) ? g : Guid.Empty;
        }

        // format "F=<.NET number format>", e.g. "F=n2"
        public static string Double2Str(object value, string format)
        {
            if (value == null || value == DBNull.Value)
                return "";
            // The "F" token is the format: "F=n2" with 1234.5 gives "1,234.50" in en-US. Without
            // it ReadToken gives "", which formats in the general form.
            return Convert.ToDouble(value).ToString(ReadToken("F", format, ";"));
        }

        public static bool IsValidFileName(string name)
        {
            // The fixed list holds the Windows reserved characters even where the platform's own
            // invalid list is shorter.
            return !string.IsNullOrEmpty(name.Trim()) && name.IndexOfAny("\\/:*?\"<>|".ToCharArray()) < 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        #endregion

        #region forms and controls

        public static string GetFileToOpen(string filter)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = filter;
                // "" stands for a cancelled dialog.
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : "";
            }
        }

        public static bool IsActiveControl(Control ctrl, Form frm)
        {
            // Both the form and the control must hold the focus.
            return ctrl != null && frm != null && frm.ContainsFocus && ctrl.ContainsFocus;
        }

        public static void SetColumnVisibility(TreeListColumn col, bool visible)
        {
            col.Visible = visible;
        }

        // column captions from the resources, where there is one for the field
        public static void SetupTreeListColumns(TreeList tl)
        {
            // rsrcGet looks up "Columns.<FieldName>" and gives null when missing, so that column
            // keeps its caption.
            foreach (TreeListColumn col in tl.Columns)
                col.Caption = ilStandardLIB.RsrcMngr.rsrcGet("Columns", col.FieldName) ?? col.Caption;
        }

        // the form's size and its tree lists' column widths, kept under the registry root
        public static void RestoreControlLayout(ilForm frm, string regRoot)
        {
            // Called before FrmLayoutVersion is compared with the stored one.
            frm.SetControlsLayoutVersion();
            string key = ilStandardLIB.RegKey(regRoot) + "\\" + frm.Name;
            // A missing key gives "", which differs from any non-empty version, so a form saved
            // never or saved under another version keeps its designed size and widths.
            if ((string)ilStandardLIB.ReadSetting(key, "LayoutVersion", "", RegistryValueKind.String) != frm.FrmLayoutVersion)
                return;
            // Missing values fall back to the current size and widths; the key is, for a root "X",
            // Software\drameNex\X\<form name>.
            frm.Size = new Size((int)ilStandardLIB.ReadSetting(key, "Width", frm.Width, RegistryValueKind.DWord), (int)ilStandardLIB.ReadSetting(key, "Height", frm.Height, RegistryValueKind.DWord));
            foreach (TreeList tl in frm.TreeLists)
                foreach (TreeListColumn col in tl.Columns)
                    col.Width = (int)ilStandardLIB.ReadSetting(key + "\\" + tl.Name, col.Name, col.Width, RegistryValueKind.DWord);
        }

        public static void SaveControlLayout(ilForm frm, string regRoot, TreeList[] skip)
        {
            string key = ilStandardLIB.RegKey(regRoot) + "\\" + frm.Name;
            ilStandardLIB.SaveSetting(key, "LayoutVersion", frm.FrmLayoutVersion, RegistryValueKind.String);
            ilStandardLIB.SaveSetting(key, "Width", frm.Width, RegistryValueKind.DWord);
            ilStandardLIB.SaveSetting(key, "Height", frm.Height, RegistryValueKind.DWord);
            foreach (TreeList tl in frm.TreeLists)
                if (skip == null || Array.IndexOf(skip, tl) < 0)
                    foreach (TreeListColumn col in tl.Columns)
                        ilStandardLIB.SaveSetting(key + "\\" + tl.Name, col.Name, col.Width, RegistryValueKind.DWord);
        }

        // writes the visible columns of the form's tree lists, one row a node in tree order
        public static void ExportFormControls(string xlsFileName, ilForm frm, BarManager bm)
        {
            FlexCel.XlsAdapter.XlsFile xls = new FlexCel.XlsAdapter.XlsFile(true);
            // A workbook with one sheet; rows and columns are 1-based.
            xls.NewFile(1);
            int row = 1;
            foreach (TreeList tl in frm.TreeLists)
            {
                TreeListColumn[] cols = new TreeListColumn[tl.VisibleColumns.Count];
                // The caption row takes the current row and the nodes start below it. The next
                // tree list's captions follow the last node row directly: captions on row 1 and
                // three childless nodes on rows 2 to 4 put the next captions on row 5.
                for (int c = 0; c < cols.Length; c++)
                {
                    cols[c] = tl.VisibleColumns[c];
                    xls.SetCellValue(row, c + 1, cols[c].Caption);
                }
                row = ExportNodes(xls, tl.Nodes, cols, row + 1);
            }
            xls.Save(xlsFileName);
        }

        static int ExportNodes(FlexCel.Core.ExcelFile xls, TreeListNodes nodes, TreeListColumn[] cols, int row)
        {
            foreach (TreeListNode node in nodes)
            {
                for (int c = 0; c < cols.Length; c++)
                    xls.SetCellValue(row, c + 1, node.GetValue(cols[c]) == DBNull.Value ? null : node.GetValue(cols[c]));
                // Children are written right under their parent, depth first; the returned row is
                // the first one still free.
                row = ExportNodes(xls, node.Nodes, cols, row + 1);
            }
            return row;
        }

        #endregion
    }
}
