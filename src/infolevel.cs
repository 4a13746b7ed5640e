/*
 * Handles taps on a level's hotspot. It shows the level number and, when clickable, opens a stage
 * panel and sets the linked spot_handler to expect its second click. Which panel opens depends on
 * the mode: tutorial panels in tutorial mode, the stored stage when the player is docked at the
 * current progressive level, and panel 4 otherwise. Clicks arrive through OnMouseUp;
 * OnPointerClick is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

/**
 * Script added to the level object (hotspot above trampolines)
*/
public class infolevel : MonoBehaviour, IPointerClickHandler
{
    public int level;
    public GameObject target;
    public GameObject arrow;
    public bool selfdeactivate;
    public main main;
    public playercontroller playercontroller;
    public bool clickable;
    public float riseup;
    private GameObject ui;
    public TextMeshPro nr;
    // Start is called before the first frame update
    public void Start()
    {
        // Labels are 1-based, so level 0 shows "1".
        nr.text = (level + 1).ToString();
        showarrow(false);
        // Starts riseup units below its parent's origin.
        startposition();
    }

    // implementing the IPointerClickHandler interface for android
    public void OnPointerClick(PointerEventData pointerEventData) {
    }

    // actual cllick implementation (Vuforia, Standalone)
    private void OnMouseUp()
    {
        clicked();
    }

    public void clicked() {
        // The message is hidden on every click, even when the hotspot is not clickable.
        main.ToggleVisible(main.ui_message, false);
        if (clickable) {
            
            target.GetComponent<spot_handler>().firstexplanation = false;
            main.Audio.play_effect(main.Audio.beep_info);
            if (main.tutorial) {
                // Shows tutorial panel tut together with its AB part. The hint names example 1
                // when tut is 0 and example 2 otherwise.
                main.ui_tutorial[main.tut].SetActive(true);
                main.ui_tutorial[main.tut].transform.Find("AB").gameObject.transform.gameObject.SetActive(true);
                main.ToggleVisible(main.ui_message, true);
                if (main.tut == 0) {
                    main.ui_message_settext("Try example 1");
                } else {
                    main.ui_message_settext("Try example 2");
                }
            } else if (main.doprogressive_dynamic) {
                // Only at the current level (dock equals progress[0]) does the stored stage
                // progress[1] open with picks restricted; any other level opens panel 4 without
                // restrictions.
                if (main.dock == main.progress[0]) {
                    main.open_ui_stage(main.progress[ 1]);
                    main.restrict_picks(this.level);
                    main.restrict_picks_color_alpha(this.level);
                } else {
                    main.open_ui_stage(4);
                }
            } else {
                main.open_ui_stage(4);
                main.restrict_picks(this.level);
                main.restrict_picks_color_alpha(this.level);
            }
            main.ui_quit.SetActive(false);
            main.BLOCKER.SetActive(true);
            // Puts the spot into the state where it expects its second click.
            target.GetComponent<spot_handler>().click1 = false;
            target.GetComponent<spot_handler>().click2 = true;
            target.GetComponent<spot_handler>().clickable = true;
            showarrow(false);
            // The spot arrow and the click marker (4 above the docked level's start spot, at 0.7
            // scale) appear only while no attempt is running.
            if(!main.attemptinprogress) {
                target.GetComponent<spot_handler>().showarrow2(true);
                main.setglobalclick(true, main.testarea[main.dock].GetComponent<level>().levelStartSpot, new Vector3(0, 4,0), true, Quaternion.Euler(0,0,0), new Vector3(0.7f, 0.7f, 0.7f), "---", 0);
            }
        }
    }

    public void showarrow(bool b) {
        arrow.SetActive(b);
    }

    public void startposition() {
        transform.localPosition = new Vector3(0f, -riseup, 0f);
    }
}
