/*
 * Converts between integers and hex text, between a DataTable and tab-separated text, and between
 * that text and a UTF-8 file. DataTableToString and StringToDataTable are inverses: a header line
 * of column names, then one line per row, with null and empty cells both coming back as empty
 * strings.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace wfintegrationFramework.Class
{
    /// <summary>
    /// 数值、十六进制文本、通道表格和数据文件之间的转换
    /// </summary>
    public static class ConvertHelp
    {
        /// <summary>
        /// 低n位的掩码，例如3得到0x07
        /// </summary>
        public static int bitcount(int n)
        {
            // Shifting 1 left n places and subtracting one sets bits 0 to n-1, so 0 gives 0 and 8
            // gives 0xFF.
            return (1 << n) - 1;
        }

        /// <summary>
        /// 一个字节的两位十六进制文本，例如255得到"ff"
        /// </summary>
        public static string decToHex(int value)
        {
            // Values above 255 give more than two digits, e.g. 256 gives "100".
            return value.ToString("x2");
        }

        public static int hexToDec(string hex)
        {
            return Convert.ToInt32(hex, 16);
        }

        /// <summary>
        /// 第一行是列名，之后每行一个通道；单元格以'\t'分隔，行以'\n'分隔，空单元格为""
        /// </summary>
        public static string DataTableToString(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Join("\t", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            foreach (DataRow row in dt.Rows)
            {
                sb.Append('\n');
                // DBNull prints as an empty string, so a null cell is saved as an empty one.
                sb.Append(string.Join("\t", row.ItemArray.Select(v => v.ToString())));
            }
            return sb.ToString();
        }

        public static DataTable StringToDataTable(string str)
        {
            DataTable dt = new DataTable();
            string[] lines = str.Split('\n');
            foreach (string name in lines[0].Split('\t'))
            {
                dt.Columns.Add(name);
            }
            for (int i = 1; i < lines.Length; i++)
            {
                dt.Rows.Add(lines[i].Split('\t'));
            }
            return dt;
        }

        public static bool WriteDat(string path, string data)
        {
            try
            {
                File.WriteAllText(path, data, Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                // Any write failure, such as a missing folder, becomes false, so callers must
                // check the result.
                return false;
            }
        }

        public static string Deserialize(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }
    }
}
