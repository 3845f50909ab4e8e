/*
 * Plain property bag for one radio model: serial speed and line type, handshake requests with
 * their expected replies, single protocol bytes, the timeout, the start address, and the model's
 * channel columns and parameters.
 */
using System.Collections.Generic;

namespace wfintegrationFramework.Class
{
    /// <summary>
    /// 当前机型：串口设置、通讯协议字节、通道列和参数，由model.xml读出
    /// </summary>
    public class Model
    {
        public string name { get; set; }
        public int raudrate { get; set; }
        /// <summary>
        /// 0 marks a two-wire line, which echoes nothing back.
        /// </summary>
        public int linesingle { get; set; }
        public byte[] Firstconn { get; set; }
        public byte[] Firstconnre { get; set; }
        public byte[] Secondconn { get; set; }
        public byte[] Secondconnre { get; set; }
        public byte[] Thridconn { get; set; }
        public byte[] Thridconnre { get; set; }
        public byte Readhead { get; set; }
        public byte Writehead { get; set; }
        public byte Response { get; set; }
        public byte Exitconn { get; set; }
        public byte Pagesize { get; set; }
        public int Timeouttime { get; set; }
        public int Startadr { get; set; }
        public List<ChannelColumnClass> ChannelColumnList { get; set; }
        public List<ParamClass> ParamList { get; set; }
    }
}
