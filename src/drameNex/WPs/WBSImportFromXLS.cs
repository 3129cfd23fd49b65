/*
 * Imports work packages from an Excel sheet into the WBS DataTable. Cell A1 may carry a "TYPE=n"
 * format marker, and data starts on row 2, reading columns A to D as description, unit, price and
 * code until the first empty description. A row with no unit and no usable price is treated as a
 * group, parented through GetGroupParent with type Module+"02". Any other row is an item with type
 * Module+"03" whose parent is the most recent group. In format 1, a group-like row followed by a
 * row starting with '-' is not stored; its text instead prefixes the following '-' item
 * descriptions. Each new row goes to AddingWP before it is added to the table.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using bririzoLib;

namespace drameNex
{
    public class WBSImportFromXLS
    {
        private DataTable m_WBS = null;

        public WBSImportFromXLS(HostServices.Services services, DataTable wbs)
        {            
            this.Services = services;
            this.m_WBS = wbs;
        }

        private HostServices.Services Services { get; set; }

        #region Methods

        /// <summary>
        /// Reads A1, finds "TYPE=" ignoring case and keeps only the leading digits after it: "Type=
        /// 12abc" trims to "12abc" and then "12". If A1 is empty or lacks the marker, it returns 0.
        /// </summary>
        private int GetXLSFormatType(FlexCel.Core.ExcelFile Xls)
        {
            int res = 0;

            object O = Xls.GetCellValue(1, 1);
            int fndPos;

            string SearchSt = "TYPE=";

            //"TYPE=1"
            if (O != null)
            {
                if ((fndPos = O.ToString().IndexOf(SearchSt, StringComparison.OrdinalIgnoreCase)) >= 0)
                {
                    string St = O.ToString().Remove(0, fndPos + SearchSt.Length).Trim();
                    if (St != "")
                    {
                        fndPos = 0;
                        while (true)
                        {
                            // A non-digit in the first position cuts St to an empty string.
                            if (!Char.IsDigit(St[fndPos]))
                            {
                                St = St.Substring(0, fndPos);
                                break;
                            }

                            if ((fndPos + 1) == St.Length) break;
                            fndPos++;
                        }
                    }

                    res = ILVSLib.ilLIB.ToInt(St, 0);
                }
            }

            return res;
        }

        /// <summary>
        /// Only format 1 uses description headers; it looks at column A of the next row and is true
        /// when its trimmed text begins with '-'.
        /// </summary>
        private bool IsWPDescription(FlexCel.Core.ExcelFile Xls, int CurRow, int XLSFormatType)
        {
            if (XLSFormatType == 1)
            {
                object O = Xls.GetCellValue(CurRow + 1, 1);
                string St;
                if ((O != null) && ((St = O.ToString().Trim()) != ""))
                    if (St[0] == '-') return true;
            }

            return false;
        }

        public void Import(string fName)
        {
            // Saves the cursor so the finally block restores it even when reading or adding rows
            // fails.
            Cursor C = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                FlexCel.Core.ExcelFile F = new FlexCel.XlsAdapter.XlsFile(fName);
                int XLSFormatType = GetXLSFormatType(F);

                // Row 1 holds the header or format marker, so reading starts at row 2.
                int maxR = 2;
                Guid parWPGID = Guid.Empty;
                string WPGroupDescr = "";

                while (true)
                {
                    object O = F.GetCellValue(maxR, 1);
                    string WPDescr;
                    if ((O == null) || ((WPDescr = O.ToString().Trim()) == "")) break;

                    O = F.GetCellValue(maxR, 2);
                    string WPUnit = O == null ? "" : O.ToString().Trim();

                    O = F.GetCellValue(maxR, 3);
                    string WPPrice = O == null ? "" : O.ToString().Trim();
                    // A non-numeric or zero price is cleared, so such a row can still count as a
                    // group when its unit is also empty.
                    if (!ILVSLib.ilLIB.IsNumeric(WPPrice) || ILVSLib.ilLIB.IsZero(ILVSLib.ilLIB.s2d(WPPrice)))
                        WPPrice = "";

                    O = F.GetCellValue(maxR, 4);
                    string WPCode = O == null ? "" : O.ToString().Trim();

                    Guid WPGID = Guid.NewGuid();

                    object oParObjDBID = null;
                    string oParObjType = "";

                    if ((WPUnit == "") && (WPPrice == ""))
                    {
                        if (IsWPDescription(F, maxR, XLSFormatType))
                        {
                            // An empty GID marks the header row so the block below skips it; only
                            // its text is kept.
                            WPGID = Guid.Empty;
                            WPGroupDescr = WPDescr;
                        }
                        else
                        {
                            WPGroupDescr = "";
                            // Later item rows take this new group's GID as their parent.
                            parWPGID = WPGID;
                            oParObjDBID = Services.ProjectsHostServices.GetGroupParent(m_WBS);
                            oParObjType = Services.ProjectsHostServices.Module + "02";
                        }
                    }
                    else
                    {
                        if (parWPGID == Guid.Empty)
                            ILVSLib.ilLIB.MessageExceptionRsrc("GroupShouldComeBefore");

                        oParObjDBID = parWPGID;
                        oParObjType = Services.ProjectsHostServices.Module + "03";

                        // While a header text is pending, items starting with '-' get it
                        // prepended, for example "Concrete" and "- C25" give "Concrete - C25". The
                        // first item without '-' clears the header, so later items are left
                        // unchanged.
                        if (WPGroupDescr != "")
                            if (WPDescr[0] == '-') WPDescr = WPGroupDescr + " " + WPDescr;
                            else WPGroupDescr = "";
                    }

                    if (WPGID != Guid.Empty)
                    {
                        DataRow NewR = m_WBS.NewRow();

                        NewR["WPGID"] = WPGID; 
                        NewR["ObjParentGID"] = oParObjDBID;
                        NewR["ObjType"] = oParObjType;
                        // The spreadsheet row number becomes the position, so values rise with the
                        // sheet order but do not start at 1.
                        NewR["ObjPos"] = maxR;
                        // Text longer than the column's MaxLength is cut to fit; WPUnit and WPCode
                        // below are treated the same way.
                        NewR["WPDescr"] = WPDescr.Length <= m_WBS.Columns["WPDescr"].MaxLength ?
                                          WPDescr :
                                          WPDescr.Substring(0, m_WBS.Columns["WPDescr"].MaxLength);

                        if (bririzoLib.bririzoLibUtils.IsWIRow(oParObjType))
                        {
                            NewR["WPUnit"] = WPUnit.Length <= m_WBS.Columns["WPUnit"].MaxLength ?
                                             WPUnit :
                                             WPUnit.Substring(0, m_WBS.Columns["WPUnit"].MaxLength);

                            if (WPPrice != "")
                                NewR["WPPrice"] = WPPrice;
                        }

                        NewR["WPCode"] = WPCode.Length <= m_WBS.Columns["WPCode"].MaxLength ?
                                         WPCode :
                                         WPCode.Substring(0, m_WBS.Columns["WPCode"].MaxLength);

                        // The host gets the filled row before it joins the table.
                        Services.ProjectsHostServices.AddingWP(NewR);

                        m_WBS.Rows.Add(NewR);
                    }

                    maxR++;
                }

               
            }
            finally
            {
                Cursor.Current = C;
            }
        }

        #endregion
    }
}
