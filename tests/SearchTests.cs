/*
 * Tests the search flow of FormMain against SearchServer. Search fills the keyword, extension and
 * page boxes, presses 开始搜索, and waits for the static thread pGetDocList to end. It then pumps
 * messages so that updates queued for the list are shown. The tests cover matching and appending
 * results, the no-result message, searching into a sorted list, paging, stopping, size checks and
 * the guards on empty boxes.
 */
using System.Linq;
using System.Windows.Forms;
using WordDown;
using Xunit;

public class SearchTests
{
    /// <summary>Runs a search from 开始搜索 and waits until its thread has ended.</summary>
    internal static void Search(FormMain form, string keyword, string type, string from = "1", string to = "10")
    {
        Ui.Get<TextBox>(form, "TB_KeyWord").Text = keyword;
        Ui.Get<ComboBox>(form, "TB_Type").Text = type;
        Ui.Get<TextBox>(form, "TB_IDStart").Text = from;
        Ui.Get<TextBox>(form, "TB_IDEnd").Text = to;
        Ui.Get<Button>(form, "BTN_Start").PerformClick();
        // Waits on the static thread field, then DoEvents runs the UI work the thread left queued.
        Ui.WaitFor(() => !FormMain.pGetDocList.IsAlive);
        Application.DoEvents();
    }

    static string State(FormMain form)
    {
        return Ui.Get<StatusStrip>(form, "StateBar").Items[0].Text;
    }

    static bool InputsEnabled(FormMain form)
    {
        // Idle means all inputs are enabled and the start button reads 开始搜索 rather than 停止搜索.
        return new[] { "TB_KeyWord", "TB_IDStart", "TB_IDEnd" }.All(box => Ui.Get<TextBox>(form, box).Enabled)
            && Ui.Get<ComboBox>(form, "TB_Type").Enabled && Ui.Get<Button>(form, "BTN_Start").Text == "开始搜索";
    }

    [Fact]
    public void SearchListsTheMatchingDocuments()
    {
        using (SearchServer server = new SearchServer())
        {
            server.Add("年度报告.doc", "2026 年度 报告");
            server.Add("会议纪要.doc", "会议 纪要 年度");
            server.Add("年度计划.pdf", "计划");
            FormMain form = Ui.Open(Ui.NewFolder());
            ListView list = Ui.List(form);

            Search(form, "年度", "doc");
            Assert.Equal("搜索完毕", State(form));
            Assert.True(InputsEnabled(form));
            // Keyword 年度 matches both .doc files but not the .pdf. The first row holds 序号 0, the
            // name, DOC, the MD5 token, 会议纪要年度, size 未获取 and state 就绪.
            Assert.Equal(new[] { "0", "会议纪要", "DOC", SearchServer.Token("会议纪要.doc"), "会议纪要年度", "未获取", "就绪" },
                list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            Assert.Equal(new[] { "0", "1" }, Ui.Column(list, 0));
            Assert.Equal(new[] { "会议纪要", "年度报告" }, Ui.Column(list, 1));

            // A second search appends to the list, so the .pdf gets 序号 2, right after the two rows
            // already shown.
            Search(form, "", "pdf");
            Assert.Equal(new[] { "会议纪要", "年度报告", "年度计划" }, Ui.Column(list, 1));
            Assert.Equal("2", list.Items[2].Text);

            // A search with no hits reports in the status bar and leaves the existing rows
            // untouched.
            Search(form, "", "ppt");
            Assert.Equal("未找到相关文档，请确定您的文档扩展名设置正确", State(form));
            Assert.True(InputsEnabled(form));
            Assert.Equal(3, list.Items.Count);

            EmptyBoxesStartNothing(form);
            form.Dispose();
        }
    }

    [Fact]
    public void SearchIntoAListSortedByNameListsEveryRowInFull()
    {
        using (SearchServer server = new SearchServer())
        {
            server.Add("b.doc", "b");
            server.Add("c.doc", "c");
            server.Add("a.doc", "a");
            FormMain form = Ui.Open(Ui.NewFolder());
            ListView list = Ui.List(form);
            // Sorts descending by name before searching; new rows must still land in order with
            // every column filled, state 就绪 included.
            Ui.Raise(list, "OnColumnClick", new ColumnClickEventArgs(1));
            Ui.Raise(list, "OnColumnClick", new ColumnClickEventArgs(1));

            Search(form, "", "doc");
            Assert.Equal("搜索完毕", State(form));
            Assert.Equal(new[] { "c", "b", "a" }, Ui.Column(list, 1));
            Assert.All(list.Items.Cast<ListViewItem>(), row => Assert.Equal("就绪", row.SubItems[6].Text));
            form.Dispose();
        }
    }

    /// <summary>An empty extension or page box starts nothing and puts the focus in its box.</summary>
    static void EmptyBoxesStartNothing(FormMain form)
    {
        System.Threading.Thread last = FormMain.pGetDocList;
        Ui.Get<ComboBox>(form, "TB_Type").Text = "";
        Ui.Get<Button>(form, "BTN_Start").PerformClick();
        // Assert.Same shows that no new search thread was started.
        Assert.Same(last, FormMain.pGetDocList);
        Assert.True(Ui.Get<ComboBox>(form, "TB_Type").Focused);
        Assert.True(InputsEnabled(form));

        Ui.Get<ComboBox>(form, "TB_Type").Text = "doc";
        Ui.Get<TextBox>(form, "TB_IDEnd").Text = "";
        Ui.Get<Button>(form, "BTN_Start").PerformClick();
        Assert.Same(last, FormMain.pGetDocList);
        Assert.True(Ui.Get<TextBox>(form, "TB_IDEnd").Focused);
        Assert.True(InputsEnabled(form));
    }

    [Fact]
    public void PagesStartAtTheirOwnOffsets()
    {
        using (SearchServer server = new SearchServer())
        {
            // 101 files named f000 to f100. Page 2 on its own returns only f100, so a page holds
            // 100 results here.
            string[] names = Enumerable.Range(0, 101).Select(i => "f" + i.ToString("000")).ToArray();
            foreach (string name in names)
            {
                server.Add(name + ".doc", name);
            }
            FormMain form = Ui.Open(Ui.NewFolder());
            ListView list = Ui.List(form);

            // Mono's ListView sorts the rows on every add with an unstable sort (the sorter's
            // order is None), so past 16 rows the shown order is not the order of the results.
            Search(form, "", "doc", "1", "2");
            // Pages 1 to 2 together list all 101 names and 序号 0 to 100, compared after sorting.
            Assert.Equal(names, Ui.Column(list, 1).OrderBy(n => n));
            Assert.Equal(Enumerable.Range(0, 101), Ui.Column(list, 0).Select(int.Parse).OrderBy(n => n));

            list.Items.Clear();
            Search(form, "", "doc", "2", "2");
            Assert.Equal(new[] { "f100" }, Ui.Column(list, 1));
            form.Dispose();
        }
    }

    [Fact]
    public void StopEndsARunningSearch()
    {
        using (SearchServer server = new SearchServer())
        {
            for (int i = 0; i < 101; i++)
            {
                server.Add(i + ".doc", "text");
            }
            FormMain form = Ui.Open(Ui.NewFolder());
            Ui.Get<ComboBox>(form, "TB_Type").Text = "doc";
            Button start = Ui.Get<Button>(form, "BTN_Start");
            // The first click starts the search and turns the button into 停止搜索; the second click
            // stops it.
            start.PerformClick();
            Assert.Equal("停止搜索", start.Text);
            start.PerformClick();
            Assert.True(InputsEnabled(form));
            Ui.WaitFor(() => !FormMain.pGetDocList.IsAlive);
            Application.DoEvents();
            // A search stopped this early has added no rows.
            Assert.Empty(Ui.List(form).Items);
            form.Dispose();
        }
    }

    [Fact]
    public void SizeCheckFillsTheSizeColumn()
    {
        using (SearchServer server = new SearchServer())
        {
            server.Add("a.doc", "0123456789");
            server.Add("b.doc", new string('x', 3000));
            server.Add("c.doc", "");
            server.Add("d.doc", new string('y', 1023));
            FormMain form = Ui.Open(Ui.NewFolder());
            Ui.Get<CheckBox>(form, "CB_CheckSize").Checked = true;
            Search(form, "", "doc");
            Assert.Equal("搜索完毕", State(form));
            // Sizes under 1024 bytes show in B and larger ones in KB, rounded down. For example,
            // 3000 / 1024 ≈ 2.93 gives 2KB, and 1023 stays 1023B.
            Assert.Equal(new[] { "10B", "2KB", "0B", "1023B" }, Ui.Column(Ui.List(form), 5));
            form.Dispose();
        }
    }

    [Fact]
    public void FileSizeOfTheSelectedRows()
    {
        using (SearchServer server = new SearchServer())
        {
            server.Add("a.doc", "0123456789");
            server.Add("b.doc", new string('x', 2048));
            server.Add("c.doc", "abc");
            FormMain form = Ui.Open(Ui.NewFolder());
            Search(form, "", "doc");
            ListView list = Ui.List(form);
            list.Items[0].Selected = true;
            list.Items[1].Selected = true;
            Ui.Get<ToolStripMenuItem>(form, "获取文件大小ToolStripMenuItem").PerformClick();
            // Only the selected rows 0 and 1 get sizes (10B, and 2048 bytes as 2KB); row 2 keeps
            // 未获取.
            Assert.Equal(new[] { "10B", "2KB", "未获取" }, Ui.Column(list, 5));
            form.Dispose();
        }
    }
}
