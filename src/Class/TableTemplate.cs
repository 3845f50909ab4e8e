/*
 * Plain data classes that describe a channel-table column and a parameter-page entry by display
 * text, byte and bit address, lengths, type and item list. Static fields on each class hold values
 * shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace wfintegrationFramework.Class
{
    /// <summary>
    /// 表格列类型
    /// </summary>
    public enum ColumnType
    {num,ctc,items,check, text}

    /// <summary>
    /// 检测类型
    /// </summary>
    public enum ValueType
    {
        /// <summary>
        /// Declared in this namespace, so code here that names ValueType gets this enum rather than
        /// System.ValueType.
        /// </summary>
        items,check
    }
    /// <summary>
    /// 通道表格的一列，由model.xml的column节点读出
    /// </summary>
    public class ChannelColumnClass
    {
        /// <summary>
        /// Static, so one set of tables and limits serves all columns; this class never assigns
        /// them.
        /// </summary>
        public static Dictionary<string, string> ctcsCodeToText;
        public static Dictionary<string, string> ctcsTextToCode;
        public static int rowcount;
        public static decimal minfreq;
        public static decimal maxfreq;

        public string Name { get; set; }
        public string ShowText { get; set; }
        public int ByteLength { get; set; }
        public int BitLength { get; set; }
        public int ByteAddr { get; set; }
        public int BitAddr { get; set; }
        public int WideSize { get; set; }
        public ColumnType ColumnType { get; set; }
        public List<string> Items { get; set; }
    }

    /// <summary>
    /// 参数页的一个参数，由model.xml的param节点读出
    /// </summary>
    public class ParamClass
    {
        public static byte[] paramAdr;

        public string Name { get; set; }
        public string ShowText { get; set; }
        /// <summary>
        /// Uses the enum declared above, not System.ValueType.
        /// </summary>
        public ValueType Type { get; set; }
        public Point Point { get; set; }
        public int ByteAdr { get; set; }
        public int BitAdr { get; set; }
        public int ByteLength { get; set; }
        public int BitLength { get; set; }
        public string Default { get; set; }
        public List<string> Items { get; set; }
    }
}
