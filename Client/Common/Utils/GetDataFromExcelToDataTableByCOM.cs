/*
 * Loads the first sheet of an .xls or .xlsx file into a DataTable of strings with NPOI. Column
 * names come from the first row, and each later row with some content becomes a table row. The
 * file is opened with read and write sharing.
 */
using System;
using System.Data;
using System.IO;
using NPOI.SS.UserModel;

namespace Common.Utils
{
    /// <summary>
    /// 读取 Excel 文件（.xls/.xlsx）第一个工作表
    /// </summary>
    public class GetDataFromExcelToDataTableByCOM
    {
        /// <summary>
        /// 第一行为列名，其余各行为数据；单元格读为文本（日期为 yyyy-MM-dd HH:mm:ss），空行跳过
        /// </summary>
        public static DataTable ExcelToDateTable(string fileName)
        {
            DataTable table = new DataTable();
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                IWorkbook workbook = WorkbookFactory.Create(stream);
                ISheet sheet = workbook.GetSheetAt(0);
                IRow header = sheet.GetRow(sheet.FirstRowNum);
                if (header == null)
                {
                    // A sheet without a first row yields a table with no columns.
                    return table;
                }
                // LastCellNum is one past the last header cell, so it serves as the column count.
                // Cells beyond it in later rows are ignored.
                int columnCount = header.LastCellNum;
                for (int i = 0; i < columnCount; i++)
                {
                    string name = CellText(header.GetCell(i)).Trim();
                    // Blank or repeated headers are named by position, so a second "Name" in
                    // column 3 becomes "Column3".
                    table.Columns.Add(string.IsNullOrEmpty(name) || table.Columns.Contains(name) ? "Column" + i : name);
                }
                for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null)
                    {
                        continue;
                    }
                    DataRow dataRow = table.NewRow();
                    bool empty = true;
                    for (int i = 0; i < columnCount; i++)
                    {
                        string text = CellText(row.GetCell(i));
                        dataRow[i] = text;
                        // A row is kept only if some cell has non-whitespace text; missing cells
                        // read as empty.
                        empty &= string.IsNullOrWhiteSpace(text);
                    }
                    if (!empty)
                    {
                        table.Rows.Add(dataRow);
                    }
                }
            }
            return table;
        }

        private static string CellText(ICell cell)
        {
            if (cell == null)
            {
                return string.Empty;
            }
            // Formula cells are read by their cached result type, so the last computed value is
            // used rather than the formula.
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    // Numbers in a date format become date text. Other numbers use the default
                    // double formatting of the current culture.
                    if (DateUtil.IsCellDateFormatted(cell))
                    {
                        DateTime? date = cell.DateCellValue;
                        return date.HasValue ? date.Value.ToString("yyyy-MM-dd HH:mm:ss") : string.Empty;
                    }
                    return cell.NumericCellValue.ToString();
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue.ToString();
                default:
                    return string.Empty;
            }
        }
    }
}
