/*
 * Checks ConvertHelp directly and, through MainForm's private fields, how a model node of
 * model.xml is parsed into Model, ChannelColumnClass and ParamClass values.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using wfintegrationFramework.Class;
using Xunit;

public class RuleTests
{
    [Fact]
    public void BitcountMasksTheLowBits()
    {
        // 0 gives an empty mask; 4 and 8 set a nibble and a whole byte.
        Assert.Equal(0, ConvertHelp.bitcount(0));
        Assert.Equal(0x01, ConvertHelp.bitcount(1));
        Assert.Equal(0x0F, ConvertHelp.bitcount(4));
        Assert.Equal(0xFF, ConvertHelp.bitcount(8));
    }

    [Fact]
    public void HexTextIsTwoDigitsAndReadsBack()
    {
        // Small values keep a leading zero and letters come out lower case; reading accepts either
        // case.
        Assert.Equal("06", ConvertHelp.decToHex(6));
        Assert.Equal("ff", ConvertHelp.decToHex(255));
        Assert.Equal(0x85, ConvertHelp.hexToDec("85"));
        Assert.Equal(255, ConvertHelp.hexToDec("FF"));
    }

    [Fact]
    public void ChannelTableRoundTripsWithEmptyCellsAndNoTilde()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("ch");
        dt.Columns.Add("name");
        dt.Columns.Add("band");
        dt.Rows.Add("1", "HOME", "窄带");
        // A null and an empty cell both come back as empty strings.
        dt.Rows.Add("2", null, "");
        string text = ConvertHelp.DataTableToString(dt);
        Assert.DoesNotContain("~", text);

        DataTable back = ConvertHelp.StringToDataTable(text);
        Assert.Equal(new[] { "ch", "name", "band" }, back.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(new object[] { "1", "HOME", "窄带" }, back.Rows[0].ItemArray);
        Assert.Equal(new object[] { "2", "", "" }, back.Rows[1].ItemArray);
    }

    [Fact]
    public void WriteDatSaysWhetherItSaved()
    {
        string file = Path.GetTempFileName();
        Assert.True(ConvertHelp.WriteDat(file, "Walkieinte~中文"));
        Assert.Equal("Walkieinte~中文", ConvertHelp.Deserialize(file));
        // A path below a file cannot be created, so WriteDat reports false instead of throwing.
        Assert.False(ConvertHelp.WriteDat(Path.Combine(file, "no", "such.dat"), "x"));
    }

    [Fact]
    public void ModelConfigParsesLengthsAndAddressesAndNamesABrokenNode()
    {
        Ui.Run(f =>
        {
            // The form's parsed model.xml lives in modelXml; edits there take effect when the menu
            // item reloads the model, without touching the file.
            XElement xml = Ui.Get<XElement>(f, "modelXml");
            XElement channel = xml.Element("AD-30-V").Element("channel");
            channel.Element("startadr").Value = "01 80";
            ToolStripItem v = Ui.MenuItem(f, "modelToolStripMenuItem", "AD-30-V");
            v.PerformClick();
            Model model = Ui.Get<Model>(f, "model");
            // "01 80" is read as two bytes, high first: 0x0180 is 384.
            Assert.Equal(384, model.Startadr);
            ChannelColumnClass rx = model.ChannelColumnList.First(c => c.Name == "rxfreq");
            // rxfreq is a 4-byte field at byte 8 with no bit part.
            Assert.Equal(new[] { 4, 0, 8, 0 }, new[] { rx.ByteLength, rx.BitLength, rx.ByteAddr, rx.BitAddr });
            ChannelColumnClass band = model.ChannelColumnList.First(c => c.Name == "band");
            // band is a single bit, bit 1 of byte 20.
            Assert.Equal(new[] { 0, 1, 20, 1 }, new[] { band.ByteLength, band.BitLength, band.ByteAddr, band.BitAddr });
            Assert.Equal(new byte[] { 0x03, 0x00 }, ParamClass.paramAdr);
            Assert.Equal(4, model.ParamList.First(p => p.Name == "squelch").BitLength);
            Assert.Equal(new byte[] { 0x50, 0x52, 0x4F, 0x47 }, model.Firstconn);
            // Tone codes map from hex text to display text.
            Assert.Equal("T67.0", ChannelColumnClass.ctcsCodeToText["06 70"]);

            xml = Ui.Get<XElement>(f, "modelXml");
            xml.Element("AD-30-V").Element("channel").Element("column").Element("txfreq").Attribute("wide").Remove();
            v = Ui.MenuItem(f, "modelToolStripMenuItem", "AD-30-V");
            // A missing attribute is reported by a message naming the node and the attribute.
            Assert.Equal(new[] { "model配置文档错误，错误位置：txfreq wide,请检查moddel.xml文件" }, Ui.Answer(() => v.PerformClick()));
        });
    }
}
