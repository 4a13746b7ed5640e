using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class extras_tests
{
    [Fact]
    public void sharing_and_links_hand_their_text_on()
    {
        testhost.fresh();
        var log = testhost.play("call Canvas/share share.OnAndroidTextSharingClick", "call Canvas/voxel voxel.shareurl",
            "click Canvas/sharelink/shareButton", "call Canvas/URLopener URLopener.Open 1");
        Assert.Contains("startActivity: chooser \"Share Via\" of android.content.Intent action=ACTION_SEND type=text/plain", log);
        Assert.Contains("EXTRA_TEXT=https://play.google.com/store/apps/details?id=", log);
        Assert.Contains("Share Sheet was closed. Result code: Done", log);
        Assert.Contains("No sharing set up for this platform.", log);
        Assert.Contains("OpenURL: https://example.org/privacy", log);
    }

    [Fact]
    public void testing_panel_sets_progress_fog_and_time()
    {
        testhost.fresh();
        testhost.play("call Canvas/testing showtestingbuttons.clicker", "call Canvas/testing showtestingbuttons.finishlevel 2");
        Assert.Equal("4", testhost.find("Canvas/testing/buts/_tekst2").GetComponent<TMP_InputField>().text);
        Assert.Equal(9, SaveSystem.LoadPlayer().completed[2][4]);

        testhost.play("type Canvas/testing/buts/_tekst4 0.05", "call Canvas/testing showtestingbuttons.setfog");
        Assert.True(RenderSettings.fog);
        Assert.Equal(0.05f, RenderSettings.fogDensity);
        var log = testhost.play("type Canvas/testing/buts/_tekst4 thick", "call Canvas/testing showtestingbuttons.setfog",
            "call Canvas/testing showtestingbuttons.freeze");
        Assert.Contains("FormatException", log);
        Assert.Equal(0f, Time.timeScale);

        testhost.play("type Canvas/testing/input1 1", "type Canvas/testing/input2 3", "type Canvas/testing/input3 6", "call PROCESSOR main.saveat", "key Alpha4");
        Assert.Equal(6, testhost.main.completed[1][3]);
        Assert.Equal(testhost.find("tp4").transform.position, testhost.pc.player.transform.position);
    }

    [Fact]
    public void json_save_comes_back_on_the_next_start()
    {
        testhost.fresh();
        var file = Path.Combine(testhost.folder, "save.json");
        Assert.Contains("is NULL", testhost.play("call PROCESSOR JSON_handler.load"));
        Assert.True(File.Exists(file));
        testhost.main.completed[3][1] = 8;
        testhost.main.savepoint = 2;
        testhost.play("call PROCESSOR JSON_handler.save");
        testhost.restart();
        testhost.main.completed[3][1] = 0;
        Assert.Contains("is NOT NULL", testhost.play("call PROCESSOR JSON_handler.load"));
        Assert.Equal(8, testhost.main.completed[3][1]);
        Assert.Equal(2, testhost.main.savepoint);
        testhost.play("call PROCESSOR JSON_handler.delete");
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void samples_validate_typing_and_report_the_dropdowns()
    {
        testhost.fresh();
        testhost.play("type Canvas/samples/digits a1-2b3", "type Canvas/samples/phone 1234567890",
            "click Canvas/samples/dropdowns/button");
        Assert.Equal("123", testhost.find("Canvas/samples/digits").GetComponent<TMP_InputField>().text);
        Assert.Equal("(123) 456-7890", testhost.find("Canvas/samples/phone").GetComponent<TMP_InputField>().text);
        var text = testhost.find("Canvas/samples/dropdowns/text").GetComponent<TMP_Text>();
        Assert.Equal("Error: Please make a selection", text.text);
        testhost.play("call Canvas/samples/dropdowns/dropdownWithPlaceholder TMP_Dropdown.set_value 2", "click Canvas/samples/dropdowns/button");
        Assert.Equal("Selected values:\n0 - 2", text.text);
    }

    [Theory]
    [InlineData("(123", '4', "(123) 4", 7)]
    [InlineData("(123) 456", '7', "(123) 456-7", 11)]
    [InlineData("(123) 456-7890", '1', "(123) 456-7890", 14)]
    [InlineData("(12", 'a', "(12", 0)]
    public void phone_validator_builds_the_number_form(string text, char ch, string expected, int expectedpos)
    {
        var v = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        int pos = 0;
        v.Validate(ref text, ref pos, ch);
        Assert.Equal(expected, text);
        Assert.Equal(expectedpos, pos);
    }
}
