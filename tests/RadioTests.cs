using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using wfintegrationFramework;
using wfintegrationFramework.Class;
using Xunit;

/// <summary>
/// Starts stubs/radio.py as a model on a fresh pseudo-terminal, and stops it again.
/// </summary>
sealed class Radio : IDisposable
{
    readonly Process process;
    public readonly string Port;

    public Radio(string model, string modelXml)
    {
        string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/radio.py");
        process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + model + " \"" + modelXml + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
        Port = process.StandardOutput.ReadLine();
    }

    public void Dispose()
    {
        Process.Start("kill", "-TERM " + process.Id).WaitForExit();
        process.WaitForExit();
    }
}

public class RadioTests
{
    /// <summary>
    /// Clicks Read or Write and answers its closing message. A port is closed a second after a
    /// session ends, so the next one waits for that.
    /// </summary>
    static string Session(MainForm f, string button)
    {
        Button b = Ui.Get<Button>(f, button);
        string shown = string.Join("|", Ui.Answer(() => b.PerformClick(), () => b.Enabled));
        Ui.Pump(() => false, 1.2);
        return shown;
    }

    static void Run(string radioModel, Action<MainForm> body)
    {
        Radio radio = null;
        try
        {
            Ui.Run(body, dir => radio = new Radio(radioModel, Path.Combine(dir, "model.xml")));
        }
        finally
        {
            radio?.Dispose();
        }
    }

    [Fact]
    public void WriteThenReadGivesChannelsAndParametersBack()
    {
        // Both models' cable is single-wire, so the radio echoes every byte it hears.
        Run("AD-30-U", f =>
        {
            Assert.StartsWith("/dev/pts/", Ui.Get<ToolStripDropDownButton>(f, "cmbCom").Text);
            DataTable dt = Ui.Channels(f);
            dt.Rows[30]["rxfreq"] = "462.6";
            dt.Rows[30]["name"] = "HOME";
            dt.Rows[30]["ctcdec"] = "T88.5";
            dt.Rows[30]["band"] = "Narrow";
            dt.Rows[30]["scan"] = "true";
            ((ComboBox)Ui.Param(f, "squelch")).SelectedIndex = 7;
            ((CheckBox)Ui.Param(f, "beep")).Checked = false;
            Assert.Equal("Write complete", Session(f, "btnWrite"));

            Ui.Get<Button>(f, "btnNew").PerformClick();
            ((ComboBox)Ui.Param(f, "squelch")).SelectedIndex = 1;
            ((CheckBox)Ui.Param(f, "beep")).Checked = true;
            Assert.Equal("Read complete", Session(f, "btnRead"));
            Assert.Equal(new object[] { "31", "HOME", "462.60000", "462.60000", "T88.5", "OFF", "High", "Narrow", "true" }, dt.Rows[30].ItemArray);
            Assert.Equal("467.72500", dt.Rows[29]["txfreq"]);
            Assert.Equal(DBNull.Value, dt.Rows[31]["rxfreq"]);
            Assert.Equal("7", Ui.Param(f, "squelch").Text);
            Assert.False(((CheckBox)Ui.Param(f, "beep")).Checked);
        });
    }

    [Fact]
    public void ReadSwitchesToTheRadiosModelAndWriteRefusesAnother()
    {
        Run("AD-30-V", f =>
        {
            Ui.MenuItem(f, "modelToolStripMenuItem", "AD-30-V").PerformClick();
            Assert.Equal("Write complete", Session(f, "btnWrite"));
            Ui.MenuItem(f, "modelToolStripMenuItem", "AD-30-U").PerformClick();
            Assert.Equal("The radio is another model", Session(f, "btnWrite"));

            Assert.Equal("Read complete", Session(f, "btnRead"));
            Assert.Equal("AD-30-V", XElement.Load("model.xml").Element("cur").Value);
            Assert.Equal("AD-30-V", Ui.Get<Model>(f, "model").name);
            Assert.Equal(System.Drawing.Color.DarkGray, Ui.Get<ToolStripMenuItem>(f, "modelToolStripMenuItem").DropDownItems[0].BackColor);
            Assert.Equal("151.82000", Ui.Channels(f).Rows[0]["rxfreq"]);
            Assert.Equal(136m, ChannelColumnClass.minfreq);
        });
    }

    [Fact]
    public void WithoutARadioReadAndWriteAskToCheckThePort()
    {
        Ui.Run(f =>
        {
            Assert.Equal("Please check the COM port", Session(f, "btnRead"));
            Assert.Equal("Please check the COM port", Session(f, "btnWrite"));
        });
    }

    [Fact]
    public void PortOnATwoWireLineAnswersAndTimesOutWithoutAReply()
    {
        // A test copy of model.xml puts the radio on a two-wire line, which echoes nothing.
        string file = Path.Combine(Path.GetTempPath(), "wfi-" + Guid.NewGuid().ToString("N") + ".xml");
        XElement xml = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "model.xml"));
        xml.Element("AD-30-V").Element("cominfo").Element("linesingle").Value = "0";
        xml.Save(file);
        using (Radio radio = new Radio("AD-30-V", file))
        {
            PortCommunication port = new PortCommunication { ComName = radio.Port };
            port.openPort(new Model { raudrate = 9600, linesingle = 0 });
            Assert.True(port.sendReceiveByte(new byte[] { 0x50, 0x52, 0x4F, 0x47 }, new byte[] { 0x06 }, new CancellationTokenSource(1000).Token).Result);
            Assert.Equal(new byte[] { 0x08, 0x09, 0x03, 0x01 }, port.ReciveMsg(new byte[] { 0x55, 0x01, 0x00, 0x00 }, 4, new CancellationTokenSource(1000).Token).Result);
            // The radio leaves programming mode on exitconn and answers nothing.
            Assert.False(port.sendReceiveByte(new byte[] { 0x45 }, 0x06, new CancellationTokenSource(300).Token).Result);
            port.closePort();
            Thread.Sleep(1200);
        }
    }
}
