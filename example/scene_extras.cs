// The main scene's sharing buttons, link opener, testing panels and the TextMesh Pro samples.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static build;

public static class scene_extras
{
    public static void build(main main)
    {
        // GameObject.Find only sees active objects. The Canvas built in scene_main.ui is still
        // active here.
        var canvas = GameObject.Find("Canvas");
        add<share>("share", canvas);
        add<voxel>("voxel", canvas);
        // The shareButton is a child of the sharelink object added on the same line. Find looks it
        // up by that name right after it exists.
        add<sharelink>("sharelink", canvas).shareButton = add<Button>("shareButton", canvas.transform.Find("sharelink").gameObject);
        add<URLopener>("URLopener", canvas).Url = new[] { "https://example.org/store", "https://example.org/privacy" };

        // The testing panels.
        var testing = add<showtestingbuttons>("testing", canvas);
        testing.main = main;
        main.adm = testing.gameObject;
        testing.buts = obj("buts", testing.gameObject);
        foreach (var n in new[] { "_tekst1", "_tekst2", "_tekst3", "_tekst4" })
            typeof(showtestingbuttons).GetField(n).SetValue(testing, add<TMP_InputField>(n, testing.buts));
        // The three input objects are created and referenced by no field.
        foreach (var n in new[] { "input1", "input2", "input3" }) add<TMP_InputField>(n, testing.gameObject);

        // The TextMesh Pro samples: two validated input fields and the dropdown sample.
        var samples = obj("samples", canvas);
        // One field accepts digits only, and the next one phone numbers, through TMP's validator
        // assets.
        add<TMP_InputField>("digits", samples).inputValidator = ScriptableObject.CreateInstance<TMP_DigitValidator>();
        add<TMP_InputField>("phone", samples).inputValidator = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        var sample = add<DropdownSample>("dropdowns", samples);
        var without = add<TMP_Dropdown>("dropdownWithoutPlaceholder", sample.gameObject);
        var with = add<TMP_Dropdown>("dropdownWithPlaceholder", sample.gameObject);
        foreach (var d in new[] { without, with }) d.options = new[] { "Option A", "Option B", "Option C" }.Select(o => new TMP_Dropdown.OptionData(o)).ToList();
        with.placeholder = add<TextMeshProUGUI>("Placeholder", with.gameObject);
        // Only the dropdown with a placeholder starts at -1, before its first option. The other
        // stays on option 0.
        with.value = -1;
        var text = add<TextMeshProUGUI>("text", sample.gameObject);
        foreach (var (f, v) in new (string, object)[] { ("text", text), ("dropdownWithoutPlaceholder", without), ("dropdownWithPlaceholder", with) })
            typeof(DropdownSample).GetField(f, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(sample, v);
        // The button calls OnButtonClick on the sample, which reads both dropdowns.
        add<Button>("button", sample.gameObject).onClick.AddListener(sample.OnButtonClick);
    }
}
