/*
 * Checks, through the main window opened with a fresh temporary folder as current directory, that
 * a first run writes default settings to Config.ini, that saved control values come back on
 * reopening, that a missing database raises one error box and that the folder dialog fills the
 * save path. Each window is opened with Ui.Open, which answers modal windows and collects message
 * box captions, and is ended with Dispose.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WordDown;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunWritesDefaultsAndSavedSettingsComeBack()
    {
        string folder = Ui.NewFolder();
        List<string> captions = new List<string>();
        FormMain form = Ui.Open(folder, captions);
        // An empty caption list means startup raised no message box.
        Assert.Empty(captions);
        string ini = File.ReadAllText(Path.Combine(folder, "Config.ini"));
        Assert.Contains("[Setting]", ini);
        Assert.Contains("list_BookList_Width_1=204", ini);
        Assert.Contains("TB_IDStart=1", ini);
        Assert.Contains("TB_IDEnd=10", ini);
        Assert.Contains("TB_Bytes=4096", ini);
        Assert.Contains("CB_CheckSize=0", ini);

        // Every value set here differs from the defaults asserted above, so reading it back later
        // proves it came from the saved file.
        Ui.List(form).Columns[3].Width = 77;
        Ui.Get<TextBox>(form, "TB_KeyWord").Text = "年度 报告";
        Ui.Get<TextBox>(form, "TB_IDEnd").Text = "3";
        Ui.Get<TextBox>(form, "TB_SavePath").Text = folder;
        Ui.Get<ComboBox>(form, "TB_Type").Text = "pdf";
        Ui.Get<CheckBox>(form, "CB_CheckSize").Checked = true;
        form.SaveIni();
        form.Dispose();

        // Opening the same folder again makes the new window read the Config.ini that SaveIni
        // wrote.
        FormMain again = Ui.Open(folder);
        Assert.Equal(77, Ui.List(again).Columns[3].Width);
        Assert.Equal("年度 报告", Ui.Get<TextBox>(again, "TB_KeyWord").Text);
        Assert.Equal("3", Ui.Get<TextBox>(again, "TB_IDEnd").Text);
        Assert.Equal(folder, Ui.Get<TextBox>(again, "TB_SavePath").Text);
        Assert.Equal("pdf", Ui.Get<ComboBox>(again, "TB_Type").Text);
        Assert.True(Ui.Get<CheckBox>(again, "CB_CheckSize").Checked);
        Assert.False(Ui.Get<CheckBox>(again, "CB_CheckRepeat").Checked);
        again.Dispose();
    }

    [Fact]
    public void MissingDatabaseShowsTheErrorBox()
    {
        string database = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "WordDown.db");
        // Moving the database beside the test binaries aside makes startup fail; the finally block
        // moves it back so the other tests still find it.
        File.Move(database, database + ".away");
        try
        {
            List<string> captions = new List<string>();
            Ui.Open(Ui.NewFolder(), captions).Dispose();
            Assert.Equal(new[] { "错误,程序无法运行" }, captions);
        }
        finally
        {
            File.Move(database + ".away", database);
        }
    }

    [Fact]
    public void BrowseTakesTheChosenFolder()
    {
        string folder = Ui.NewFolder();
        FormMain form = Ui.Open(folder);
        // The preset path is the one taken, because Answer confirms the dialog while the click's
        // modal call is running.
        Ui.Get<FolderBrowserDialog>(form, "folderBrowserDialog1").SelectedPath = folder;
        Ui.Answer(Ui.Get<Button>(form, "Btn_Chdir").PerformClick);
        Assert.Equal(folder, Ui.Get<TextBox>(form, "TB_SavePath").Text);
        form.Dispose();
    }
}
