/*
 * Drives the result list through its own protected event methods. The tests cover header sorting,
 * the digit-only key filter on the page and buffer boxes, and the select-all, delete-selected and
 * clear actions.
 */
using System.Windows.Forms;
using WordDown;
using Xunit;

public class ListTests
{
    [Fact]
    public void HeaderClickSortsAscendingThenDescending()
    {
        FormMain form = Ui.Open(Ui.NewFolder());
        ListView list = Ui.List(form);
        Ui.AddRow(form, "0", "b", "DOC", "t0", "m", "未获取", "就绪");
        Ui.AddRow(form, "1", "C", "DOC", "t1", "m", "未获取", "就绪");
        Ui.AddRow(form, "2", "a", "DOC", "t2", "m", "未获取", "就绪");

        // The first click on a column sorts ascending and a second click reverses it. Case is
        // ignored here, as the order a, b, C shows.
        Ui.Raise(list, "OnColumnClick", new ColumnClickEventArgs(1));
        Assert.Equal(new[] { "a", "b", "C" }, Ui.Column(list, 1));
        Ui.Raise(list, "OnColumnClick", new ColumnClickEventArgs(1));
        Assert.Equal(new[] { "C", "b", "a" }, Ui.Column(list, 1));
        // Clicking a different column starts again in ascending order.
        Ui.Raise(list, "OnColumnClick", new ColumnClickEventArgs(3));
        Assert.Equal(new[] { "t0", "t1", "t2" }, Ui.Column(list, 3));
        form.Dispose();
    }

    [Fact]
    public void PageAndBufferBoxesTakeDigitsOnly()
    {
        FormMain form = Ui.Open(Ui.NewFolder());
        foreach (string box in new[] { "TB_IDStart", "TB_IDEnd", "TB_Bytes" })
        {
            // Digits and backspace pass through. The non-Latin letter, space, Latin letter, dot
            // and minus are all marked handled and so dropped.
            foreach (char key in "0123456789\bа a.-")
            {
                KeyPressEventArgs e = new KeyPressEventArgs(key);
                Ui.Raise(Ui.Get<TextBox>(form, box), "OnKeyPress", e);
                Assert.Equal(!char.IsDigit(key) && key != '\b', e.Handled);
            }
        }
        form.Dispose();
    }

    [Fact]
    public void SelectAllDeleteSelectedAndClear()
    {
        FormMain form = Ui.Open(Ui.NewFolder());
        ListView list = Ui.List(form);
        for (int i = 0; i < 4; i++)
        {
            Ui.AddRow(form, i.ToString(), "n" + i, "DOC", "t" + i, "", "未获取", "就绪");
        }
        Ui.Get<ToolStripMenuItem>(form, "全选ToolStripMenuItem").PerformClick();
        Assert.Equal(4, list.SelectedItems.Count);

        list.SelectedItems.Clear();
        // Ctrl+A in the list selects every row, just like the menu item.
        Ui.Raise(list, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.A));
        Assert.Equal(4, list.SelectedItems.Count);

        list.SelectedItems.Clear();
        list.Items[1].Selected = true;
        list.Items[3].Selected = true;
        // Deletion removes only the selected rows; the rows left keep their order.
        Ui.Get<ToolStripMenuItem>(form, "删除所选项ToolStripMenuItem1").PerformClick();
        Assert.Equal(new[] { "n0", "n2" }, Ui.Column(list, 1));

        Ui.Get<ToolStripMenuItem>(form, "清空ToolStripMenuItem").PerformClick();
        Assert.Empty(list.Items);
        form.Dispose();
    }
}
