/*
 * Holds one inner-skill record and converts it to and from one tab-separated text line.
 * AnalyseLine and the private block parser read the line, and CreateStringLine writes the same
 * field order back out. The record has its type ID, texts, two attribute-to-value maps and a map
 * from battle effect ID to a condition string in the form "(a,b,typeID,level)". The level helpers
 * read and write the fourth field of that condition string, and CorrectBattleConditionString
 * rewrites its third field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 保存内功相关数据，并满足输入输出的功能
/// </summary>
public class NeiGongADT
{
    /// <summary>
    /// 内功类型ID
    /// </summary>
    int typeID;
    /// <summary>
    /// 内功名称
    /// </summary>
    public string name;
    /// <summary>
    /// 内功修炼描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 内功提示
    /// </summary>
    public string upgradeNote;
    /// <summary>
    /// 贡献总值
    /// </summary>
    public int exp;
    /// <summary>
    /// 图片（压缩文件）
    /// </summary>
    public string image;

    /// <summary>
    /// 周天BUF值
    /// </summary>
    public int zhouTianBUF;

    /// <summary>
    /// 升级属性增加
    /// </summary>
    public Dictionary<int, int> levelUpValue = new Dictionary<int, int>();
    /// <summary>
    /// 满级属性增加
    /// </summary>
    public Dictionary<int, int> maxUpValue = new Dictionary<int, int>();

    /// <summary>
    /// 特定等级满足条件时的战斗ID
    /// </summary>
    public Dictionary<int, string> conditionToEffect = new Dictionary<int, string>();

    /// <summary>
    /// 无周天效果
    /// </summary>
    public const int NO_ZHOU_TIAN = 0;
    /// <summary>
    /// 小周天增幅效果ID
    /// </summary>
    public const int XIAO_ZHOU_TIAN = 910067;
    /// <summary>
    /// 大周天增幅效果ID
    /// </summary>
    public const int DA_ZHOU_TIAN = 910068;
    /// <summary>
    /// 元婴出世增幅效果ID
    /// </summary>
    public const int YUAN_YING_CHU_SHI = 910069;
    /// <summary>
    /// 夜守之力增幅效果ID
    /// </summary>
    public const int YE_SHOU_ZHI_LI = 910167;
    /// <summary>
    /// 止殊之情增幅效果ID
    /// </summary>
    public const int ZHI_ZHU_ZHI_QING = 910149;

    /// <summary>
    /// Used by AnalyseLine as a blank target; the three dictionaries start empty from their field
    /// initializers.
    /// </summary>
    public NeiGongADT() { }
    public NeiGongADT(string fileLine)
    {
        // Parsing goes through a throwaway instance, and its dictionaries are taken over by
        // reference rather than copied.
        NeiGongADT neigong = AnalyseLine(fileLine);
        this.typeID = neigong.typeID;
        this.name = neigong.name;
        this.desc = neigong.desc;
        this.upgradeNote = neigong.upgradeNote;
        this.levelUpValue = neigong.levelUpValue;
        this.maxUpValue = neigong.maxUpValue;
        this.exp = neigong.exp;
        this.image = neigong.image;
        this.conditionToEffect = neigong.conditionToEffect;
        this.zhouTianBUF = neigong.zhouTianBUF;
    }
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="type">内功ID</param>
    /// <param name="name">内功名称</param>
    /// <param name="desc">内功描述</param>
    /// <param name="upgradeNote">突破描述</param>
    /// <param name="levelUp">升级属性</param>
    /// <param name="maxUp">满级属性</param>
    /// <param name="exp">贡献值总和</param>
    /// <param name="image">图片文件名</param>
    /// <param name="condition">条件列表（战斗ID，等级）</param>
    public NeiGongADT(int type, string name, string desc, string upgradeNote, 
        Dictionary<int, int> levelUp, Dictionary<int, int> maxUp, int exp, string image, Dictionary<int, string> condition)
    {
        // zhouTianBUF is not set here, so it stays 0 (NO_ZHOU_TIAN). The caller's dictionaries are
        // stored by reference, so later edits through either holder affect both.
        this.typeID = type;
        this.name = name;
        this.desc = desc;
        this.upgradeNote = upgradeNote;
        this.levelUpValue = levelUp;
        this.maxUpValue = maxUp;
        this.exp = exp;
        this.image = image;
        this.conditionToEffect = condition;
    }

    /// <summary>
    /// 拷贝构造函数
    /// </summary>
    /// <param name="neigong"></param>
    public NeiGongADT(NeiGongADT neigong)
    {
        this.typeID = neigong.TypeID;
        this.name = neigong.name;
        this.desc = neigong.desc;
        this.upgradeNote = neigong.upgradeNote;

        // Each dictionary is rebuilt entry by entry, so editing the copy leaves the source record
        // unchanged; the editor relies on this when it clones an entry into a new one.
        Dictionary<int, int> tempLevelUp = new Dictionary<int, int>();
        foreach (KeyValuePair<int, int> pair in neigong.levelUpValue)
        {
            tempLevelUp.Add(pair.Key, pair.Value);
        }
        this.levelUpValue = tempLevelUp;

        Dictionary<int, int> tempMaxUp = new Dictionary<int, int>();
        foreach (KeyValuePair<int, int> pair in neigong.maxUpValue)
        {
            tempMaxUp.Add(pair.Key, pair.Value);
        }
        this.maxUpValue = tempMaxUp;

        this.exp = neigong.exp;

        this.image = neigong.image;
        this.zhouTianBUF = neigong.zhouTianBUF;

        Dictionary<int, string> tempCondition = new Dictionary<int, string>();
        foreach (KeyValuePair<int, string> pair in neigong.conditionToEffect)
        {
            tempCondition.Add(pair.Key, pair.Value);
        }
        this.conditionToEffect = tempCondition;
    }

    /// <summary>
    /// 内功ID Get/Set方法
    /// </summary>
    public int TypeID
    {
        get { return typeID; }
        set { typeID = value; }
    }

    /// <summary>
    /// 解析一行数据转化为内功类型
    /// </summary>
    /// <param name="line"></param>
    /// <returns></returns>
    public NeiGongADT AnalyseLine(string line)
    {
        NeiGongADT temp = new NeiGongADT();

        // Field order: 0 ID, 1 name, 2 description, 3 upgrade note, 4 level-up blocks, 5 max-level
        // blocks, 6 exp, 7 image, then effect ID and condition pairs, ended by a zhou-tian value.
        string[] elements = line.Split('\t');
        temp.typeID = Convert.ToInt32(elements[0]);
        temp.name = elements[1];
        temp.desc = elements[2];
        temp.upgradeNote = elements[3];

        int blockCount;
        int perBlockCount;
        List<int> element;
        this.BattleConditionOnLevelAnalyse(elements[4], out blockCount, out perBlockCount, out element);
        // Only two-number blocks are stored as attribute and value. For example "(3,10)*(7,25)"
        // gives {3:10, 7:25}. perBlockCount reflects only the last block, and an empty field
        // yields 0, so nothing is added.
        if (perBlockCount == 2)
        {
            for (int j = 0; j < element.Count; j += 2)
            {
                temp.levelUpValue.Add(element[j], element[j + 1]);
            }
        }

        Debug.Log(temp.name);
        this.BattleConditionOnLevelAnalyse(elements[5], out blockCount, out perBlockCount, out element);
        if (perBlockCount == 2)
        {
            for (int j = 0; j < element.Count; j += 2)
            {
                temp.maxUpValue.Add(element[j], element[j + 1]);
            }
        }

        temp.exp = Convert.ToInt32(elements[6]);

        temp.image = elements[7];

        for (int i = 8; i < elements.Length; i++)
        {
            // Comparison is by exact text, so "0" counts as NO_ZHOU_TIAN. The first match ends the
            // scan, and any field after it is ignored.
            if (elements[i] == XIAO_ZHOU_TIAN.ToString() || elements[i] == DA_ZHOU_TIAN.ToString()
                || elements[i] == YUAN_YING_CHU_SHI.ToString() || elements[i] == YE_SHOU_ZHI_LI.ToString()
                || elements[i] == ZHI_ZHU_ZHI_QING.ToString() || elements[i] == NO_ZHOU_TIAN.ToString())
            {
                temp.zhouTianBUF = Convert.ToInt32(elements[i]);
                break;
            }
            else if (elements[i] == string.Empty)
            {
                continue;
            }
            else if (elements[i][0] != '(')
            {
                // A plain number is an effect ID whose condition is the next field, and i++ steps
                // over that field. For example "910001", "(10,0,3,5)" maps 910001 to "(10,0,3,5)".
                // A field starting with '(' that was not consumed this way is passed over.
                temp.conditionToEffect.Add(Convert.ToInt32(elements[i]), elements[i + 1]);
                i++;
            }
        }
        return temp;
    }

    /// <summary>
    /// 获取达到某个等级增加的效果字符串
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int GetDoEffectLevel(string str)
    {
        // Example: "(10,0,3,5)" loses its brackets, splits into four parts and yields level 3. A
        // missing bracket, a part count other than four, or a level outside 1..10 gives -1.
        if (str[0] != '(' || str[str.Length - 1] != ')')
            return -1;
        else
        {
            string temp = str.Substring(1, str.Length - 2);
            string[] elements = temp.Split(',');
            if (elements.Length != 4)
                return -1;
            else
            {
                int result = Convert.ToInt32(elements[3]);
                if (result < 1 || result > 10)
                    return -1;
                else
                    return result;
            }
        }
    }

    /// <summary>
    /// 获取对应等级时的战斗效果ID列表
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public List<int> GetLevelEffect(int level)
    {
        List<int> result = new List<int>();
        // Collects every effect whose condition string resolves to the level, in the dictionary's
        // enumeration order. Strings that give -1 never match a valid level.
        foreach (KeyValuePair<int, string> pair in this.conditionToEffect)
        {
            if (GetDoEffectLevel(pair.Value) == level)
            {
                result.Add(pair.Key);
            }
        }
        return result;
    }

    /// <summary>
    /// 添加战斗ID效果
    /// </summary>
    /// <param name="level"></param>
    /// <param name="effectID"></param>
    public void AddLevelEffect(int level, int effectID)
    {
        // An ID already present keeps its old condition string, even if that string names a
        // different level. A new ID gets "(10,0,typeID,level)".
        if (!this.conditionToEffect.ContainsKey(effectID))
            this.conditionToEffect.Add(effectID, "(10,0," + typeID.ToString() + "," + level.ToString() + ")");
    }

    /// <summary>
    /// 删除一个等级的所有战斗效果
    /// </summary>
    /// <param name="level"></param>
    public void DeleteLevelEffect(int level)
    {
        List<int> temp = this.GetLevelEffect(level);
        for (int i = 0; i < temp.Count; i++)
        {
            this.conditionToEffect.Remove(temp[i]);
        }
    }

    /// <summary>
    /// 删除一个战斗ID类型
    /// </summary>
    /// <param name="level"></param>
    /// <param name="effectID"></param>
    public void DeleteLevelEffect(int level, int effectID)
    {
        // The level argument is not consulted; the effect is removed by ID wherever it sits.
        if (this.conditionToEffect.ContainsKey(effectID))
            this.conditionToEffect.Remove(effectID);
    }

    /// <summary>
    /// 设置内功升级某个属性的值
    /// </summary>
    /// <param name="attrID"></param>
    /// <param name="value"></param>
    public void SetLevelUpAttr(int attrID, int value)
    {
        // Attribute IDs outside 0..60 and values of zero or less are ignored silently. Otherwise
        // the value is inserted or overwritten.
        if (attrID < 0)
            return;
        if (attrID > 60)
            return;
        if (value <= 0)
            return;
        if (this.levelUpValue.ContainsKey(attrID))
            this.levelUpValue[attrID] = value;
        else
            this.levelUpValue.Add(attrID, value);
    }

    /// <summary>
    /// 设置内功满级某个属性的值
    /// </summary>
    /// <param name="attrID"></param>
    /// <param name="value"></param>
    public void SetMaxUpAttr(int attrID, int value)
    {
        // The same rules as SetLevelUpAttr apply, here to the max-level map.
        if (attrID < 0)
            return;
        if (attrID > 60)
            return;
        if (value <= 0)
            return;
        if (this.maxUpValue.ContainsKey(attrID))
            this.maxUpValue[attrID] = value;
        else
            this.maxUpValue.Add(attrID, value);
    }

    /// <summary>
    /// 根据内功的属性变化创建一个字符串
    /// </summary>
    /// <returns></returns>
    public string CreateStringLine()
    {
        // Appending to a null string works because string concatenation treats null as empty.
        string result = null;
        result += typeID.ToString();
        result += '\t';
        result += this.name;
        result += '\t';
        result += this.desc;
        result += '\t';
        result += this.upgradeNote;
        result += '\t';
        foreach (KeyValuePair<int, int> pair in this.levelUpValue)
        {
            result += '(';
            result += pair.Key.ToString();
            result += ',';
            result += pair.Value.ToString();
            result += ')';
            result += '*';
        }
        // Drops the separator after the last block. If the map is empty, nothing is trimmed and
        // the field stays empty.
        result = result.TrimEnd('*');
        result += '\t';

        foreach (KeyValuePair<int, int> pair in this.maxUpValue)
        {
            result += '(';
            result += pair.Key.ToString();
            result += ',';
            result += pair.Value.ToString();
            result += ')';
            result += '*';
        }
        result = result.TrimEnd('*');
        result += '\t';

        result += this.exp.ToString();
        result += '\t';
        result += this.image;
        result += '\t';
        // Each effect is written as ID, tab, condition string, tab, mirroring the pairs
        // AnalyseLine reads.
        foreach (KeyValuePair<int, string> pair in this.conditionToEffect)
        {
            result += pair.Key.ToString();
            result += '\t';
            result += pair.Value;
            result += '\t';
        }
        // Removes the last trailing tab before the zhou-tian value. Example:
        // "3\tN\tD\tU\t(3,10)*(7,25)\t(1,5)\t100\timg\t910001\t(10,0,3,5)\t910067".
        result = result.Substring(0, result.Length - 1);
        result += '\t';
        result += zhouTianBUF.ToString();
        return result;
    }

    /// <summary>
    /// Puts this record's type ID into the third field of every condition string, for example
    /// "(10,0,3,5)" with typeID 13 becomes "(10,0,13,5)".
    /// </summary>
    public void CorrectBattleConditionString()
    {
        Dictionary<int, string> temp = new Dictionary<int, string>();
        foreach (KeyValuePair<int, string> pair in this.conditionToEffect)
        {
            // The raw value still has its brackets, so part 0 is "(10" and part 3 is "5)".
            // Rejoining the parts keeps the brackets, and a string with fewer than four parts
            // throws.
            string[] parameters = pair.Value.Split(',');
            parameters[2] = this.typeID.ToString();
            temp.Add(pair.Key, parameters[0] + "," + parameters[1] + "," + parameters[2] + "," + parameters[3]);
        }
        // Clear empties the old dictionary object itself, so any other holder of that same
        // reference sees it empty.
        this.conditionToEffect.Clear();
        this.conditionToEffect = temp;
    }

    /// <summary>
    /// 分析BattleCondition对应的等级字符串
    /// </summary>
    /// <param name="line"></param>
    /// <param name="blockCount"></param>
    /// <param name="perBlockCount"></param>
    /// <param name="element"></param>
    private void BattleConditionOnLevelAnalyse(string line, out int blockCount, out int perBlockCount, out List<int> element)
    {
        blockCount = 0;
        perBlockCount = 0;
        element = new List<int>();
        // Blocks are separated by '*'. Empty entries are removed, so an empty field gives zero
        // blocks.
        string[] lines = line.Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);

        blockCount = lines.Length;
        for (int i = 0; i < blockCount; i++)
        {
            int length = lines[i].Length;
            // Strips the first and last character, which are taken to be the brackets: "(3,10)"
            // becomes "3,10", and each part then goes through Convert.ToInt32.
            string eachline = lines[i].Substring(1, length - 2);
            string[] div = eachline.Split(',');
            perBlockCount = div.Length;
            for (int j = 0; j < perBlockCount; j++)
            {
                element.Add(Convert.ToInt32(div[j]));
            }
        }
    }
}
