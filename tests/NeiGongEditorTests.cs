/*
 * Drives the NeiGong editor of an EditorScene through text commands such as "NeiGongEditor
 * OnClickSave" or "NeiGongEditor/desc text …", then reads back its controls and the rows saved to
 * NeigongData.txt. The commands name an object path followed by a method or a field and its value.
 * Every test starts from the constructor's state: main panel hidden, editor shown and the file
 * loaded. The SceneTest base gives each test its own copy of the data folder, so a save in one
 * test never reaches another. Row 0 comes back unchanged from every save, and the NeiGong with ID
 * 1 sits in row 1.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// 内功编辑器的各项工作与测试脚本，经由示例程序搭建的场景
/// </summary>
public class NeiGongEditorTests : SceneTest
{
    /// <summary>
    /// Parent whose children, named 0, 1, 2 and so on, are the list buttons; their order under it
    /// is the list order.
    /// </summary>
    private const string Buttons = "NeiGongEditor/nameArea/nameAreaContent";
    /// <summary>
    /// These prefixes end in a slash so that a child name or level index can be appended; TrimEnd
    /// drops the slash when the panel itself is checked.
    /// </summary>
    private const string LevelUp = "NeiGongEditor/attributeByLevelUp/";
    private const string Levels = "NeiGongEditor/conditionOnTheLevel/";
    private const string Panel = "NeiGongEditor/conditionOnLevel";

    public NeiGongEditorTests()
    {
        // The editor is shown before OnClickLoad, so each test begins with the file loaded and its
        // first entry selected, as LoadListsEveryNeiGongAndShowsTheFirst checks.
        this.Run("MainPanel SetActive false", "NeiGongEditor SetActive true", "NeiGongEditor OnClickLoad");
    }

    private string[] NeiGongRow(int index)
    {
        // Rows re-reads the file on every call, so this always reflects the latest save.
        return Rows("NeigongData.txt")[index].Split('\t');
    }

    private bool[] GreyLevels()
    {
        // Ten level labels named 0 to 9; true marks a label whose colour passes the Grey check.
        return Enumerable.Range(0, 10).Select(i => this.Grey(Levels + i)).ToArray();
    }

    [Fact]
    public void LoadListsEveryNeiGongAndShowsTheFirst()
    {
        Assert.Equal("九阳神功", this.Get<Text>(Buttons + "/1/Text").text);
        Assert.Equal("1", this.Get<Text>("NeiGongEditor/idText").text);
        Assert.Equal("少林镇寺内功", this.Get<InputField>("NeiGongEditor/desc").text);
        Assert.Equal("5", this.Get<InputField>(LevelUp + "2/inputField").text);
        Assert.Equal("100", this.Get<InputField>("NeiGongEditor/attributeByMaxLevel/1/inputField").text);
        // Only labels 0 and 4 are not grey for the first NeiGong; label 0 goes with condition
        // strings ending in 1, as the row saved in LevelPanelChangesTheLevelEffectsAndTheirColours
        // shows.
        Assert.Equal(new[] { false, true, true, true, false, true, true, true, true, true }, this.GreyLevels());
        Assert.Equal(0, this.Get<Dropdown>(Levels + "zhouTianBUF").value);
    }

    [Fact]
    public void LoadingAgainRereadsTheFileAndListsEachNeiGongOnce()
    {
        this.Run("NeiGongEditor OnClickAdd", "NeiGongEditor/namePanel/nameInput text 太极神功", "NeiGongEditor OnClickConfirm", "NeiGongEditor OnClickLoad");

        // Loading again drops the unsaved 太极神功 and rebuilds the buttons from the file, so the two
        // file entries appear once each.
        Assert.Equal(new[] { "易筋经", "九阳神功" }, this.scene.Find(Buttons).transform.Cast<Transform>().Select(button => button.GetComponent<NeiGongButton>().text.text));
        Assert.Equal("1", this.Get<Text>("NeiGongEditor/idText").text);
    }

    [Fact]
    public void ChoosingAButtonShowsItsNeiGong()
    {
        // Button 1 is the second entry in the list, the one with ID 2.
        this.Run(Buttons + "/1 OnClick");

        Assert.Equal("2", this.Get<Text>("NeiGongEditor/idText").text);
        Assert.Equal("突破后百毒不侵", this.Get<InputField>("NeiGongEditor/upgradeNote").text);
        Assert.False(this.Get<Toggle>(LevelUp + "1").isOn);
        Assert.Equal("8", this.Get<InputField>(LevelUp + "3/inputField").text);
        Assert.False(this.Grey(Levels + "9"));
        Assert.True(this.Grey(Levels + "0"));
        Assert.Equal(1, this.Get<Dropdown>(Levels + "zhouTianBUF").value);
    }

    [Fact]
    public void SaveWritesTheEditedFieldsAndEveryNeiGongHeaderFirst()
    {
        string[] before = Rows("NeigongData.txt");
        this.Run("NeiGongEditor/desc text 天下武功出少林", "NeiGongEditor OnClickSave");

        string[] after = Rows("NeigongData.txt");
        Assert.Equal(before[0], after[0]);
        // Only the edited description changes in row 1; rows 0 and 2 are compared whole and must
        // be identical.
        Assert.Equal(before[1].Replace("少林镇寺内功", "天下武功出少林"), after[1]);
        Assert.Equal(before[2], after[2]);
    }

    [Fact]
    public void AddCopiesTheCurrentNeiGongWithItsLevelEffectsUnderTheNewID()
    {
        // A non-empty name closes the name panel and adds button 2 for a copy with ID 3, the next
        // after the two NeiGongs in the file.
        this.Run("NeiGongEditor OnClickAdd", "NeiGongEditor/namePanel/nameInput text 太极神功", "NeiGongEditor OnClickConfirm");
        Assert.False(this.Active("NeiGongEditor/namePanel"));
        Assert.Equal("太极神功", this.Get<Text>(Buttons + "/2/Text").text);
        Assert.Equal("3", this.Get<Text>("NeiGongEditor/idText").text);

        // This text command carries no value; Confirm then leaves the panel open and adds no
        // button.
        this.Run("NeiGongEditor OnClickAdd", "NeiGongEditor/namePanel/nameInput text", "NeiGongEditor OnClickConfirm");
        Assert.True(this.Active("NeiGongEditor/namePanel"));
        Assert.Null(this.scene.Find(Buttons + "/3"));
        // After selecting button 0 and then the copy again, its zhouTian dropdown reads 0 and the
        // save writes it as row 3.
        this.Run("NeiGongEditor OnClickCancel", Buttons + "/0 OnClick", Buttons + "/2 OnClick", "NeiGongEditor OnClickSave");

        Assert.False(this.Active("NeiGongEditor/namePanel"));
        Assert.Equal(0, this.Get<Dropdown>(Levels + "zhouTianBUF").value);
        Assert.Equal(new[] { "3", "太极神功" }, NeiGongRow(3).Take(2));
        // Every field after ID and name matches row 1, except that each condition string's third
        // number becomes the new ID: (10,0,1,n) is saved as (10,0,3,n), the rewrite RuleTests
        // checks with CorrectBattleConditionString.
        Assert.Equal(NeiGongRow(1).Skip(2).Select(cell => cell.Replace("(10,0,1,", "(10,0,3,")), NeiGongRow(3).Skip(2));
    }

    [Fact]
    public void DeleteRemovesTheNeiGongMovesLaterButtonsUpAndSelectsTheNext()
    {
        // The first button's y is taken before the delete, so the check below shows the next
        // button moved into its place.
        float firstY = this.scene.Find(Buttons + "/0").transform.position.y;
        this.Run("NeiGongEditor OnClickDelete", "NeiGongEditor OnClickSave");

        Assert.Equal("九阳神功", this.Get<Text>(Buttons + "/0/Text").text);
        Assert.Null(this.scene.Find(Buttons + "/1"));
        Assert.Equal(firstY, this.scene.Find(Buttons + "/0").transform.position.y);
        Assert.Equal("2", this.Get<Text>("NeiGongEditor/idText").text);
        // The header row and the one NeiGong left.
        Assert.Equal(2, Rows("NeigongData.txt").Length);
    }

    [Fact]
    public void AttributeTabsSwitchPanelsAndStoreWhatTheyShow()
    {
        // Attribute 7 is ticked with 3 and attribute 8 with the non-number x; OnClickAttribute 1
        // then switches to the max-level tab.
        this.Run(LevelUp + "7 isOn true", LevelUp + "7 OnValueChange", LevelUp + "7/inputField text 3", LevelUp + "8 isOn true", LevelUp + "8/inputField text x", "NeiGongEditor OnClickAttribute 1");
        Assert.False(this.Active(LevelUp.TrimEnd('/')));
        Assert.True(this.Active("NeiGongEditor/attributeByMaxLevel"));

        this.Run("NeiGongEditor/attributeByMaxLevel/1/inputField text 90", "NeiGongEditor OnClickAttribute 2");
        Assert.True(this.Active(Levels.TrimEnd('/')));
        Assert.False(this.Active("NeiGongEditor/attributeByMaxLevel"));

        this.Run(Levels + "zhouTianBUF value 3", "NeiGongEditor OnClickAttribute 0", "NeiGongEditor OnClickSave");
        Assert.True(this.Active(LevelUp.TrimEnd('/')));
        Assert.False(this.Active(Levels.TrimEnd('/')));
        string[] row = NeiGongRow(1);
        // Field 4 gains (7,3) after the existing pairs, while the x for attribute 8 leaves no
        // pair; field 5 has attribute 1 changed from 100 to 90.
        Assert.Equal(new[] { "(1,10)*(2,5)*(7,3)", "(1,90)" }, row.Skip(4).Take(2));
        // Dropdown value 3 is saved in the last field as the text of NeiGongADT.YE_SHOU_ZHI_LI.
        Assert.Equal(NeiGongADT.YE_SHOU_ZHI_LI.ToString(), row.Last());
    }

    [Fact]
    public void LevelPanelChangesTheLevelEffectsAndTheirColours()
    {
        // Opening level 0 fills the panel's three inputs with its effect IDs: one ID and two empty
        // slots.
        this.Run("NeiGongEditor OnClickTheLevel 0");
        Assert.True(this.Active(Panel));
        Assert.Equal(new[] { "910101", string.Empty, string.Empty }, Enumerable.Range(0, 3).Select(i => this.Get<InputField>(Panel + "/" + i).text));

        this.Run(Panel + "/0 text 910003", Panel + "/1 text 910201", Panel + " OnClickOK");
        Assert.False(this.Active(Panel));
        // DeleteOne takes effect at once: the Cancel below does not bring level 4's effect back,
        // and the saved row keeps only the two level 0 IDs.
        this.Run("NeiGongEditor OnClickTheLevel 4", Panel + " OnClickDeleteOne 0");
        Assert.Equal(string.Empty, this.Get<InputField>(Panel + "/0").text);
        Assert.Equal(new[] { false, true, true, true, true, true, true, true, true, true }, this.GreyLevels());

        this.Run(Panel + " OnClickCancel", "NeiGongEditor OnClickSave");
        Assert.False(this.Active(Panel));
        // From field 8 the row pairs each effect ID with its condition string, both now for level
        // 1, and ends with the untouched zhouTian field.
        Assert.Equal(new[] { "910003", "(10,0,1,1)", "910201", "(10,0,1,1)", "910067" }, NeiGongRow(1).Skip(8));

        // Delete removes all effects of level 0, the last level that had any, so all ten labels
        // turn grey.
        this.Run("NeiGongEditor OnClickTheLevel 0", Panel + " OnClickDelete");
        Assert.False(this.Active(Panel));
        Assert.True(this.GreyLevels().All(grey => grey));
    }

    [Fact]
    public void BattleConditionsBackReturnsToTheNeiGongEditor()
    {
        this.Run("NeiGongEditor OnBattleConditionClick");
        Assert.False(this.Active("NeiGongEditor"));
        Assert.True(this.Active("BattleCondition"));

        this.Run("BattleCondition OnClickBack");

        Assert.True(this.Active("NeiGongEditor"));
        Assert.False(this.Active("BattleCondition"));
    }

    [Fact]
    public void BackReturnsToTheMainPanel()
    {
        this.Run("NeiGongEditor OnClickBack");

        Assert.False(this.Active("NeiGongEditor"));
        Assert.True(this.Active("MainPanel"));
    }

    [Fact]
    public void TestLogsItsImagesPositionsOnAwake()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // A fresh EditorScene is built while the console is redirected, so what it prints
            // during construction can be searched.
            new EditorScene();
        }
        finally
        {
            // Console.Out is shared by the whole process, so it is restored even if construction
            // throws.
            Console.SetOut(console);
        }

        Assert.Contains("image的位置是：(480.0, 320.0, 0.0)", output.ToString());
        Assert.Contains("subImage的位置是：(520.0, 300.0, 0.0)", output.ToString());
    }
}
