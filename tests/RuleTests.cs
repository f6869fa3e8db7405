/*
 * Checks how Skill and NeiGongADT read and write tab-separated rows, without any scene: a row goes
 * in through the constructor and must come back unchanged from CreateSkillLine or
 * CreateStringLine. Pairs written as (a,b)*(c,d) become dictionaries keyed by attribute. The
 * NeiGong tests also cover the level of a condition string, the attribute setters' range checks
 * and the ID rewrite done on a copy.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Skill与NeiGongADT的读写与规则
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Fields: ID, name, two texts, level-up pairs, max-level pairs, a number, a text key, then
    /// effect ID and condition string pairs, with the zhouTian value last.
    /// </summary>
    private const string NeiGongRow = "1\t易筋经\t少林镇寺内功\t突破后内力大增\t(1,10)*(2,5)\t(1,100)\t1000\tneigong_yijinjing\t910101\t(10,0,1,1)\t910102\t(10,0,1,5)\t910067";

    [Fact]
    public void SkillRowIsReadAndWrittenBackUnchanged()
    {
        string row = "1\t太祖长拳\t拳势刚猛\t每升一级伤害提升\ticon_changquan\t1\t0\t1\t(1,5)*(3,2)\t1\t1\t0\t1\t0\t1\t0\t100\t2\t0\t0\t910001";
        Skill skill = new Skill(row);

        Assert.Equal(new Dictionary<int, int> { { 1, 5 }, { 3, 2 } }, skill.levelUpAdd);
        Assert.Equal(100, skill.damage);
        Assert.Equal(row, skill.CreateSkillLine());
    }

    [Fact]
    public void SkillWithoutLevelUpAddsReadsEmptyAndWritesZero()
    {
        string row = "2\t落英神剑掌\t掌影纷飞\t升级后范围扩大\ticon_luoying\t2\t0\t2\t{0}\t0\t1\t1\t2\t1\t2\t1\t150\t3\t1\t0\t910002";

        // Field 8 holds the level-up pairs; 0 and an empty field both read as no pairs and are
        // both written back as 0, so only the 0 form round-trips.
        Skill zero = new Skill(string.Format(row, "0"));
        Skill empty = new Skill(string.Format(row, string.Empty));

        Assert.Empty(zero.levelUpAdd);
        Assert.Empty(empty.levelUpAdd);
        Assert.Equal(string.Format(row, "0"), zero.CreateSkillLine());
        Assert.Equal(string.Format(row, "0"), empty.CreateSkillLine());
    }

    [Theory]
    [InlineData(NeiGongRow)]
    [InlineData("2\t九阳神功\t至刚至阳\t突破后百毒不侵\t(3,8)\t(3,80)*(5,20)\t2000\tneigong_jiuyang\t910068")]
    [InlineData("3\t太极神功\t以柔克刚\t突破后四两拨千斤\t\t\t3000\tneigong_taiji\t0")]
    public void NeiGongRowIsReadAndWrittenBackUnchanged(string row)
    {
        Assert.Equal(row, new NeiGongADT(row).CreateStringLine());
    }

    [Fact]
    public void NeiGongRowFillsAddsLevelEffectsAndZhouTian()
    {
        NeiGongADT neigong = new NeiGongADT(NeiGongRow);

        Assert.Equal(new Dictionary<int, int> { { 1, 10 }, { 2, 5 } }, neigong.levelUpValue);
        Assert.Equal(new Dictionary<int, int> { { 1, 100 } }, neigong.maxUpValue);
        Assert.Equal(new List<int> { 910101 }, neigong.GetLevelEffect(1));
        Assert.Equal(new List<int> { 910102 }, neigong.GetLevelEffect(5));
        Assert.Equal(NeiGongADT.XIAO_ZHOU_TIAN, neigong.zhouTianBUF);
    }

    [Theory]
    [InlineData("(10,0,1,5)", 5)]
    [InlineData("10,0,1,5", -1)]
    [InlineData("(10,0,5)", -1)]
    [InlineData("(10,0,1,0)", -1)]
    [InlineData("(10,0,1,11)", -1)]
    public void GetDoEffectLevelRejectsMalformedStringsAndLevelsOutsideOneToTen(string effect, int level)
    {
        // Only the bracketed form with four numbers and a last number from 1 to 10 gives a level,
        // e.g. (10,0,1,5) gives 5; a missing bracket, three numbers, 0 or 11 give -1.
        Assert.Equal(level, NeiGongADT.GetDoEffectLevel(effect));
    }

    [Fact]
    public void SetLevelUpAndMaxUpAttrKeepAttributesZeroToSixtyWithPositiveValues()
    {
        NeiGongADT neigong = new NeiGongADT(NeiGongRow);
        // Each pair goes to both setters: -1 and 61 are outside 0 to 60 and leave no entry, value
        // 0 leaves no entry for 3, and (1,7) replaces attribute 1's earlier 10 or 100.
        foreach (int[] call in new[] { new[] { -1, 5 }, new[] { 61, 5 }, new[] { 3, 0 }, new[] { 0, 4 }, new[] { 60, 6 }, new[] { 1, 7 } })
        {
            neigong.SetLevelUpAttr(call[0], call[1]);
            neigong.SetMaxUpAttr(call[0], call[1]);
        }

        Assert.Equal(new Dictionary<int, int> { { 1, 7 }, { 2, 5 }, { 0, 4 }, { 60, 6 } }, neigong.levelUpValue);
        Assert.Equal(new Dictionary<int, int> { { 1, 7 }, { 0, 4 }, { 60, 6 } }, neigong.maxUpValue);
    }

    [Fact]
    public void CorrectBattleConditionStringPutsTheCopysIDIntoItsEffectsOnly()
    {
        NeiGongADT original = new NeiGongADT(NeiGongRow);
        NeiGongADT copy = new NeiGongADT(original);
        copy.TypeID = 7;

        // Puts TypeID into the third number of each condition string: (10,0,1,5) becomes
        // (10,0,7,5).
        copy.CorrectBattleConditionString();

        Assert.Equal("(10,0,7,1)", copy.conditionToEffect[910101]);
        Assert.Equal("(10,0,7,5)", copy.conditionToEffect[910102]);
        // The original keeps its strings, so the copy does not share this dictionary.
        Assert.Equal("(10,0,1,1)", original.conditionToEffect[910101]);
        Assert.Equal(original.zhouTianBUF, copy.zhouTianBUF);
    }
}
