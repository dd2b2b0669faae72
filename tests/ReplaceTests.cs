/*
 * Tests the keyword rules edited in FormReplace and applied by FormMain.KeyReplace. OpenRules
 * opens the manager from 替换管理 and deletes every rule first, so each test starts from an empty
 * table. A freshly built FormReplace lists the same rules, which is how Rows checks what was
 * stored. Radio buttons 0, 1 and 2 stand for 禁用, 普通替换 and 正则替换.
 */
using System.Linq;
using System.Windows.Forms;
using WordDown;
using Xunit;

public class ReplaceTests
{
    /// <summary>Opens the rule manager from 替换管理 on an emptied rule table.</summary>
    static FormReplace OpenRules(FormMain form)
    {
        Ui.Get<Button>(form, "BTN_Replace").PerformClick();
        // The newest open FormReplace is the one just shown.
        FormReplace rules = Application.OpenForms.OfType<FormReplace>().Last();
        foreach (ListViewItem item in rules.list_Key.Items)
        {
            item.Selected = true;
        }
        rules.Btn_Del.PerformClick();
        return rules;
    }

    static void Add(FormReplace rules, string key, string replace, string mode)
    {
        Ui.Get<TextBox>(rules, "TB_Key").Text = key;
        Ui.Get<TextBox>(rules, "TB_Replace").Text = replace;
        // mode picks radioButton0, 1 or 2.
        Ui.Get<RadioButton>(rules, "radioButton" + mode).Checked = true;
        Ui.Get<Button>(rules, "Btn_Add").PerformClick();
    }

    static string[] Rows(FormReplace rules)
    {
        rules.List_Key_Refresh();
        // Refreshes the list first, then turns each row into key|replacement|mode by skipping the
        // first subitem.
        return rules.list_Key.Items.Cast<ListViewItem>()
            .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text))).ToArray();
    }

    [Fact]
    public void RulesAreAddedEditedAndDeleted()
    {
        FormMain form = Ui.Open(Ui.NewFolder());
        FormReplace rules = OpenRules(form);
        // An empty key is rejected with a message. A single space is allowed and counts as a rule.
        Add(rules, "", "x", "1");
        Assert.Equal("注意：源关键字不能为空，可为空格...", rules.LBState.Text);
        Add(rules, "旧", "新", "1");
        Add(rules, "a+", "b", "2");
        Add(rules, " ", "", "0");
        Assert.Equal("添加完成,共3条记录", rules.LBState.Text);
        Assert.Equal("", Ui.Get<TextBox>(rules, "TB_Key").Text);
        // A new FormReplace reads the same three rules, in the order they were added.
        Assert.Equal(new[] { "旧|新|普通替换", "a+|b|正则替换", " ||禁用" }, Rows(new FormReplace()));

        ListViewItem second = rules.list_Key.Items[1];
        second.Selected = true;
        // Clicking a selected row loads it into the boxes and mode buttons and shows Btn_Save for
        // editing.
        Ui.Raise(rules.list_Key, "OnClick", System.EventArgs.Empty);
        Assert.Equal("a+", Ui.Get<TextBox>(rules, "TB_Key").Text);
        Assert.True(Ui.Get<RadioButton>(rules, "radioButton2").Checked);
        Assert.True(Ui.Get<Button>(rules, "Btn_Save").Visible);
        Ui.Get<TextBox>(rules, "TB_Replace").Text = "c";
        Ui.Get<RadioButton>(rules, "radioButton0").Checked = true;
        Ui.Get<Button>(rules, "Btn_Save").PerformClick();
        Assert.Equal("保存完成,共3条记录", rules.LBState.Text);
        Assert.False(Ui.Get<Button>(rules, "Btn_Save").Visible);
        Assert.Equal(new[] { "旧|新|普通替换", "a+|c|禁用", " ||禁用" }, Rows(new FormReplace()));

        rules.list_Key.Items[0].Selected = true;
        Ui.Raise(rules.list_Key, "OnClick", System.EventArgs.Empty);
        // Cancel leaves edit mode, hides itself and clears the boxes.
        Ui.Get<Button>(rules, "Btn_Cancel").PerformClick();
        Assert.False(Ui.Get<Button>(rules, "Btn_Cancel").Visible);
        Assert.Equal("", Ui.Get<TextBox>(rules, "TB_Key").Text);

        foreach (ListViewItem item in rules.list_Key.Items)
        {
            // Selects rows 0 and 2, so only the a+ rule remains.
            item.Selected = item.Index != 1;
        }
        rules.Btn_Del.PerformClick();
        Assert.Equal("执行删除操作完毕，现共1条记录", rules.LBState.Text);
        Assert.Equal(new[] { "a+|c|禁用" }, Rows(new FormReplace()));

        rules.BtnCancel.PerformClick();
        Assert.True(rules.IsDisposed);
        // Reopening and clearing leaves an empty rule table for later tests.
        OpenRules(form).Dispose();
        form.Dispose();
    }

    [Fact]
    public void EnabledRulesRewriteTextByTheirMode()
    {
        FormMain form = Ui.Open(Ui.NewFolder());
        FormReplace rules = OpenRules(form);
        try
        {
            // Example: the plain rule removes ".", giving v12and3. The regex \d+ then gives
            // v#and#. The disabled and→or rule is skipped.
            Add(rules, ".", "", "1");
            Add(rules, "\\d+", "#", "2");
            Add(rules, "and", "or", "0");
            Assert.Equal("v#and#", form.KeyReplace("v.12and3."));

            // The invalid pattern "(" makes that regex rule fail. The other rules still apply, and
            // the status bar reports 替换关键字时出错...
            Add(rules, "(", "", "2");
            Assert.Equal("v#and#", form.KeyReplace("v.12and3."));
            Assert.StartsWith("替换关键字时出错...", Ui.Get<StatusStrip>(form, "StateBar").Items[0].Text);
        }
        finally
        {
            // Runs even if an assertion fails, so the rule table is always emptied again.
            rules.Dispose();
            OpenRules(form).Dispose();
            form.Dispose();
        }
    }
}
