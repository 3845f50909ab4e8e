using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using wfintegrationFramework;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test on one UI thread against MainForm as Program creates it, started in a fresh folder
/// that holds copies of model.xml and language.xml, and reaches its private members.
/// </summary>
static class Ui
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    // Mono posts async continuations through the first UI thread, so every test runs on this one.
    static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

    static Ui()
    {
        Thread thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
    }

    public static void Run(Action<MainForm> body, Action<string> prepare = null)
    {
        Exception error = null;
        using (ManualResetEventSlim done = new ManualResetEventSlim())
        {
            work.Add(() =>
            {
                try
                {
                    string dir = Path.Combine(Path.GetTempPath(), "wfi-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(dir);
                    foreach (string f in new[] { "model.xml", "language.xml" })
                        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(dir, f));
                    Environment.CurrentDirectory = dir;
                    prepare?.Invoke(dir);
                    // Each test starts as a fresh program, with no port chosen yet.
                    MainForm.port.ComName = null;
                    using (MainForm form = new MainForm())
                    {
                        form.Show();
                        Application.DoEvents();
                        body(form);
                        form.Close();
                    }
                }
                catch (Exception e) { error = e; }
                done.Set();
            });
            done.Wait();
        }
        if (error != null) ExceptionDispatchInfo.Capture(error is TargetInvocationException ? error.InnerException : error).Throw();
    }

    public static object Call(object o, string name, params object[] args)
    {
        return o.GetType().GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
    }

    public static T Get<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, All).GetValue(o);
    }

    public static DataTable Channels(MainForm f) => Get<DataTable>(f, "chdt");
    public static Control Param(MainForm f, string name) => Get<TabPage>(f, "tbgParam").Controls[name];

    public static ToolStripItem MenuItem(MainForm f, string menu, string text)
    {
        return Get<ToolStripMenuItem>(f, menu).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == text);
    }

    /// <summary>
    /// Runs action, then pumps messages until done holds, while each modal window it opens is
    /// answered: a file dialog takes the next of files, a message box is closed. Returns the
    /// texts of the message boxes.
    /// </summary>
    public static List<string> Answer(Action action, Func<bool> done, params string[] files)
    {
        List<string> shown = new List<string>();
        int next = 0;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f is MainForm || !f.Visible) continue;
                FieldInfo text = f.GetType().GetField("msgbox_text", All);
                if (text != null)
                {
                    shown.Add((string)text.GetValue(f));
                    f.Close();
                }
                else
                {
                    shown.Add(f.Text);
                    Controls(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = files[next++];
                    ((Button)f.AcceptButton).PerformClick();
                }
            }
        };
        timer.Start();
        action();
        Pump(done, 20);
        timer.Stop();
        return shown;
    }

    /// <summary>
    /// Pumps messages until done holds or the seconds have passed.
    /// </summary>
    public static void Pump(Func<bool> done, double seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    public static List<string> Answer(Action action, params string[] files)
    {
        return Answer(action, () => true, files);
    }

    static IEnumerable<Control> Controls(Control c)
    {
        return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));
    }
}
