/*
 * Reads the first sheet of an .xlsx workbook into data rows and converts cell text into typed
 * values. ReadExcel reports the sheet's size through its ref arguments. ToValue and ToValueArray
 * then turn single cells or separated lists into enums, strings, bools, ints or floats.
 */
using System;
using System.Data;
using System.IO;
using UnityEngine;
using Excel;

public class ExcelTool
{
    static readonly char[] separators = new char[] { '|', ',' };

    /// <summary>
    /// 读取excel，并返回内置数据
    /// </summary>
    /// <param name="filePath">要读取的excel路径</param>
    /// <param name="columnNum">列数</param>
    /// <param name="rowNum">行数</param>
    public static DataRowCollection ReadExcel(string filePath, ref int columnNum, ref int rowNum)
    {
        using FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        //IExcelDataReader :  ExcelReaderFactory.CreateOpenXmlReader(stream) 读取Excel表格 ,
        DataSet dataSet = ExcelReaderFactory.CreateOpenXmlReader(stream).AsDataSet();
        // Only the first sheet is used, and any other sheets are ignored.
        columnNum = dataSet.Tables[0].Columns.Count;
        rowNum = dataSet.Tables[0].Rows.Count;
        return dataSet.Tables[0].Rows;
    }

    /// <summary>
    /// 导出时服务器时简单类型转换
    /// </summary>
    public static T ToValue<T>(string s)
    {
        Type type = typeof(T);
        object v = null;
        if (type.IsEnum)
        {
            v = Enum.Parse(type, s);
        }
        else if (typeof(string) == type)
        {
            v = s;
        }
        else if (typeof(bool) == type)
        {
            // Only the exact text "1" counts as true; "true" or "yes" give false.
            v = s.Equals("1");
        }
        else if (typeof(int) == type)
        {
            int n;
            // A failed parse leaves 0, so blank or malformed cells read as 0.
            int.TryParse(s, out n);
            v = n;
        }
        else if (typeof(float) == type)
        {
            float n;
            float.TryParse(s, out n);
            v = n;
        }
        // For any other type v stays null, so a value type throws here and a reference type comes
        // back null.
        return (T)v;
    }

    /// <param name="s">必须使用 "," 或 "|" 分开 1,2,3</param>
    public static T[] ToValueArray<T>(string s)
    {

        // Empty pieces are dropped, so "1,,2|3" gives three items: 1, 2 and 3.
        string[] ss = s.Split(separators, StringSplitOptions.RemoveEmptyEntries);

        T[] ts = new T[ss.Length];
        for (int i = 0; i < ss.Length; i++)
        {
            ts[i] = ToValue<T>(ss[i]);
        }
        return ts;
    }




}
