/*
 * Drives the inner-skill editor screen. LoadNeiGongData reads the data file into a dictionary
 * keyed by type ID, and ShowNeiGongData builds one name button per entry and fills the widgets for
 * the current entry. The static methods reach the scene's single manager through instance, which
 * Awake sets; this lets name buttons and the level-condition panel act on the current entry.
 * Widget values are copied back into the current entry only by the Save methods, which run when
 * switching tabs and on save. OnClickSave then rewrites the file as the kept header line plus one
 * CreateStringLine per entry.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 内功编辑器脚本，包含了界面的大部分信息
/// </summary>
public class NeiGongEditorManager : MonoBehaviour
{
    /// <summary>
    /// 内功编辑器中的ID编号说明
    /// </summary>
    public Text idText;
    /// <summary>
    /// 内功名称所在滚动框
    /// </summary>
    public ScrollRect nameArea;
    /// <summary>
    /// 绑定内功按钮的组件
    /// </summary>
    public GameObject nameAreaContent;
    /// <summary>
    /// 内功按钮预制件
    /// </summary>
    public GameObject buttonPrefab;

    /// <summary>
    /// 文件数据读取到的第一行
    /// </summary>
    private string firstLine;
    /// <summary>
    /// 内功备份文件名称（不推荐使用）
    /// </summary>
    [SerializeField]
    private string neiGongFileName = "NeigongData.txt";
    /// <summary>
    /// 用于显示内功数据的字典
    /// </summary>
    Dictionary<int, NeiGongADT> neiGongDic = new Dictionary<int, NeiGongADT>();
    /// <summary>
    /// 所有内功按钮的列表
    /// </summary>
    List<GameObject> buttonList = new List<GameObject>();

    /// <summary>
    /// 当前操作的内功ID
    /// </summary>
    private int currentNeigongTypeID = 0;
    /// <summary>
    /// 当前最大的内功ID
    /// </summary>
    private int maxNeiGongTypeID = 0;

    /// <summary>
    /// 绑定内功描述的InputField
    /// </summary>
    public InputField desc;
    /// <summary>
    /// 绑定内功突破描述的InputField
    /// </summary>
    public InputField upgradeNote;

    /// <summary>
    /// 属性按照升级算的属性容器
    /// </summary>
    public AttributeGrid attributeByLevelUp;
    /// <summary>
    /// 属性按照满级算的属性容器
    /// </summary>
    public AttributeGrid attributeByMaxLevel;

    /// <summary>
    /// 周天状态按钮
    /// </summary>
    public Dropdown zhouTianBUF;

    /// <summary>
    /// 等级效果容器
    /// </summary>
    public GameObject conditionOnTheLevel;

    /// <summary>
    /// 设置对应等级添加效果的显示界面
    /// </summary>
    public ConditionEditorOnLevel conditionOnLevel;

    /// <summary>
    /// 单例类变量
    /// </summary>
    static NeiGongEditorManager instance;

    /// <summary>
    /// 等级按钮的Text列表
    /// </summary>
    public List<Text> levelTextList = new List<Text>();

    /// <summary>
    /// 设定新内功的物体
    /// </summary>
    public GameObject namePanel;
    /// <summary>
    /// 新内功的名称
    /// </summary>
    public InputField nameInput;
    /// <summary>
    /// 当前被选中的按钮
    /// </summary>
    GameObject button;

    /// <summary>
    /// 主面板
    /// </summary>
    public GameObject mainPanel;

    /// <summary>
    /// 战斗情况脚本
    /// </summary>
    public BattleConditionManager battleConditionManager;
    /// <summary>
    /// 为了只打开一次战斗情况编辑器而设置的bool
    /// </summary>
    public bool firstActive = true;

    /// <summary>
    /// 初始化函数
    /// </summary>
    private void Awake()
    {
        // Every static method dereferences instance, so they need Awake to have run on an active
        // manager. A second manager would replace the first one.
        instance = this;
    }

    /// <summary>
    /// 加载内功数据
    /// </summary>
    public void LoadNeiGongData()
    {
        try
        {
            // The relative path, not neiGongFileName, decides which file is read. FileMode.Open
            // throws if the file is missing, and the catch below logs it.
            FileStream file = new FileStream("TextFiles/NeigongData.txt", FileMode.Open, FileAccess.ReadWrite);
            if (file != null)
            {
                // UTF-16 little-endian, the same encoding OnClickSave writes with.
                StreamReader reader = new StreamReader(file, System.Text.Encoding.Unicode);
                string line = reader.ReadLine();
                // The first line is not parsed; it is kept verbatim so OnClickSave can write it
                // back first.
                firstLine = line;
                // maxNeiGongTypeID is not reset here, so across reloads it keeps the highest ID
                // ever seen.
                neiGongDic.Clear();
                currentNeigongTypeID = 0;

                line = reader.ReadLine();
                while (line != null)
                {
                    NeiGongADT neigong = new NeiGongADT(line);
                    // A duplicate type ID or a malformed line throws. The catch then logs it, the
                    // dictionary keeps only the lines read before it, and the ID scan below is
                    // skipped.
                    neiGongDic.Add(neigong.TypeID, neigong);
                    line = reader.ReadLine();
                }
                reader.Close();

                // The current entry becomes the first key the dictionary enumerates, and the
                // maximum is tracked so that OnClickConfirm can assign max + 1 to new entries.
                foreach (KeyValuePair<int, NeiGongADT> pair in neiGongDic)
                {
                    if (currentNeigongTypeID == 0)
                    {
                        currentNeigongTypeID = pair.Key;
                    }
                    if (maxNeiGongTypeID < pair.Key)
                    {
                        maxNeiGongTypeID = pair.Key;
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
            Debug.Log("读取文件出现异常，异常描述为：" + e.ToString());
            return;
        }
    }

    /// <summary>
    /// 显示内功数据基本信息（按钮的显示，描述提示和图片的显示）
    /// </summary>
    public void ShowNeiGongData()
    {
        // Old buttons are destroyed first so a reload does not stack duplicates.
        foreach (GameObject oldButton in buttonList)
        {
            Destroy(oldButton);
        }
        buttonList.Clear();
        int y = 0;
        foreach (KeyValuePair<int, NeiGongADT> pair in neiGongDic)
        {
            GameObject button = Instantiate(buttonPrefab);
            buttonList.Add(button);
            // Rows are spaced 30 units apart from y 585; for example the third entry (y = 2) sits
            // at 525. OnClickDelete and OnClickConfirm assume this spacing.
            button.GetComponent<RectTransform>().position = new Vector3(140, 585 - y * 30);
            button.transform.SetParent(this.nameAreaContent.transform);
            button.GetComponent<NeiGongButton>().text.text = pair.Value.name;
            button.GetComponent<NeiGongButton>().NeiGongID = pair.Value.TypeID;

            if (currentNeigongTypeID == pair.Key)
            {
                // The button of the current entry is remembered so that OnClickDelete knows which
                // row to remove.
                this.button = button;
            }
            y++;
        }

        idText.text = currentNeigongTypeID.ToString();
        // Needs the current ID to be in the dictionary; with no entries loaded this lookup throws.
        desc.text = neiGongDic[currentNeigongTypeID].desc;
        upgradeNote.text = neiGongDic[currentNeigongTypeID].upgradeNote;
        attributeByLevelUp.Init();
        attributeByMaxLevel.Init();
        SetAttributeByLevelUp();
        SetAttributeByMaxLevel();
        SetToLevelUI();
    }

    /// <summary>
    /// 根据数据中升级属性设置Toggle组件
    /// </summary>
    public void SetAttributeByLevelUp()
    {
        // Every child of the grid must carry Toggle and ToggleWithInput. All of them are unchecked
        // and emptied before the current entry's values are applied.
        foreach (Transform transform in attributeByLevelUp.transform)
        {
            transform.gameObject.GetComponent<Toggle>().isOn = false;
            transform.gameObject.GetComponent<ToggleWithInput>().inputField.interactable = false;
            transform.gameObject.GetComponent<ToggleWithInput>().inputField.text = string.Empty;
        }
        foreach (KeyValuePair<int, int> pair in neiGongDic[currentNeigongTypeID].levelUpValue)
        {
            // Attribute 54 is never shown in this grid, even when present in the data.
            if (pair.Key == 54)
                continue;
            if (attributeByLevelUp.toggleDic.ContainsKey(pair.Key))
            {
                attributeByLevelUp.toggleDic[pair.Key].GetComponent<Toggle>().isOn = true;
                attributeByLevelUp.toggleDic[pair.Key].GetComponent<ToggleWithInput>().inputField.interactable = true;
                attributeByLevelUp.toggleDic[pair.Key].GetComponent<ToggleWithInput>().inputField.text = pair.Value.ToString();
            }
        }
    }

    /// <summary>
    /// 当场景内的升级属性显示改变时，保存值到当前内功中
    /// </summary>
    public void SaveAttributeByLevelUp()
    {
        // Clearing first means only keys with a checked toggle, a number that parses and values
        // passing SetLevelUpAttr's checks remain. An undisplayed key such as 54 is dropped unless
        // its toggle is checked again.
        neiGongDic[currentNeigongTypeID].levelUpValue.Clear();
        foreach (KeyValuePair<int, GameObject> pair in attributeByLevelUp.toggleDic)
        {
            if (pair.Value.GetComponent<Toggle>().isOn) // choose 
            {
                ToggleWithInput tWi = pair.Value.GetComponent<ToggleWithInput>();
                int value;
                // A checked toggle holding "abc" or an empty field is skipped. "0" or "-5" parses
                // but is rejected by SetLevelUpAttr.
                if (int.TryParse(tWi.inputField.text, out value))
                {
                    neiGongDic[currentNeigongTypeID].SetLevelUpAttr(pair.Key, value);
                }
            }
        }
    }

    /// <summary>
    /// 根据数据中满级属性设置Toggle组件
    /// </summary>
    public void SetAttributeByMaxLevel()
    {
        // Same reset and fill as SetAttributeByLevelUp, using the max-level grid and map,
        // including the skip of 54.
        foreach (Transform transform in attributeByMaxLevel.transform)
        {
            transform.gameObject.GetComponent<Toggle>().isOn = false;
            transform.gameObject.GetComponent<ToggleWithInput>().inputField.interactable = false;
            transform.gameObject.GetComponent<ToggleWithInput>().inputField.text = string.Empty;
        }
        foreach (KeyValuePair<int, int> pair in neiGongDic[currentNeigongTypeID].maxUpValue)
        {
            if (pair.Key == 54)
                continue;
            if (attributeByMaxLevel.toggleDic.ContainsKey(pair.Key))
            {
                attributeByMaxLevel.toggleDic[pair.Key].GetComponent<Toggle>().isOn = true;
                attributeByMaxLevel.toggleDic[pair.Key].GetComponent<ToggleWithInput>().inputField.interactable = true;
                attributeByMaxLevel.toggleDic[pair.Key].GetComponent<ToggleWithInput>().inputField.text = pair.Value.ToString();
            }
        }
    }
    /// <summary>
    /// 当场景内的满级属性显示改变时，保存值到当前内功中
    /// </summary>
    public void SaveAttributeByMaxLevel()
    {
        // As with the level-up map, anything not backed by a checked toggle with a valid positive
        // value is lost on save.
        neiGongDic[currentNeigongTypeID].maxUpValue.Clear();
        foreach (KeyValuePair<int, GameObject> pair in attributeByMaxLevel.toggleDic)
        {
            if (pair.Value.GetComponent<Toggle>().isOn) // choose 
            {
                ToggleWithInput tWi = pair.Value.GetComponent<ToggleWithInput>();
                int value;
                if (int.TryParse(tWi.inputField.text, out value))
                {
                    neiGongDic[currentNeigongTypeID].SetMaxUpAttr(pair.Key, value);
                }
            }
        }
    }

    /// <summary>
    /// 根据当前内功的突破信息设置显示灰白按键情况
    /// </summary>
    public void SetToLevelUI()
    {
        foreach (Text text in levelTextList)
        {
            // Grey marks a level with no effects; black marks a level with at least one.
            text.color = new Color(0.745f, 0.745f, 0.745f);
        }
        foreach (KeyValuePair<int, string> pair in neiGongDic[currentNeigongTypeID].conditionToEffect)
        {
            // Levels 1..10 map to text indexes 0..9. An unreadable condition gives -1, which
            // becomes -2 and is skipped.
            int level = NeiGongADT.GetDoEffectLevel(pair.Value);
            level--;
            if (level < 0 || level > 9)
                continue;
            levelTextList[level].color = new Color(0, 0, 0);
        }

        // Dropdown order is xiao, da, yuan ying, ye shou, zhi zhu, none. Any unknown value shows
        // as "none" (5), so saving through SaveToLevelData turns it into NO_ZHOU_TIAN.
        switch (neiGongDic[currentNeigongTypeID].zhouTianBUF)
        {
            case NeiGongADT.XIAO_ZHOU_TIAN:
                {
                    zhouTianBUF.value = 0;
                    break;
                }
            case NeiGongADT.DA_ZHOU_TIAN:
                {
                    zhouTianBUF.value = 1;
                    break;
                }
            case NeiGongADT.YUAN_YING_CHU_SHI:
                {
                    zhouTianBUF.value = 2;
                    break;
                }
            case NeiGongADT.YE_SHOU_ZHI_LI:
                {
                    zhouTianBUF.value = 3;
                    break;
                }
            case NeiGongADT.ZHI_ZHU_ZHI_QING:
                {
                    zhouTianBUF.value = 4;
                    break;
                }
            case NeiGongADT.NO_ZHOU_TIAN:
                {
                    zhouTianBUF.value = 5;
                    break;
                }
            default:
                {
                    zhouTianBUF.value = 5;
                    break;
                }
        }
    }

    /// <summary>
    /// 显示界面中的突破设置到当前内功中
    /// </summary>
    public void SaveToLevelData()
    {
        // This is the inverse of the mapping in SetToLevelUI, and an out-of-range index also falls
        // back to NO_ZHOU_TIAN.
        int buf = 0;
        switch (zhouTianBUF.value)
        {
            case 0:
                {
                    buf = NeiGongADT.XIAO_ZHOU_TIAN;
                    break;
                }
            case 1:
                {
                    buf = NeiGongADT.DA_ZHOU_TIAN;
                    break;
                }
            case 2:
                {
                    buf = NeiGongADT.YUAN_YING_CHU_SHI;
                    break;
                }
            case 3:
                {
                    buf = NeiGongADT.YE_SHOU_ZHI_LI;
                    break;
                }
            case 4:
                {
                    buf = NeiGongADT.ZHI_ZHU_ZHI_QING;
                    break;
                }
            case 5:
                {
                    buf = NeiGongADT.NO_ZHOU_TIAN;
                    break;
                }
            default:
                {
                    buf = NeiGongADT.NO_ZHOU_TIAN;
                    break;
                }
        }
        neiGongDic[currentNeigongTypeID].zhouTianBUF = buf;
    }
    #region 静态方法

    /// <summary>
    /// 选择当前需要修改的内功
    /// </summary>
    /// <param name="typeID"></param>
    public static void ChooseNeiGong(int typeID, GameObject button)
    {
        // Unknown IDs are ignored. Switching does not copy the widgets back into the previously
        // selected entry, so unsaved on-screen edits to it are replaced by the new entry's values.
        if (instance.neiGongDic.ContainsKey(typeID))
        {
            instance.currentNeigongTypeID = typeID;
            instance.idText.text = typeID.ToString();
            instance.desc.text = instance.neiGongDic[typeID].desc;
            instance.upgradeNote.text = instance.neiGongDic[typeID].upgradeNote;
            instance.button = button;

            instance.SetAttributeByLevelUp();
            instance.SetAttributeByMaxLevel();
            instance.SetToLevelUI();
        }
    }

    /// <summary>
    /// 设置类战斗条件和效果
    /// </summary>
    /// <param name="level"></param>
    /// <param name="originList"></param>
    /// <param name="newList"></param>
    public static void SetConditionOnTheLevel(int level, List<int> originList, List<int> newList)
    {
        // More than three new IDs, matching the three input fields, or a level outside 1..10
        // rejects the whole call.
        if (newList.Count > 3)
            return;

        if (level < 1 || level > 10)
            return;

        // All original IDs are removed by ID first and the new ones are then added for this level.
        // For example, original [5,6] and new [6,7] leaves 6 and 7 stored at this level, even
        // though 6 was removed and re-added.
        for (int i = 0; i < originList.Count; i++)
        {
            instance.neiGongDic[instance.currentNeigongTypeID].DeleteLevelEffect(level, originList[i]);
        }

        for (int i = 0; i < newList.Count; i++)
        {
            instance.neiGongDic[instance.currentNeigongTypeID].AddLevelEffect(level, newList[i]);
        }

        if (newList.Count > 0)
        {
            // The colour follows only newList; an empty list greys the level.
            instance.levelTextList[level -1].color = new Color(0, 0, 0);
        }
        else
        {
            instance.levelTextList[level - 1].color = new Color(0.745f, 0.745f, 0.745f);
        }
    }

    /// <summary>
    /// 删除满足该等级所有战斗条件和效果
    /// </summary>
    /// <param name="level"></param>
    public static void DeleteConditionOnTheLevel(int level)
    {
        if (level < 1 || level > 10)
            return;
        // Removes every effect whose condition resolves to this level, then greys its text.
        instance.neiGongDic[instance.currentNeigongTypeID].DeleteLevelEffect(level);
        instance.levelTextList[level - 1].color = new Color(0.745f, 0.745f, 0.745f);
    }

    /// <summary>
    /// 删除满足该等级的指定战斗效果
    /// </summary>
    /// <param name="level"></param>
    /// <param name="effectID"></param>
    public static void DeleteConditionOnTheLevel(int level, int effectID)
    {
        // Unlike the overload above, level is not range-checked. It is used as index level - 1
        // only when no effect remains at that level.
        instance.neiGongDic[instance.currentNeigongTypeID].DeleteLevelEffect(level, effectID);
        List<int> temp = instance.neiGongDic[instance.currentNeigongTypeID].GetLevelEffect(level);
        if (temp.Count == 0)
            instance.levelTextList[level - 1].color = new Color(0.745f, 0.745f, 0.745f);
    }
    #endregion
    #region 按钮的方法

    /// <summary>
    /// 查看战斗情况按钮被按下
    /// </summary>
    public void OnBattleConditionClick()
    {
        this.gameObject.SetActive(false);
        battleConditionManager.frontPanel = 1;
        battleConditionManager.gameObject.SetActive(true);
        // The flag makes the battle condition data load and display only on the first visit; later
        // visits reuse what is already shown.
        if (battleConditionManager.firstActive)
        {
            battleConditionManager.LoadBattleConditionData();
            battleConditionManager.ShowBattleConditionData();
            battleConditionManager.firstActive = false;
        }
    }

    /// <summary>
    /// 等级按钮被按下
    /// </summary>
    /// <param name="index"></param>
    public void OnClickTheLevel(int index)
    {
        // index is the zero-based button number, so the level is index + 1. The three fields are
        // cleared, then filled with at most three effect IDs in dictionary order.
        conditionOnLevel.index = index;
        List<int> result = neiGongDic[currentNeigongTypeID].GetLevelEffect(index + 1);
        for (int i = 0; i < 3; i++)
        {
            conditionOnLevel.inputList[i].text = string.Empty;
        }
        for (int i = 0; i < result.Count; i++)
        {
            if (i > 2)
                break;
            conditionOnLevel.inputList[i].text = result[i].ToString();
        }
        conditionOnLevel.Init();
        conditionOnLevel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 导航按钮被按下
    /// </summary>
    /// <param name="index"></param>
    public void OnClickAttribute(int index)
    {
        // Each case copies some widget groups into the current entry, then shows one panel and
        // hides the other two. The default case saves all three groups and shows the level-up
        // grid.
        switch (index)
        {
            case 0: // go to level state
                {
                    this.SaveAttributeByMaxLevel();
                    this.SaveToLevelData();
                    this.attributeByLevelUp.gameObject.SetActive(true);
                    this.attributeByMaxLevel.gameObject.SetActive(false);
                    this.conditionOnTheLevel.SetActive(false);
                    break;
                }
            case 1: // go to the max state
                {
                    this.SaveAttributeByLevelUp();
                    this.SaveToLevelData();
                    this.attributeByLevelUp.gameObject.SetActive(false);
                    this.attributeByMaxLevel.gameObject.SetActive(true);
                    this.conditionOnTheLevel.SetActive(false);
                    break;
                }
            case 2: // go to the level condition state
                {
                    this.SaveAttributeByLevelUp();
                    this.SaveAttributeByMaxLevel();
                    this.attributeByLevelUp.gameObject.SetActive(false);
                    this.attributeByMaxLevel.gameObject.SetActive(false);
                    this.conditionOnTheLevel.SetActive(true);
                    break;
                }
            default:
                {
                    this.SaveAttributeByLevelUp();
                    this.SaveAttributeByMaxLevel();
                    this.SaveToLevelData();
                    this.attributeByLevelUp.gameObject.SetActive(true);
                    this.attributeByMaxLevel.gameObject.SetActive(false);
                    this.conditionOnTheLevel.SetActive(false);
                    break;
                }

        }
    }

    /// <summary>
    /// 添加按钮被按下
    /// </summary>
    public void OnClickAdd()
    {
        this.namePanel.SetActive(true);
    }

    /// <summary>
    /// 删除按钮被按下
    /// </summary>
    public void OnClickDelete()
    {
        // The selected button must be in buttonList; IndexOf would return -1 and the indexing
        // would throw otherwise.
        int index = this.buttonList.IndexOf(button);
        Destroy(this.buttonList[index]);
        this.buttonList.RemoveAt(index);

        this.neiGongDic.Remove(this.currentNeigongTypeID);

        int buttonCount = this.buttonList.Count;
        // Rows after the removed one move up 30 units to close the gap.
        for (int i = index; i < buttonCount; i++)
        {
            this.buttonList[i].transform.Translate(0, 30, 0);
        }

        buttonCount = this.buttonList.Count;
        // Selection moves to the next row, otherwise the previous one. With no rows left, the
        // current ID becomes 0, and later lookups on it throw.
        if (index < buttonCount)
        {
            ChooseNeiGong(this.buttonList[index].GetComponent<NeiGongButton>().NeiGongID, this.buttonList[index]);
        }
        else if ((index - 1) >= 0)
        {
            ChooseNeiGong(this.buttonList[index - 1].GetComponent<NeiGongButton>().NeiGongID, this.buttonList[index - 1]);
        }
        else
        {
            this.currentNeigongTypeID = 0;
        }
    }

    /// <summary>
    /// 保存按钮被按下
    /// </summary>
    public void OnClickSave()
    {
        // The current entry's texts, grids and dropdown are committed first; other entries hold
        // whatever was saved into them earlier.
        this.neiGongDic[this.currentNeigongTypeID].desc = this.desc.text;
        this.neiGongDic[this.currentNeigongTypeID].upgradeNote = this.upgradeNote.text;
        this.SaveAttributeByLevelUp();
        this.SaveAttributeByMaxLevel();
        this.SaveToLevelData();

        string fileName = "TextFiles/NeigongData.txt";
        // FileMode.Create truncates the file, so the whole file is rewritten as header plus one
        // line per entry in dictionary order.
        FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
        StreamWriter writer = new StreamWriter(file, System.Text.Encoding.Unicode);
        writer.WriteLine(this.firstLine);
        foreach (KeyValuePair<int, NeiGongADT> pair in this.neiGongDic)
        {
            string line = pair.Value.CreateStringLine();
            writer.WriteLine(line);
        }
        writer.Close();
        file.Close();
    }

    /// <summary>
    /// 返回按钮被按下
    /// </summary>
    public void OnClickBack()
    {
        this.gameObject.SetActive(false);
        this.mainPanel.SetActive(true);
    }

    /// <summary>
    /// 加载按钮被按下
    /// </summary>
    public void OnClickLoad()
    {
        // Load must precede Show, because Show reads the dictionary and the current ID that Load
        // sets.
        LoadNeiGongData();
        attributeByLevelUp.Init();
        attributeByMaxLevel.Init();
        ShowNeiGongData();
    }

    /// <summary>
    /// 确认添加按钮被按下
    /// </summary>
    public void OnClickConfirm()
    {
        // The new entry deep-copies the current one, including attributes and effects, and gets
        // max + 1. The counter rises before the empty-name check: with max 12, an empty name still
        // uses 13, and the next confirm gets 14.
        NeiGongADT temp = new NeiGongADT(this.neiGongDic[this.currentNeigongTypeID]);
        temp.TypeID = ++this.maxNeiGongTypeID;
        if (this.nameInput.text == string.Empty)
            return;
        temp.name = this.nameInput.text;

        GameObject button = Instantiate(this.buttonPrefab);
        // Placed 30 units below the last row, so at least one button must already exist.
        button.GetComponent<RectTransform>().position = new Vector3(140, this.buttonList[this.buttonList.Count - 1].transform.position.y - 30);
        button.transform.SetParent(this.nameAreaContent.transform);
        button.GetComponent<NeiGongButton>().text.text = temp.name;
        button.GetComponent<NeiGongButton>().NeiGongID = temp.TypeID;

        this.namePanel.SetActive(false);

        // Condition strings copied from the source still name its ID, for example "(10,0,12,5)",
        // and are rewritten here to the new ID.
        temp.CorrectBattleConditionString();

        this.buttonList.Add(button);
        this.button = button;
        this.neiGongDic.Add(temp.TypeID, temp);
        // The widgets are not refreshed because the copy holds the same values the source showed.
        this.currentNeigongTypeID = temp.TypeID;
        this.idText.text = this.currentNeigongTypeID.ToString();
    }

    /// <summary>
    /// 取消添加按钮被按下
    /// </summary>
    public void OnClickCancel()
    {
        this.namePanel.SetActive(false);
    }
    #endregion
}
