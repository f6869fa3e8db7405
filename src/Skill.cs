/*
 * Holds one skill record and converts it to and from a tab-separated text row of 21 columns.
 * Analyse splits a row and fills a fresh Skill, which the string constructor copies field by
 * field. CreateSkillLine writes the same columns back in the same order. The level-up column is a
 * key/value map written as "(key,value)" blocks joined by '*', or "0" when empty; AnalyseAttribute
 * reads that form and CreateSkillLine writes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill{
    public int skillID;
    public string name;
    public string routineTip;
    public string upgradeNote;
    public string iconName;
    public int wearAmsType;
    public int addition;
    public int levelUpStyle;
    /// <summary>
    /// Parsed from column 8; after Analyse it is never null, and it is empty when that column is ""
    /// or "0".
    /// </summary>
    public Dictionary<int, int> levelUpAdd;
    public int forceContact;
    public int needToSelectTarget;
    public int skillType;
    public int targetType;
    public int targetArea;
    public int range;
    public int aoe;
    public int damage;
    public int useAp;
    public int cdTurn;
    public string condition;
    public string skillEffectID;

    public Skill()
    {
    }

    //创建函数，以上给各属性赋初值
    public Skill(string line)
    {
        // The row is parsed into a temporary Skill whose fields are then copied here. A row with
        // fewer than 21 tab-separated columns throws IndexOutOfRangeException in Analyse, and a
        // non-integer numeric column throws FormatException.
        Skill s = Analyse(line);
        this.skillID = s.skillID;
        name = s.name;
        routineTip = s.routineTip;
        upgradeNote = s.upgradeNote;
        iconName = s.iconName;
        wearAmsType = s.wearAmsType;
        addition = s.addition;
        levelUpStyle = s.levelUpStyle;
        levelUpAdd = s.levelUpAdd;
        forceContact = s.forceContact;
        needToSelectTarget = s.needToSelectTarget;
        skillType = s.skillType;
        targetType = s.targetType;
        targetArea = s.targetArea;
        range = s.range;
        aoe = s.aoe;
        damage = s.damage;
        useAp = s.useAp;
        cdTurn = s.cdTurn;
        condition = s.condition;
        skillEffectID = s.skillEffectID;
    }

    public Skill(Skill inSkill)
    {
        this.skillID = inSkill.skillID;
        name = inSkill.name;
        routineTip = inSkill.routineTip;
        upgradeNote = inSkill.upgradeNote;
        iconName = inSkill.iconName;
        wearAmsType = inSkill.wearAmsType;
        addition = inSkill.addition;
        levelUpStyle = inSkill.levelUpStyle;
        // The map is copied rather than shared, so editing the new skill's levelUpAdd leaves the
        // source skill's map untouched.
        levelUpAdd = inSkill.levelUpAdd != null ? new Dictionary<int, int>(inSkill.levelUpAdd) : null;
        forceContact = inSkill.forceContact;
        needToSelectTarget = inSkill.needToSelectTarget;
        skillType = inSkill.skillType;
        targetType = inSkill.targetType;
        targetArea = inSkill.targetArea;
        range = inSkill.range;
        aoe = inSkill.aoe;
        damage = inSkill.damage;
        useAp = inSkill.useAp;
        cdTurn = inSkill.cdTurn;
        condition = inSkill.condition;
        skillEffectID = inSkill.skillEffectID;
    }


    //语句分析，将文本文件中每一行的内容取出，并填入招式的对应属性中；
    public Skill Analyse(string line)
    {
        Skill s = new Skill();

        // Column order: 0 id, 1 name, 2 to 4 texts, 5 to 7 integers, 8 the level-up map, 9 to 18
        // integers, 19 condition, 20 effect id; columns past 20 are ignored.
        string[] words = line.Split('\t');

        s.skillID = System.Convert.ToInt32(words[0]);
        s.name = words[1];
        s.routineTip = words[2];
        s.upgradeNote = words[3];
        s.iconName = words[4];
        s.wearAmsType = System.Convert.ToInt32(words[5]);
        s.addition = System.Convert.ToInt32(words[6]);
        s.levelUpStyle = System.Convert.ToInt32(words[7]);
        s.levelUpAdd = AnalyseAttribute(words[8]);
        s.forceContact = System.Convert.ToInt32(words[9]);
        s.needToSelectTarget = System.Convert.ToInt32(words[10]);
        s.skillType = System.Convert.ToInt32(words[11]);
        s.targetType = System.Convert.ToInt32(words[12]);
        s.targetArea = System.Convert.ToInt32(words[13]);
        s.range = System.Convert.ToInt32(words[14]);
        s.aoe = System.Convert.ToInt32(words[15]);
        s.damage = System.Convert.ToInt32(words[16]);
        s.useAp = System.Convert.ToInt32(words[17]);
        s.cdTurn = System.Convert.ToInt32(words[18]);
        s.condition = words[19];
        s.skillEffectID = words[20];

        return s;
    }

    public Dictionary<int, int> AnalyseAttribute(string line)
    {
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        if (line.Length == 0)
        {
            return dictionary;
        }
        if (line == "0")
        {
            return dictionary;
        }
        string[] blocks = line.Split('*');
        foreach (string block in blocks)
        {
            // Drops the first and last character of each block, so "(3,5)" (length 5) becomes
            // Substring(1, 3) = "3,5", which splits into key 3 and value 5.
            string[] pair = block.Substring(1, block.Length - 2).Split(',');
            // A key that appears twice in the column makes Dictionary.Add throw ArgumentException,
            // which aborts the whole row.
            dictionary.Add(System.Convert.ToInt32(pair[0]), System.Convert.ToInt32(pair[1]));
        }
        return dictionary;
    }

    public string CreateSkillLine()
    {
        // Starts as null; appending to null yields just the appended text, so the first += leaves
        // only the id.
        string line = null;
        line += this.skillID;
        line += '\t';
        line += this.name;
        line += '\t';
        line += this.routineTip;
        line += '\t';
        line += this.upgradeNote;
        line += '\t';
        line += this.iconName;
        line += '\t';
        line += this.wearAmsType;
        line += '\t';
        line += this.addition;
        line += '\t';
        line += this.levelUpStyle;
        line += '\t';
        if (this.levelUpAdd.Count > 0)
        {
            foreach (KeyValuePair<int, int> pair in this.levelUpAdd)
            {
                line += '(';
                line += pair.Key;
                line += ',';
                line += pair.Value;
                line += ")*";
            }
            // Removes the trailing '*' left by the last block, so {3:5, 4:6} becomes
            // "(3,5)*(4,6)".
            line = line.Substring(0, line.Length - 1);
        }
        else
        {
            // An empty map is written as "0", which AnalyseAttribute reads back as an empty map.
            line += '0';
        }
        line += '\t';
        line += this.forceContact;
        line += '\t';
        line += this.needToSelectTarget;
        line += '\t';
        line += this.skillType;
        line += '\t';
        line += this.targetType;
        line += '\t';
        line += this.targetArea;
        line += '\t';
        line += this.range;
        line += '\t';
        line += this.aoe;
        line += '\t';
        line += this.damage;
        line += '\t';
        line += this.useAp;
        line += '\t';
        line += this.cdTurn;
        line += '\t';
        line += this.condition;
        line += '\t';
        line += this.skillEffectID;

        return line;
    }
}
