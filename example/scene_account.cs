// The account's part of the main scene: the LOGIN panel with its pages CHOSE (register or log
// in), DO (the fields) and INFO (logged in), the update panel, the teacher's message and the
// test panel ___TTTEST_DB, their buttons bound as the scene binds them.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static build;

public static class scene_account
{
    public static void build(main main)
    {
        // main.LOGIN and its Canvas parent are created by scene_main.ui before this runs. The
        // update panel and the test panel hang from that canvas.
        var login = main.LOGIN;
        var panel = login.gameObject;
        var canvas = panel.transform.parent.gameObject;
        login.CHOSE = obj("CHOSE", panel);
        // The two CHOSE buttons call chose with 0 and 1, as bound here.
        login.choose_register = button("choose_register", login.CHOSE, () => login.chose(0));
        login.choose_login = button("choose_login", login.CHOSE, () => login.chose(1));

        login.DO = obj("DO", panel);
        // Each of the three fields reruns VerifyInputs on every change; the new text the event
        // passes is ignored.
        login.nameField = field("nameField", login.DO, _ => login.VerifyInputs());
        login.passwordField = field("passwordField", login.DO, _ => login.VerifyInputs());
        login.txt_teacher_id = text("txt_teacher_id", login.DO, "Teacher ID");
        login.teacherField = field("teacherField", login.DO, _ => login.VerifyInputs());
        login.but_register = button("but_register", login.DO, login.CallRegister);
        login.but_login = button("but_login", login.DO, login.CallLogin);
        button("back", login.DO, () => main.UI_MAINMENU.GetComponent<MAINMENU>().back());

        login.INFO = obj("INFO", panel);
        login.username = text("username", login.INFO);
        login.id = text("id", login.INFO);
        // Editing the teacher id on the INFO page rechecks the update button instead of the login
        // inputs.
        login.teacherFieldupdate = field("teacherFieldupdate", login.INFO, _ => login.show_but_updateteacher());
        login.but_updateteacher = button("but_updateteacher", login.INFO, login.CallUpdateTeacher);
        login.logout = button("logout", login.INFO, login.Logout);

        login.loading = obj("loading", panel);
        login.txt_message = text("txt_message", panel);

        // The update panel starts switched off until the scripts show it.
        main.ui_updatesavailable = off(obj("ui_updatesavailable", canvas));
        button("gotoupdate", main.ui_updatesavailable, login.gotoupdate);
        button("close", main.ui_updatesavailable, () => login.showhide_ui_update(false));

        var msg = main.teachermsg;
        msg.msg = add<TextMeshProUGUI>("msg", msg.gameObject);
        // Order matters: the message is hidden first, and then Callclearmsg runs.
        button("ok", msg.gameObject, () => { msg.showhide(false); login.Callclearmsg(); });
        // The panel is switched off only after its children exist. find still reaches it, but
        // click refuses its buttons until it is shown.
        off(msg.gameObject);

        var test = add<___TTTEST_DB>("___TTTEST_DB", canvas);
        test.LOGIN = login;
        test.usernr = add<TMP_InputField>("usernr", test.gameObject);
        // The user number starts at "0".
        test.usernr.text = "0";
        // Each button is named after the method it calls, so "register" calls test.register, and a
        // command can click Canvas/___TTTEST_DB/register.
        foreach (var a in new UnityAction[] { test.up, test.register, test.logoutlogin, test.updateteacher, test.logoutlogin2, test.setrandomexamvalue, test.print })
            button(a.Method.Name, test.gameObject, a);
    }

    static InputField field(string name, GameObject parent, UnityAction<string> onchange)
    {
        var f = add<InputField>(name, parent);
        // onchange runs on every change to the field's text, whether typed or set.
        f.onValueChanged.AddListener(onchange);
        return f;
    }

    static Text text(string name, GameObject parent, string value = "")
    {
        var t = add<Text>(name, parent);
        t.text = value;
        return t;
    }
}
