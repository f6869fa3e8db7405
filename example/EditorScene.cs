/*
 * Builds the editor's UI in code as a tree of GameObjects under five root objects and assigns the
 * editor scripts' fields to the child widgets it creates. Once all of that is assigned, it runs
 * each component's Awake by reflection. After construction the scene works as a text console.
 * Execute resolves a slash path with Find, then sets a public field or property, or calls a public
 * method, on the first owner that has it: the GameObject first, then its components. The show
 * command prints the active part of the tree in the same path form Find accepts, so printed paths
 * can be typed back as commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 代替Unity的部分：搭建编辑器场景并调用各脚本的Awake，再把用户的点击与输入交给场景中的物体
/// </summary>
public class EditorScene
{
    /// <summary>
    /// 场景的根物体
    /// </summary>
    public List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// 按场景文件的内容搭建场景，然后调用所有组件的Awake
    /// </summary>
    public EditorScene()
    {
        // Roots are registered in this order, which fixes the order of the Awake pass and of the
        // show listing; only MainPanel and Test start active.
        GameObject mainPanel = this.Root("MainPanel", true);
        SkillEditorManager skill = this.Root("SkillEditor", false).AddComponent<SkillEditorManager>();
        NeiGongEditorManager neiGong = this.Root("NeiGongEditor", false).AddComponent<NeiGongEditorManager>();
        BattleConditionManager battle = this.Root("BattleCondition", false).AddComponent<BattleConditionManager>();
        Test test = this.Root("Test", true).AddComponent<Test>();

        #region 招式编辑器
        GameObject skillEditor = skill.gameObject;
        skill.skillIDText = Child<Text>(skillEditor, "skillIDText");
        // The button prefab is not registered as a root, so it gets no Awake here and cannot be
        // reached by Find or listed by show.
        skill.buttonPrefab = new GameObject("SkillButton");
        skill.buttonPrefab.AddComponent<SkillButton>().text = Child<Text>(skill.buttonPrefab, "Text");
        skill.nameArea = Child<ScrollRect>(skillEditor, "nameArea");
        skill.nameAreaContent = Child(skill.nameArea.gameObject, "nameAreaContent", true);
        skill.desc = Child<InputField>(skillEditor, "desc");
        skill.upgradeNote = Child<InputField>(skillEditor, "upgradeNote");
        skill.iconName = Child<InputField>(skillEditor, "iconName");
        skill.wearAmsType = Child<Dropdown>(skillEditor, "wearAmsType");
        skill.levelUpStyle = Child<Dropdown>(skillEditor, "levelUpStyle");
        skill.needToSelectTarget = Child<Toggle>(skillEditor, "needToSelectTarget");
        skill.skillType = Child<Dropdown>(skillEditor, "skillType");
        skill.targetType = Child<Dropdown>(skillEditor, "targetType");
        skill.targetArea = Child<Dropdown>(skillEditor, "targetArea");
        skill.range = Child<InputField>(skillEditor, "range");
        skill.aoe = Child<InputField>(skillEditor, "aoe");
        skill.damage = Child<InputField>(skillEditor, "damage");
        skill.useAp = Child<InputField>(skillEditor, "useAp");
        skill.cdTurn = Child<InputField>(skillEditor, "cdTurn");
        skill.attributeAddText = Child<Text>(skillEditor, "attributeAddText");
        skill.attributeAddText.text = "升级属性";
        skill.condition = Child<InputField>(skillEditor, "condition");
        skill.skillEffectID = Child<InputField>(skillEditor, "skillEffectID");
        skill.attributeAddPanel = Child(skillEditor, "attributeAddPanel", true);
        // The grid starts inactive inside an active panel, so show lists the panel but none of the
        // grid's 61 toggles until the grid is activated.
        skill.attributeAdd = Grid(skill.attributeAddPanel, "attributeAdd", false);
        skill.namePanel = Child(skillEditor, "namePanel", false);
        skill.nameInput = Child<InputField>(skill.namePanel, "nameInput");
        skill.battleConditionManager = battle;
        skill.mainPanel = mainPanel;
        #endregion

        #region 内功编辑器
        GameObject neiGongEditor = neiGong.gameObject;
        neiGong.idText = Child<Text>(neiGongEditor, "idText");
        neiGong.buttonPrefab = new GameObject("NeiGongButton");
        neiGong.buttonPrefab.AddComponent<NeiGongButton>().text = Child<Text>(neiGong.buttonPrefab, "Text");
        neiGong.nameArea = Child<ScrollRect>(neiGongEditor, "nameArea");
        neiGong.nameAreaContent = Child(neiGong.nameArea.gameObject, "nameAreaContent", true);
        neiGong.desc = Child<InputField>(neiGongEditor, "desc");
        neiGong.upgradeNote = Child<InputField>(neiGongEditor, "upgradeNote");
        neiGong.attributeByLevelUp = Grid(neiGongEditor, "attributeByLevelUp", true);
        neiGong.attributeByMaxLevel = Grid(neiGongEditor, "attributeByMaxLevel", false);
        neiGong.conditionOnTheLevel = Child(neiGongEditor, "conditionOnTheLevel", false);
        // Ten labels named 0 to 9 show 1-based levels: child 0 reads 1级 and child 9 reads 10级, so
        // a levelTextList index equals the child's name.
        for (int i = 0; i < 10; i++)
        {
            neiGong.levelTextList.Add(Child<Text>(neiGong.conditionOnTheLevel, i.ToString()));
            neiGong.levelTextList[i].text = (i + 1) + "级";
        }
        neiGong.zhouTianBUF = Child<Dropdown>(neiGong.conditionOnTheLevel, "zhouTianBUF");
        neiGong.conditionOnLevel = Child(neiGongEditor, "conditionOnLevel", false).AddComponent<ConditionEditorOnLevel>();
        for (int i = 0; i < 3; i++)
        {
            // The three fields are named 0 to 2 and enter inputList in that order, which is the
            // order GetInputIDs reads them and OnClickDeleteOne indexes them.
            neiGong.conditionOnLevel.inputList.Add(Child<InputField>(neiGong.conditionOnLevel.gameObject, i.ToString()));
        }
        neiGong.namePanel = Child(neiGongEditor, "namePanel", false);
        neiGong.nameInput = Child<InputField>(neiGong.namePanel, "nameInput");
        neiGong.battleConditionManager = battle;
        neiGong.mainPanel = mainPanel;
        #endregion

        #region 战斗情况与测试
        // The item prefab carries a Text because ShowBattleConditionData writes each data row into
        // the Text of its clone; like the button prefabs, it is not a root.
        battle.itemPrefab = new GameObject("BattleConditionItem");
        battle.itemPrefab.AddComponent<Text>();
        battle.content = Child(battle.gameObject, "content", true);
        battle.neiGongEditor = neiGongEditor;
        battle.skillEditor = skillEditor;

        test.image = Child<Image>(test.gameObject, "image");
        test.image.transform.position = new Vector3(480, 320, 0);
        test.subImage = Child<Image>(test.image.gameObject, "subImage");
        test.subImage.transform.position = new Vector3(520, 300, 0);
        #endregion

        // Awake runs only after every assignment above, so scripts can use those fields inside
        // Awake; inactive roots get it too, because Awake(GameObject) never checks activeSelf.
        foreach (GameObject root in this.roots)
        {
            Awake(root);
        }
    }

    #region 搭建场景

    /// <summary>
    /// 添加一个根物体
    /// </summary>
    private GameObject Root(string name, bool active)
    {
        GameObject root = new GameObject(name);
        root.SetActive(active);
        // Registering in roots is what makes an object reachable by Find, show and the Awake pass;
        // Find takes the first root with a matching name.
        this.roots.Add(root);
        return root;
    }

    /// <summary>
    /// 在parent下添加一个子物体
    /// </summary>
    private static GameObject Child(GameObject parent, string name, bool active)
    {
        GameObject child = new GameObject(name);
        child.SetActive(active);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// 在parent下添加一个带组件T的子物体
    /// </summary>
    private static T Child<T>(GameObject parent, string name) where T : Component, new()
    {
        // Objects made this way always start active; use the three-argument Child to create an
        // inactive one.
        return Child(parent, name, true).AddComponent<T>();
    }

    /// <summary>
    /// 添加属性容器，属性ID 0到60各一个带输入框的Toggle
    /// </summary>
    private static AttributeGrid Grid(GameObject parent, string name, bool active)
    {
        GameObject grid = Child(parent, name, active);
        // IDs 0 to 60 inclusive give 61 toggles, each named by its ID, so the path segment 5 finds
        // the toggle for ID 5 by name.
        for (int id = 0; id <= 60; id++)
        {
            ToggleWithInput toggle = Child<Toggle>(grid, id.ToString()).gameObject.AddComponent<ToggleWithInput>();
            toggle.effectID = id;
            toggle.inputField = Child<InputField>(toggle.gameObject, "inputField");
        }
        // AttributeGrid is added only after its children exist; its dictionary stays empty until
        // Init maps each child's effectID to the toggle object.
        return grid.AddComponent<AttributeGrid>();
    }

    /// <summary>
    /// 调用物体及其子物体上所有组件的Awake
    /// </summary>
    private static void Awake(GameObject obj)
    {
        // An object's own components are handled before its children, depth first, so a parent's
        // scripts wake before those beneath it.
        foreach (Component component in obj.GetComponents<Component>())
        {
            // The lookup covers public and non-public instance methods named Awake on the
            // component's type and non-private ones it inherits; Invoke passes no arguments, so
            // only a parameterless Awake can run.
            MethodInfo awake = component.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (awake != null)
                awake.Invoke(component, null);
        }
        foreach (Transform child in obj.transform)
        {
            Awake(child.gameObject);
        }
    }
    #endregion

    #region 命令

    /// <summary>
    /// 按路径查找物体：根物体名/子物体名或序号/…
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // The first segment must name a root; the remaining segments each step one level down the
        // tree, and a segment with no match makes the result null.
        GameObject found = this.roots.Find(root => root.name == names[0]);
        for (int i = 1; i < names.Length && found != null; i++)
        {
            List<Transform> children = found.transform.Cast<Transform>().ToList();
            Transform child = children.Find(t => t.gameObject.name == names[i]);
            int index;
            // A segment is tried first as a child name and only then as a zero-based child index.
            // This is how show prints siblings that share a name: with two children both named
            // Item, the segment 1 picks the second.
            if (child == null && int.TryParse(names[i], out index) && index >= 0 && index < children.Count)
                child = children[index];
            found = child == null ? null : child.gameObject;
        }
        return found;
    }

    /// <summary>
    /// 执行一行命令：“show”，或“路径 成员 [值]”（调用方法，或设置字段、属性）
    /// </summary>
    /// <param name="line"></param>
    public void Execute(string line)
    {
        if (line.Trim() == "show")
        {
            foreach (GameObject root in this.roots)
            {
                Show(root, root.name);
            }
            return;
        }
        // The line splits into at most three parts (path, member and everything after as the
        // value), so values keep their spaces: SkillEditor/desc text two words sets text to "two
        // words".
        string[] parts = line.Split(' ', 3);
        GameObject target = this.Find(parts[0]);
        if (target == null)
        {
            Console.WriteLine("没有这个物体：" + line);
            return;
        }
        string member = parts.Length > 1 ? parts[1] : string.Empty;
        string value = parts.Length > 2 ? parts[2] : string.Empty;
        // The GameObject is tried before its components, in component order, and the first owner
        // with a matching member is the only one acted on.
        List<object> owners = new List<object> { target };
        owners.AddRange(target.GetComponents<Component>());
        try
        {
            foreach (object owner in owners)
            {
                Type type = owner.GetType();
                // Only public members are seen. A method matches by name and parameter count (zero
                // when no value was given, one otherwise) and takes priority over a field or
                // property of the same name.
                MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == member && m.GetParameters().Length == (value == string.Empty ? 0 : 1));
                FieldInfo field = type.GetField(member);
                PropertyInfo property = type.GetProperty(member);
                // The value string is converted with Convert.ChangeType, so OnClickDeleteOne 2
                // passes the int 2; a value that does not convert throws and is reported by the
                // catch.
                if (method != null)
                    method.Invoke(owner, method.GetParameters().Select(p => Convert.ChangeType(value, p.ParameterType)).ToArray());
                else if (field != null)
                    field.SetValue(owner, Convert.ChangeType(value, field.FieldType));
                else if (property != null && property.CanWrite)
                    property.SetValue(owner, Convert.ChangeType(value, property.PropertyType));
                else
                    continue;
                // Reached only after one member was invoked or set; otherwise continue moves on to
                // the next owner.
                return;
            }
            Console.WriteLine("没有这个成员：" + line);
        }
        catch (Exception e)
        {
            // Reflection wraps exceptions thrown inside an invoked method in
            // TargetInvocationException, so unwrapping prints the script's own exception;
            // conversion errors arrive unwrapped.
            Exception inner = e is TargetInvocationException ? e.InnerException : e;
            Console.WriteLine(inner.GetType().Name + ": " + inner.Message);
        }
    }

    /// <summary>
    /// 打印激活的物体及其Text、InputField、Dropdown和Toggle显示的内容
    /// </summary>
    private static void Show(GameObject obj, string path)
    {
        // Returning here skips an inactive object's whole subtree, because the recursion below is
        // never reached.
        if (!obj.activeSelf)
            return;
        string line = path;
        Text text = obj.GetComponent<Text>();
        if (text != null)
            line += "  Text \"" + text.text + "\"" + (text.color.Equals(new Color(0.745f, 0.745f, 0.745f)) ? " (grey)" : string.Empty);
        InputField input = obj.GetComponent<InputField>();
        if (input != null)
            line += "  InputField \"" + input.text + "\"" + (input.interactable ? string.Empty : " (locked)");
        Dropdown dropdown = obj.GetComponent<Dropdown>();
        if (dropdown != null)
            line += "  Dropdown " + dropdown.value;
        Toggle toggle = obj.GetComponent<Toggle>();
        if (toggle != null)
            line += "  Toggle " + (toggle.isOn ? "on" : "off");
        Console.WriteLine(line);
        List<Transform> children = obj.transform.Cast<Transform>().ToList();
        foreach (Transform child in children)
        {
            // A name used by only one sibling prints as that name, and a repeated one prints as
            // its index, matching Find's fallback so each printed path can be passed back to
            // Execute.
            bool unique = children.Count(t => t.gameObject.name == child.gameObject.name) == 1;
            Show(child.gameObject, path + "/" + (unique ? child.gameObject.name : children.IndexOf(child).ToString()));
        }
    }
    #endregion
}
