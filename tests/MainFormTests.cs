/*
 * Checks MainForm's behaviour through Ui.Run, which gives each test a fresh form working in a
 * fresh folder with copies of model.xml and language.xml. Buttons and menu items are clicked with
 * PerformClick, modal dialogs are answered by Ui.Answer, and results are read from the private
 * channel table chdt, the dgvChannel grid and the parameter controls on the tbgParam page. A
 * chosen model or language is kept only in the copied XML, so tests stay independent.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using wfintegrationFramework;
using Xunit;

public class MainFormTests
{
    static DataGridView Grid(MainForm f) => Ui.Get<DataGridView>(f, "dgvChannel");

    [Fact]
    public void StartShowsTheModelChannelsParametersAndTexts()
    {
        Ui.Run(f =>
        {
            // The title is the model name, a run of spaces, then the default data file in the
            // working folder, named after the model.
            Assert.Equal("AD-30-U        " + Environment.CurrentDirectory + "\\AD-30-U.dat", f.Text);
            DataTable dt = Ui.Channels(f);
            // Each of the 32 channels gets a grid row; the first 30 carry default data and row 30
            // starts empty.
            Assert.Equal(32, Grid(f).Rows.Count);
            Assert.Equal("462.56250", dt.Rows[0]["rxfreq"]);
            Assert.Equal("467.72500", dt.Rows[29]["txfreq"]);
            Assert.Equal("Narrow", dt.Rows[7]["band"]);
            Assert.Equal("", dt.Rows[30]["rxfreq"].ToString());
            // Filled channels lock their frequency cell, free ones stay editable.
            Assert.True(Grid(f).Rows[29].Cells["rxfreq"].ReadOnly);
            Assert.False(Grid(f).Rows[30].Cells["rxfreq"].ReadOnly);
            Assert.Equal("3", Ui.Param(f, "squelch").Text);
            Assert.True(((CheckBox)Ui.Param(f, "beep")).Checked);
            Assert.Equal("Squelch", Ui.Param(f, "squelchlb").Text);
            Assert.Equal("RX Freq", Grid(f).Columns["rxfreq"].HeaderText);
            Assert.Equal("Write To Radio", Ui.Get<ToolStripMenuItem>(f, "writeToRadioToolStripMenuItem").Text);
            // The current model's menu item is marked by a DarkGray background.
            Assert.Equal(Color.DarkGray, Ui.MenuItem(f, "modelToolStripMenuItem", "AD-30-U").BackColor);
        });
    }

    [Fact]
    public void NewClearsEveryChannel()
    {
        Ui.Run(f =>
        {
            Ui.Get<Button>(f, "btnNew").PerformClick();
            // Joining rxfreq and band lets one check cover both cells; DBNull prints as an empty
            // string.
            Assert.All(Ui.Channels(f).Rows.Cast<DataRow>(), r => Assert.Equal("", r["rxfreq"].ToString() + r["band"]));
        });
    }

    [Fact]
    public void SaveThenOpenBringsChannelsAndParametersBack()
    {
        Ui.Run(f =>
        {
            string file = Path.Combine(Environment.CurrentDirectory, "mine.dat");
            Ui.Channels(f).Rows[30]["name"] = "HOME";
            ((ComboBox)Ui.Param(f, "squelch")).SelectedIndex = 7;
            ((CheckBox)Ui.Param(f, "beep")).Checked = false;
            // Saving asks for a file in a Save As dialog, answered with file, then reports
            // success; the title switches to the saved file.
            Assert.Equal(new[] { "Save As", "Save Success !" }, Ui.Answer(() => Ui.Get<Button>(f, "btnSave").PerformClick(), file));
            Assert.Contains("mine.dat", f.Text);

            // Clearing the channels and changing both parameters first makes Open prove that it
            // restores them.
            Ui.Get<Button>(f, "btnNew").PerformClick();
            ((ComboBox)Ui.Param(f, "squelch")).SelectedIndex = 1;
            ((CheckBox)Ui.Param(f, "beep")).Checked = true;
            Assert.Equal(new[] { "Open" }, Ui.Answer(() => Ui.Get<Button>(f, "btnOpen").PerformClick(), file));
            DataTable dt = Ui.Channels(f);
            Assert.Equal("HOME", dt.Rows[30]["name"]);
            Assert.Equal("462.56250", dt.Rows[0]["rxfreq"]);
            // A channel that was empty when saved comes back as DBNull, not an empty string.
            Assert.Equal(DBNull.Value, dt.Rows[31]["rxfreq"]);
            Assert.Equal("7", Ui.Param(f, "squelch").Text);
            Assert.False(((CheckBox)Ui.Param(f, "beep")).Checked);

            // The opened table follows the same rules as the built one.
            dt.Rows[31]["rxfreq"] = "462.6";
            // Setting rxfreq on the opened table copies it to txfreq with five decimals, so the
            // column rules are attached again after Open.
            Assert.Equal("462.60000", dt.Rows[31]["txfreq"]);
        });
    }

    [Fact]
    public void OpenRefusesAFileWithoutTheTag()
    {
        Ui.Run(f =>
        {
            string file = Path.Combine(Environment.CurrentDirectory, "other.dat");
            // Content without the expected tag, which Open must refuse.
            File.WriteAllText(file, "something else~");
            Ui.Get<Button>(f, "btnNew").PerformClick();
            Assert.Equal(new[] { "Open", "Read Fail,Please Select the correct file" }, Ui.Answer(() => Ui.Get<Button>(f, "btnOpen").PerformClick(), file));
            // After the refusal the title and the cleared channels stay as they were.
            Assert.DoesNotContain("other.dat", f.Text);
            Assert.Equal("", Ui.Channels(f).Rows[0]["rxfreq"].ToString());
        });
    }

    [Fact]
    public void ModelMenuSwitchesAndKeepsTheModel()
    {
        Ui.Run(f =>
        {
            Ui.MenuItem(f, "modelToolStripMenuItem", "AD-30-V").PerformClick();
            // Switching model writes its name into cur of model.xml, so the next start picks it.
            Assert.Equal("AD-30-V", XElement.Load("model.xml").Element("cur").Value);
            Assert.Equal(Color.DarkGray, Ui.MenuItem(f, "modelToolStripMenuItem", "AD-30-V").BackColor);
            Assert.NotEqual(Color.DarkGray, Ui.MenuItem(f, "modelToolStripMenuItem", "AD-30-U").BackColor);
            Assert.Equal("151.82000", Ui.Channels(f).Rows[0]["rxfreq"]);
            Ui.Get<Button>(f, "btnNew").PerformClick();
            // New after the switch uses the new model's default file name.
            Assert.Equal("AD-30-V        " + Environment.CurrentDirectory + "\\AD-30-V.dat", f.Text);
        });
    }

    [Fact]
    public void LanguageMenuTranslatesAndKeepsTheLanguage()
    {
        Ui.Run(f =>
        {
            Ui.MenuItem(f, "languageToolStripMenuItem", "中文").PerformClick();
            Assert.Equal("中文", XElement.Load("language.xml").Element("cur").Value);
            Assert.Equal(Color.DarkGray, Ui.MenuItem(f, "languageToolStripMenuItem", "中文").BackColor);
            Assert.Equal("接收频率", Grid(f).Columns["rxfreq"].HeaderText);
            Assert.Equal("文件", Ui.Get<ToolStripMenuItem>(f, "fileToolStripMenuItem").Text);
            // Band values stored in the table are translated too, not only headers and labels.
            Assert.Equal("窄带", Ui.Channels(f).Rows[7]["band"]);
            Assert.Equal("静噪等级", Ui.Param(f, "squelchlb").Text);
            Assert.Equal("频率超出范围", Ui.Get<wfintegrationFramework.Class.Msg>(f, "msg").Outfreq);
        });
    }

    /// <summary>
    /// Calls the editor's protected OnKeyPress by reflection so the form's KeyPress handlers run;
    /// the returned args show whether a key was blocked (Handled) or replaced (KeyChar).
    /// </summary>
    static KeyPressEventArgs Type(Control editor, char c)
    {
        KeyPressEventArgs e = new KeyPressEventArgs(c);
        Ui.Call(editor, "OnKeyPress", e);
        return e;
    }

    /// <summary>
    /// Makes the cell current, opens it for editing without selecting its text, and returns the
    /// grid's TextBox editor for it.
    /// </summary>
    static TextBox Edit(MainForm f, int row, string column)
    {
        DataGridView grid = Grid(f);
        grid.CurrentCell = grid.Rows[row].Cells[column];
        grid.BeginEdit(false);
        return (TextBox)grid.EditingControl;
    }

    [Fact]
    public void NameEditorTakesEightUpperCaseLettersDigitsAndSpaces()
    {
        Ui.Run(f =>
        {
            TextBox editor = Edit(f, 30, "name");
            Assert.Equal(8, editor.MaxLength);
            // Lower-case letters are changed to upper case rather than refused.
            Assert.Equal('A', Type(editor, 'a').KeyChar);
            Assert.False(Type(editor, ' ').Handled);
            Assert.False(Type(editor, '7').Handled);
            Assert.True(Type(editor, '-').Handled);
            Assert.True(Type(editor, '.').Handled);
        });
    }

    [Fact]
    public void FrequencyTypedOnAFreeRowFillsItsDefaults()
    {
        Ui.Run(f =>
        {
            Edit(f, 30, "name");
            TextBox editor = Edit(f, 30, "rxfreq");
            Assert.True(editor.MaxLength > 9);
            Assert.True(Type(editor, 'x').Handled);
            Assert.False(Type(editor, '4').Handled);
            editor.Text = "462.";
            // A second decimal point is refused.
            Assert.True(Type(editor, '.').Handled);
            editor.Text = "462.6";
            // Committing the edit fills the free row's defaults: the same transmit frequency, tone
            // off, high power and wide band, with frequencies padded to five decimals.
            Grid(f).EndEdit();
            DataRow row = Ui.Channels(f).Rows[30];
            Assert.Equal("462.60000", row["rxfreq"]);
            Assert.Equal("462.60000", row["txfreq"]);
            Assert.Equal("OFF", row["ctcenc"]);
            Assert.Equal("High", row["txpower"]);
            Assert.Equal("Wide", row["band"]);

            DataRow free = Ui.Channels(f).Rows[31];
            // A value set straight into the table below the range shows the warning and is
            // replaced by 400.00000.
            Assert.Equal(new[] { "Frequency out of range" }, Ui.Answer(() => free["rxfreq"] = "100"));
            Assert.Equal("400.00000", free["rxfreq"]);
        });
    }

    [Fact]
    public void ExitClosesTheWindow()
    {
        Ui.Run(f =>
        {
            Ui.Get<ToolStripMenuItem>(f, "exitToolStripMenuItem").PerformClick();
            Assert.False(f.Visible);
        });
    }
}
