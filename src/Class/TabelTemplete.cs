using System;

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
        /// Kind of a check value.
        /// </summary>
        items,check
    }
}
