/*
 * Edits a table of skills that is held in memory and stored in a UTF-16 text file. LoadSkillData
 * reads the file into skillDictionary keyed by id. ShowSkillData builds one button per skill and
 * fills the form from the selected skill. ChooseSkill, OnClickDelete and OnClickConfirm change the
 * selection, which is tracked by currentSkillID and the button field. OnClickSave copies the form
 * into the selected skill and rewrites the file, while OnClickAttribute and OnClickOK move its
 * level-up map between data and the toggle grid. Load must run before Show, and both before
 * handlers that index skillDictionary with currentSkillID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine.UI;

public class SkillEditorManager : MonoBehaviour {
    public Text skillIDText;
    public GameObject buttonPrefab;
    public ScrollRect nameArea;
    public GameObject nameAreaContent;
    public InputField desc;
    public InputField upgradeNote;
    public InputField iconName;
    public Dropdown wearAmsType;
    public Dropdown levelUpStyle;
    public Toggle needToSelectTarget;
    public Dropdown skillType;
    public Dropdown targetType;
    public Dropdown targetArea;
    public InputField range;
    public InputField aoe;
    public InputField damage;
    public InputField useAp;
    public InputField cdTurn;
    public Text attributeAddText;
    public InputField condition;
    public GameObject attributeAddPanel;
    public InputField skillEffectID;
    public BattleConditionManager battleConditionManager;
    public GameObject namePanel;
    public InputField nameInput;
    public GameObject mainPanel;
    public AttributeGrid attributeAdd;

    public bool firstActive = true;

    /// <summary>
    /// Header row of the file, kept unchanged so OnClickSave can write it back as the first line.
    /// </summary>
    private string firstLine;
    private Dictionary<int, Skill> skillDictionary = new Dictionary<int, Skill>();
    private int currentSkillID;
    /// <summary>
    /// Highest id seen so far; new skills get maxSkillID + 1. Nothing here lowers it, so ids of
    /// deleted skills are not reused.
    /// </summary>
    private int maxSkillID;
    List<GameObject> buttonList = new List<GameObject>();
    /// <summary>
    /// Set in Awake so the static ChooseSkill, called from SkillButton, can reach this manager; if
    /// several managers exist, the last one to wake wins.
    /// </summary>
    private static SkillEditorManager instance;
    /// <summary>
    /// Button of the selected skill; OnClickDelete looks it up in buttonList to know which entry to
    /// remove.
    /// </summary>
    private GameObject button;

    void Awake()
    {
        instance = this;
    }


    public void LoadSkillData()
    {
        try
        {
            FileStream fileStream = new FileStream("TextFiles/RoutineNewData.txt", FileMode.Open, FileAccess.ReadWrite);
            if (fileStream != null)
            {
                // Encoding.Unicode is UTF-16 little-endian; OnClickSave writes with the same
                // encoding, so the file round-trips.
                StreamReader streamReader = new StreamReader(fileStream, System.Text.Encoding.Unicode);
                // The first line is a header, not a skill, so it is stored and skipped before the
                // row loop.
                string line = streamReader.ReadLine();
                firstLine = line;
                skillDictionary.Clear();
                currentSkillID = 0;
                line = streamReader.ReadLine();
                while (line != null)
                {
                    Skill skill = new Skill(line);
                    // A duplicate id in the file makes Add throw; the catch below logs it, and the
                    // rows read so far stay in the dictionary.
                    skillDictionary.Add(skill.skillID, skill);
                    line = streamReader.ReadLine();
                }
                streamReader.Close();
                fileStream.Close();

                foreach (KeyValuePair<int, Skill> kp in skillDictionary)
                {
                    // Selects the first id the dictionary enumerates; a key of 0 is passed over,
                    // because 0 here also means "nothing selected yet".
                    if (currentSkillID == 0)
                    {
                        currentSkillID = kp.Key;
                    }

                    if (maxSkillID < kp.Key)
                    {
                        maxSkillID = kp.Key;
                    }
                }
            }
            else
            {
                Debug.Log("无法打开文件，请确定文件是否存在。");
            }
        }
        catch (Exception e)
        {
            // Any parse or I/O failure ends up here and is only logged, which can leave
            // skillDictionary partly filled.
            Debug.Log("读取文件出现异常，异常描述为：" + e.ToString());
        }
    }

    public void ShowSkillData()
    {
        // Old buttons are destroyed first, so reloading does not leave duplicates.
        foreach (GameObject oldButton in buttonList)
        {
            Destroy(oldButton);
        }
        buttonList.Clear();
        int buttonCount = 0;
        foreach (KeyValuePair<int, Skill> kp in skillDictionary)
        {
            GameObject button = Instantiate(buttonPrefab);
            buttonList.Add(button);
            // Buttons are stacked 30 units apart from y = 645, so the third button (buttonCount 2)
            // lands at y = 585. OnClickDelete and OnClickConfirm rely on this 30-unit step. The
            // position is set before SetParent, so it is a world position.
            button.GetComponent<RectTransform>().position = new Vector3(150, 645 - buttonCount * 30, 0);
            button.transform.SetParent(nameAreaContent.transform);
            button.GetComponent<SkillButton>().text.text = kp.Value.name;
            button.GetComponent<SkillButton>().SkillID = kp.Value.skillID;
            // Remembers the selected skill's button so OnClickDelete can find it.
            if (currentSkillID == kp.Key)
            {
                this.button = button;
            }
            buttonCount++;
        }

        skillIDText.text = currentSkillID.ToString();
        // Throws KeyNotFoundException if no skill is loaded, since currentSkillID then names no
        // entry.
        this.desc.text = skillDictionary[currentSkillID].routineTip;
        this.upgradeNote.text = skillDictionary[currentSkillID].upgradeNote;
        this.iconName.text = skillDictionary[currentSkillID].iconName;
        // wearAmsType, levelUpStyle and targetType are stored counting from 1, while dropdown
        // options count from 0, so a stored 2 shows option index 1. skillType and targetArea are
        // stored as the option index itself. OnClickSave applies the reverse offsets.
        this.wearAmsType.value = skillDictionary[currentSkillID].wearAmsType - 1;
        this.levelUpStyle.value = skillDictionary[currentSkillID].levelUpStyle - 1;
        this.needToSelectTarget.isOn = Convert.ToBoolean(skillDictionary[currentSkillID].needToSelectTarget);
        this.skillType.value = skillDictionary[currentSkillID].skillType;
        this.targetType.value = skillDictionary[currentSkillID].targetType - 1;
        this.targetArea.value = skillDictionary[currentSkillID].targetArea;
        this.range.text = skillDictionary[currentSkillID].range.ToString();
        this.aoe.text = skillDictionary[currentSkillID].aoe.ToString();
        this.damage.text = skillDictionary[currentSkillID].damage.ToString();
        this.useAp.text = skillDictionary[currentSkillID].useAp.ToString();
        this.cdTurn.text = skillDictionary[currentSkillID].cdTurn.ToString();
        this.skillEffectID.text = skillDictionary[currentSkillID].skillEffectID;
        this.condition.text = skillDictionary[currentSkillID].condition;

        // The label turns black when the skill has level-up entries and light grey (0.745) when
        // the map is empty.
        if (skillDictionary[currentSkillID].levelUpAdd.Count > 0)
        {
            this.attributeAddText.color = new Color(0, 0, 0);
        }
        else
        {
            this.attributeAddText.color = new Color(0.745f, 0.745f, 0.745f);
        }

        attributeAdd.Init();
    }

    /// <summary>
    /// Ignores ids not in the dictionary. It fills the same fields as ShowSkillData without
    /// rebuilding the buttons.
    /// </summary>
    public static void ChooseSkill(int skillID, GameObject button)
    {
        if (instance.skillDictionary.ContainsKey(skillID))
        {
            instance.currentSkillID = skillID;
            instance.button = button;
            instance.skillIDText.text = instance.currentSkillID.ToString();
            instance.desc.text = instance.skillDictionary[skillID].routineTip;
            instance.upgradeNote.text = instance.skillDictionary[skillID].upgradeNote;
            instance.iconName.text = instance.skillDictionary[skillID].iconName;

            instance.wearAmsType.value = instance.skillDictionary[skillID].wearAmsType - 1;
            instance.levelUpStyle.value = instance.skillDictionary[skillID].levelUpStyle - 1;
            instance.needToSelectTarget.isOn = Convert.ToBoolean(instance.skillDictionary[skillID].needToSelectTarget);
            instance.skillType.value = instance.skillDictionary[skillID].skillType;
            instance.targetType.value = instance.skillDictionary[skillID].targetType - 1;
            instance.targetArea.value = instance.skillDictionary[skillID].targetArea;
            instance.range.text = instance.skillDictionary[skillID].range.ToString();
            instance.aoe.text = instance.skillDictionary[skillID].aoe.ToString();
            instance.damage.text = instance.skillDictionary[skillID].damage.ToString();
            instance.useAp.text = instance.skillDictionary[skillID].useAp.ToString();
            instance.cdTurn.text = instance.skillDictionary[skillID].cdTurn.ToString();
            instance.skillEffectID.text = instance.skillDictionary[skillID].skillEffectID;
            instance.condition.text = instance.skillDictionary[skillID].condition;
            if (instance.skillDictionary[skillID].levelUpAdd.Count > 0)
            {
                instance.attributeAddText.color = new Color(0, 0, 0);
            }
            else
            {
                instance.attributeAddText.color = new Color(0.745f, 0.745f, 0.745f);
            }
        }
    }

    public void OnClickAdd()
    {
        namePanel.SetActive(true);
    }

    public void OnClickSave()
    {
        int rangeValue, aoeValue, damageValue, useApValue, cdTurnValue;
        // All five numeric fields are parsed before anything is assigned, so one bad entry leaves
        // both the skill and the file unchanged.
        if (!int.TryParse(this.range.text, out rangeValue) || !int.TryParse(this.aoe.text, out aoeValue) || !int.TryParse(this.damage.text, out damageValue)
            || !int.TryParse(this.useAp.text, out useApValue) || !int.TryParse(this.cdTurn.text, out cdTurnValue))
        {
            Debug.Log("距离、范围、伤害、消耗AP和冷却回合须填整数，未保存。");
            return;
        }
        // Name and levelUpAdd are not taken from this form; the name comes from OnClickConfirm and
        // the map from OnClickOK.
        skillDictionary[currentSkillID].routineTip = this.desc.text;
        skillDictionary[currentSkillID].upgradeNote = this.upgradeNote.text;
        skillDictionary[currentSkillID].iconName = this.iconName.text;
        skillDictionary[currentSkillID].wearAmsType = this.wearAmsType.value + 1;
        skillDictionary[currentSkillID].levelUpStyle = this.levelUpStyle.value + 1;
        skillDictionary[currentSkillID].needToSelectTarget = Convert.ToInt32(this.needToSelectTarget.isOn);
        skillDictionary[currentSkillID].skillType = this.skillType.value;
        skillDictionary[currentSkillID].targetType = this.targetType.value + 1;
        skillDictionary[currentSkillID].targetArea = this.targetArea.value;
        skillDictionary[currentSkillID].range = rangeValue;
        skillDictionary[currentSkillID].aoe = aoeValue;
        skillDictionary[currentSkillID].damage = damageValue;
        skillDictionary[currentSkillID].useAp = useApValue;
        skillDictionary[currentSkillID].cdTurn = cdTurnValue;
        skillDictionary[currentSkillID].skillEffectID = this.skillEffectID.text;
        skillDictionary[currentSkillID].condition = this.condition.text;

        // FileMode.Create truncates the file. Each skill is then rewritten after the header in
        // dictionary enumeration order, not sorted by id.
        FileStream fileStream = new FileStream("TextFiles/RoutineNewData.txt", FileMode.Create, FileAccess.Write);
        StreamWriter streamWriter = new StreamWriter(fileStream, System.Text.Encoding.Unicode);
        streamWriter.WriteLine(firstLine);
        foreach (KeyValuePair<int, Skill> kp in skillDictionary)
        {
            string line = kp.Value.CreateSkillLine();
            streamWriter.WriteLine(line);
        }
        streamWriter.Close();
        fileStream.Close();
    }

    public void OnClickDelete()
    {
        // buttonList order matches on-screen order, because buttons are appended top to bottom.
        int index = buttonList.IndexOf(button);
        Destroy(buttonList[index]);
        buttonList.RemoveAt(index);
        skillDictionary.Remove(currentSkillID);

        int livingButtonCount = buttonList.Count;
        // Each button after the removed one moves up one 30-unit slot, closing the gap.
        for (int i = index; i < livingButtonCount; i++)
        {
            buttonList[i].transform.Translate(0, 30, 0);
        }
        livingButtonCount = buttonList.Count;

        // Selection moves to the button that took the deleted one's place, or to the new last
        // button if the last was deleted. For example, with five buttons, deleting index 4 leaves
        // four, so index 3 is chosen.
        if (index < livingButtonCount)
        {
            button = buttonList[index];
            currentSkillID = button.GetComponent<SkillButton>().SkillID;
            skillIDText.text = currentSkillID.ToString();
            desc.text = skillDictionary[currentSkillID].routineTip;
            upgradeNote.text = skillDictionary[currentSkillID].upgradeNote;
            iconName.text = skillDictionary[currentSkillID].iconName;
            this.wearAmsType.value = skillDictionary[currentSkillID].wearAmsType - 1;
            this.levelUpStyle.value = skillDictionary[currentSkillID].levelUpStyle - 1;
            this.needToSelectTarget.isOn = Convert.ToBoolean(skillDictionary[currentSkillID].needToSelectTarget);
            this.skillType.value = skillDictionary[currentSkillID].skillType;
            this.targetType.value = skillDictionary[currentSkillID].targetType - 1;
            this.targetArea.value = skillDictionary[currentSkillID].targetArea;
            this.range.text = skillDictionary[currentSkillID].range.ToString();
            this.aoe.text = skillDictionary[currentSkillID].aoe.ToString();
            this.damage.text = skillDictionary[currentSkillID].damage.ToString();
            this.useAp.text = skillDictionary[currentSkillID].useAp.ToString();
            this.cdTurn.text = skillDictionary[currentSkillID].cdTurn.ToString();
            this.skillEffectID.text = skillDictionary[currentSkillID].skillEffectID;
            this.condition.text = skillDictionary[currentSkillID].condition;
            if (skillDictionary[currentSkillID].levelUpAdd.Count > 0)
            {
                this.attributeAddText.color = new Color(0, 0, 0);
            }
            else
            {
                this.attributeAddText.color = new Color(0.745f, 0.745f, 0.745f);
            }
        }
        else if ((index = index - 1) >= 0)
        {
            button = buttonList[index];
            currentSkillID = button.GetComponent<SkillButton>().SkillID;
            skillIDText.text = currentSkillID.ToString();
            desc.text = skillDictionary[currentSkillID].routineTip;
            upgradeNote.text = skillDictionary[currentSkillID].upgradeNote;
            iconName.text = skillDictionary[currentSkillID].iconName;
            this.wearAmsType.value = skillDictionary[currentSkillID].wearAmsType - 1;
            this.levelUpStyle.value = skillDictionary[currentSkillID].levelUpStyle - 1;
            this.needToSelectTarget.isOn = Convert.ToBoolean(skillDictionary[currentSkillID].needToSelectTarget);
            this.skillType.value = skillDictionary[currentSkillID].skillType;
            this.targetType.value = skillDictionary[currentSkillID].targetType - 1;
            this.targetArea.value = skillDictionary[currentSkillID].targetArea;
            this.range.text = skillDictionary[currentSkillID].range.ToString();
            this.aoe.text = skillDictionary[currentSkillID].aoe.ToString();
            this.damage.text = skillDictionary[currentSkillID].damage.ToString();
            this.useAp.text = skillDictionary[currentSkillID].useAp.ToString();
            this.cdTurn.text = skillDictionary[currentSkillID].cdTurn.ToString();
            this.skillEffectID.text = skillDictionary[currentSkillID].skillEffectID;
            this.condition.text = skillDictionary[currentSkillID].condition;
            if (skillDictionary[currentSkillID].levelUpAdd.Count > 0)
            {
                this.attributeAddText.color = new Color(0, 0, 0);
            }
            else
            {
                this.attributeAddText.color = new Color(0.745f, 0.745f, 0.745f);
            }
        }
        else
        {
            //说明没有招式了
            currentSkillID = 0;
        }
    }

    public void OnClickBack()
    {
        // Hides this editor and shows the main panel.
        this.gameObject.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void OnClickLoad()
    {
        // Reloading from disk replaces any unsaved edits in skillDictionary.
        LoadSkillData();
        ShowSkillData();
    }

    public void OnBattleConditionClick()
    {
        gameObject.SetActive(false);
        battleConditionManager.frontPanel = 2;
        battleConditionManager.gameObject.SetActive(true);

        // Battle condition data is loaded and shown only on the first open; later opens reuse what
        // that manager already holds.
        if (battleConditionManager.firstActive)
        {
            battleConditionManager.LoadBattleConditionData();
            battleConditionManager.ShowBattleConditionData();
            battleConditionManager.firstActive = false;
        }
    }

    public void OnClickConfirm()
    {
        // The new skill starts as a copy of the selected one, with its own levelUpAdd map, and
        // then gets the id one past maxSkillID.
        Skill skill = new Skill(skillDictionary[currentSkillID]);
        skill.skillID = ++maxSkillID;

        // With an empty name nothing is added and the name panel stays open.
        if (nameInput.text == string.Empty)
        {
            return;
        }

        skill.name = nameInput.text;
        // Nothing is written to disk here; the new skill reaches the file on the next OnClickSave.
        skillDictionary.Add(skill.skillID, skill);

        GameObject button = Instantiate(buttonPrefab);
        // Placed one 30-unit slot below the last button, which needs at least one existing button,
        // since buttonList[Count - 1] throws on an empty list.
        button.GetComponent<RectTransform>().position = new Vector3(150, buttonList[buttonList.Count - 1].transform.position.y - 30, 0);
        button.transform.SetParent(nameAreaContent.transform);
        button.GetComponent<SkillButton>().text.text = skill.name;
        button.GetComponent<SkillButton>().SkillID = skill.skillID;

        namePanel.SetActive(false);
        buttonList.Add(button);

        this.button = button;
        // The new skill becomes the selection, but only the id label is refreshed; the form
        // already shows the copied template's values, which match it.
        currentSkillID = skill.skillID;
        skillIDText.text = currentSkillID.ToString();
    }

    public void OnClickCancel()
    {
        namePanel.SetActive(false);
    }

    public void OnClickOK()
    {
        // Rebuilds the map from the grid: a toggle that is on with an integer in its field adds
        // that key and value. Toggles that are on with empty or non-integer text are dropped.
        skillDictionary[currentSkillID].levelUpAdd.Clear();

        foreach (KeyValuePair<int, GameObject> kp in attributeAdd.toggleDic)
        {
            int value;
            if (kp.Value.GetComponent<Toggle>().isOn && int.TryParse(kp.Value.GetComponent<ToggleWithInput>().inputField.text, out value))
            {
                skillDictionary[currentSkillID].levelUpAdd.Add(kp.Key, value);
            }
        }
        attributeAdd.gameObject.SetActive(false);
    }

    public void OnClickQuit()
    {
        // Closes the grid without touching the map.
        attributeAdd.gameObject.SetActive(false);
    }

    public void OnClickAttribute()
    {
        // Each toggle is reset first, so values from a previously shown skill do not carry over.
        foreach (KeyValuePair<int, GameObject> kp in attributeAdd.toggleDic)
        {
            kp.Value.GetComponent<Toggle>().isOn = false;
            kp.Value.GetComponent<ToggleWithInput>().inputField.interactable = false;
            kp.Value.GetComponent<ToggleWithInput>().inputField.text = string.Empty;
        }

        foreach (KeyValuePair<int, int> kp in skillDictionary[currentSkillID].levelUpAdd)
        {
            // Map keys with no matching toggle are not shown, and the Clear in OnClickOK then
            // drops them from the map.
            if (attributeAdd.toggleDic.ContainsKey(kp.Key))
            {
                attributeAdd.toggleDic[kp.Key].GetComponent<Toggle>().isOn = true;
                attributeAdd.toggleDic[kp.Key].GetComponent<ToggleWithInput>().inputField.interactable = true;
                attributeAdd.toggleDic[kp.Key].GetComponent<ToggleWithInput>().inputField.text = kp.Value.ToString();
            }
        }

        attributeAdd.gameObject.SetActive(true);
    }
}
