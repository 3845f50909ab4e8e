/*
 * Prints the starting model with its channel count raised to 100 in the copied model.xml, then
 * waits for a new PDF in the PDF folder under HOME and checks its text with pdftotext and its page
 * count with pdfinfo.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

public class PrintTests
{
    /// <summary>
    /// Runs a command and returns everything it writes to standard output.
    /// </summary>
    static string Run(string command, string args)
    {
        Process p = Process.Start(new ProcessStartInfo(command, args) { UseShellExecute = false, RedirectStandardOutput = true });
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    [Fact]
    public void PrintPutsHeadersAndEveryChannelOnAsManyPagesAsNeeded()
    {
        string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
        // One second back, so a file stamped in the same second as the click still counts.
        DateTime start = DateTime.Now.AddSeconds(-1);
        Ui.Run(f => Ui.Get<ToolStripMenuItem>(f, "printToolStripMenuItem").PerformClick(), dir =>
        {
            XElement xml = XElement.Load(Path.Combine(dir, "model.xml"));
            xml.Element("AD-30-U").Element("channel").Element("default").Attribute("rowcount").Value = "100";
            xml.Save(Path.Combine(dir, "model.xml"));
        });

        string pdf = null;
        // Polls every 100 ms, for up to 30 seconds, for a non-empty PDF written after start.
        for (int i = 0; i < 300 && pdf == null; i++)
        {
            Thread.Sleep(100);
            pdf = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf").FirstOrDefault(p => File.GetLastWriteTime(p) > start && new FileInfo(p).Length > 0) : null;
        }
        Assert.NotNull(pdf);
        Thread.Sleep(1000);
        string text = Run("pdftotext", "-layout \"" + pdf + "\" -");
        Assert.Contains("CH.", text);
        Assert.Contains("RX Freq", text);
        Assert.Contains("462.56250", text);
        Assert.Contains("467.72500", text);
        Assert.Contains("100", text);
        // 100 channels take exactly two pages.
        Assert.Matches(@"Pages:\s+2\n", Run("pdfinfo", "\"" + pdf + "\""));
    }
}
