/*
 * Drives an editor for a connected device's channel table and parameter page, with the layout
 * taken from model.xml and the labels from language.xml. MainForm_Load parses both files.
 * modelConfig then builds the protocol bytes, the bound DataTable chdt with its grid columns and
 * default rows, and the parameter controls, and languageConfig relabels them, so the two run in
 * that order whenever either file changes. Read and write run a three-stage handshake, a model
 * check, page-by-page channel transfer and one parameter page through the shared static port,
 * moving baseBar from 0 up to 100. The same state is saved to and restored from .dat files, and
 * can be printed.
 */
using System;
using System.Data;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Threading;
using System.Xml.Linq;

using wfintegrationFramework.Class;

namespace wfintegrationFramework
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Shared by every MainForm. ComName is set by RefreshCom or by the status-strip port menu,
        /// and the read and write handlers open the port with the current model and close it when
        /// the transfer ends.
        /// </summary>
        public static PortCommunication port = new PortCommunication();
        /// <summary>
        /// Starts as the working directory. It is replaced by the .dat path shown in the title bar
        /// at load, on New, and after a successful open or save.
        /// </summary>
        public static string path = Environment.CurrentDirectory;
        /// <summary>
        /// Both file names are relative, so they resolve against the working directory.
        /// languageChangeClick and modelChangeClick write the chosen cur value back into these same
        /// files.
        /// </summary>
        string languagePath = "language.xml";
        string modelPath = "model.xml";
        /// <summary>
        /// These hold the parsed roots of the two configuration files. ShowDat can replace them
        /// with copies stored in a .dat file without writing to disk.
        /// </summary>
        XElement languageXml = null;
        XElement modelXml = null;

        /// <summary>
        /// Filled by modelConfig. Its byte fields drive every transfer, and its ChannelColumnList
        /// and ParamList describe the grid columns and the parameter controls in the order they
        /// were created.
        /// </summary>
        Model model = new Model();
        /// <summary>
        /// Holds the texts shown to the user. languageConfig overwrites only the entries that are
        /// present in the current language's msg element.
        /// </summary>
        Msg msg = new Msg();

        /// <summary>
        /// The table bound to dgvChannel. Column 0 is ch and the rest follow ChannelColumnList in
        /// order, so a grid column index, a table column index and a ChannelColumnList index all
        /// name the same field.
        /// </summary>
        DataTable chdt = null;
        /// <summary>
        /// Replaced by model.name in modelConfig. It is used in the title and to build the default
        /// file name, modelstring plus .dat.
        /// </summary>
        string modelstring = "CB575P GMRS";

        /// <summary>
        /// Tone names in the order of the ctctb elements, rebuilt on each modelConfig.
        /// </summary>
        List<string> ctcsitems = null;

        /// <summary>
        /// Reset at the start of each read or write and set by the model-check steps. A failed
        /// transfer then shows ModelError instead of Connecttimeout.
        /// </summary>
        bool modelerror = false;

        /// <summary>
        /// dgvChannel_CellEnter sets this to the row of the last entered cell. focusCol holds
        /// rxfreq or txfreq only when that editable cell was entered, and is empty otherwise.
        /// </summary>
        int focusRow = 0;
        string focusCol = "";

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the form loads. It parses both XML files, builds and labels the layout,
        /// scans for serial ports, then sets the default file path and the title from the active
        /// model name.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Both files are read relative to the working directory. A missing or malformed file
            // throws here, outside the try blocks of the two config methods.
            modelXml = XElement.Load(modelPath);
            languageXml = XElement.Load(languagePath);
            //model模块配置
            modelConfig();
            //language模块配置
            languageConfig();
            //串口配置
            RefreshCom();
            // Example: model name M1 gives the working directory plus \M1.dat. This path, and the
            // title built from it, replace the title text that modelConfig set from the model's
            // title element.
            path = Environment.CurrentDirectory + "\\" + modelstring + ".dat";
            this.Text = modelstring + "        " + path;
        }

        /// <summary>
        /// This rebuilds everything that depends on the current model from modelXml: the model
        /// menu, the protocol bytes, the channel columns and default rows, and the parameter
        /// controls. It must run before languageConfig, which relabels the grid columns and
        /// controls created here. Any parse failure is reported with the last readnow label, and
        /// the form is closed.
        /// </summary>
        private void modelConfig()
        {
            /// <summary>
            /// 所读取的元素名称
            /// </summary>
            string readnow = "";
            // readnow is updated as parsing proceeds, and the catch shows whatever value it holds
            // when an exception stops the method. Nothing after the failing step is built.
            try
            {
                XElement modelcurnode = modelXml.Element("cur");
                readnow = "title";
                // The menu is cleared and rebuilt so that a model switch does not leave duplicate
                // entries. modelChangeClick unhooks the old Click handlers before this runs.
                modelToolStripMenuItem.DropDownItems.Clear();
                readnow = "cur";
                // Every top-level element except cur becomes a model menu item wired to
                // modelChangeClick. For example, <cur>M2</cur> with siblings <M1> and <M2> gives
                // items M1 and M2, and M2 is shaded DarkGray near the end.
                foreach (XElement node in modelXml.Elements())
                {
                    if(node.Name != "cur")
                    {
                        modelToolStripMenuItem.DropDownItems.Add(node.Name.ToString());
                        modelToolStripMenuItem.DropDownItems[modelToolStripMenuItem.DropDownItems.Count-1].Click += modelChangeClick;
                    }
                }
                // The text of cur names the element that holds the active model. If no such
                // element exists, the Element calls below throw and the catch closes the form.
                XElement modelcurxmlnode = modelXml.Element(modelcurnode.Value);
                this.Text = modelcurxmlnode.Element("title").Value;
                model.name = modelcurnode.Value;
                modelstring = model.name;
                XElement cominfo = modelcurxmlnode.Element("cominfo");
                readnow = "cominfo";
                // raudrate and linesingle are parsed as decimal integers, not hex.
                model.raudrate = Convert.ToInt32(cominfo.Element("raudrate").Value);
                readnow = "raudrate";
                model.linesingle = Convert.ToInt32(cominfo.Element("linesingle").Value);
                readnow = "linesingle";
                XElement agrement = modelcurxmlnode.Element("agrement");
                readnow = "agrement";
                // Each handshake string is a space-separated list of hex bytes, so "AA 0F" becomes
                // {0xAA, 0x0F}. A token above FF makes Convert.ToByte throw, and a token that is
                // not hex makes Convert.ToInt32 throw. Either way the catch closes the form.
                string[] firstconn = agrement.Element("firstconn").Value.Split(' ');
                readnow = "firstconn";
                model.Firstconn = new byte[firstconn.Length];
                for (int i = 0; i < firstconn.Length; i++)
                {
                    model.Firstconn[i] = Convert.ToByte(Convert.ToInt32(firstconn[i], 16));
                }
                readnow = "firstconnre";
                string[] firstconnre = agrement.Element("firstconnre").Value.Split(' ');
                model.Firstconnre = new byte[firstconnre.Length];
                for (int i = 0; i < firstconnre.Length; i++)
                {
                    model.Firstconnre[i] = Convert.ToByte(Convert.ToInt32(firstconnre[i], 16));
                }
                // The same hex parsing is repeated for the reply of the first stage and for both
                // strings of the second and third stages. handShakeAsync passes each conn array
                // together with its re array to sendReceiveByte.
                readnow = "secondconn";
                string[] secondconn = agrement.Element("secondconn").Value.Split(' ');
                model.Secondconn = new byte[secondconn.Length];
                for (int i = 0; i < secondconn.Length; i++)
                {
                    model.Secondconn[i] = Convert.ToByte(Convert.ToInt32(secondconn[i], 16));
                }
                readnow = "secondconnre";
                string[] secondconnre = agrement.Element("secondconnre").Value.Split(' ');
                model.Secondconnre = new byte[secondconnre.Length];
                for (int i = 0; i < secondconnre.Length; i++)
                {
                    model.Secondconnre[i] = Convert.ToByte(Convert.ToInt32(secondconnre[i], 16));
                }
                readnow = "thridconn";
                string[] thridconn = agrement.Element("thridconn").Value.Split(' ');
                model.Thridconn = new byte[thridconn.Length];
                for (int i = 0; i < thridconn.Length; i++)
                {
                    model.Thridconn[i] = Convert.ToByte(Convert.ToInt32(thridconn[i], 16));
                }
                readnow = "thridconnre";
                string[] thridconnre = agrement.Element("thridconnre").Value.Split(' ');
                model.Thridconnre = new byte[thridconnre.Length];
                for (int i = 0; i < thridconnre.Length; i++)
                {
                    model.Thridconnre[i] = Convert.ToByte(Convert.ToInt32(thridconnre[i], 16));
                }
                readnow = "readhead";
                // readhead, writehead, response and exitconn are single hex bytes. pagesize just
                // below is decimal, so pagesize 32 means 32, not 0x32.
                model.Readhead = Convert.ToByte(Convert.ToInt32(agrement.Element("readhead").Value, 16));
                readnow = "writehead";
                model.Writehead = Convert.ToByte(Convert.ToInt32(agrement.Element("writehead").Value, 16));
                readnow = "response";
                model.Response = Convert.ToByte(Convert.ToInt32(agrement.Element("response").Value, 16));
                readnow = "exitconn";
                model.Exitconn = Convert.ToByte(Convert.ToInt32(agrement.Element("exitconn").Value, 16));
                readnow = "pagesize";
                // Pagesize is the data length of every page request and, halved, the address step
                // between channel pages. A value above 255 makes Convert.ToByte throw.
                model.Pagesize = Convert.ToByte(Convert.ToInt32(agrement.Element("pagesize").Value));
                readnow = "timeouttime";
                // Timeouttime is in milliseconds, because it is passed to
                // CancellationTokenSource.CancelAfter before every exchange.
                model.Timeouttime = Convert.ToInt32(agrement.Element("timeouttime").Value);
                readnow = "channel";
                XElement channel = modelcurxmlnode.Element("channel");
                readnow = "startadr";
                // startadr holds two hex bytes, high then low. For example, "1A 20" gives
                // 0x1A*256+0x20 = 6688, and readChannelAsync and writeChannelAsync split it back
                // into the same two bytes.
                model.Startadr = Convert.ToInt32(channel.Element("startadr").Value.Split(' ')[0], 16) * 256 + Convert.ToInt32(channel.Element("startadr").Value.Split(' ')[1], 16);
                readnow = "column";
                XElement column = channel.Element("column");
                model.ChannelColumnList = new List<ChannelColumnClass>();
                // Grid columns are rebuilt from scratch. The fixed ch column comes first, so index
                // 0 of the grid, the table and ChannelColumnList is always the channel number.
                dgvChannel.Columns.Clear();
                dgvChannel.Columns.Add("ch", "CH.");

                ChannelColumnClass cccch = new ChannelColumnClass();
                cccch.Name = "ch";
                cccch.ShowText = "CH.";
                model.ChannelColumnList.Add(cccch);
                dgvChannel.Columns["ch"].DataPropertyName = "ch";
                // A new table is created rather than cleared. Chdt_RowChanged is attached now but
                // does nothing while the defaults are written, because it only acts when
                // dgvChannel.DataSource is this same table, and that binding is set near the end.
                chdt = new DataTable();
                chdt.Columns.Add("ch");
                chdt.RowChanged += Chdt_RowChanged;

                foreach (XElement columnnode in column.Elements())
                {
                    ChannelColumnClass ccc = new ChannelColumnClass();
                    chdt.Columns.Add(columnnode.Name.ToString());
                    ccc.Name = columnnode.Name.ToString();
                    ccc.ShowText = columnnode.Value;
                    readnow = ccc.Name + " length";
                    // length is either <n>B for whole bytes or <n>P for bits. "2B" gives
                    // ByteLength 2 and BitLength 0, and "3P" gives ByteLength 0 and BitLength 3. A
                    // value with neither letter leaves both lengths at their initial values.
                    string length = columnnode.Attribute("length").Value;
                    if (length.Split('B').Count() > 1)
                    {
                        ccc.ByteLength = Convert.ToInt32(length.Split('B')[0]);
                        ccc.BitLength = 0;
                    }
                    else if (length.Split('P').Count() > 1)
                    {
                        ccc.ByteLength = 0;
                        ccc.BitLength = Convert.ToInt32(length.Split('P')[0]);
                    }
                    // addr has the form B<byte>P<bit>. For example, "B3P2" gives ByteAddr 3, the
                    // text between B and P, and BitAddr 2, the text after P. Transfers add 4 to
                    // ByteAddr to skip the page header.
                    string addr = columnnode.Attribute("addr").Value;
                    ccc.ByteAddr = Convert.ToInt32(addr.Split('P')[0].Split('B')[1]);
                    ccc.BitAddr = Convert.ToInt32(addr.Split('B')[1].Split('P')[1]);
                    readnow = ccc.Name + " wide";
                    ccc.WideSize = Convert.ToInt32(columnnode.Attribute("wide").Value);
                    readnow = ccc.Name + " type";
                    // type must name a ColumnType member exactly. Enum.Parse throws on anything
                    // else, and the form closes.
                    ccc.ColumnType = (ColumnType)Enum.Parse(typeof(ColumnType), columnnode.Attribute("type").Value);
                    if (ccc.ColumnType == ColumnType.items)
                    {
                        ccc.Items = new List<string>();
                        readnow = ccc.Name + " items";
                        // items is a comma-separated list. An item's position in it is the number
                        // read from and written to the column's bits, so the order decides the
                        // values exchanged with the device.
                        string itemstr = columnnode.Attribute("items").Value;
                        string[] items = itemstr.Split(',');
                        ccc.Items.AddRange(items);
                    }
                    model.ChannelColumnList.Add(ccc);
                }
                readnow = "ctctb";
                // Each ctctb child maps a tone name, given by the element name, to a two-byte hex
                // code. Both dictionaries are static and shared by every ctc column, and a
                // duplicate name or code makes Dictionary.Add throw.
                XElement ctctb = channel.Element("ctctb");
                ChannelColumnClass.ctcsCodeToText = new Dictionary<string, string>();
                ChannelColumnClass.ctcsTextToCode = new Dictionary<string, string>();
                ctcsitems = new List<string>();
                foreach (XElement ctcnode in ctctb.Elements())
                {
                    byte[] ctccode = new byte[2];
                    // Parsing the two bytes rejects a code that is not hex, even though only the
                    // strings are stored. Codes are lower-cased so that lookups built in
                    // readChannelAsync match whatever case the file uses.
                    string[] ctccodestr = ctcnode.Value.Split(' ');
                    ctccode[0] = Convert.ToByte(Convert.ToInt32(ctccodestr[0], 16));
                    ctccode[1] = Convert.ToByte(Convert.ToInt32(ctccodestr[1], 16));

                    ctcsitems.Add(ctcnode.Name.ToString());
                    ChannelColumnClass.ctcsCodeToText.Add(ctcnode.Value.ToLower(), ctcnode.Name.ToString());
                    ChannelColumnClass.ctcsTextToCode.Add(ctcnode.Name.ToString(), ctcnode.Value.ToLower());
                }
                readnow = "default";
                XElement channelDefaultNode = channel.Element("default");
                
                readnow = "rowcount";
                // rowcount fixes how many channel rows exist and how many pages are read or
                // written. Each row gets its 1-based number in ch.
                ChannelColumnClass.rowcount = Convert.ToInt32(channelDefaultNode.Attribute("rowcount").Value);
                
                for (int i = 0; i < ChannelColumnClass.rowcount; i++)
                {
                    chdt.Rows.Add();
                    chdt.Rows[i]["ch"] = (i + 1).ToString();
                }

                readnow = "default minfreq";
                // minfreq and maxfreq bound the frequencies. Chdt_RowChanged replaces an
                // out-of-range rxfreq with minfreq, and readChannelAsync tests ChannelColumnList
                // entries 2 and 3 against the same bounds.
                ChannelColumnClass.minfreq = Convert.ToDecimal(channelDefaultNode.Attribute("minfreq").Value);
                readnow = "default maxfreq";
                ChannelColumnClass.maxfreq = Convert.ToDecimal(channelDefaultNode.Attribute("maxfreq").Value);

                // Each child of default fills the next row, starting at row 0. More children than
                // rowcount makes chdt.Rows[row] throw, and the form closes.
                int row = 0;
                foreach (XElement defaultnode in channelDefaultNode.Elements())
                {
                    // Columns are filled in ChannelColumnList order after ch, so rxfreq must come
                    // before any ctc, items or check column for the emptiness test to see the
                    // row's own default. A model with no rxfreq column throws at that test.
                    for (int j = 1; j < model.ChannelColumnList.Count; j++)
                    {
                        switch (model.ChannelColumnList[j].ColumnType)
                        {
                            case ColumnType.num:
                                try
                                {
                                    readnow = "default Column" + model.ChannelColumnList[j].Name;
                                    // An attribute value of 462.5625 is stored as 462.56250. A
                                    // missing attribute throws inside this try, and the cell is
                                    // left empty instead.
                                    chdt.Rows[row][model.ChannelColumnList[j].Name] = Convert.ToDecimal(defaultnode.Attribute(model.ChannelColumnList[j].Name).Value).ToString("#0.00000");
                                }
                                catch (Exception ex)
                                {
                                    chdt.Rows[row][model.ChannelColumnList[j].Name] = "";
                                }
                                break;
                            case ColumnType.ctc:
                                if(chdt.Rows[row]["rxfreq"].ToString() == "")
                                {
                                    chdt.Rows[row][model.ChannelColumnList[j].Name] = "";
                                }
                                else
                                {
                                    readnow = "default Column" + model.ChannelColumnList[j].Name;
                                    // The tone name is stored as written in the attribute. A
                                    // missing attribute yields null through ?., and the cell stays
                                    // empty.
                                    chdt.Rows[row][model.ChannelColumnList[j].Name] = defaultnode.Attribute(model.ChannelColumnList[j].Name)?.Value;
                                }
                                break;
                            case ColumnType.items:
                                if (chdt.Rows[row]["rxfreq"].ToString() == "")
                                {
                                    chdt.Rows[row][model.ChannelColumnList[j].Name] = "";
                                }
                                else
                                {
                                    readnow = "default Column" + model.ChannelColumnList[j].Name;
                                    // The attribute holds an item index, and Convert.ToInt32 of a
                                    // missing (null) value is 0, so the first item is used. For
                                    // example, index 1 of "High,Low" gives Low. An index past the
                                    // list throws and closes the form.
                                    chdt.Rows[row][model.ChannelColumnList[j].Name] = model.ChannelColumnList[j].Items[Convert.ToInt32(defaultnode.Attribute(model.ChannelColumnList[j].Name)?.Value)];
                                }
                                break;
                            case ColumnType.check:
                                if (chdt.Rows[row]["rxfreq"].ToString() == "")
                                {
                                    chdt.Rows[row][model.ChannelColumnList[j].Name] = "";
                                }
                                else
                                {
                                    readnow = "default Column" + model.ChannelColumnList[j].Name;
                                    // The check default is stored as the attribute's text, such as
                                    // true or false, and is read back by text in
                                    // writeChannelAsync.
                                    chdt.Rows[row][model.ChannelColumnList[j].Name] = defaultnode.Attribute(model.ChannelColumnList[j].Name)?.Value;
                                }
                                break;
                        }
                    }
                    row++;
                }
                readnow = "param";
                XElement param = modelcurxmlnode.Element("param");                
                model.ParamList = new List<ParamClass>();
                // Parameters live in one page whose two-byte start address comes from the param
                // element's startadr attribute, in hex, high byte first. The array is static and
                // is read by readParamAsync and writeParamAsync.
                ParamClass.paramAdr = new byte[2];
                readnow = "param startadr";
                ParamClass.paramAdr[0] = Convert.ToByte(Convert.ToInt32(param.Attribute("startadr").Value.Split(' ')[0],16));
                ParamClass.paramAdr[1] = Convert.ToByte(Convert.ToInt32(param.Attribute("startadr").Value.Split(' ')[1],16));
                // Old parameter controls are removed so that a model switch starts from an empty
                // tab. languageConfig and the transfer methods find the new controls by name.
                tbgParam.Controls.Clear();
                foreach (XElement paramnode in param.Elements())
                {
                    ParamClass pc = new ParamClass();
                    readnow = "param " + paramnode.Name?.ToString() + " type";
                    pc.Type = (Class.ValueType)Enum.Parse(typeof(Class.ValueType), paramnode.Attribute("type").Value);
                    pc.ShowText = paramnode.Value;
                    pc.Name = paramnode.Name.ToString();
                    readnow = "param " + paramnode.Name?.ToString() + " location";                    
                    // location is x,y. For an items parameter the label is right-aligned to x, and
                    // the control starts 14 pixels to the right of x.
                    pc.Point = new Point(Convert.ToInt32(paramnode.Attribute("location")?.Value.Split(',')[0]),Convert.ToInt32(paramnode.Attribute("location").Value.Split(',')[1]));
                    readnow = "param " + paramnode.Name?.ToString() + " adr";
                    string addr = paramnode.Attribute("addr").Value;
                    // Address and length use the same B/P notation and parsing as the channel
                    // columns.
                    pc.ByteAdr = Convert.ToInt32(addr?.Split('P')[0].Split('B')[1]);
                    pc.BitAdr = Convert.ToInt32(addr?.Split('B')[1].Split('P')[1]);
                    readnow = "param " + paramnode.Name?.ToString() + " length";
                    string length = paramnode.Attribute("length").Value;
                    if (length.Split('B').Count() > 1)
                    {
                        pc.ByteLength = Convert.ToInt32(length.Split('B')[0]);
                        pc.BitLength = 0;
                    }
                    else if (length.Split('P').Count() > 1)
                    {
                        pc.ByteLength = 0;
                        pc.BitLength = Convert.ToInt32(length.Split('P')[0]);
                    }
                    readnow = "param " + paramnode.Name?.ToString() + " default";
                    // default is the item text for items parameters and true or false for check
                    // parameters.
                    pc.Default = paramnode.Attribute("default").Value;
                    switch (pc.Type)
                    {
                        case Class.ValueType.items:
                            pc.Items = new List<string>();
                            readnow = "param " + paramnode.Name?.ToString() + " items";
                            pc.Items.AddRange(paramnode.Attribute("items").Value.Split(','));
                            ComboBox comboBox = new ComboBox();
                            Label lb = new Label();
                            lb.Name = pc.Name + "lb";                            
                            lb.Text = pc.ShowText;
                            lb.AutoSize = true;
                            tbgParam.Controls.Add(lb);
                            // The position uses the label's width after AutoSize, so its right
                            // edge lands at x. For example, x 120 with a 50-pixel label puts the
                            // label at 70.
                            lb.Location = new Point(pc.Point.X-lb.Size.Width, pc.Point.Y+2);
                            foreach (string item in pc.Items)
                            {
                                comboBox.Items.Add(item);
                            }
                            comboBox.Name = pc.Name;
                            comboBox.Location = new Point(pc.Point.X + 14, pc.Point.Y);
                            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                            // With DropDownList style, setting Text selects the item with that
                            // text. A default that is not among the items leaves nothing selected.
                            comboBox.Text = pc.Default;
                            tbgParam.Controls.Add(comboBox);
                            break;
                        case Class.ValueType.check:
                            CheckBox checkbox = new CheckBox();
                            checkbox.Name = pc.Name;
                            checkbox.Text = pc.ShowText;
                            checkbox.Location = new Point(pc.Point.X + 14, pc.Point.Y);
                            // Convert.ToBoolean accepts true or false in any letter case. Any
                            // other text throws and closes the form.
                            checkbox.Checked =  Convert.ToBoolean(pc.Default);
                            tbgParam.Controls.Add(checkbox);
                            break;
                    }
                    model.ParamList.Add(pc);
                }
                
                // ch is narrow and read-only, because its numbers come from the row index rather
                // than from user input.
                dgvChannel.Columns["ch"].Width = 32;
                dgvChannel.Columns["ch"].ReadOnly = true;
                // One grid column is added per ChannelColumnList entry, in order, so grid index i
                // always matches list index i. The kind of column follows the ColumnType.
                for (int i = 1; i < model.ChannelColumnList.Count; i++)
                {
                    switch (model.ChannelColumnList[i].ColumnType)
                    {
                        case ColumnType.num:
                            DataGridViewTextBoxColumn dgvnumclm = new DataGridViewTextBoxColumn();
                            dgvnumclm.Name = model.ChannelColumnList[i].Name;
                            dgvnumclm.HeaderText = model.ChannelColumnList[i].ShowText;
                            dgvnumclm.Width = model.ChannelColumnList[i].WideSize;
                            dgvnumclm.DataPropertyName = model.ChannelColumnList[i].Name;
                            dgvChannel.Columns.Add(dgvnumclm);
                            break;
                        case ColumnType.ctc:
                            // ctc columns offer every tone name from the shared dictionary, so all
                            // ctc columns have the same choices.
                            DataGridViewComboBoxColumn dgvctccol = new DataGridViewComboBoxColumn();
                            dgvctccol.Name = model.ChannelColumnList[i].Name;
                            dgvctccol.HeaderText = model.ChannelColumnList[i].ShowText;
                            dgvctccol.Width = model.ChannelColumnList[i].WideSize;
                            dgvctccol.Resizable = DataGridViewTriState.True;
                            dgvctccol.SortMode = DataGridViewColumnSortMode.Automatic;
                            foreach (KeyValuePair<string, string> item in ChannelColumnClass.ctcsCodeToText)
                            {
                                dgvctccol.Items.Add(item.Value);
                            }
                            dgvctccol.DataPropertyName = model.ChannelColumnList[i].Name;
                            dgvctccol.FlatStyle = FlatStyle.Popup;
                            dgvChannel.Columns.Add(dgvctccol);
                            break;
                        case ColumnType.items:
                            // An items column offers only the entry's item list. A cell value must
                            // be one of these texts for the combo cell to display it.
                            DataGridViewComboBoxColumn dgvitemscol = new DataGridViewComboBoxColumn();
                            dgvitemscol.Name = model.ChannelColumnList[i].Name;
                            dgvitemscol.HeaderText = model.ChannelColumnList[i].ShowText;
                            dgvitemscol.Width = model.ChannelColumnList[i].WideSize;
                            dgvitemscol.Resizable = DataGridViewTriState.True;
                            dgvitemscol.SortMode = DataGridViewColumnSortMode.Automatic;
                            foreach (string item in model.ChannelColumnList[i].Items)
                            {
                                dgvitemscol.Items.Add(item);
                            }
                            dgvitemscol.DataPropertyName = model.ChannelColumnList[i].Name;
                            dgvitemscol.FlatStyle = FlatStyle.Popup;
                            dgvChannel.Columns.Add(dgvitemscol);
                            break;
                        case ColumnType.check:
                            DataGridViewCheckBoxColumn dgvcheckcol = new DataGridViewCheckBoxColumn();
                            dgvcheckcol.Name = model.ChannelColumnList[i].Name;
                            dgvcheckcol.HeaderText = model.ChannelColumnList[i].ShowText;
                            dgvcheckcol.Width = model.ChannelColumnList[i].WideSize;
                            dgvcheckcol.Resizable = DataGridViewTriState.True;
                            dgvcheckcol.SortMode = DataGridViewColumnSortMode.Automatic;
                            dgvcheckcol.DataPropertyName = model.ChannelColumnList[i].Name;
                            // Mono's check cell refuses Popup, so there it keeps its default style.
                            if (Type.GetType("Mono.Runtime") == null)
                                dgvcheckcol.FlatStyle = FlatStyle.Popup;
                            dgvChannel.Columns.Add(dgvcheckcol);
                            break;
                        case ColumnType.text:
                            DataGridViewTextBoxColumn dgvtextcol = new DataGridViewTextBoxColumn();
                            dgvtextcol.Name = model.ChannelColumnList[i].Name;
                            dgvtextcol.HeaderText = model.ChannelColumnList[i].ShowText;
                            dgvtextcol.Width = model.ChannelColumnList[i].WideSize;
                            dgvtextcol.Resizable = DataGridViewTriState.True;
                            dgvtextcol.SortMode = DataGridViewColumnSortMode.Automatic;
                            dgvtextcol.DataPropertyName = model.ChannelColumnList[i].Name;
                            dgvChannel.Columns.Add(dgvtextcol);
                            break;
                    }
                    // The width is applied again through the index, which relies on grid column i
                    // being list entry i.
                    dgvChannel.Columns[i].Width = model.ChannelColumnList[i].WideSize;
                }

                // Binding happens only after every column exists with its DataPropertyName, so the
                // table's columns attach to these grid columns by name. From this point
                // Chdt_RowChanged acts on edits.
                dgvChannel.DataSource = chdt;

                // The active model's menu item is shaded so the user can see which one is loaded.
                foreach (ToolStripDropDownItem item in modelToolStripMenuItem.DropDownItems)
                {
                    if (item.Text == modelcurnode.Value)
                    {
                        item.BackColor = Color.DarkGray;
                    }
                }

                // Marking cells read-only needs the bound rows, so it comes after DataSource is
                // set.
                ReadOnlyFun();
            }
            catch (Exception ex)
            {
                // Any exception, from a missing element to a bad number, lands here. The message
                // names readnow, and the form closes.
                MessageBox.Show("model配置文档错误，错误位置："+readnow+",请检查moddel.xml文件");
                Close();
            }
            
        }

        /// <summary>
        /// Relabels the menus, tooltips, tab titles, grid headers, items columns and parameter
        /// controls from the language that cur names in languageXml, and loads the message texts.
        /// It works on the columns and controls modelConfig created, and like modelConfig it closes
        /// the form on any failure.
        /// </summary>
        private void languageConfig()
        {
            /// <summary>
            /// 所读取的元素名称
            /// </summary>
            string readnow = "";
            try
            {
                // cur names the language element, and every section lookup below goes through it.
                XElement curxmlnode = languageXml.Element("cur");
                readnow = curxmlnode.Value + " menu";
                XElement languagemenu = languageXml.Element(curxmlnode.Value).Element("menu");
                readnow = curxmlnode.Value + " menu file";
                fileToolStripMenuItem.Text = languagemenu.Element("file").Value;
                readnow = curxmlnode.Value + " menu file";
                programToolStripMenuItem.Text = languagemenu.Element("program").Value;
                readnow = curxmlnode.Value + " menu setting";
                settingsToolStripMenuItem.Text = languagemenu.Element("setting").Value;
                readnow = curxmlnode.Value + " menu model";
                modelToolStripMenuItem.Text = languagemenu.Element("model").Value;
                readnow = curxmlnode.Value + " menu help";
                helpToolStripMenuItem.Text = languagemenu.Element("help").Value;
                readnow = curxmlnode.Value + " menu language";
                languageToolStripMenuItem.Text = languagemenu.Element("language").Value;
                readnow = curxmlnode.Value + " button";
                XElement languagebutton = languageXml.Element(curxmlnode.Value).Element("button");
                readnow = curxmlnode.Value + "button new";
                newToolStripMenuItem.Text = languagebutton.Element("new").Value;
                readnow = curxmlnode.Value + "button open";
                openToolStripMenuItem.Text = languagebutton.Element("open").Value;
                readnow = curxmlnode.Value + "button save";
                saveAsToolStripMenuItem.Text = languagebutton.Element("save").Value;
                readnow = curxmlnode.Value + "button print";
                printToolStripMenuItem.Text = languagebutton.Element("print").Value;
                readnow = curxmlnode.Value + "button write";
                writeToRadioToolStripMenuItem.Text = languagebutton.Element("write").Value;
                readnow = curxmlnode.Value + "button read";
                readFromRadioToolStripMenuItem.Text = languagebutton.Element("read").Value;
                // The toolbar tooltips reuse the menu texts just translated, so these lines must
                // stay after them.
                toolTip1.SetToolTip(btnNew, newToolStripMenuItem.Text);
                toolTip1.SetToolTip(btnOpen,openToolStripMenuItem.Text);
                toolTip1.SetToolTip(btnSave, saveAsToolStripMenuItem.Text);
                toolTip1.SetToolTip(btnPrint, printToolStripMenuItem.Text);
                toolTip1.SetToolTip(btnRead, readFromRadioToolStripMenuItem.Text);
                toolTip1.SetToolTip(btnWrite, writeToRadioToolStripMenuItem.Text);
                toolTip1.SetToolTip(btnSetting, settingsToolStripMenuItem.Text);
                readnow = curxmlnode.Value + "channel";
                XElement languagechannel = languageXml.Element(curxmlnode.Value).Element("channel");
                // The whole text content of channel becomes the channel tab title.
                tbgChannel.Text = languagechannel.Value;
                readnow = curxmlnode.Value + "channel channelcol";
                XElement languagechannelcol = languageXml.Element(curxmlnode.Value).Element("channelcol");
                // channelcol is optional. Each child named after a grid column replaces that
                // column's header text.
                if (languagechannelcol != null && languagechannelcol.Elements().Count() > 0)
                {
                    foreach (XElement channelcol in languagechannelcol.Elements())
                    {
                        for (int i = 0; i < dgvChannel.Columns.Count; i++)
                        {
                            if (dgvChannel.Columns[i].Name == channelcol.Name)
                            {
                                dgvChannel.Columns[i].HeaderText = channelcol.Value;
                                // The grid index i picks the ChannelColumnList entry, relying on
                                // both lists being in the same order.
                                switch (model.ChannelColumnList[i].ColumnType)
                                {
                                    case ColumnType.num:
                                        break;
                                    case ColumnType.ctc:
                                        break;
                                    case ColumnType.items:
                                        readnow = curxmlnode.Value + "channel " + channelcol.Name?.ToString() +" item";
                                        // A sibling element named <column>item, such as
                                        // txpoweritem for the txpower column, holds the translated
                                        // choices as a comma-separated list.
                                        XElement item = languagechannelcol.Element(channelcol.Name?.ToString() + "item");
                                        if(item != null)
                                        {
                                            string[] itemstrings = item.Value.Split(',');
                                            DataGridViewComboBoxColumn dgvitemscol = (DataGridViewComboBoxColumn)dgvChannel.Columns[i];
                                            dgvitemscol.Items.Clear();
                                            dgvitemscol.Items.AddRange(itemstrings);
                                            // RowChanged is detached while cell values are
                                            // translated so that Chdt_RowChanged does not reset or
                                            // clamp rows during this rewrite. It is reattached
                                            // once the item lists are swapped.
                                            chdt.RowChanged -= Chdt_RowChanged;
                                            for (int j = 0; j < chdt.Rows.Count; j++)
                                            {
                                                // Each non-empty cell is mapped by position: its
                                                // index in the old item list picks the same index in
                                                // the new list. For example, old High,Low and new
                                                // Alto,Bajo turn Low into Bajo. If the old list is
                                                // empty, the first new item is used, and a text not
                                                // found in the old list is left unchanged.
                                                if(chdt.Rows[j][i].ToString() != "")
                                                {
                                                    if(model.ChannelColumnList[i].Items.Count == 0)
                                                    {
                                                        chdt.Rows[j][i] = itemstrings[0];
                                                    }
                                                    else
                                                    {
                                                        for (int k = 0; k < model.ChannelColumnList[i].Items.Count; k++)
                                                        {
                                                            if(model.ChannelColumnList[i].Items[k] == chdt.Rows[j][i].ToString())
                                                            {
                                                                chdt.Rows[j][i] = itemstrings[k];
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // The model's item list is replaced so that later
                                            // reads, writes and translations use the new texts as
                                            // the value-to-index table.
                                            model.ChannelColumnList[i].Items.Clear();
                                            model.ChannelColumnList[i].Items.AddRange(itemstrings);
                                            chdt.RowChanged += Chdt_RowChanged;
                                            
                                        }
                                        break;
                                    case ColumnType.check:
                                        break;
                                }
                            }
                        }
                    }
                }
                readnow = curxmlnode.Value + " param";
                XElement languageparam = languageXml.Element(curxmlnode.Value).Element("param");
                // The text content of param becomes the parameter tab title.
                tbgParam.Text = languageparam.Value;
                readnow = curxmlnode.Value + " paramitem";
                XElement languageparamitem = languageXml.Element(curxmlnode.Value).Element("paramitem");
                // Controls are matched to each paramitem child by name: <name>lb is the label, and
                // <name> is the combo box or check box. The label is right-aligned to x again
                // because its width changes with the new text.
                foreach (XElement paramnode in languageparamitem.Elements())
                {
                    foreach (Control control in tbgParam.Controls)
                    {
                        foreach (ParamClass pc in model.ParamList)
                        {
                            if(pc.Name+"lb" == control.Name || pc.Name == control.Name)
                            {
                                if (control is Label)
                                {
                                    if (control.Name == paramnode.Name.ToString() + "lb")
                                    {
                                        Label lb = (Label)control;
                                        lb.Text = paramnode.Value;
                                        lb.AutoSize = true;
                                        lb.Location = new Point(pc.Point.X - lb.Size.Width, pc.Point.Y + 2);
                                    }
                                }
                                else if (control is ComboBox)
                                {
                                    if (control.Name == paramnode.Name.ToString())
                                    {
                                        // A combo box changes its items only when the language
                                        // gives an items list. The ParamList entry gets the same
                                        // list so indexes stay aligned with the choices, and a
                                        // default attribute reselects by text.
                                        if (paramnode.Attribute("items") != null)
                                        {
                                            ComboBox cmb = (ComboBox)control;
                                            cmb.Items.Clear();
                                            readnow = curxmlnode.Value + " param " + paramnode.Name?.ToString() + " items";
                                            cmb.Items.AddRange(paramnode.Attribute("items").Value.Split(','));
                                            if (paramnode.Attribute("default") != null)
                                            {
                                                cmb.Text = paramnode.Attribute("default")?.Value;
                                            }
                                            pc.ShowText = paramnode.Value;
                                            pc.Items.Clear();
                                            readnow = curxmlnode.Value + " param " + paramnode.Name?.ToString() + " items";
                                            pc.Items.AddRange(paramnode.Attribute("items").Value.Split(','));
                                        }
                                        
                                    }
                                }
                                else if (control is CheckBox)
                                {
                                    if (control.Name == paramnode.Name.ToString())
                                    {
                                        CheckBox chk = (CheckBox)control;
                                        chk.Text = paramnode.Value;
                                        chk.AutoSize = true;
                                        if (paramnode.Attribute("default") != null)
                                        {
                                            // Only the exact lowercase texts true and false change
                                            // the check state. Any other value leaves it as it is.
                                            if (paramnode.Attribute("default")?.Value == "true")
                                            {
                                                chk.Checked = true;
                                            }
                                            else if (paramnode.Attribute("default")?.Value == "false")
                                            {
                                                chk.Checked = false;
                                            }
                                        }
                                    }
                                }                                
                            }
                        }
                    }
                }
                readnow = curxmlnode.Value + " msg";
                XElement msgelement = languageXml.Element(curxmlnode.Value).Element("msg");
                // Each message is optional, and a missing one keeps the text already held in msg.
                if(msgelement != null)
                {
                    if (msgelement.Element("open") != null)
                        msg.Open = msgelement.Element("open").Value;
                    if (msgelement.Element("outfreq") != null)
                        msg.Outfreq = msgelement.Element("outfreq").Value;
                    if (msgelement.Element("savefiled") != null)
                        msg.Savefiled = msgelement.Element("savefiled").Value;
                    if (msgelement.Element("readcomplete") != null)
                        msg.Readcomplete = msgelement.Element("readcomplete").Value;
                    if (msgelement.Element("writecomplete") != null)
                        msg.Writecomplete = msgelement.Element("writecomplete").Value;
                    if (msgelement.Element("savetitle") != null)
                        msg.Savetitle = msgelement.Element("savetitle").Value;
                    if (msgelement.Element("savesuccess") != null)
                        msg.Savesuccess = msgelement.Element("savesuccess").Value;
                    if (msgelement.Element("connecttimeout") != null)
                        msg.Connecttimeout = msgelement.Element("connecttimeout").Value;
                    if (msgelement.Element("openfailed") != null)
                        msg.Openfailed = msgelement.Element("openfailed").Value;
                    if (msgelement.Element("checkcom") != null)
                        msg.CheckCom = msgelement.Element("checkcom").Value;
                    if (msgelement.Element("comopenfail") != null)
                        msg.ComOpenFail = msgelement.Element("comopenfail").Value;
                    if (msgelement.Element("modelerror") != null)
                        msg.ModelError = msgelement.Element("modelerror").Value;
                }
                // The language menu is rebuilt from every top-level element except cur, and the
                // current language's item is shaded.
                languageToolStripMenuItem.DropDownItems.Clear();
                foreach (XElement node in languageXml.Elements())
                {
                    if (node.Name != "cur")
                    {
                        languageToolStripMenuItem.DropDownItems.Add(node.Name.ToString());
                        languageToolStripMenuItem.DropDownItems[languageToolStripMenuItem.DropDownItems.Count - 1].Click += languageChangeClick;
                    }
                }

                foreach (ToolStripDropDownItem item in languageToolStripMenuItem.DropDownItems)
                {
                    if (item.Text == curxmlnode.Value)
                    {
                        item.BackColor = Color.DarkGray;
                    }
                }
            }
            catch (Exception ex)
            {
                // As in modelConfig, a failure shows readnow and closes the form.
                MessageBox.Show("language配置文档错误，错误位置：" + readnow + ",请检查language.xml文件");
                Close();
            }
            
        }

        /// <summary>
        /// Stores the chosen language as cur in language.xml, then rebuilds the language menu and
        /// all labels while keeping the model layout and data. EndEdit first commits any open cell
        /// edit so the translation loop sees its value.
        /// </summary>
        private void languageChangeClick(object sender, EventArgs e)
        {
            dgvChannel.EndEdit();
            ToolStripMenuItem TSsender = (ToolStripMenuItem)sender;
            languageXml.Element("cur").Value = TSsender.Text;
            // The file is saved before relabelling, so the choice is read again at the next start.
            languageXml.Save(languagePath);

            // Click handlers are removed before the items are cleared, because languageConfig adds
            // a fresh handler to each rebuilt item.
            foreach (ToolStripMenuItem item in languageToolStripMenuItem.DropDownItems)
            {
                item.Click -= languageChangeClick;
            }
            languageToolStripMenuItem.DropDownItems.Clear();
            languageConfig();
        }

        /// <summary>
        /// Switches to the clicked model, saves it as cur in model.xml and rebuilds everything,
        /// replacing the channel data with that model's defaults. CellEnter is unhooked during the
        /// rebuild because its handler indexes ChannelColumnList, which modelConfig replaces while
        /// the grid columns are cleared and re-added.
        /// </summary>
        private void modelChangeClick(object sender, EventArgs e)
        {
            dgvChannel.CellEnter -= dgvChannel_CellEnter;
            dgvChannel.EndEdit();
            ToolStripMenuItem TSsender = (ToolStripMenuItem)sender;
            modelXml.Element("cur").Value = TSsender.Text;
            modelXml.Save(modelPath);
            foreach (ToolStripMenuItem item in modelToolStripMenuItem.DropDownItems)
            {
                item.Click -= modelChangeClick;
            }

            // Both files are reloaded from disk, which also drops any XML that ShowDat placed in
            // memory from a .dat file.
            modelXml = XElement.Load(modelPath);
            languageXml = XElement.Load(languagePath);

            // modelConfig must run before languageConfig, which relabels the new columns.
            modelConfig();
            languageConfig();
            dgvChannel.CellEnter += dgvChannel_CellEnter;
        }

        #region filemenu event

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Every cell except ch is cleared, so the row numbers stay. Each write raises
            // Chdt_RowChanged, which blanks the rest of the row once rxfreq is empty.
            for (int i = 0; i < chdt.Rows.Count; i++)
            {
                for (int j = 1; j < chdt.Columns.Count; j++)
                {
                    chdt.Rows[i][j] = null;
                }
            }
            path = Environment.CurrentDirectory + "\\" + modelstring + ".dat";
            this.Text = modelstring + "        " + path;
        }
        private void btnOpen_Click(object sender, EventArgs e)
        {
            // The title is refreshed even when the dialog is cancelled, in which case path keeps
            // its old value.
            OpenData();
            this.Text = modelstring + "        " + path;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveData();
            this.Text = modelstring + "        " + path;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            PrintData();
        }
        #endregion

        #region program event

        /// <summary>
        /// Checks the port, opens it with the current model, runs readAsync, closes the port,
        /// reports the outcome and resets the progress bar. The two toolbar transfer buttons are
        /// disabled while the await is pending.
        /// </summary>
        private async void btnRead_Click(object sender, EventArgs e)
        {
            // modelerror decides whether a failure is reported as a model error or as a timeout.
            modelerror = false;
            // An empty port name triggers one rescan. The read stops with CheckCom only if that
            // rescan still finds no port.
            if (port.ComName == null || port.ComName.Trim() == "")
            {
                //串口为空，或串口名为空
                RefreshCom();
                if (port.ComName == null || port.ComName.Trim() == "")
                {
                    //COM端口没有检测到，再次检查
                    MessageBox.Show(this, msg.CheckCom);
                    return;
                }
            }

            try
            {
                port.openPort(model);
            }
            catch (Exception ex)
            {
                MessageBox.Show(msg.ComOpenFail);
            }

            btnRead.Enabled = false;
            btnWrite.Enabled = false;
            bool success = await readAsync();
            // The port is closed whatever the result, before any message box appears.
            await port.closePort();
            if (success)
            {
                MessageBox.Show(msg.Readcomplete);
            }
            else
            {
                // A false result is reported as a model error when a model check set modelerror,
                // and as a connection timeout in every other case.
                if (modelerror)
                {
                    MessageBox.Show(msg.ModelError);
                }
                else
                {
                    MessageBox.Show(msg.Connecttimeout);
                }
            }
            // The bar is reset to 0 after the user dismisses the message.
            baseBar.Value = 0;
            btnRead.Enabled = true;
            btnWrite.Enabled = true;
        }

        /// <summary>
        /// Same sequence as btnRead_Click, but it runs writeAsync and reports Writecomplete on
        /// success.
        /// </summary>
        private async void btnWrite_Click(object sender, EventArgs e)
        {
            modelerror = false;
            if (port.ComName == null || port.ComName.Trim() == "")
            {
                //串口为空，或串口名为空
                RefreshCom();
                if (port.ComName == null || port.ComName.Trim() == "")
                {
                    //COM端口没有检测到，再次检查
                    MessageBox.Show(msg.CheckCom);
                    return;
                }
            }

            try
            {
                port.openPort(model);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, msg.ComOpenFail);
            }

            btnRead.Enabled = false;
            btnWrite.Enabled = false;
            bool success = await writeAsync();
            await port.closePort();

            if (success)
            {
                MessageBox.Show(msg.Writecomplete);
            }
            else
            {
                if (modelerror)
                {
                    MessageBox.Show(msg.ModelError);
                }
                else
                {
                    MessageBox.Show(msg.Connecttimeout);
                }
            }
            baseBar.Value = 0;
            btnRead.Enabled = true;
            btnWrite.Enabled = true;
        }

        #endregion

        #region setting event
        //设置
        private void btnSetting_Click(object sender, EventArgs e)
        {
            
        }
        //刷新串口
        private void RefreshCom()
        {
            // Rebuilds the port menu only when the scanned names differ from the current items in
            // count or order, so otherwise the user's chosen port is kept. After a rebuild the
            // first port is selected and copied to port.ComName, or an empty name when none exist.
            // For example, items COM3 against a scan of COM3,COM4 triggers a rebuild that selects
            // COM3.
            bool refresh = false;
            string[] coms = PortCommunication.GetCom();
            if(coms.Length!= cmbCom.DropDownItems.Count)
            {
                refresh = true;
            }
            else
            {
                for (int i = 0; i < coms.Length; i++)
                {
                    if(cmbCom.DropDownItems[i].Text != coms[i])
                    {
                        refresh = true;
                        break;
                    }
                }                
            }

            if (refresh)
            {
                cmbCom.DropDownItems.Clear();
                for (int i = 0; i < coms.Length; i++)
                {
                    cmbCom.DropDownItems.Add(coms[i]);
                }
                cmbCom.Text = coms.Length > 0 ? coms[0] : "";
                port.ComName = cmbCom.Text;
            }
        }
        private void cmbCom_MouseEnter(object sender, EventArgs e)
        {
            // Rescanning on hover keeps the list current before the user opens it.
            RefreshCom();
        }

        private void cmbCom_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The picked name is shown on the button and becomes the port used by the next
            // transfer.
            cmbCom.Text = e.ClickedItem.Text;
            port.ComName = cmbCom.Text;
        }

        #endregion

        /// <summary>
        /// Marks fixed cells read-only and shades them AliceBlue: rxfreq and txfreq in rows 0 to
        /// 29, ctcenc and band in rows 7 to 13, and txpower in rows 0 to 7. It indexes grid rows 0
        /// to 29 directly, and columns that are absent from the model are simply not matched.
        /// </summary>
        private void ReadOnlyFun()
        {
            DataGridViewCell dgvc = null;
            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < dgvChannel.Columns.Count; j++)
                {
                    if (dgvChannel.Columns[j].Name == "rxfreq" || dgvChannel.Columns[j].Name == "txfreq")
                    {
                        dgvc = dgvChannel.Rows[i].Cells[j];
                        dgvc.ReadOnly = true;
                        dgvc.Style.BackColor = Color.AliceBlue;
                    }
                    if (dgvChannel.Columns[j].Name == "ctcenc")
                    {                                     
                        if(i>6 && i<14)
                        {
                            dgvc = dgvChannel.Rows[i].Cells[j];
                            dgvc.ReadOnly = true;
                            dgvc.Style.BackColor = Color.AliceBlue;
                        }
                    }
                    if (dgvChannel.Columns[j].Name == "band")
                    {
                        if (i > 6 && i < 14)
                        {
                            dgvc = dgvChannel.Rows[i].Cells[j];
                            dgvc.ReadOnly = true;
                            dgvc.Style.BackColor = Color.AliceBlue;
                        }
                    }
                    if (dgvChannel.Columns[j].Name == "txpower")
                    {   
                        if (i >=0 && i<= 7)
                        {
                            dgvc = dgvChannel.Rows[i].Cells[j];
                            dgvc.ReadOnly = true;
                            dgvc.Style.BackColor = Color.AliceBlue;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Makes a combo box show cellValue. The selection is cleared and the text set, then the
        /// item whose string equals cellValue is selected if present. A null value shows empty
        /// text, and each item is cast to string.
        /// </summary>
        private void confirmComboBoxValue(ComboBox com, string cellValue)
        {
            com.SelectedIndex = -1;
            if (cellValue == null)
            {
                com.Text = "";
            }
            else
            {
                com.Text = cellValue;
                foreach (object it in com.Items)
                {
                    if ((string)it == cellValue)
                    {
                        com.SelectedItem = it;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a channel row consistent after a change. An empty rxfreq empties the row from
        /// column 2 on. Otherwise rxfreq is range-checked, a newly filled row gets tx and combo
        /// defaults, and the remaining empty cells get defaults by type. It acts only on the table
        /// that is currently bound.
        /// </summary>
        private void Chdt_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (dgvChannel.DataSource == chdt)
            {
                // The handler unhooks itself while it writes to the row, since each write raises
                // RowChanged again. It is reattached at the end.
                chdt.RowChanged -= Chdt_RowChanged;
                if (e.Row["rxfreq"].ToString() == "")
                {
                    for (int i = 2; i < chdt.Columns.Count; i++)
                    {
                        e.Row[i] = null;
                    }
                }
                else
                {
                    double rxfreqvalue;
                    try
                    {
                        rxfreqvalue = Convert.ToDouble(e.Row["rxfreq"].ToString());
                        if (e.Row.Table == chdt)
                        {
                            // Example: with minfreq 400 and maxfreq 480, an entry of 500 shows
                            // Outfreq and becomes 400.00000, while 462.5625 is kept and
                            // reformatted as 462.56250.
                            if (rxfreqvalue > (double)ChannelColumnClass.maxfreq || rxfreqvalue < (double)ChannelColumnClass.minfreq)
                            {
                                MessageBox.Show(msg.Outfreq);
                                rxfreqvalue = (double)ChannelColumnClass.minfreq;
                            }
                        }
                        // An empty txfreq marks a row that was just filled in. tx copies rx, and
                        // ctcenc, ctcdec, txpower and band take their first choice, so the model
                        // must define all four as combo columns.
                        if (e.Row["txfreq"].ToString() == "")
                        {
                            e.Row["txfreq"] = rxfreqvalue.ToString("#0.00000");
                            DataGridViewComboBoxColumn dcols = (DataGridViewComboBoxColumn)dgvChannel.Columns["ctcenc"];
                            e.Row["ctcenc"] = dcols.Items[0].ToString();
                            dcols = (DataGridViewComboBoxColumn)dgvChannel.Columns["ctcdec"];
                            e.Row["ctcdec"] = dcols.Items[0].ToString();
                            dcols = (DataGridViewComboBoxColumn)dgvChannel.Columns["txpower"];
                            e.Row["txpower"] = dcols.Items[0].ToString();
                            dcols = (DataGridViewComboBoxColumn)dgvChannel.Columns["band"];
                            e.Row["band"] = dcols.Items[0].ToString();
                        }
                        e.Row["rxfreq"] = rxfreqvalue.ToString("#0.00000");
                    }
                    catch (Exception ex)
                    {

                        throw;
                    }
                    // Remaining empty cells from column 2 on get defaults by type: false for
                    // check, the first list choice for ctc and items, and empty text for num. Text
                    // columns are left as they are.
                    for (int i = 2; i < chdt.Columns.Count; i++)
                    {
                        if(e.Row[i] == null || e.Row[i].ToString().Trim() == "")
                        {
                            switch (model.ChannelColumnList[i].ColumnType)
                            {
                                case ColumnType.check:
                                    e.Row[i] = false;
                                    break;
                                case ColumnType.ctc:
                                    DataGridViewComboBoxColumn dgvctccol = (DataGridViewComboBoxColumn)dgvChannel.Columns[i];
                                    e.Row[i] = dgvctccol.Items[0].ToString();
                                    break;
                                case ColumnType.items:
                                    DataGridViewComboBoxColumn dgvitemscol = (DataGridViewComboBoxColumn)dgvChannel.Columns[i];
                                    e.Row[i] = dgvitemscol.Items[0].ToString();
                                    break;
                                case ColumnType.num:
                                    e.Row[i] = "";
                                    break;
                            }
                        }
                    }
                }                    
                chdt.RowChanged += Chdt_RowChanged;
            }
        }

        /// <summary>
        /// Limits frequency cells to digits, backspace (8) and a single decimal point. A second '.'
        /// is rejected when the current text already contains one.
        /// </summary>
        private void cmbRxFreq_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(e.KeyChar == 8 || Char.IsDigit(e.KeyChar) || e.KeyChar == '.'))
            {
                e.Handled = true;
            }

            if (sender is TextBox)
            {
                TextBox txtVal = (TextBox)sender;
                if (txtVal.Text.Contains('.') && e.KeyChar == '.')
                {
                    e.Handled = true;
                }
            }
            else if (sender is ComboBox)
            {
                ComboBox cmbVal = (ComboBox)sender;
                if (cmbVal.Text.Contains('.') && e.KeyChar == '.')
                {
                    e.Handled = true;
                }
            }
        }

        private void dgvChannel_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // With fewer than three columns the handler returns before any ChannelColumnList
            // lookup.
            if (dgvChannel.Columns.Count < 3)
                return;
            DataGridViewCell dgvc = dgvChannel.Rows[e.RowIndex].Cells[e.ColumnIndex];
            Rectangle rectNow = dgvChannel.GetCellDisplayRectangle(dgvc.ColumnIndex, dgvc.RowIndex, true);
            // The last editable rx or tx cell entered is recorded. Any other column keeps the row
            // but clears focusCol.
            if (model.ChannelColumnList[e.ColumnIndex].Name == "rxfreq")
            {
                if (!dgvc.ReadOnly)
                {
                    focusRow = e.RowIndex;
                    focusCol = model.ChannelColumnList[e.ColumnIndex].Name;
                }
            }
            else if (model.ChannelColumnList[e.ColumnIndex].Name == "txfreq")
            {
                if (!dgvc.ReadOnly)
                {
                    focusRow = e.RowIndex;
                    focusCol = model.ChannelColumnList[e.ColumnIndex].Name;
                }
            }
            else
            {
                focusRow = e.RowIndex;
                focusCol = "";
            }
        }

        private void dgvChannel_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// 异步读取固件型号
        /// </summary>
        /// <returns></returns>
        private async Task<bool> modelReadAsync()
        {
            // The version exchange gets one Timeouttime window.
            CancellationTokenSource source = new CancellationTokenSource();
            source.CancelAfter(model.Timeouttime);
            byte[] versiondata = { 0x55, 0x01, 0x00, 0x00 };
            byte[] reversiondata;

            // The expected four-byte reply depends on the active model name: one name has its own
            // reply, and every other model uses the second one.
            if (model.name == "AD-30-V")
            {
                reversiondata = new byte[] { 0x08, 0x09, 0x03, 0x01 };
            }
            else
            {
                reversiondata = new byte[] { 0x00, 0x08, 0x09, 0x03 };
            }
            // Sends the four request bytes and waits for a four-byte reply. A null result from
            // ReceiveMsg is what the caller treats as a timeout.
            byte[] redata = await port.ReceiveMsg(versiondata, 4, source.Token);
            if (redata != null)
            {
                if (redata.Count() == 4)
                {
                    if (redata[0] == reversiondata[0] && redata[1] == reversiondata[1] && redata[2] == reversiondata[2] && redata[3] == reversiondata[3])
                    {
                        return true;
                    }
                    else if (redata[0] == 0x08 && redata[1] == 0x09 && redata[2] == 0x03 && redata[3] == 0x01)
                    {
                        // Reached when the reply does not match the active model but equals one of
                        // two other known replies. cur is switched to that reply's model and
                        // saved, the layout and labels are rebuilt as in modelChangeClick, and the
                        // read then continues with the new layout.
                        dgvChannel.CellEnter -= dgvChannel_CellEnter;
                        dgvChannel.EndEdit();
                        modelXml.Element("cur").Value = "AD-30-V";
                        modelXml.Save(modelPath);
                        foreach (ToolStripMenuItem item in modelToolStripMenuItem.DropDownItems)
                        {
                            item.Click -= modelChangeClick;
                        }
                        modelXml = XElement.Load(modelPath);
                        languageXml = XElement.Load(languagePath);

                        modelConfig();
                        languageConfig();
                        dgvChannel.CellEnter += dgvChannel_CellEnter;
                        return true;
                    }
                    else if (redata[0] == 0x00 && redata[1] == 0x08 && redata[2] == 0x09 && redata[3] == 0x03)
                    {
                        // The same switch for the other known reply, selecting the other model
                        // name.
                        dgvChannel.CellEnter -= dgvChannel_CellEnter;
                        dgvChannel.EndEdit();
                        modelXml.Element("cur").Value = "AD-30-U";
                        modelXml.Save(modelPath);
                        foreach (ToolStripMenuItem item in modelToolStripMenuItem.DropDownItems)
                        {
                            item.Click -= modelChangeClick;
                        }
                        modelXml = XElement.Load(modelPath);
                        languageXml = XElement.Load(languagePath);

                        modelConfig();
                        languageConfig();
                        dgvChannel.CellEnter += dgvChannel_CellEnter;
                        return true;
                    }
                }
                else
                {
                    // A reply of the wrong length is reported as a model error. A null reply,
                    // meaning a timeout, falls through to false without setting modelerror, which
                    // shows the timeout message.
                    modelerror = true;
                }
            }
            // A four-byte reply that matches none of the three leaves modelerror unset, so the
            // caller reports a timeout.
            return false;
        }

        /// <summary>
        /// 异步写入固件型号
        /// </summary>
        /// <returns></returns>
        private async Task<bool> modelWriteAsync()
        {
            CancellationTokenSource source = new CancellationTokenSource();
            source.CancelAfter(model.Timeouttime);
            byte[] versiondata = { 0x55, 0x01, 0x00, 0x00 };
            byte[] reversiondata;

            if (model.name == "AD-30-V")
            {
                reversiondata = new byte[] { 0x08, 0x09, 0x03, 0x01 };
            }
            else
            {
                reversiondata = new byte[] { 0x00, 0x08, 0x09, 0x03 };
            }
            // Uses the same request and the same expected reply as modelReadAsync.
            byte[] redata = await port.ReceiveMsg(versiondata, 4, source.Token);
            if (redata != null)
            {
                if (redata.Count() == 4)
                {
                    // Unlike the read path, a mismatching reply here does not switch the loaded
                    // model. It fails with modelerror set.
                    if (redata[0] == reversiondata[0] && redata[1] == reversiondata[1] && redata[2] == reversiondata[2] && redata[3] == reversiondata[3])
                        return true;
                    modelerror = true;
                }
                else
                {
                    modelerror = true;
                }
            }
            return false;
        }

        /// <summary>
        /// 异步互相发送数据接收数据，以确保可以传输数据
        /// </summary>
        /// <returns></returns>
        private async Task<bool> handShakeAsync()
        {
            // One source serves all three stages. Calling CancelAfter again before each stage
            // restarts the countdown, so each stage gets a full Timeouttime of its own.
            CancellationTokenSource source = new CancellationTokenSource();
            source.CancelAfter(model.Timeouttime);
            if (await port.sendReceiveByte(model.Firstconn, model.Firstconnre, source.Token))
            {
                // Progress reaches 2, 4 and 6 as the stages pass, and channel progress starts from
                // 6.
                baseBar.Value = 2;
                source.CancelAfter(model.Timeouttime);
                if (await port.sendReceiveByte(model.Secondconn, model.Secondconnre, source.Token))
                {
                    baseBar.Value = 4;
                    source.CancelAfter(model.Timeouttime);
                    if (await port.sendReceiveByte(model.Thridconn, model.Thridconnre, source.Token))
                    {
                        baseBar.Value = 6;
                        return true;
                    }
                }
            }
            // A failed stage stops the sequence, and later stages are not sent.
            return false;
        }

        /// <summary>
        /// 异步读取通道
        /// </summary>
        /// <returns></returns>
        private async Task<bool> readChannelAsync()
        {
            CancellationTokenSource source = new CancellationTokenSource();
            source.CancelAfter(model.Timeouttime);

            // The four-byte request is the read head, the address high byte, the address low byte
            // and the page size. The reply length is the page size plus four, so column offsets
            // below add 4 to skip its header.
            byte[] readbyte = new byte[4];
            // Every raw page is kept by row index, although only the current page is decoded.
            byte[][] readmsg = new byte[ChannelColumnClass.rowcount][];

            readbyte[0] = model.Readhead;
            readbyte[3] = model.Pagesize;

            int startadr = model.Startadr;

            // Cells are filled directly from radio data. Chdt_RowChanged is detached so it does
            // not rewrite defaults or show range messages for each cell. It is attached again after
            // the loop finishes or a page read times out.
            chdt.RowChanged -= Chdt_RowChanged;
            for (int rowcount = 0; rowcount < ChannelColumnClass.rowcount; rowcount++)
            {
                // Example: startadr 6688 gives bytes 0x1A and 0x20. With Pagesize 32, the next row
                // starts at 6688+16 = 6704.
                readbyte[1] = Convert.ToByte(startadr / 256);
                readbyte[2] = Convert.ToByte(startadr % 256);

                source.CancelAfter(model.Timeouttime);

                // Example: rowcount 30 at row 15 gives 90/30*15+6 = 51, so channel progress runs
                // from 6 to just under 96.
                baseBar.Value = Convert.ToInt32(90.0 / ChannelColumnClass.rowcount * rowcount + 6.0);

                readmsg[rowcount] = await port.ReceiveMsg(readbyte, model.Pagesize + 4, source.Token);
                if (readmsg[rowcount] == null)
                {
                    chdt.RowChanged += Chdt_RowChanged;
                    return false;
                }

                startadr += model.Pagesize / 2;

                chdt.Rows[rowcount]["ch"] = (rowcount + 1).ToString();

                bool isrownull = false;
                for (int j = 1; j < model.ChannelColumnList.Count; j++)
                {
                    switch (model.ChannelColumnList[j].ColumnType)
                    {
                        case ColumnType.text:
                            List<char> chcharlist = new List<char>();
                            // A text field is read as up to eight bytes from ByteAddr, stopping at
                            // the first zero, with each byte taken as the character of that code.
                            // For example, 43 48 31 00 gives CH1.
                            for (int i = 0; i < 8; i++)
                            {
                                if (readmsg[rowcount][model.ChannelColumnList[j].ByteAddr + 4 + i] == 0)
                                {
                                    break;
                                }
                                chcharlist.Add(Convert.ToChar(readmsg[rowcount][model.ChannelColumnList[j].ByteAddr + 4 + i]));
                            }
                            string chname = "";
                            StringBuilder sb = new StringBuilder();
                            sb.Append(chcharlist.ToArray());
                            chname = sb.ToString();
                            chdt.Rows[rowcount][model.ChannelColumnList[j].Name] = chname;
                            break;
                        case ColumnType.num:
                            decimal num = new decimal();
                            // Bytes are combined high byte first and divided by 1,000,000. For
                            // example, ByteLength 4 with 1B 92 24 C4 gives 462562500, shown as
                            // 462.56250.
                            for (int i = 0; i < model.ChannelColumnList[j].ByteLength; i++)
                            {
                                num += readmsg[rowcount][model.ChannelColumnList[j].ByteAddr + 4 + i] << 8 * (model.ChannelColumnList[j].ByteLength - i - 1);
                            }
                            num /= 1000000;
                            // An out-of-range value in ChannelColumnList entry 2 clears the whole
                            // row from column 1 and stops decoding it. Entry 3 out of range clears
                            // only that cell but also stops, so the row's later columns keep the
                            // values they had before the read.
                            if (j == 2 && (num > ChannelColumnClass.maxfreq || num < ChannelColumnClass.minfreq))
                            {
                                isrownull = true;
                                for (int k = 1; k < model.ChannelColumnList.Count; k++)
                                {
                                    chdt.Rows[rowcount][k] = null;
                                }
                            }
                            else if (j == 3 && (num > ChannelColumnClass.maxfreq || num < ChannelColumnClass.minfreq))
                            {
                                isrownull = true;
                                chdt.Rows[rowcount][j] = null;
                            }
                            else
                            {
                                chdt.Rows[rowcount][model.ChannelColumnList[j].Name] = num.ToString("#0.00000");
                            }
                            break;
                        case ColumnType.check:
                            // A check column tests a single bit. BitAddr 3 tests mask 0x08, so
                            // byte 0x0C gives true. The cell holds the text true or false.
                            bool check = (readmsg[rowcount][model.ChannelColumnList[j].ByteAddr + 4] & (0x01 << model.ChannelColumnList[j].BitAddr)) != 0;
                            chdt.Rows[rowcount][model.ChannelColumnList[j].Name] = check ? "true" : "false";
                            break;
                        case ColumnType.ctc:
                            // The two code bytes are turned into hex text joined by a space and
                            // looked up lower-cased. A code not listed in ctctb shows the first
                            // tone in the dictionary.
                            string ctc = ConvertHelp.decToHex(readmsg[rowcount][model.ChannelColumnList[j].ByteAddr + 4]) + " " + ConvertHelp.decToHex(readmsg[rowcount][model.ChannelColumnList[j].ByteAddr + 5]);
                            try
                            {
                                chdt.Rows[rowcount][model.ChannelColumnList[j].Name] = ChannelColumnClass.ctcsCodeToText[ctc.ToLower()];
                            }
                            catch (Exception ex)
                            {
                                chdt.Rows[rowcount][model.ChannelColumnList[j].Name] = ChannelColumnClass.ctcsCodeToText.First().Value;
                            }
                            break;
                        case ColumnType.items:
                            // The byte is shifted right by BitAddr and ANDed with
                            // ConvertHelp.bitcount of BitLength to give an item index. An index
                            // past the item list falls back to the first item.
                            int itemindex = (readmsg[rowcount][model.ChannelColumnList[j].ByteAddr + 4] >> model.ChannelColumnList[j].BitAddr) & ConvertHelp.bitcount(model.ChannelColumnList[j].BitLength);
                            if (itemindex >= model.ChannelColumnList[j].Items.Count)
                            {
                                itemindex = 0;
                            }
                            chdt.Rows[rowcount][model.ChannelColumnList[j].Name] = model.ChannelColumnList[j].Items[itemindex];
                            break;
                    }
                    if (isrownull)
                    {
                        break;
                    }
                }
            }
            // The handler is reattached only after every row has been filled.
            chdt.RowChanged += Chdt_RowChanged;
            return true;
        }

        /// <summary>
        /// 异步写入通道
        /// </summary>
        /// <returns></returns>
        private async Task<bool> writeChannelAsync()
        {
            CancellationTokenSource source = new CancellationTokenSource();
            source.CancelAfter(model.Timeouttime);

            // One page buffer is reused for every row. The data part is zeroed before each row so
            // that bits ORed in below never carry over from the previous channel.
            byte[] writemsg = new byte[model.Pagesize + 4];
            for (int i = 0; i < model.Pagesize + 4; i++)
            {
                writemsg[i] = 0x00;
            }
            writemsg[0] = model.Writehead;
            writemsg[3] = model.Pagesize;
            int startadr = model.Startadr;
            for (int row = 0; row < ChannelColumnClass.rowcount; row++)
            {
                writemsg[1] = Convert.ToByte(startadr / 256);
                writemsg[2] = Convert.ToByte(startadr % 256);
                for (int i = 4; i < model.Pagesize + 4; i++)
                {
                    writemsg[i] = 0x00;
                }


                for (int j = 1; j < model.ChannelColumnList.Count; j++)
                {
                    switch (model.ChannelColumnList[j].ColumnType)
                    {
                        case ColumnType.text:
                            foreach (DataColumn dtcol in chdt.Columns)
                            {
                                if (dtcol.ColumnName == model.ChannelColumnList[j].Name)
                                {
                                    // A non-empty name is written as up to eight character bytes
                                    // at ByteAddr and zero-padded, and an empty one writes eight
                                    // zeros. Convert.ToByte throws for character codes above 255,
                                    // while the name editor admits only letters, digits and space.
                                    if (chdt.Rows[row][dtcol.ColumnName] != null && chdt.Rows[row][dtcol.ColumnName].ToString().Trim() != "")
                                    {
                                        string chname = chdt.Rows[row][dtcol.ColumnName].ToString();
                                        int charlength = chname.ToUpper().Length;
                                        char[] chcharname = chname.ToArray();
                                        if (charlength > 8) charlength = 8;
                                        for (int i = 0; i < 8; i++)
                                        {
                                            if (i < charlength)
                                                writemsg[4 + model.ChannelColumnList[j].ByteAddr + i] = Convert.ToByte(chcharname[i]);
                                            else
                                                writemsg[4 + model.ChannelColumnList[j].ByteAddr + i] = 0x00;
                                        }
                                        break;
                                    }
                                    writemsg[4 + model.ChannelColumnList[j].ByteAddr] = 0x00;
                                    writemsg[4 + model.ChannelColumnList[j].ByteAddr + 1] = 0x00;
                                    writemsg[4 + model.ChannelColumnList[j].ByteAddr + 2] = 0x00;
                                    writemsg[4 + model.ChannelColumnList[j].ByteAddr + 3] = 0x00;
                                    writemsg[4 + model.ChannelColumnList[j].ByteAddr + 4] = 0x00;
                                    writemsg[4 + model.ChannelColumnList[j].ByteAddr + 5] = 0x00;
                                    writemsg[4 + model.ChannelColumnList[j].ByteAddr + 6] = 0x00;
                                    writemsg[4 + model.ChannelColumnList[j].ByteAddr + 7] = 0x00;
                                    break;
                                }
                            }
                            break;
                        case ColumnType.num:
                            decimal num = new decimal();
                            foreach (DataColumn dtcol in chdt.Columns)
                            {
                                if (dtcol.ColumnName == model.ChannelColumnList[j].Name)
                                {
                                    // An empty frequency writes zero. Otherwise the text is read
                                    // as a decimal, multiplied by 1,000,000, truncated to int and
                                    // written high byte first. For example, 462.5625 with
                                    // ByteLength 4 gives 462562500 and the bytes 1B 92 24 C4.
                                    if (chdt.Rows[row][dtcol.ColumnName] == null || chdt.Rows[row][dtcol.ColumnName].ToString().Trim() == "")
                                    {
                                        num = 0;
                                        break;
                                    }
                                    num = Convert.ToDecimal(chdt.Rows[row][dtcol.ColumnName]);
                                    break;
                                }
                            }
                            num *= 1000000;
                            int freq = (int)num;
                            byte freqbyte = 0x00;
                            for (int i = 0; i < model.ChannelColumnList[j].ByteLength; i++)
                            {
                                freqbyte = (byte)(freq >> (model.ChannelColumnList[j].ByteLength - i - 1) * 8);
                                writemsg[4 + model.ChannelColumnList[j].ByteAddr + i] = freqbyte;
                            }
                            break;
                        case ColumnType.ctc:
                            byte[] ctc = new byte[2];
                            foreach (DataColumn dtcol in chdt.Columns)
                            {
                                if (dtcol.ColumnName == model.ChannelColumnList[j].Name)
                                {
                                    // A tone name is mapped back to its code through
                                    // ctcsTextToCode, and an empty cell writes FF FF. A name
                                    // missing from the table throws KeyNotFoundException.
                                    if (chdt.Rows[row][dtcol.ColumnName] != null && chdt.Rows[row][dtcol.ColumnName].ToString().Trim() != "")
                                    {
                                        string ctcstr = ChannelColumnClass.ctcsTextToCode[chdt.Rows[row][dtcol.ColumnName].ToString()];
                                        ctc[0] = Convert.ToByte(ConvertHelp.hexToDec(ctcstr.Split(' ')[0]));
                                        ctc[1] = Convert.ToByte(ConvertHelp.hexToDec(ctcstr.Split(' ')[1]));
                                        break;
                                    }
                                    ctc[0] = 0xFF;
                                    ctc[1] = 0xFF;
                                    break;
                                }
                            }

                            writemsg[4 + model.ChannelColumnList[j].ByteAddr] = ctc[0];
                            writemsg[5 + model.ChannelColumnList[j].ByteAddr] = ctc[1];
                            break;
                        case ColumnType.items:
                            string itemvalue = "";
                            foreach (DataColumn dtcol in chdt.Columns)
                            {
                                if (dtcol.ColumnName == model.ChannelColumnList[j].Name)
                                {
                                    if (chdt.Rows[row][dtcol.ColumnName] == null)
                                    {
                                        break;
                                    }
                                    itemvalue = chdt.Rows[row][dtcol.ColumnName].ToString();
                                    break;
                                }
                            }
                            // The item's index in the list is ORed in at BitAddr, so index 2 with
                            // BitAddr 4 sets 0x20. An empty or unknown value adds no bits, which
                            // reads back as the first item.
                            if (itemvalue != "")
                            {
                                for (int i = 0; i < model.ChannelColumnList[j].Items.Count; i++)
                                {
                                    if (model.ChannelColumnList[j].Items[i] == itemvalue)
                                    {
                                        writemsg[4 + model.ChannelColumnList[j].ByteAddr] |= (byte)(i << model.ChannelColumnList[j].BitAddr);
                                        break;
                                    }
                                }
                            }
                            break;
                        case ColumnType.check:
                            foreach (DataColumn dtcol in chdt.Columns)
                            {
                                if (dtcol.ColumnName == model.ChannelColumnList[j].Name)
                                {
                                    if (chdt.Rows[row][dtcol.ColumnName] == null)
                                    {
                                        break;
                                    }
                                    // Only the text true, in any letter case, sets the bit. false
                                    // and empty leave it clear.
                                    if (chdt.Rows[row][dtcol.ColumnName].ToString().ToLower() == "true")
                                    {
                                        writemsg[4 + model.ChannelColumnList[j].ByteAddr] |= (byte)(0x01 << model.ChannelColumnList[j].BitAddr);
                                    }
                                    break;
                                }
                            }
                            break;
                    }
                }
                source.CancelAfter(model.Timeouttime);

                baseBar.Value = Convert.ToInt32(90.0 / ChannelColumnClass.rowcount * row + 6.0);

                // Each page must get a true result from sendReceiveByte with model.Response within
                // Timeouttime before the address advances. A false result ends the write, and the
                // earlier rows have already been sent.
                if (!await port.sendReceiveByte(writemsg, model.Response, source.Token))
                {
                    return false;
                }

                startadr += model.Pagesize / 2;
            }

            return true;
        }

        /// <summary>
        /// 异步读取其他参数
        /// </summary>
        /// <returns></returns>
        private async Task<bool> readParamAsync()
        {
            CancellationTokenSource source = new CancellationTokenSource();
            source.CancelAfter(model.Timeouttime);

            // Requests the single parameter page at ParamClass.paramAdr, using the same header
            // layout as a channel page.
            byte[] readbyte = new byte[4];
            byte[] readmsg = new byte[model.Pagesize + 4];

            readbyte[0] = model.Readhead;
            readbyte[1] = ParamClass.paramAdr[0];
            readbyte[2] = ParamClass.paramAdr[1];
            readbyte[3] = model.Pagesize;

            // Progress jumps to 98 for the parameter page.
            baseBar.Value = 98;

            readmsg = await port.ReceiveMsg(readbyte, model.Pagesize + 4, source.Token);
            if (readmsg == null)
            {
                return false;
            }

            // Controls are matched to ParamList entries by name. Labels are skipped, because only
            // combo boxes and check boxes are tested.
            for (int i = 0; i < tbgParam.Controls.Count; i++)
            {
                if (tbgParam.Controls[i] is ComboBox)
                {
                    ComboBox cmb = (ComboBox)tbgParam.Controls[i];
                    foreach (ParamClass item in model.ParamList)
                    {
                        if (item.Name == cmb.Name)
                        {
                            // A combo box whose decoded value lies past its item list is left
                            // unchanged. Otherwise the value becomes its SelectedIndex.
                            if ((((readmsg[item.ByteAdr + 4] >> item.BitAdr) & ConvertHelp.bitcount(item.BitLength)) >= cmb.Items.Count))
                            {
                                break;
                            }
                            int index = (readmsg[item.ByteAdr+4] >> item.BitAdr) & ConvertHelp.bitcount(item.BitLength+item.ByteLength*8);
                            if (index >= cmb.Items.Count)
                            {
                                index = 0;
                            }
                            cmb.SelectedIndex = index;
                            break;
                        }
                    }
                }
                else if (tbgParam.Controls[i] is CheckBox)
                {
                    CheckBox chk = (CheckBox)tbgParam.Controls[i];
                    foreach (ParamClass item in model.ParamList)
                    {
                        if (item.Name == chk.Name)
                        {
                            // A check box is checked only when the decoded value is exactly 1.
                            chk.Checked = ((readmsg[item.ByteAdr + 4] >> item.BitAdr) & ConvertHelp.bitcount(item.BitLength)) == 1;
                            break;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 异步写入参数
        /// </summary>
        /// <returns></returns>
        private async Task<bool> writeParamAsync()
        {
            CancellationTokenSource source = new CancellationTokenSource();
            source.CancelAfter(model.Timeouttime);

            // The page starts as zeros. Its header is the write head, the two parameter address
            // bytes and the page size.
            byte[] writemsg = new byte[model.Pagesize + 4];
            for (int i = 0; i < model.Pagesize; i++)
            {
                writemsg[i] = 0x00;
            }
            writemsg[0] = model.Writehead;
            writemsg[3] = model.Pagesize;
            writemsg[1] = ParamClass.paramAdr[0];
            writemsg[2] = ParamClass.paramAdr[1];

            for (int i = 0; i < tbgParam.Controls.Count; i++)
            {
                if (tbgParam.Controls[i] is ComboBox)
                {
                    ComboBox cmb = (ComboBox)tbgParam.Controls[i];
                    foreach (ParamClass item in model.ParamList)
                    {
                        if (item.Name == cmb.Name)
                        {
                            // Parameters are ORed into the freshly allocated page, which starts as
                            // all zeros. A combo box writes its SelectedIndex at BitAddr, and one
                            // with no selection writes the first item.
                            writemsg[item.ByteAdr + 4] |= (byte)(Math.Max(cmb.SelectedIndex, 0) << item.BitAdr);
                            break;
                        }
                    }
                }
                else if (tbgParam.Controls[i] is CheckBox)
                {
                    CheckBox chk = (CheckBox)tbgParam.Controls[i];
                    foreach (ParamClass item in model.ParamList)
                    {
                        if (item.Name == chk.Name)
                        {
                            // An unchecked box adds nothing, so its bit stays zero.
                            if (!chk.Checked)
                            {
                                break;
                            }
                            writemsg[item.ByteAdr + 4] |= (byte)(0x01 << item.BitAdr);
                            break;
                        }
                    }
                }
            }
            source.CancelAfter(model.Timeouttime);

            baseBar.Value = 98;
            // The parameter page, like a channel page, must get a true result from sendReceiveByte
            // with model.Response within the timeout.
            if (!await port.sendReceiveByte(writemsg, model.Response, source.Token))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 异步读取
        /// </summary>
        /// <returns></returns>
        private async Task<bool> readAsync()
        {
            // The steps run in order and stop at the first failure: handshake, model check,
            // channel pages, parameter page. The exit byte is sent and progress set to 100 only
            // after all four succeed.
            if (await handShakeAsync() && await modelReadAsync())
            {
                if (await readChannelAsync())
                {
                    if (await readParamAsync())
                    {
                        //退出对讲模式
                        port.sendbyte(model.Exitconn);
                        baseBar.Value = 100;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 异步写入
        /// </summary>
        /// <returns></returns>
        private async Task<bool> writeAsync()
        {
            // Runs the same order with the write steps. On success it leaves progress at 98 until
            // the caller resets the bar to 0.
            if (await handShakeAsync() && await modelWriteAsync())
            {
                if (await writeChannelAsync())
                {
                    if (await writeParamAsync())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #region file event

        /// <summary>
        /// Restores a saved file. Field 1 is the model XML, field 2 the language XML, field 3 the
        /// channel table text and field 4 the parameter values; field 0 was checked by OpenData.
        /// The two XML fields become the in-memory configuration before the layout is rebuilt.
        /// </summary>
        private void ShowDat(string str)
        {
            string[] modelstr = str.Split('~');
            modelXml = XElement.Parse(modelstr[1]);
            languageXml = XElement.Parse(modelstr[2]);

            // The layout is rebuilt from the XML stored in the file, not from model.xml on disk,
            // so the table columns match the saved data. The "cur" change is not written back to
            // disk. CellEnter is detached during the rebuild, as in modelChangeClick.
            dgvChannel.CellEnter -= dgvChannel_CellEnter;
            modelConfig();
            languageConfig();
            dgvChannel.CellEnter += dgvChannel_CellEnter;

            // The table from the file replaces the one modelConfig just built. It must have the
            // same columns, since the grid columns come from the stored model.
            chdt = ConvertHelp.StringToDataTable(modelstr[3]);
            chdt.RowChanged += Chdt_RowChanged;
            // Empty strings are turned into null. Chdt_RowChanged is attached but inactive here,
            // because dgvChannel.DataSource still points to the table modelConfig built until the
            // next step.
            for (int i = 0; i < chdt.Rows.Count; i++)
            {
                for (int j = 0; j < chdt.Columns.Count; j++)
                {
                    if (chdt.Rows[i][j].ToString() == "")
                    {
                        chdt.Rows[i][j] = null;
                    }
                }
            }
            dgvChannel.DataSource = chdt;
            dgvChannel.Update();

            // Parameter values are taken in ParamList order, one per control matched by name,
            // which is the order GetSaveDat writes them. A combo box value is an index, and -1
            // means no selection.
            string[] paramstr = modelstr[4].Split('$');
            int j1 = 0;
            for (int i = 0; i < model.ParamList.Count; i++)
            {
                foreach (Control ctrl in tbgParam.Controls)
                {
                    if (ctrl.Name == model.ParamList[i].Name)
                    {
                        if (ctrl is ComboBox)
                        {
                            ComboBox cmb = (ComboBox)ctrl;
                            cmb.SelectedIndex = Convert.ToInt32(paramstr[j1]);
                        }
                        else if (ctrl is CheckBox)
                        {
                            CheckBox chk = (CheckBox)ctrl;
                            chk.Checked = paramstr[j1].ToLower() == "true";
                        }
                        j1++;
                    }
                }
            }
            // Read-only marks belong to the grid cells, so they are applied again to the rebound
            // rows.
            ReadOnlyFun();
        }

        /// <summary>
        /// Builds the file text as marker~modelXml~languageXml~table~params, where each parameter
        /// value is followed by $; two parameters might give 1$True$. Storing both XML documents
        /// lets ShowDat rebuild the same layout even if model.xml changes later.
        /// </summary>
        private string GetSaveDat()
        {
            string data = "";
            data += ("Walkieinte~");
            data += modelXml?.ToString();
            data += "~";
            data += languageXml?.ToString();
            data += "~";
            data += ConvertHelp.DataTableToString(chdt);
            data += "~";
            for (int i = 0; i < model.ParamList.Count; i++)
            {
                foreach (Control ctrl in tbgParam.Controls)
                {
                    if (ctrl.Name == model.ParamList[i].Name)
                    {
                        if (ctrl is ComboBox)
                        {
                            ComboBox cmb = (ComboBox)ctrl;
                            data += cmb.SelectedIndex.ToString();
                        }
                        else if (ctrl is CheckBox)
                        {
                            CheckBox chk = (CheckBox)ctrl;
                            // bool.ToString gives True or False, and ShowDat compares the value
                            // lower-cased.
                            data += chk.Checked.ToString();
                        }
                        data += "$";
                    }
                }
            }

            return data;
        }

        //读取配置文件
        private void OpenData()
        {
            // Lets the user pick a .dat file, decodes it with ConvertHelp.Deserialize, and loads
            // it only when the first ~ field is the marker GetSaveDat writes. path changes only
            // when the file is loaded.
            string data = "";
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = msg.Open;
            openFileDialog.Filter = "Dat|*.dat";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                data = ConvertHelp.Deserialize(openFileDialog.FileName);
                if (data.Split('~')[0] == "Walkieinte")
                {
                    ShowDat(data);
                    path = openFileDialog.FileName;
                }
                else
                {
                    MessageBox.Show(msg.Openfailed);
                }
            }
        }

        //保存数据
        private void SaveData()
        {
            // Writes GetSaveDat's text to the chosen file. path is updated and the success message
            // shown only when ConvertHelp.WriteDat returns true.
            SaveFileDialog myFileDialog = new SaveFileDialog();
            myFileDialog.AddExtension = true;
            myFileDialog.Title = msg.Savetitle;
            myFileDialog.Filter = "Dat|*.dat";
            if (myFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (ConvertHelp.WriteDat(myFileDialog.FileName, GetSaveDat()))
                {
                    path = myFileDialog.FileName;
                    MessageBox.Show(msg.Savesuccess);
                }
                else
                {
                    MessageBox.Show(msg.Savefiled);
                }
            }
        }

        //文本打印
        private void PrintData()
        {
            // Each page draws the column headers, then one line per channel with its cells under
            // the headers, until the page is full; the rest go on the next page.
            PrintDocument printDocument = new PrintDocument();
            // row is captured by the page handler, so it carries the next channel to print from
            // one page to the next.
            int row = 0;
            printDocument.PrintPage += (sender, e) =>
            {
                // Each line is the font height plus 4 units of spacing.
                float lineHeight = dgvChannel.Font.GetHeight(e.Graphics) + 4;
                // Mono's printer graphics place text in points (1/72 inch) rather than in the page's
                // 1/100 inch.
                float k = Type.GetType("Mono.Runtime") == null ? 1 : 0.72f;
                float y = e.MarginBounds.Top;
                bool header = true;
                // The header line is always drawn first on each page, and data lines follow while
                // a full line still fits above the bottom margin. For example, margins 100 to 1000
                // with a line height of 20 fit the header and 44 data lines.
                while (header || (row < dgvChannel.Rows.Count && y + lineHeight <= e.MarginBounds.Bottom))
                {
                    float x = e.MarginBounds.Left;
                    foreach (DataGridViewColumn col in dgvChannel.Columns)
                    {
                        string text = header ? col.HeaderText : Convert.ToString(dgvChannel.Rows[row].Cells[col.Index].Value);
                        e.Graphics.DrawString(text, dgvChannel.Font, Brushes.Black, x * k, y * k);
                        // Each cell lines up under its header because x advances by each grid
                        // column's width.
                        x += col.Width;
                    }
                    if (!header)
                        row++;
                    header = false;
                    y += lineHeight;
                }
                // Another page is requested while channels remain, and the next page resumes at
                // row.
                e.HasMorePages = row < dgvChannel.Rows.Count;
            };
            printDocument.Print();
        }
        #endregion
        /// <summary>
        /// Starts as a spare editing control so that the unsubscribe in the else branch has an
        /// object before any name cell has been edited. It then holds the last name-column editor.
        /// </summary>
        DataGridViewTextBoxEditingControl EditingControl = new DataGridViewTextBoxEditingControl();
        /// <summary>
        /// Column 1 gets an eight-character limit, matching the eight bytes written per name, plus
        /// the name key filter. The grid reuses editing controls between cells, so the frequency
        /// filter is always removed first and added back only for rxfreq or txfreq, which keeps at
        /// most one subscription.
        /// </summary>
        private void dgvChannel_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dgvChannel.CurrentCell.ColumnIndex == 1) //Desired Column
            {
                EditingControl = (DataGridViewTextBoxEditingControl)e.Control;
                EditingControl.MaxLength = 8;
                EditingControl.KeyPress += txtName_KeyPress;
            }
            else
            {
                EditingControl.KeyPress -= txtName_KeyPress;
            }
            // rx and tx cells take only digits, backspace and one '.' while they are edited.
            e.Control.KeyPress -= cmbRxFreq_KeyPress;
            string colname = dgvChannel.Columns[dgvChannel.CurrentCell.ColumnIndex].Name;
            if (colname == "rxfreq" || colname == "txfreq")
                e.Control.KeyPress += cmbRxFreq_KeyPress;
        }
        /// <summary>
        /// Lets through ASCII letters, digits, space, backspace (8) and Enter (13), and turns
        /// lowercase letters into uppercase. Typing a gives A, and a hyphen is dropped.
        /// </summary>
        private void txtName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (dgvChannel.CurrentCell.ColumnIndex == 1) //Desired Column
            {
                if (sender is TextBox)
                {
                    TextBox txt = (TextBox)sender;
                    if ((e.KeyChar >= 'a' && e.KeyChar <= 'z') || (e.KeyChar >= 'A' && e.KeyChar <= 'Z') || (e.KeyChar >= '0' && e.KeyChar <= '9') || e.KeyChar == 8 || e.KeyChar == ' ')
                    {
                        if (e.KeyChar >= 'a' && e.KeyChar <= 'z')
                            e.KeyChar = char.ToUpper(e.KeyChar);
                    }
                    else
                    {
                        if (e.KeyChar != 13)
                            e.Handled = true;
                    }
                }
            }
        }
    }
}
