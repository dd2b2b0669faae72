/*
 * Checks that the result list survives an export to an .xls workbook and a re-import through the
 * form's two buttons. It also checks that importing a plain text file reports 读取失败 and adds no
 * rows.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WordDown;
using Xunit;

public class ExcelTests
{
    [Fact]
    public void ExportedListComesBackOnImport()
    {
        string folder = Ui.NewFolder();
        string workbook = Path.Combine(folder, "list.xls");
        FormMain form = Ui.Open(folder);
        ListView list = Ui.List(form);
        Ui.AddRow(form, "0", "年度报告", "DOC", "9f86d081884c7d65", "第一章 总则", "12KB", "下载完成");
        // A file name that begins with an apostrophe must come back unchanged after the round
        // trip.
        Ui.AddRow(form, "1", "'quoted", "PDF", "00012345", "", "未获取", "就绪");
        string[][] rows = list.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();

        Assert.Equal(new[] { "恭喜，导出成功" }, Ui.Answer(Ui.Get<Button>(form, "button1").PerformClick, workbook));
        Assert.True(File.Exists(workbook));
        Ui.Get<ToolStripMenuItem>(form, "清空ToolStripMenuItem").PerformClick();
        Assert.Empty(list.Items);

        Assert.Equal(new[] { "导入完毕" }, Ui.Answer(Ui.Get<Button>(form, "button2").PerformClick, workbook));
        Assert.Equal(2, list.Items.Count);
        for (int i = 0; i < rows.Length; i++)
        {
            // Only the first six columns must match, because import sets every row's state in
            // column 6 to 就绪, even for a row exported as 下载完成.
            Assert.Equal(rows[i].Take(6), list.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).Take(6));
            Assert.Equal("就绪", list.Items[i].SubItems[6].Text);
        }
        form.Dispose();
    }

    [Fact]
    public void ImportOfAFileThatIsNoWorkbookFails()
    {
        string folder = Ui.NewFolder();
        string text = Path.Combine(folder, "notes.xls");
        // Comma-separated text saved under an .xls name is not a workbook, so reading it must
        // fail.
        File.WriteAllText(text, "序号,文件名\n0,a\n");
        FormMain form = Ui.Open(folder);
        Assert.Equal(new[] { "读取失败" }, Ui.Answer(Ui.Get<ToolStripMenuItem>(form, "导入结果列表ToolStripMenuItem").PerformClick, text));
        Assert.Empty(Ui.List(form).Items);
        form.Dispose();
    }
}
