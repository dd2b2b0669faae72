using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WordDown;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives WordDown's windows from a test on this thread, through their own controls and events.
/// </summary>
static class Ui
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    public static T Get<T>(object owner, string field)
    {
        return (T)owner.GetType().GetField(field, Members).GetValue(owner);
    }

    /// <summary>Raises a control's protected On... method, as the control does on user input.</summary>
    public static void Raise(object control, string method, EventArgs e)
    {
        control.GetType().GetMethod(method, Members, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
    }

    /// <summary>
    /// Runs the action while the modal windows it opens are answered: a file or folder dialog gets
    /// the path typed in and is confirmed, a message box is closed. Returns the captions of the
    /// message boxes.
    /// </summary>
    public static List<string> Answer(Action action, string path = null)
    {
        List<string> captions = new List<string>();
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    captions.Add(form.Text);
                    form.Close();
                }
                else if (form.GetType().Name == "DialogForm")
                {
                    ComboBox name = form.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle != ComboBoxStyle.DropDownList);
                    if (name != null)
                    {
                        name.Text = path;
                    }
                    form.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open" || b.Text == "OK").PerformClick();
                }
            }
        };
        timer.Start();
        try
        {
            action();
        }
        finally
        {
            timer.Dispose();
        }
        return captions;
    }

    /// <summary>Pumps the message loop until the condition holds.</summary>
    public static void WaitFor(Func<bool> condition, int seconds = 30)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.Now > end)
            {
                throw new TimeoutException();
            }
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    /// <summary>Pumps the message loop for a while, so that the download timer ticks.</summary>
    public static void Pump(int milliseconds)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "WordDownTests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Opens the main window with the folder as current directory, where it keeps Config.ini.
    /// The window is ended with Dispose, not Close: closing opens the web site.
    /// </summary>
    public static FormMain Open(string folder, List<string> captions = null)
    {
        Environment.CurrentDirectory = folder;
        FormMain form = new FormMain();
        List<string> shown = Answer(form.Show);
        if (captions != null)
        {
            captions.AddRange(shown);
        }
        return form;
    }

    public static ListView List(FormMain form)
    {
        return Get<ListView>(form, "list_BookList");
    }

    /// <summary>The texts of column i of every row.</summary>
    public static string[] Column(ListView list, int i)
    {
        return list.Items.Cast<ListViewItem>().Select(item => item.SubItems[i].Text).ToArray();
    }

    /// <summary>Adds a row as a search lists it.</summary>
    public static void AddRow(FormMain form, params string[] texts)
    {
        List(form).Items.Add(new ListViewItem(texts));
    }
}
