/*
 * OnValueChange enables the input field when the Toggle on the same GameObject is on, and disables
 * it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleWithInput : MonoBehaviour {

    public InputField inputField;


    public int effectID;

    public void OnValueChange()
    {
        if (gameObject.GetComponent<Toggle>().isOn)
        {
            inputField.interactable = true;
        }
        else
        {
            inputField.interactable = false;
        }
    }

}
