/*
 * Drives the skill editor of an EditorScene through the same kind of text commands as the NeiGong
 * tests, then checks its controls and the rows saved to RoutineNewData.txt. Row 0 comes back
 * unchanged from saves, and rows 1 to 3 hold the skills with IDs 1 to 3. The constructor hides the
 * main panel, shows the editor and loads the file, so each test starts with skill 1 selected. Grid
 * is the prefix of the attribute grid, whose numbered children each pair a toggle with an input
 * field.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// 招式编辑器的各项工作，经由示例程序搭建的场景
/// </summary>
public class SkillEditorTests : SceneTest
{
    private const string Buttons = "SkillEditor/nameArea/nameAreaContent";
    private const string Grid = "SkillEditor/attributeAddPanel/attributeAdd/";

    public SkillEditorTests()
    {
        this.Run("MainPanel SetActive false", "SkillEditor SetActive true", "SkillEditor OnClickLoad");
    }

    private string ButtonName(int index)
    {
        return this.Get<Text>(Buttons + "/" + index + "/Text").text;
    }

    private string[] SkillRow(int index)
    {
        return Rows("RoutineNewData.txt")[index].Split('\t');
    }

    [Fact]
    public void LoadListsEverySkillAndShowsTheFirst()
    {
        // The three skills in file order, and no further buttons.
        Assert.Equal(new[] { "太祖长拳", "落英神剑掌", "狮子吼" }, Enumerable.Range(0, 3).Select(this.ButtonName));
        Assert.Equal(3, this.scene.Find(Buttons).transform.Cast<Transform>().Count());
        Assert.Equal("1", this.Get<Text>("SkillEditor/skillIDText").text);
        Assert.Equal("拳势刚猛，步步进逼", this.Get<InputField>("SkillEditor/desc").text);
        Assert.True(this.Get<Toggle>("SkillEditor/needToSelectTarget").isOn);
        Assert.False(this.Grey("SkillEditor/attributeAddText"));
    }

    [Fact]
    public void LoadingAgainRereadsTheFileAndListsEachSkillOnce()
    {
        this.Run("SkillEditor OnClickAdd", "SkillEditor/namePanel/nameInput text 新拳法", "SkillEditor OnClickConfirm", "SkillEditor OnClickLoad");

        // Loading again drops the unsaved copy and rebuilds the list from the file, so the three
        // skills appear once each.
        Assert.Equal(new[] { "太祖长拳", "落英神剑掌", "狮子吼" }, this.scene.Find(Buttons).transform.Cast<Transform>().Select(button => button.GetComponent<SkillButton>().text.text));
        Assert.Equal("1", this.Get<Text>("SkillEditor/skillIDText").text);
    }

    [Fact]
    public void ChoosingAButtonShowsItsSkill()
    {
        this.Run(Buttons + "/1 OnClick");

        Assert.Equal("2", this.Get<Text>("SkillEditor/skillIDText").text);
        Assert.Equal("掌影纷飞如落英", this.Get<InputField>("SkillEditor/desc").text);
        Assert.Equal(1, this.Get<Dropdown>("SkillEditor/wearAmsType").value);
        Assert.Equal("150", this.Get<InputField>("SkillEditor/damage").text);
        Assert.True(this.Grey("SkillEditor/attributeAddText"));
    }

    [Fact]
    public void SaveWritesTheEditedFieldsAndEverySkillHeaderFirst()
    {
        string[] before = Rows("RoutineNewData.txt");
        // In row 1 damage goes from 100 to 120, and two other fields change, one from 1 to 0 and
        // one from 1 to 2; the rest of the row stays as it was.
        this.Run("SkillEditor/damage text 120", "SkillEditor/targetType value 1", "SkillEditor/needToSelectTarget isOn false", "SkillEditor OnClickSave");

        string[] after = Rows("RoutineNewData.txt");
        Assert.Equal(before[0], after[0]);
        Assert.Equal(before.Skip(2), after.Skip(2));
        Assert.Equal(before[1].Replace("\t1\t1\t0\t1\t0\t1\t0\t100\t", "\t1\t0\t0\t2\t0\t1\t0\t120\t"), after[1]);
    }

    [Fact]
    public void SaveRefusesANumericFieldThatIsNoIntegerAndChangesNothing()
    {
        string[] before = Rows("RoutineNewData.txt");
        // Range gets 一, which is not an integer, so the save is refused; after switching to skill
        // 2 and back, the description shows its file value again, so the unsaved edit is gone too.
        this.Run("SkillEditor/desc text 拳法", "SkillEditor/range text 一", "SkillEditor OnClickSave", Buttons + "/1 OnClick", Buttons + "/0 OnClick");

        Assert.Equal("拳势刚猛，步步进逼", this.Get<InputField>("SkillEditor/desc").text);
        Assert.Equal(before, Rows("RoutineNewData.txt"));
    }

    [Fact]
    public void AddCopiesTheCurrentSkillUnderTheNextIDWithTheTypedName()
    {
        // The copy gets ID 4, one past the three in the file, and button index 3.
        this.Run("SkillEditor OnClickAdd", "SkillEditor/namePanel/nameInput text 新拳法", "SkillEditor OnClickConfirm");
        Assert.False(this.Active("SkillEditor/namePanel"));
        Assert.Equal("新拳法", this.ButtonName(3));
        Assert.Equal("4", this.Get<Text>("SkillEditor/skillIDText").text);

        // This text command carries no value; Confirm then leaves the name panel open and adds no
        // button.
        this.Run("SkillEditor OnClickAdd", "SkillEditor/namePanel/nameInput text", "SkillEditor OnClickConfirm");
        Assert.True(this.Active("SkillEditor/namePanel"));
        Assert.Null(this.scene.Find(Buttons + "/4"));
        this.Run("SkillEditor OnClickCancel", "SkillEditor OnClickSave");

        Assert.False(this.Active("SkillEditor/namePanel"));
        Assert.Equal(5, Rows("RoutineNewData.txt").Length);
        // The copy matches skill 1 in every field after ID and name.
        Assert.Equal(SkillRow(1).Skip(2), SkillRow(4).Skip(2));
        Assert.Equal(new[] { "4", "新拳法" }, SkillRow(4).Take(2));
    }

    [Fact]
    public void DeleteRemovesTheSkillMovesLaterButtonsUpAndSelectsTheNext()
    {
        // The first button's y is taken before the delete, to show the next button moved into its
        // place.
        float firstY = this.scene.Find(Buttons + "/0").transform.position.y;
        this.Run("SkillEditor OnClickDelete", "SkillEditor OnClickSave");

        Assert.Equal(new[] { "落英神剑掌", "狮子吼" }, Enumerable.Range(0, 2).Select(this.ButtonName));
        Assert.Null(this.scene.Find(Buttons + "/2"));
        Assert.Equal(firstY, this.scene.Find(Buttons + "/0").transform.position.y);
        Assert.Equal("2", this.Get<Text>("SkillEditor/skillIDText").text);
        // The remaining skills keep IDs 2 and 3; they are not renumbered.
        Assert.Equal(new[] { "2", "3" }, Rows("RoutineNewData.txt").Skip(1).Select(row => row.Split('\t')[0]));
    }

    [Fact]
    public void AttributeGridShowsTheAddsAndOKStoresTheTickedValues()
    {
        // Opening the grid ticks each attribute skill 1 has and shows its value, here 2 for
        // attribute 3; unticked attributes have read-only inputs.
        this.Run("SkillEditor OnClickAttribute");
        Assert.True(this.Active(Grid.TrimEnd('/')));
        Assert.True(this.Get<Toggle>(Grid + "3").isOn);
        Assert.Equal("2", this.Get<InputField>(Grid + "3/inputField").text);
        Assert.False(this.Get<InputField>(Grid + "4/inputField").interactable);

        // The field becomes editable only after OnValueChange, which is sent as a separate command
        // after isOn.
        this.Run(Grid + "4 isOn true", Grid + "4 OnValueChange");
        Assert.True(this.Get<InputField>(Grid + "4/inputField").interactable);
        // Attribute 2 is ticked without OnValueChange and 1 is unticked; the saved pairs are
        // (3,2)*(4,7), so 1 is dropped and 2 adds no pair.
        this.Run(Grid + "4/inputField text 7", Grid + "2 isOn true", Grid + "1 isOn false", Grid + "1 OnValueChange", "SkillEditor OnClickOK", "SkillEditor OnClickSave");

        Assert.False(this.Active(Grid.TrimEnd('/')));
        Assert.False(this.Get<InputField>(Grid + "1/inputField").interactable);
        Assert.Equal("(3,2)*(4,7)", SkillRow(1)[8]);
    }

    [Fact]
    public void QuitClosesTheGridWithoutChangingTheSkill()
    {
        // Quit discards the unticking of 1, so saved field 8 keeps (1,5)*(3,2).
        this.Run("SkillEditor OnClickAttribute", Grid + "1 isOn false", "SkillEditor OnClickQuit", "SkillEditor OnClickSave");

        Assert.False(this.Active(Grid.TrimEnd('/')));
        Assert.Equal("(1,5)*(3,2)", SkillRow(1)[8]);
    }

    [Fact]
    public void BattleConditionsAreShownOnceLoadedAndBackReturnsToTheSkillEditor()
    {
        this.Run("SkillEditor OnBattleConditionClick");
        Assert.False(this.Active("SkillEditor"));
        Assert.True(this.Active("BattleCondition"));
        // Each child of the content list shows one file row as tab-separated text.
        Assert.Equal("910002\t落英\t范围内敌人闪避降低", this.Get<Text>("BattleCondition/content/1").text);

        // Opening the list a second time must not add the rows again: the child count still equals
        // the file's rows minus one.
        this.Run("BattleCondition OnClickBack", "SkillEditor OnBattleConditionClick", "BattleCondition OnClickBack");

        Assert.Equal(Rows("BattleConditionData.txt").Length - 1, this.scene.Find("BattleCondition/content").transform.Cast<Transform>().Count());
        Assert.True(this.Active("SkillEditor"));
        Assert.False(this.Active("BattleCondition"));
    }

    [Fact]
    public void BackReturnsToTheMainPanel()
    {
        this.Run("SkillEditor OnClickBack");

        Assert.False(this.Active("SkillEditor"));
        Assert.True(this.Active("MainPanel"));
    }
}
