/*
 * Writes a collection to an .xls workbook with NPOI, with one row per item and one column per
 * customExportData entry. Each key is a property or field path read by reflection, and each value
 * is the column header. Callers set the data and columns, call SetSavePath, then call
 * GenerateExcel once or the batch overload repeatedly on one instance, since the workbook lives in
 * fields between batches. The last batch saves the file and reports through CustomShowMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Common.Event;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Common.Utils
{
    /// <summary>
    /// 把列表导出为 Excel（.xls）。customExportData 的键是数据项上的属性路径（如 "_uProtocolUnit._name"），
    /// 值是列标题；每个值先经转换函数处理再写入单元格。
    /// </summary>
    public class ExportToExcelByNPOI<T, TList> where TList : ICollection<T>
    {
        /// <summary>
        /// Names both the output file and the sheet, so SetSavePath must succeed before the first
        /// batch.
        /// </summary>
        private string _savePath;
        private IWorkbook _workbook;
        private ISheet _sheet;
        private ICellStyle _dateStyle;

        /// <summary>
        /// 要导出的数据
        /// </summary>
        public TList dataToExport;

        /// <summary>
        /// 导出的列：属性路径 → 列标题（按加入顺序）
        /// </summary>
        public Dictionary<string, string> customExportData;

        /// <summary>
        /// 让用户选择保存位置；取消时返回 false
        /// </summary>
        public bool SetSavePath(string fileName)
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                FileName = fileName,
                DefaultExt = ".xls",
                Filter = "Excel 文件|*.xls"
            };
            if (dialog.ShowDialog() != true)
            {
                return false;
            }
            _savePath = dialog.FileName;
            return true;
        }

        /// <summary>
        /// 一次导出全部数据并保存
        /// </summary>
        public void GenerateExcel(Func<string, object, object> transform)
        {
            // A single call acts as both the first and the last batch: startRow 0 builds a fresh
            // workbook, and isLast saves it.
            bool canContinue = true;
            GenerateExcel(transform, 0, true, ref canContinue);
        }

        /// <summary>
        /// 分批导出：本批数据从第 startRow 条开始写入，isLast 为 true 时保存文件并提示。
        /// 出错时提示并把 canContinue 置为 false，调用方据此停止后续批次。
        /// </summary>
        public void GenerateExcel(Func<string, object, object> transform, int startRow, bool isLast, ref bool canContinue)
        {
            try
            {
                // A batch starting at 0 always begins a new workbook, discarding unsaved rows from
                // any earlier export.
                if (_workbook == null || startRow == 0)
                {
                    CreateSheet();
                }
                // Row 0 holds the headers, so item n of the whole export lands on row n+1. For
                // example, a batch with startRow 500 writes rows 501 onward.
                int rowIndex = startRow + 1;
                if (dataToExport != null)
                {
                    foreach (T item in dataToExport)
                    {
                        IRow row = _sheet.CreateRow(rowIndex++);
                        int col = 0;
                        // Cells follow the dictionary's key order, which matches the header order
                        // that CreateSheet takes from Values.
                        foreach (string path in customExportData.Keys)
                        {
                            object value = GetValue(item, path);
                            if (transform != null)
                            {
                                // The transform receives the column's path and raw value, and the
                                // type of its result decides how the cell is written.
                                value = transform(path, value);
                            }
                            SetCell(row.CreateCell(col++), value);
                        }
                    }
                }
                if (isLast)
                {
                    using (FileStream file = new FileStream(_savePath, FileMode.Create, FileAccess.Write))
                    {
                        _workbook.Write(file);
                    }
                    // Clearing the workbook after saving makes the next call start over, even when
                    // its startRow is not 0.
                    _workbook = null;
                    ShowMessage("导出成功");
                }
            }
            catch (Exception ex)
            {
                // Any failure clears canContinue and the workbook, so the caller stops sending
                // batches.
                canContinue = false;
                _workbook = null;
                ShowMessage("导出失败," + ex.Message);
            }
        }

        private void CreateSheet()
        {
            _workbook = new HSSFWorkbook();
            _sheet = _workbook.CreateSheet(Path.GetFileNameWithoutExtension(_savePath));
            _dateStyle = _workbook.CreateCellStyle();
            // One date style is created per workbook and shared by every date cell.
            _dateStyle.DataFormat = _workbook.CreateDataFormat().GetFormat("yyyy-MM-dd HH:mm:ss");
            IRow header = _sheet.CreateRow(0);
            int col = 0;
            foreach (string title in customExportData.Values)
            {
                header.CreateCell(col).SetCellValue(title);
                // Every column is 18 characters wide; NPOI measures width in 1/256 of a character.
                _sheet.SetColumnWidth(col, 18 * 256);
                col++;
            }
        }

        private void SetCell(ICell cell, object value)
        {
            if (value == null)
            {
                return;
            }
            if (value is DateTime)
            {
                cell.SetCellValue((DateTime)value);
                cell.CellStyle = _dateStyle;
            }
            else if (value is decimal || value is double || value is float || value is int || value is long || value is short)
            {
                // Numbers are stored as doubles so Excel treats them as numeric. Every other type,
                // including enums, is written as its text.
                cell.SetCellValue(Convert.ToDouble(value));
            }
            else
            {
                cell.SetCellValue(value.ToString());
            }
        }

        /// <summary>
        /// 按 "a.b.c" 逐级读取属性或字段；中途为 null 时返回 null
        /// </summary>
        private static object GetValue(object item, string path)
        {
            object current = item;
            foreach (string name in path.Split('.'))
            {
                if (current == null)
                {
                    return null;
                }
                // Non-public members are searched too, so a path may name private fields or
                // properties.
                const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                Type type = current.GetType();
                PropertyInfo property = type.GetProperty(name, flags);
                // An indexed property is passed over, and the same name is then tried as a field.
                // An unknown name makes the whole path yield null, which leaves the cell blank.
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    current = property.GetValue(current, null);
                    continue;
                }
                FieldInfo field = type.GetField(name, flags);
                if (field == null)
                {
                    return null;
                }
                current = field.GetValue(current);
            }
            return current;
        }

        private static void ShowMessage(string message)
        {
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = message });
        }
    }
}
