/*
 * Tests the download flow of FormMain against SearchServer through its row menu. The tests cover
 * queuing selected rows under a thread limit, showing errors in the state column, refusing edits
 * while files download, stopping one or all downloads, and when a document may be opened. Each
 * helper fills the save folder, buffer and limit boxes, selects rows, raises the menu's Opening
 * event and then clicks an item. Status reads column 6, and Threads reads the form's ALThread list
 * of running downloads.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WordDown;
using Xunit;

public class DownloadTests
{
    /// <summary>
    /// Builds a form over a new folder and lists the server's .doc files, using an empty keyword.
    /// </summary>
    static FormMain SearchDocs()
    {
        FormMain form = Ui.Open(Ui.NewFolder());
        SearchTests.Search(form, "", "doc");
        return form;
    }

    /// <summary>Searches and sorts by 序号 descending, so that each row's number differs from its index or matches another row's.</summary>
    static FormMain SearchDocsSortedDown()
    {
        FormMain form = SearchDocs();
        // The first click sorts ascending and the second reverses it, so with three results the
        // shown numbers become 2, 1, 0.
        Ui.Raise(Ui.List(form), "OnColumnClick", new ColumnClickEventArgs(0));
        Ui.Raise(Ui.List(form), "OnColumnClick", new ColumnClickEventArgs(0));
        Assert.Equal(new[] { "2", "1", "0" }, Ui.Column(Ui.List(form), 0));
        return form;
    }

    /// <summary>Starts 下载所选 from the row menu on the given rows.</summary>
    static void Download(FormMain form, string saveFolder, string bytes, string limit, params int[] rows)
    {
        Ui.Get<TextBox>(form, "TB_SavePath").Text = saveFolder;
        Ui.Get<TextBox>(form, "TB_Bytes").Text = bytes;
        Ui.Get<ComboBox>(form, "CB_Limited").Text = limit;
        ListView list = Ui.List(form);
        foreach (int row in rows)
        {
            list.Items[row].Selected = true;
        }
        // Opening is raised before the click because, as the open-document test shows, it sets
        // which menu items are enabled for the current selection.
        Ui.Raise(Ui.Get<ContextMenuStrip>(form, "contextMenu"), "OnOpening", new CancelEventArgs());
        Ui.Get<ToolStripMenuItem>(form, "下载所选ToolStripMenuItem").PerformClick();
    }

    static string Status(FormMain form, int row)
    {
        // Column 6 holds the row state: 就绪, 下载等待, a percentage, 下载完成 or 下载出错: followed by the
        // error.
        return Ui.List(form).Items[row].SubItems[6].Text;
    }

    static List<Thread> Threads(FormMain form)
    {
        return Ui.Get<ArrayList>(form, "ALThread").Cast<Thread>().ToList();
    }

    [Fact]
    public void SelectedRowsDownloadWithinTheTaskLimit()
    {
        using (SearchServer server = new SearchServer())
        {
            server.Add("a.doc", new string('a', 5000));
            server.Add("b.doc", "b");
            server.Add("c.doc", new string('c', 3000));
            string save = Path.Combine(Ui.NewFolder(), "新文件夹");
            FormMain form = SearchDocsSortedDown();
            // Uses a 512-byte buffer and a limit of 1. Rows 0 and 2 (c and a after the descending
            // sort) are queued, and row 1 (b) stays 就绪.
            Download(form, save, "512", "1", 0, 2);
            Assert.Equal(new[] { "下载等待", "就绪", "下载等待" }, Ui.Column(Ui.List(form), 6));
            // most keeps the largest thread count seen while polling. With a limit of 1 it must
            // never pass 1, so the second file waits for the first.
            int most = 0;
            Ui.WaitFor(() =>
            {
                most = System.Math.Max(most, Threads(form).Count);
                return Status(form, 0) == "下载完成" && Status(form, 2) == "下载完成";
            });
            Assert.Equal(1, most);
            Assert.Equal(File.ReadAllBytes(Path.Combine(server.Folder, "a.doc")), File.ReadAllBytes(Path.Combine(save, "a.doc")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(server.Folder, "c.doc")), File.ReadAllBytes(Path.Combine(save, "c.doc")));
            Assert.False(File.Exists(Path.Combine(save, "b.doc")));
            // Finished downloads leave the ALThread list; the test waits for it to empty before
            // disposing the form.
            Ui.WaitFor(() => Threads(form).Count == 0);
            form.Dispose();
        }
    }

    [Fact]
    public void FailingDownloadShowsItsError()
    {
        using (SearchServer server = new SearchServer())
        {
            server.Add("gone.doc", "text");
            string save = Ui.NewFolder();
            FormMain form = SearchDocs();
            // The file is deleted after the search, so the server answers 404 when the download
            // starts, and no file is saved.
            File.Delete(Path.Combine(server.Folder, "gone.doc"));
            Download(form, save, "4096", "5", 0);
            Ui.WaitFor(() => Status(form, 0).StartsWith("下载出错:"));
            Assert.Contains("404", Status(form, 0));
            Assert.False(File.Exists(Path.Combine(save, "gone.doc")));
            Ui.WaitFor(() => Threads(form).Count == 0);
            form.Dispose();
        }
    }

    [Fact]
    public void RunningDownloadsRefuseSortingAndStopOneByOneOrAll()
    {
        using (SearchServer server = new SearchServer())
        {
            server.Add("a.doc", new string('a', 20000));
            server.Add("b.doc", new string('b', 20000));
            server.Add("c.doc", new string('c', 20000));
            string save = Ui.NewFolder();
            FormMain form = SearchDocsSortedDown();
            // A 1-byte buffer keeps both 20000-byte downloads running while the test sorts,
            // deletes and stops.
            Download(form, save, "1", "5", 0, 2);
            ListView list = Ui.List(form);
            Ui.WaitFor(() => Status(form, 0).EndsWith("%") && Status(form, 2).EndsWith("%"));
            List<Thread> threads = Threads(form);

            // While downloads run, sorting and deleting rows are refused with 操作未成功, and the row
            // order stays c, b, a.
            Assert.Equal(new[] { "操作未成功" }, Ui.Answer(() => Ui.Raise(list, "OnColumnClick", new ColumnClickEventArgs(1))));
            list.SelectedItems.Clear();
            list.Items[1].Selected = true;
            Assert.Equal(new[] { "操作未成功" }, Ui.Answer(Ui.Get<ToolStripMenuItem>(form, "删除所选项ToolStripMenuItem1").PerformClick));
            Assert.Equal(new[] { "c", "b", "a" }, Ui.Column(list, 1));

            list.SelectedItems.Clear();
            // Clicking the ToolTime status label selects exactly the rows that are downloading,
            // here 0 and 2.
            Ui.Get<ToolStripStatusLabel>(form, "ToolTime").PerformClick();
            Assert.Equal(new[] { 0, 2 }, list.SelectedIndices.Cast<int>());

            list.SelectedItems.Clear();
            list.Items[0].Selected = true;
            // Stopping row 0 ends its thread and drops it from the list. The thread left is named
            // "2", which matches the row still downloading.
            Ui.Get<ToolStripMenuItem>(form, "停止下载ToolStripMenuItem").PerformClick();
            Ui.WaitFor(() => !threads[0].IsAlive);
            Assert.True(threads[1].IsAlive);
            Assert.Equal(new[] { "2" }, Threads(form).Select(t => t.Name));

            // 停止所有下载 empties the list at once. After the last thread dies and 1.5 s more of
            // message pumping, the list is still empty and both files are partial.
            Ui.Get<ToolStripMenuItem>(form, "停止所有下载ToolStripMenuItem").PerformClick();
            Assert.Empty(Threads(form));
            Ui.WaitFor(() => !threads[1].IsAlive);
            Ui.Pump(1500);
            Assert.Empty(Threads(form));
            Assert.True(new FileInfo(Path.Combine(save, "a.doc")).Length < 20000);
            Assert.True(new FileInfo(Path.Combine(save, "c.doc")).Length < 20000);

            // The stopped downloads hold no connection: the next search goes through.
            Ui.Get<ToolStripMenuItem>(form, "清空ToolStripMenuItem").PerformClick();
            SearchTests.Search(form, "", "doc");
            Assert.Equal(3, list.Items.Count);
            form.Dispose();
        }
    }

    [Fact]
    public void OpenDocumentNeedsAWholeFile()
    {
        string save = Ui.NewFolder();
        FormMain form = Ui.Open(Ui.NewFolder());
        Ui.Get<TextBox>(form, "TB_SavePath").Text = save;
        Ui.Get<ComboBox>(form, "TB_Type").Text = "doc";
        // A hand-made row with state 就绪 and no matching file in the save folder leaves 打开文档
        // disabled.
        Ui.AddRow(form, "0", "a", "DOC", "t0", "", "未获取", "就绪");
        Ui.List(form).Items[0].Selected = true;
        ContextMenuStrip menu = Ui.Get<ContextMenuStrip>(form, "contextMenu");
        ToolStripMenuItem open = Ui.Get<ToolStripMenuItem>(form, "打开文档ToolStripMenuItem");
        Ui.Raise(menu, "OnOpening", new CancelEventArgs());
        Assert.False(open.Enabled);

        // Once a file with the row's name and the chosen extension exists, the item is enabled.
        // Deleting the file before the click gives 文件不存在.
        File.WriteAllText(Path.Combine(save, "a.doc"), "a");
        Ui.Raise(menu, "OnOpening", new CancelEventArgs());
        Assert.True(open.Enabled);
        File.Delete(Path.Combine(save, "a.doc"));
        Assert.Equal(new[] { "文件不存在" }, Ui.Answer(open.PerformClick));

        File.WriteAllText(Path.Combine(save, "a.doc"), "a");
        Ui.Raise(menu, "OnOpening", new CancelEventArgs());
        // A percentage in the state column marks the row as downloading, so opening is refused and
        // the next Opening disables the item.
        Ui.List(form).Items[0].SubItems[6].Text = "12%";
        Assert.Equal(new[] { "文件下载中" }, Ui.Answer(open.PerformClick));
        Ui.Raise(menu, "OnOpening", new CancelEventArgs());
        Assert.False(open.Enabled);
        form.Dispose();
    }
}
