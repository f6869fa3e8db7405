/*
 * Stores one list button's skill id; a click passes that id and the button's GameObject to
 * SkillEditorManager.ChooseSkill.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillButton : MonoBehaviour {

    private int skillID;

    public int SkillID
    {
        set
        {
            skillID = value;
        }
        get
        {
            return skillID;
        }
    }

    public Text text;

    public void OnClick()
    {
        SkillEditorManager.ChooseSkill(skillID, gameObject);
    }
}
