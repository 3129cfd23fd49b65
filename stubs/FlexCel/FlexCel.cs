// Stand-in for TMS FlexCel (not available): the first sheet of .xls/.xlsx files via NPOI.
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace FlexCel.Core
{
    public abstract class ExcelFile
    {
        public abstract object GetCellValue(int row, int col);
        public abstract void NewFile(int sheetCount);
        public abstract void SetCellValue(int row, int col, object value);
        public abstract void Save(string fileName);
    }
}

namespace FlexCel.XlsAdapter
{
    public class XlsFile : FlexCel.Core.ExcelFile
    {
        private IWorkbook m_Book;

        /// <summary>
        /// createEmpty is ignored and no workbook is made, so NewFile must come before any other
        /// call; FlexCel creates an empty file when it is true.
        /// </summary>
        public XlsFile(bool createEmpty)
        {
        }

        public XlsFile(string fileName)
        {
            using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                m_Book = WorkbookFactory.Create(s);
            }
        }

        public override object GetCellValue(int row, int col)
        {
            // This always reads the first sheet, whereas FlexCel uses the active sheet.
            ICell c = m_Book.GetSheetAt(0).GetRow(row - 1)?.GetCell(col - 1);
            return c == null ? null : Read(c);
        }

        public override void NewFile(int sheetCount)
        {
            m_Book = new XSSFWorkbook();
            for (int i = 1; i <= sheetCount; i++)
            {
                m_Book.CreateSheet("Sheet" + i);
            }
        }

        public override void SetCellValue(int row, int col, object value)
        {
            Write(CellUtil.GetCell(CellUtil.GetRow(row - 1, m_Book.GetSheetAt(0)), col - 1), value);
        }

        public override void Save(string fileName)
        {
            IWorkbook b = Path.GetExtension(fileName).ToLower() == ".xls" ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            foreach (ISheet src in m_Book)
            {
                ISheet dst = b.CreateSheet(src.SheetName);
                foreach (IRow r in src)
                {
                    foreach (ICell c in r)
                    {
                        Write(CellUtil.GetCell(CellUtil.GetRow(r.RowNum, dst), c.ColumnIndex), Read(c));
                    }
                }
            }
            using (Stream s = File.Create(fileName))
            {
                b.Write(s);
            }
        }

        private static object Read(ICell c)
        {
            // Formula cells give their cached result here, whereas FlexCel gives a formula object.
            switch (c.CellType == CellType.Formula ? c.CachedFormulaResultType : c.CellType)
            {
                case CellType.Numeric: return c.NumericCellValue;
                case CellType.String: return c.StringCellValue;
                case CellType.Boolean: return c.BooleanCellValue;
                default: return null;
            }
        }

        private static void Write(ICell c, object v)
        {
            switch (Convert.GetTypeCode(v))
            {
                case TypeCode.Empty: c.SetBlank(); break;
                case TypeCode.Boolean: c.SetCellValue((bool)v); break;
                case TypeCode.Double:
                case TypeCode.Int32:
                case TypeCode.Decimal: c.SetCellValue(Convert.ToDouble(v)); break;
                default: c.SetCellValue(v.ToString()); break;
            }
        }
    }
}
