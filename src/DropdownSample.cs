/*
 * Button handler that writes both dropdowns' selected indices into a text label, or an error
 * message when the placeholder dropdown has no selection.
 */
using TMPro;
using UnityEngine;


public class DropdownSample : MonoBehaviour
{
        [SerializeField]
    private TextMeshProUGUI text;

    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder;

    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked. A value of -1 or below counts as no choice.
        // The other dropdown's value is printed as it is.
        if (dropdownWithPlaceholder.value <= -1)
        {
            text.text = "Error: Please make a selection";
        }
        else
        {
            text.text = "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value;
        }
    }
}
