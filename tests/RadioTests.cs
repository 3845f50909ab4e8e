/*
 * Tests reading from and writing to a radio played by the stubs/radio.py stub on a
 * pseudo-terminal. Radio starts the stub with a model name and a model.xml path, takes the port
 * name from its first output line, and pauses or resumes it with Unix signals. RadioTests.Run
 * edits the fresh folder's model.xml and starts the radio before MainForm is created, so the form
 * finds its port, and stops the radio even when the test fails.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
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
        // Blocks until the stub prints the name of its port.
        Port = process.StandardOutput.ReadLine();
    }

    public void Signal(string signal)
    {
        // Sends a signal through the kill command, e.g. STOP pauses the stub and CONT resumes it.
        Process.Start("kill", "-" + signal + " " + process.Id).WaitForExit();
    }

    public void Dispose()
    {
        // A stopped process acts on TERM only once continued, so CONT follows TERM to let a paused
        // stub end too.
        Signal("TERM");
        Signal("CONT");
        process.WaitForExit();
    }
}

public class RadioTests
{
    /// <summary>
    /// Clicks Read or Write, answers its closing message and waits until the buttons are enabled
    /// again; then the next session can start at once.
    /// </summary>
    static string Session(MainForm f, string button, Action during = null)
    {
        Button b = Ui.Get<Button>(f, button);
        // Message texts come back joined by '|'; the session counts as over once the button is
        // enabled again.
        return string.Join("|", Ui.Answer(() => { b.PerformClick(); during?.Invoke(); }, () => b.Enabled));
    }

    /// <summary>
    /// Runs body with the stand-in radio as radioModel, both reading the test's model.xml after
    /// change.
    /// </summary>
    static void Run(string radioModel, Action<MainForm, Radio> body, Action<XElement> change = null)
    {
        // The lambdas capture this variable, so body sees the radio that prepare creates later.
        Radio radio = null;
        try
        {
            Ui.Run(f => body(f, radio), dir =>
            {
                string file = Path.Combine(dir, "model.xml");
                XElement xml = XElement.Load(file);
                change?.Invoke(xml);
                xml.Save(file);
                // Started after the save, so the stub reads the changed file.
                radio = new Radio(radioModel, file);
            });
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
        Run("AD-30-U", (f, radio) =>
        {
            // The form takes the stub's pseudo-terminal as its port without any choice by the
            // test.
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
            // The read-back row shows the written fields plus txfreq copied from rxfreq and the
            // defaults for untouched cells.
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
        Run("AD-30-V", (f, radio) =>
        {
            Ui.MenuItem(f, "modelToolStripMenuItem", "AD-30-V").PerformClick();
            Assert.Equal("Write complete", Session(f, "btnWrite"));
            Ui.MenuItem(f, "modelToolStripMenuItem", "AD-30-U").PerformClick();
            // With the form set to a model other than the radio's, Write is refused.
            Assert.Equal("The radio is another model", Session(f, "btnWrite"));

            // Read instead switches the form to the radio's model: the choice is saved, the model
            // field and the highlighted menu item change, and its channels are loaded.
            Assert.Equal("Read complete", Session(f, "btnRead"));
            Assert.Equal("AD-30-V", XElement.Load("model.xml").Element("cur").Value);
            Assert.Equal("AD-30-V", Ui.Get<Model>(f, "model").name);
            Assert.Equal(System.Drawing.Color.DarkGray, Ui.Get<ToolStripMenuItem>(f, "modelToolStripMenuItem").DropDownItems[0].BackColor);
            Assert.Equal("151.82000", Ui.Channels(f).Rows[0]["rxfreq"]);
            // minfreq is static, so the model switch changes the frequency limit shared by all
            // channel columns.
            Assert.Equal(136m, ChannelColumnClass.minfreq);
        });
    }

    [Fact]
    public void SessionsUseTheThirdReplyAndKeepEachParameterInItsField()
    {
        // The test's model.xml: the third handshake reply differs from its request, squelch's
        // default is none of its items, and beep shares squelch's byte.
        Run("AD-30-U", (f, radio) =>
        {
            // A default that is none of the items leaves the combo box with no selection.
            Assert.Equal(-1, ((ComboBox)Ui.Param(f, "squelch")).SelectedIndex);
            ((CheckBox)Ui.Param(f, "beep")).Checked = false;
            Assert.Equal("Write complete", Session(f, "btnWrite"));
            ((CheckBox)Ui.Param(f, "beep")).Checked = true;
            Assert.Equal("Read complete", Session(f, "btnRead"));
            // Beep reads back as written and squelch as 0, so each parameter keeps to its own bits
            // of the shared byte.
            Assert.False(((CheckBox)Ui.Param(f, "beep")).Checked);
            Assert.Equal("0", Ui.Param(f, "squelch").Text);
        }, xml =>
        {
            XElement u = xml.Element("AD-30-U");
            u.Element("agrement").Element("thridconnre").Value = "07";
            u.Element("param").Element("squelch").SetAttributeValue("default", "none");
            u.Element("param").Element("beep").SetAttributeValue("addr", "B0P4");
        });
    }

    [Fact]
    public void ReadCutOffPartwayTimesOutAndEditsStillFollowTheRules()
    {
        Run("AD-30-U", (f, radio) =>
        {
            ToolStripProgressBar bar = Ui.Get<ToolStripProgressBar>(f, "baseBar");
            // The radio stops answering once the second channel page is asked for.
            Assert.Equal("Connection timed out", Session(f, "btnRead", () => { Ui.Pump(() => bar.Value > 6, 20); radio.Signal("STOP"); }));
            radio.Signal("CONT");
            DataTable dt = Ui.Channels(f);
            dt.Rows[31]["rxfreq"] = "462.6";
            // A failed read leaves the table's rules in place.
            Assert.Equal("462.60000", dt.Rows[31]["txfreq"]);
        });
    }

    [Fact]
    public void WithoutARadioReadAndWriteAskToCheckThePort()
    {
        Ui.Run(f =>
        {
            // Without a stub both sessions end with the port message and the buttons come back.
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
        // linesingle 0 in the copy makes the stub behave as on a two-wire line.
        xml.Element("AD-30-V").Element("cominfo").Element("linesingle").Value = "0";
        xml.Save(file);
        using (Radio radio = new Radio("AD-30-V", file))
        {
            PortCommunication port = new PortCommunication { ComName = radio.Port };
            // Only the speed and line type are given, so the port is opened without any form.
            port.openPort(new Model { raudrate = 9600, linesingle = 0 });
            // The request is sent and true comes back once the expected reply arrives before the
            // token is cancelled.
            Assert.True(port.sendReceiveByte(new byte[] { 0x50, 0x52, 0x4F, 0x47 }, new byte[] { 0x06 }, new CancellationTokenSource(1000).Token).Result);
            // A reply other than the expected one fails at once, long before the timeout.
            Task<bool> wrong = port.sendReceiveByte(new byte[] { 0x50, 0x52, 0x4F, 0x47 }, new byte[] { 0x07 }, new CancellationTokenSource(5000).Token);
            // The wrong reply fails in well under a second though the token allows five.
            Assert.True(wrong.Wait(1000) && !wrong.Result);
            wrong = port.sendReceiveByte(new byte[] { 0x50, 0x52, 0x4F, 0x47 }, 0x07, new CancellationTokenSource(5000).Token);
            Assert.True(wrong.Wait(1000) && !wrong.Result);
            // ReceiveMsg sends the request and returns the reply of the given length.
            Assert.Equal(new byte[] { 0x08, 0x09, 0x03, 0x01 }, port.ReceiveMsg(new byte[] { 0x55, 0x01, 0x00, 0x00 }, 4, new CancellationTokenSource(1000).Token).Result);
            // The radio leaves programming mode on exitconn and answers nothing.
            Assert.False(port.sendReceiveByte(new byte[] { 0x45 }, 0x06, new CancellationTokenSource(300).Token).Result);
            port.closePort().Wait();
        }
    }
}
