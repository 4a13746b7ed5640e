/*
 * Runs a sentence-building language game as one MonoBehaviour. It loads or creates saved progress,
 * builds English sentences from subject, verb, time-expression and auxiliary pools, and spawns
 * rows of floating word objects for the player to pick in order. It then scores each attempt and
 * runs the DOTween chains that follow a hit, a miss, a finished stage or the end of the game.
 * Scores live in a six-by-five jagged table (level by stage, where 10 means done) reached through
 * COMP(), which switches to DBManager's copies when logged in; OP() does the same for the
 * open-stage table. Awake must call fill_PAR_time before loadmemory and set_config, because MEM_T
 * is sized from PAR_time and set_config copies from it. A round runs spinlevel, then
 * generate_airbeds, then processchoice per click; many methods share the fields k and m as loop
 * counters, so code placed inside such a loop must not reuse them.
 */
using UnityEngine;
using DG.Tweening;

using System;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class main : MonoBehaviour {

	public Audio Audio;
	/// <summary>
	/// Gate the two cheer effects played by yellwoohoo and yellwoo.
	/// </summary>
	public bool do_woohoo=true;
	public bool do_woo = true;
	public int version;
	public string versiontxt;
	public bool silentexercise=true;
	public bool usevoice=true;
	public int test_ran_yesno=0; //0.. 3
	public int test_ran_verb=0; //0... 5
	public int test_ran_subject=3; //0... 5
	public int test_ran_time_A=1; //1 yesterday

	/// <summary>
	/// While true, spinlevel serves a fixed "you play" round and up only advances tut.
	/// generate_airbeds also keeps ui_exam hidden. processchoice clears the flag at the end of a
	/// round in which tut has reached 2.
	/// </summary>
	public bool tutorial;
	public bool introcompleted;
	/// <summary>
	/// Saved volume handed to Audio in Awake; a new save takes Audio.defaultvolume instead.
	/// </summary>
	public float musicvolume;
	public float musicvolumemem;
	/// <summary>
	/// Defaulted by the version-103 block of MEM_INIT_UPDATE; do_voice also gates the word playback
	/// in processchoice and sayword.
	/// </summary>
	public bool do_effects;
	public bool do_silent;
	public bool do_voice;
	/// <summary>
	/// Five flags, of which update 103 sets the first two to true.
	/// </summary>
	public bool[] voices;
	/// <summary>
	/// doprogressive is the saved preference; doprogressive_dynamic is the live value read by the
	/// game logic, copied in Awake and changed by toggle_doprogressive, which leaves the saved
	/// value alone while logged in.
	/// </summary>
	public bool doprogressive;
	public bool doprogressive_dynamic;
	/// <summary>
	/// Six flags, all set true by MEM_INIT1.
	/// </summary>
	public bool[] openlevels;

	/// <summary>
	/// Local open-stage table of six lists of five flags, created by the version-101 update and
	/// loaded from PlayerData; OP() returns it only when not logged in.
	/// </summary>
	[NonSerialized]
	public List<List<bool>> OPEN;

	[NonSerialized]
	public List<List<bool>> alreadycheared;

	/// <summary>
	/// Saved login details, copied into the LOGIN input fields at the end of Awake.
	/// </summary>
	public int ID_teacher;
	public int ID_class;
	public int ID_student;
	public string ID_password;
	public string ID_username;

	public playercontroller playercontroller;
	public LOGIN LOGIN;
	public JSON_handler JSON_handler;

	/// <summary>
	/// Taken from playercontroller.RBplayer in Awake.
	/// </summary>
	protected Rigidbody Rigidbody;
	public GameObject adm;
	public GameObject globalarrow;
	public GameObject globalclick;
	/// <summary>
	/// Used by index: 0 holds fireworks particle objects, 1 the dropcapsules effect, 2 the splash
	/// particle played when a wrong word is picked.
	/// </summary>
	public GameObject[] effects;
	/// <summary>
	/// One entry per level, indexed by dock; each carries a level component with the spawner,
	/// camera spots and spot_handler used by a round.
	/// </summary>
	public GameObject[] testarea;

	
	public gamestartpoint gamestartpoint;
	/// <summary>
	/// Saved world position, written by savelocation and backatorigin and applied by loadlocation.
	/// </summary>
	public Vector3 lastposition;
	/// <summary>
	/// Index into teleports used by startpoint on alternate calls.
	/// </summary>
	public int savepoint;

	public bool gamecompleted;
	/// <summary>
	/// Index of the level the player is at; it selects testarea, trampolines, the COMP row and the
	/// overview level.
	/// </summary>
	public int dock=0;
	/// <summary>
	/// Shared loop counters; many methods reassign them, including methods called from inside other
	/// loops.
	/// </summary>
	int k;
	int m;
	int n;
	int ct;
	/// <summary>
	/// CONTRACT is the player's saved choice; CONTRACT_dynamic is what sentence building and COMP()
	/// read, and handle_teachers_contract may force it when logged in.
	/// </summary>
	public bool CONTRACT;
	public bool CONTRACT_dynamic;

	int progress_A; //levels
	int progress_B; //different exam types
	int progress_C; //amount of correct items in the exam
	
	//other variables
	public int hits;
	public int mistakes;
	/// <summary>
	/// Set to 3 in Awake and passed to ui_secondchance.show.
	/// </summary>
	public int mistakes_max;
	
	/// <summary>
	/// Three entries: [0] the current level (6 once every level is done), [1] the stage in it (0..3
	/// the sentence forms, 4 the exam, 5 after the exam is passed) and [2] that stage's score from
	/// 0 to 10.
	/// </summary>
	public int[] progress; //stores level progress

	/// <summary>
	/// Local [6][5] score table of values 0..10; COMP() returns it only when not logged in.
	/// </summary>
	[NonSerialized]
	public int[][] completed;
	/// <summary>
	/// Thirty letters, one per completed cell in row order, written by completedrecoverystring_set.
	/// </summary>
	[NonSerialized]
	public string completedrecoverystring;

	/// <summary>
	/// Five counters, zeroed by the version-104 update.
	/// </summary>
	[NonSerialized]
	public List<int> IRRcompleted; //irregular verbs exam

	// end save variables


	public int[] PAR_yesno = {0,1,2,3};
	/// <summary>
	/// Regular verbs only; CHECK_verb builds every form by adding s, ed or ing to the base.
	/// </summary>
	public string[] PAR_verb ={"work","walk","clean","laugh","paint","play"};
	public string[] PAR_subject = {"I","you","he","she","we","they"};

	/// <summary>
	/// The sentence as one spaced string, including ? and n't.
	/// </summary>
	string completephrase="";
	/// <summary>
	/// PHRASEFULL holds every token of the sentence; PHRASESTRIPPED holds the pickable words, one
	/// airbed row each, with n't folded into the auxiliary and ? left out. The _type lists run
	/// parallel to them with codes 0 subject, 1 verb, 2 time before the verb, 3 time after it, 4
	/// auxiliary, 5 second auxiliary, 6 ?, 7 not, 8 n't, 9 space.
	/// </summary>
	List<string> PHRASEFULL;
	List<int> PHRASEFULL_type;
	List<string> PHRASESTRIPPED;
	List<int> PHRASESTRIPPED_type;

	/// <summary>
	/// Word texts chosen by the CHECK_ methods; TXT_aux2 is empty except for the going-to tense,
	/// and only one of the two time strings is non-empty after CHECK_time.
	/// </summary>
	string TXT_aux="";
	string TXT_aux2="";
	string TXT_subject="";
	string TXT_verb="";
	string TXT_time1="";
	string TXT_time2="";
	/// <summary>
	/// Pool of wrong words for generate_a_miss; genresult starts it with "not" and CHECK_aux and
	/// CHECK_verb add to it.
	/// </summary>
	List<string> alternatives;
	/// <summary>
	/// Filtered copies of the PAR_ pools, rebuilt by set_config from the MEM_ flags; spin draws
	/// random indices into them.
	/// </summary>
	public List<int> AR_yesno;
	public List<string> AR_verb; 
	public List<string> AR_subject; 
	/// <summary>
	/// ran_time_A indexes a time group in AR_time, ran_time_B an expression inside that group; the
	/// others index AR_yesno, AR_verb and AR_subject.
	/// </summary>
	public int ran_yesno; //selected random number
	public int ran_verb; //selected random number
	public int ran_subject; //selected random number
	public int ran_time_A; //selected random number
	public int ran_time_B; //selected random number

	/// <summary>
	/// Each flag enables the entry at the same index of PAR_subject, PAR_verb, PAR_time or
	/// PAR_yesno when set_config builds the pools.
	/// </summary>
	public bool[] MEM_S; //subjects memory
	public bool[] MEM_V; //verbs memory
	public bool[] MEM_T; //times memory
	public bool[] MEM_Q; //yesno memory

	/// <summary>
	/// Set by up when a stage or the exam score reaches 10; processchoice reads them to pick the
	/// celebration path and then clears both.
	/// </summary>
	public bool stagecompleted;
	public bool examcompleted;
	public string crasherror;

	public bool JSONOK;

	/// <summary>
	/// Set at the end of stagedone's second sequence and read by show_ui_overview, which then calls
	/// dodropprize; dodropprize clears it again.
	/// </summary>
	bool dropprize;

	/// <summary>
	/// AR_time holds the enabled time groups; AR_time_type keeps each group's index in PAR_time,
	/// which CHECK_aux and CHECK_verb switch on as the tense.
	/// </summary>
	public List<List<string>> AR_time; 
	public List<List<string>> PAR_time = new List<List<string>>() ; //fill in fill_PAR_time
	/// <summary>
	/// Indexed [group][expression][sentence form]; each string is read by CHECK_time to place the
	/// time expression.
	/// </summary>
	public List<List<List<string>>> AR_time_positions;
	public List<List<List<string>>> PAR_time_positions = new List<List<List<string>>>() ; //fill in fill_PAR_time
	public List<int> AR_time_type;

	/// <summary>
	/// Debug text of the type codes, separated by " - ", filled during genresult.
	/// </summary>
	string showsequence;
	string str_PHRASEFULL;
	string str_PHRASESTRIPPED;

	/// <summary>
	/// Tutorial step counter, raised by up while tutorial is true.
	/// </summary>
	public int tut;
	/// <summary>
	/// Level whose spot_handler undock re-initialises.
	/// </summary>
	public int docklevel;
	/// <summary>
	/// OBJ[row][column] holds the spawned beds, OBJ_correct the correct bed of each row in row
	/// order, and bed (declared below) the same beds flat in row-major order.
	/// </summary>
	public List<List<GameObject>> OBJ;
	public List<GameObject> OBJ_correct;
	public GameObject[] _UI_score;
	/// <summary>
	/// Set while a round is running so ui_spin_clicked does not start another; cleared by up and on
	/// a miss.
	/// </summary>
	public bool attemptinprogress;
	public TextMeshProUGUI _tekst_UI;
	/// <summary>
	/// Index into ui_explain and ui_explainC, computed as dock * 4 + stage.
	/// </summary>
	public int current_ui;
	GameObject ui;
	/// <summary>
	/// After the first docking animation, dock_ui_spin_small only swaps the pictograms.
	/// </summary>
	bool ISdocked_ui_spin_small;
	/// <summary>
	/// Once reopen_ui_spin has run, a miss no longer shows the reminder arrow.
	/// </summary>
	bool reminderoff;
	/// <summary>
	/// Sentence form 0..3 of the running round.
	/// </summary>
	public int choice_ANQ;
	/// <summary>
	/// Stage chosen in ui_stage: 0..3 a sentence form, 5 the exam, which mixes forms.
	/// </summary>
	public int pick;
	Transform pics;
	GameObject current_navigator_aim;
	GameObject last_arrow_target;
	public Toggle toggle_contract;
	public Toggle toggle_progressive;
	/// <summary>
	/// Break flag for the nested scan in catchup_progress.
	/// </summary>
	bool hold;
	bool showcontrols;
	Scene scene;

	/// <summary>
	/// Lifts every jump target by one unit so the player lands on top of the object.
	/// </summary>
	Vector3 jumpcorrection = new Vector3(0f, 1f, 0f);
	/// <summary>
	/// Alpha out of 255 for dimmed stage pictures and their texts; PICdur is the fade time in
	/// seconds.
	/// </summary>
	byte PICalpha = 48;
	float PICdur = 2f;
	Vector3 v0 = new Vector3(0f, 0f, 0f);

	public void DeletePlayer()
	{
		SaveSystem.delete();
	}

	public void SavePlayer()
	{
		SaveSystem.SavePlayer(this);
	}
		


	/// <summary>
	/// Each score change calls this: logged in, LOGIN saves the completed table, flagged for the
	/// contracted copy when CONTRACT_dynamic is set; offline, the whole local save is written.
	/// </summary>
	public void SaveScore() {
		if (DBManager.LoggedIn) {
			if (CONTRACT_dynamic) {
				LOGIN.CallSave_completed (true);
			}else {
				LOGIN.CallSave_completed (false);
			}
		}else {
			SavePlayer ();
		}
	}

	/// <summary>
	/// Picks the open-stage table: the server's copy when logged in, the local OPEN otherwise.
	/// </summary>
	public List<List<bool>> OP() {
		if (DBManager.LoggedIn) { 
			return DBManager.OPEN;
		}else {
			return OPEN;
		}
	}

	/// <summary>
	/// DBManager.CONTRACT 0 leaves contractions to the player, 1 forces them on and 2 forces them
	/// off, both locking the toggle. SetIsOnWithoutNotify keeps the listener added in Awake from
	/// running toggle_contractions, which would overwrite and save the player's CONTRACT. Offline
	/// the toggle is unlocked and shows the saved choice.
	/// </summary>
	public void handle_teachers_contract() {
		if (DBManager.LoggedIn) {
			switch (DBManager.CONTRACT) { //contractions
			case 0:
				CONTRACT_dynamic = CONTRACT;
				break;
			case 1: 
				toggle_contract.SetIsOnWithoutNotify(true);
				toggle_contract.interactable = false;
				CONTRACT_dynamic = true;
				break;
			case 2:
				toggle_contract.SetIsOnWithoutNotify(false);
				toggle_contract.interactable = false;
				CONTRACT_dynamic = false;
				break;
			}
		} else {
			CONTRACT_dynamic = CONTRACT;
			toggle_contract.SetIsOnWithoutNotify(CONTRACT);
			toggle_contract.interactable = true;
		}
	}

	/// <summary>
	/// Logged in, contracted and uncontracted scores are kept apart (completedC and completed);
	/// offline one local table serves both settings.
	/// </summary>
	public int[][] COMP() {
		if (DBManager.LoggedIn) { 
			if (CONTRACT_dynamic) {
				return DBManager.completedC;
			}
			return DBManager.completed;
		}else {
			return completed;
		}
	}

// testing ================

	void testing2() {
		COMP()[0][0]=99;
	}

	//update [nr][varb] with value
	public void update_completed(int a, int b, int value) {
		// Only six levels exist; b is not range-checked here, and the change is saved at once.
		if (a > 5) {
			return;
		}
		COMP() [a] [b] = value;
		SaveScore ();
	}

	/// <summary>
	/// Returns the first stage 0..4 whose score is below 10, or 4 when all are at 10: scores {10,
	/// 10, 7, 0, 0} give 2, and {10, 10, 10, 10, 10} give 4.
	/// </summary>
	public int extractprogress(int nr) {
		int g = 4;
		k = 0; while (k < 5){
			if (COMP()[nr][k] < 10) {
				g = k;
				break;
			}
			k++;
		}
		return g;
	}




	/// <summary>
	/// Copies every saved field from PlayerData but not versiontxt; MEM_INIT_UPDATE migrates and
	/// stamps the version afterwards.
	/// </summary>
	public void LoadPlayer_normal()
	{
		print("LoadPlayer_normal");
		PlayerData data = SaveSystem.LoadPlayer();
		version=data.version;
		tutorial=data.tutorial;
		introcompleted=data.introcompleted;
		// The position is stored as three floats.
		lastposition=new Vector3(data.LastPosition[0],data.LastPosition[1],data.LastPosition[2]);
		savepoint=data.savepoint;
		musicvolume=data.musicvolume;
		do_effects=data.do_effects;
		do_silent=data.do_silent;
		do_voice=data.do_voice;
		voices=data.voices;
		CONTRACT=data.CONTRACT;
		doprogressive=data.doprogressive;
		progress=data.progress;
		completed=data.completed;
		openlevels=data.openlevels;
		OPEN=data.OPEN;
		ID_teacher=data.ID_teacher;
		ID_class=data.ID_class;
		ID_student=data.ID_student;
		ID_password=data.ID_password;
		ID_username=data.ID_username;
		IRRcompleted=data.IRRcompleted;
		MEM_S=data.MEM_S;
		MEM_V=data.MEM_V;
		MEM_T=data.MEM_T;
		MEM_Q=data.MEM_Q;
		completedrecoverystring=data.completedrecoverystring;
		print ("data.version = "+data.version.ToString());
	}



	public void loadmemory() {
		// An existing save is loaded and migrated; otherwise defaults are built, migrated by every
		// update block whose threshold is above the current version, and saved.
		if (SaveSystem.checkifsaved ()) {
			LoadPlayer_normal ();
			MEM_INIT_UPDATE ();
		} else {
			MEM_INIT1 ();
			MEM_INIT2 ();
			// MEM_INIT2 leaves all forms and time groups off, so progressive mode opens only form
			// 0 and time group 0 here, while free mode opens all four forms and all six groups.
			if (doprogressive) { 
				MEM_Q [0] = true;
				MEM_T [0] = true;
			} else {
				for (k=0; k < 4; k++) {
					MEM_Q [k] = true;
				}
				for (k=0; k < 6; k++) {
					MEM_T [k] = true;
				}
			}
			musicvolume=Audio.defaultvolume;
			MEM_INIT_UPDATE ();
			SavePlayer ();
		}
			
	}

	/// <summary>
	/// Fresh-game defaults: tutorial on, progress [0, 0, 0], all six levels open, no recovery
	/// string and an all-zero score table.
	/// </summary>
	public void MEM_INIT1() {
		print("MEM_INIT1");
		tutorial = true;
		introcompleted = false;
		progress = new int[3];
		openlevels = new bool[6];
		for (k=0; k < 6; k++) {
			openlevels [k] = true;
		}
		completedrecoverystring = "";
		create_blank_completed ();
	}

	/// <summary>
	/// Migrations are cumulative: each block runs when the stored version is below its number, so a
	/// save at 102 gets the 103 and 104 blocks and keeps its OPEN table and IDs. The version is
	/// then stamped 104 and saved.
	/// </summary>
	void MEM_INIT_UPDATE() {
		print("MEM_INIT_UPDATE");
		if (version < 101) {
			print("update 101");
			OPEN = new List<List<bool>>();
			for (k = 0; k < 6; k++) {
				OPEN.Insert (k, new List<bool> ());	
				for (m = 0; m <= 4; m++) {
					OPEN[k].Insert(m,true);	
				}	
			}
			ID_teacher = 0;
			ID_class = 0;
			ID_student = 0;
			ID_password = "pwd";
			ID_username = "";
		}
		if (version < 102) {
			print("update 102");
			ID_teacher = 0;
			ID_student = 0;
		}
		if (version < 103) {
			print("update 103");
			do_effects = true;
			do_silent = false;
			do_voice = true;
			voices = new bool[]{ true, true, false, false, false };
		}
		if (version < 104) {
			print("update 104 b");
			IRRcompleted = new List<int> { 0, 0, 0, 0, 0 };
		}
		version = 104;
		versiontxt = "1.0.4.b";
		SavePlayer ();
	}


	/// <summary>
	/// BLOCKER stops input behind the dialog; confirmtype 1 marks the confirmation as a reset, 0
	/// (in quit) as an exit.
	/// </summary>
	public void reset() {
		BLOCKER.SetActive (true);
		UI_MAINMENU.transform.GetComponent<ui_menu> ().settext ("Reset game?");
		UI_MAINMENU.transform.GetComponent<ui_menu> ().confirmtype = 1;
		UI_MAINMENU.transform.GetComponent<ui_menu> ().showconfirmation (true);
	}

	/// <summary>
	/// Does nothing while docked to a test; otherwise each call alternates between the savepoint
	/// teleport and teleport 0, and playercontroller.init runs after the move.
	/// </summary>
	public void startpoint() {
	if (!playercontroller.docked_to_test) {
			if (toggledtostartpoint) {
				playercontroller.player.transform.position = teleports [savepoint].transform.position;	
			} else {
				playercontroller.player.transform.position = teleports [0].transform.position;
			}
			playercontroller.init ();
			toggledtostartpoint = !toggledtostartpoint;
		}
	}
	public GameObject[] trampolines;
	public GameObject[] teleports;

	void Awake() {
		// fill_PAR_time must come first: MEM_INIT2 sizes MEM_T from PAR_time, and set_config
		// copies from it.
		fill_PAR_time ();
		loadmemory();
		set_config ();
		hits = 0;
		mistakes_max = 3;
		playercontroller = GetComponentInParent<playercontroller> ();
		Rigidbody=playercontroller.RBplayer;
		Audio.musicvolume=musicvolume;
		Audio.start_background_music ();
		for (k=0; k < ui_explain.Length; k++) {
			ui_explain [k].SetActive (false);
			ui_explainC [k].SetActive (false);
		}
		// A level with all five stages at 10 gets its trampolineback shown; every trampoline
		// records its pillar position.
		for (k = 0; k < 6; k++) {
			bool uit = true;
			for (m = 0; m < 5; m++) {
				if (!checkcompleted (k, m)) {
					uit = false;
				}
			}
			if (uit) {
				testarea [k].GetComponent<level> ().trampolineback.SetActive (true);
			}
			trampolines [k].GetComponent<trampoline> ().mem_pos_pillar();
		}
		// In progressive mode, the marker arrow on the level being played is hidden; progress[0]
		// of 6 means the game is over and has no area.
		if (doprogressive && progress [0] < 6) {
			testarea [progress [0]].GetComponent<level> ().arrow.SetActive (false);
		}
		quicktest ();
		ui_message.SetActive (false);
		ui_message_large.SetActive (false);
		ui_overview.SetActive (false);
		ui_spin.SetActive (false);
		ui_spin_small.SetActive (false);
		ui_exam.SetActive (false);
		ui_stage.SetActive (false);
		ui_controls.SetActive (false);
		ui_pill.SetActive (false);
		BLOCKER.SetActive (false);
		gamestartpoint.transform.gameObject.SetActive (true);
		ui_overview.GetComponent<ui_overview> ().refresh ();
		// Listeners are added before isOn is assigned, so an assignment that changes the toggle's
		// state runs toggle_contractions or toggle_doprogressive right here.
		toggle_contract.onValueChanged.AddListener ((a) => {
			toggle_contractions ();
		});
		toggle_contract.isOn=CONTRACT;
		toggle_progressive.onValueChanged.AddListener ((a) => {
			toggle_doprogressive ();
		});
		toggle_progressive.isOn=doprogressive;
		ui_stage.GetComponent<UI_stage> ().showhideCHOICE (false); //initialize false
		doprogressive_dynamic = doprogressive;
		CONTRACT_dynamic=CONTRACT;
		LOGIN.passwordField.text = ID_password;
		LOGIN.nameField.text = ID_username;
		LOGIN.teacherField.text = ID_teacher.ToString ();
	}


	private bool toggledtostartpoint;

	public void setfog(float value, bool b) {
		RenderSettings.fog = b;
      	RenderSettings.fogDensity = value;
	}

	void quicktest() {
	}



	public List<GameObject> bed;
	public GameObject UI_MAINMENU;
	public GameObject ui_pill; //container voor kleine ui objecten
	public GameObject ui_message;
	public GameObject ui_message_large;
	public ui_msg teachermsg; 
	public GameObject ui_overview;
	public GameObject ui_exam;
	public GameObject ui_spin;
	public GameObject ui_spin_small;
	public GameObject ui_controls;
	public GameObject ui_toucharea;
	public GameObject ui_stage;
	public GameObject ui_popup_einstein;
	public GameObject ui_quit;
	public GameObject ui_quickjumps;
	public GameObject ui_updatesavailable;
	public GameObject ui_secondchance;
	public GameObject[] ui_tutorial;
	public GameObject[] ui_explain;
	public GameObject[] ui_explainC;
	public GameObject BLOCKER;


	/// <summary>
	/// Six time groups; the group index is the tense used by CHECK_aux and CHECK_verb: 0 do/does, 1
	/// did, 2 have/has with ed, 3 a form of be with ing, 4 will, 5 a form of be with going to. Each
	/// expression gets one three-character string per sentence form 0..3, read by CHECK_time. A
	/// second character "m" puts the expression before the verb; a third character "e" then makes
	/// that a coin toss, and any other string puts it after the verb. So "always" ("-m-") always
	/// goes before the verb, and "frequently" ("sme") goes either way.
	/// </summary>
	void fill_PAR_time() {
		// points to item in PAR_time
		PAR_time = new List<List<string>>();
		PAR_time_positions = new List<List<List<string>>>();
		// Each Insert uses the current count as its index, so it appends.
		PAR_time.Insert(0,new List<string>());
		PAR_time_positions.Insert(0,new List<List<string>>());
		PAR_time [0].Insert (0,"every day");
		PAR_time_positions [0].Insert (0,new List<string> ());
		PAR_time_positions [0] [0].Insert (0,"s-e");
		PAR_time_positions [0] [0].Insert (1,"s-e");
		PAR_time_positions [0] [0].Insert (2,"--e");
		PAR_time_positions [0] [0].Insert (3,"--e");
		PAR_time [0].Insert (1,"frequently");
		PAR_time_positions [0].Insert (1,new List<string> ());
		PAR_time_positions [0] [1].Insert (0,"sme");
		PAR_time_positions [0] [1].Insert (1,"sme");
		PAR_time_positions [0] [1].Insert (2,"-me");
		PAR_time_positions [0] [1].Insert (3,"-me");
		PAR_time [0].Insert (2,"always");
		PAR_time_positions [0].Insert (2,new List<string> ());
		PAR_time_positions [0] [2].Insert (0,"-m-");
		PAR_time_positions [0] [2].Insert (1,"-m-");
		PAR_time_positions [0] [2].Insert (2,"-m-");
		PAR_time_positions [0] [2].Insert (3,"-m-");
		PAR_time [0].Insert (3,"usually");
		PAR_time_positions [0].Insert (3,new List<string> ());
		PAR_time_positions [0] [3].Insert (0,"sm-");
		PAR_time_positions [0] [3].Insert (1,"sm-");
		PAR_time_positions [0] [3].Insert (2,"-m-");
		PAR_time_positions [0] [3].Insert (3,"-m-");

		PAR_time.Insert(1,new List<string>());
		PAR_time_positions.Insert(1,new List<List<string>>());
		PAR_time [1].Insert (0,"yesterday");
		PAR_time_positions [1].Insert (0,new List<string> ());
		PAR_time_positions [1] [0].Insert (0,"s-e");
		PAR_time_positions [1] [0].Insert (1,"s-e");
		PAR_time_positions [1] [0].Insert (2,"s-e");
		PAR_time_positions [1] [0].Insert (3,"s-e");
		PAR_time [1].Insert (1,"last week");
		PAR_time_positions [1].Insert (1,new List<string> ());
		PAR_time_positions [1] [1].Insert (0,"s-e");
		PAR_time_positions [1] [1].Insert (1,"s-e");
		PAR_time_positions [1] [1].Insert (2,"s-e");
		PAR_time_positions [1] [1].Insert (3,"s-e");
		PAR_time [1].Insert (2,"5 minutes ago");
		PAR_time_positions [1].Insert (2,new List<string> ());
		PAR_time_positions [1] [2].Insert (0,"s-e");
		PAR_time_positions [1] [2].Insert (1,"s-e");
		PAR_time_positions [1] [2].Insert (2,"s-e");
		PAR_time_positions [1] [2].Insert (3,"s-e");
		PAR_time [1].Insert (3,"this morning");
		PAR_time_positions [1].Insert (3,new List<string> ());
		PAR_time_positions [1] [3].Insert (0,"s-e");
		PAR_time_positions [1] [3].Insert (1,"s-e");
		PAR_time_positions [1] [3].Insert (2,"s-e");
		PAR_time_positions [1] [3].Insert (3,"s-e");

		PAR_time.Insert(2,new List<string>());
		PAR_time_positions.Insert(2,new List<List<string>>());
		PAR_time [2].Insert (0,"recently");
		PAR_time_positions [2].Insert (0,new List<string> ());
		PAR_time_positions [2] [0].Insert (0,"s-e");
		PAR_time_positions [2] [0].Insert (1,"s-e");
		PAR_time_positions [2] [0].Insert (2,"s-e");
		PAR_time_positions [2] [0].Insert (3,"s-e");
		PAR_time [2].Insert (1,"lately");
		PAR_time_positions [2].Insert (1,new List<string> ());
		PAR_time_positions [2] [1].Insert (0,"s-e");
		PAR_time_positions [2] [1].Insert (1,"s-e");
		PAR_time_positions [2] [1].Insert (2,"s-e");
		PAR_time_positions [2] [1].Insert (3,"s-e");
		PAR_time [2].Insert (2,"already");
		PAR_time_positions [2].Insert (2,new List<string> ());
		PAR_time_positions [2] [2].Insert (0,"-m-");
		PAR_time_positions [2] [2].Insert (1,"-m-");
		PAR_time_positions [2] [2].Insert (2,"-m-");
		PAR_time_positions [2] [2].Insert (3,"-m-");

		PAR_time.Insert(3,new List<string>());
		PAR_time_positions.Insert(3,new List<List<string>>());
		PAR_time [3].Insert (0,"right now");
		PAR_time_positions [3].Insert (0,new List<string> ());
		PAR_time_positions [3] [0].Insert (0,"s-e");
		PAR_time_positions [3] [0].Insert (1,"s-e");
		PAR_time_positions [3] [0].Insert (2,"s-e");
		PAR_time_positions [3] [0].Insert (3,"s-e");
		PAR_time [3].Insert (1,"at the moment");
		PAR_time_positions [3].Insert (1,new List<string> ());
		PAR_time_positions [3] [1].Insert (0,"s-e");
		PAR_time_positions [3] [1].Insert (1,"s-e");
		PAR_time_positions [3] [1].Insert (2,"s-e");
		PAR_time_positions [3] [1].Insert (3,"s-e");
		PAR_time [3].Insert (2,"currently");
		PAR_time_positions [3].Insert (2,new List<string> ());
		PAR_time_positions [3] [2].Insert (0,"sm-");
		PAR_time_positions [3] [2].Insert (1,"sm-");
		PAR_time_positions [3] [2].Insert (2,"sm-");
		PAR_time_positions [3] [2].Insert (3,"sm-");

		PAR_time.Insert(4,new List<string>());
		PAR_time_positions.Insert(4,new List<List<string>>());
		PAR_time [4].Insert (0,"tomorrow");
		PAR_time_positions [4].Insert (0,new List<string> ());
		PAR_time_positions [4] [0].Insert (0,"s-e");
		PAR_time_positions [4] [0].Insert (1,"s-e");
		PAR_time_positions [4] [0].Insert (2,"s-e");
		PAR_time_positions [4] [0].Insert (3,"s-e");
		PAR_time [4].Insert (1,"next week");
		PAR_time_positions [4].Insert (1,new List<string> ());
		PAR_time_positions [4] [1].Insert (0,"s-e");
		PAR_time_positions [4] [1].Insert (1,"s-e");
		PAR_time_positions [4] [1].Insert (2,"s-e");
		PAR_time_positions [4] [1].Insert (3,"s-e");
		PAR_time [4].Insert (2,"soon");
		PAR_time_positions [4].Insert (2,new List<string> ());
		PAR_time_positions [4] [2].Insert (0,"s-e");
		PAR_time_positions [4] [2].Insert (1,"s-e");
		PAR_time_positions [4] [2].Insert (2,"s-e");
		PAR_time_positions [4] [2].Insert (3,"s-e");
	
		PAR_time.Insert(5,new List<string>());
		PAR_time_positions.Insert(5,new List<List<string>>());
		PAR_time [5].Insert (0,"on friday");
		PAR_time_positions [5].Insert (0,new List<string> ());
		PAR_time_positions [5] [0].Insert (0,"s-e");
		PAR_time_positions [5] [0].Insert (1,"s-e");
		PAR_time_positions [5] [0].Insert (2,"s-e");
		PAR_time_positions [5] [0].Insert (3,"s-e");
		PAR_time [5].Insert (1,"this sunday");
		PAR_time_positions [5].Insert (1,new List<string> ());
		PAR_time_positions [5] [1].Insert (0,"s-e");
		PAR_time_positions [5] [1].Insert (1,"s-e");
		PAR_time_positions [5] [1].Insert (2,"s-e");
		PAR_time_positions [5] [1].Insert (3,"s-e");
		PAR_time [5].Insert (2,"in the evening");
		PAR_time_positions [5].Insert (2,new List<string> ());
		PAR_time_positions [5] [2].Insert (0,"s-e");
		PAR_time_positions [5] [2].Insert (1,"s-e");
		PAR_time_positions [5] [2].Insert (2,"s-e");
		PAR_time_positions [5] [2].Insert (3,"s-e");
		
	}


	/// <summary>
	/// Turns every subject and verb on and every time group and sentence form off; loadmemory then
	/// opens the ones the mode needs.
	/// </summary>
	public void MEM_INIT2() {
		print("MEM_INIT2");
		MEM_S = new bool[PAR_subject.Length];
		for (k = 0; k < PAR_subject.Length; k++) {
			MEM_S[k] = true; 
		}
		MEM_V = new bool[PAR_verb.Length];
		for (k = 0; k < PAR_verb.Length; k++) {
			MEM_V[k] = true; 
		}
		MEM_T = new bool[PAR_time.Count];
		for (k = 0; k < PAR_time.Count; k++) {
			MEM_T[k] = false;
		}
		MEM_Q = new bool[4];
		for (k = 0; k < 4; k++) {
			MEM_Q[k] = false;
		}
	}

	/// <summary>
	/// Logged in, the teacher's table decides. Offline in progressive mode, MEM_Q decides by stage
	/// b alone and level a is ignored. Offline in free mode, the local OPEN table decides.
	/// </summary>
	public bool MEM_Q_OR_OPEN(int a,int b) {
		if (DBManager.LoggedIn) {
			return OP() [a] [b];
		}else {
			if (doprogressive_dynamic) {
				return MEM_Q [b];
			}else {
				return OP()[a][b];
			}
		}
	}


	/// <summary>
	/// Shows stage buttons 0..3 only for stages that MEM_Q_OR_OPEN allows on level L.
	/// </summary>
	public void restrict_picks(int L) {
		for (m=0; m < 4; m++) {
			if (MEM_Q_OR_OPEN(L,m)) {
				ui_stage.GetComponent<UI_stage> ().buts [m].SetActive (true);
			}else {
				ui_stage.GetComponent<UI_stage> ().buts [m].SetActive (false);
			}
		}
	}

	/// <summary>
	/// The arguments are negated, so a closed stage is passed true and gets its picture faded and
	/// its text dimmed.
	/// </summary>
	public void restrict_picks_color_alpha(int L) {
		setpicalpha(!MEM_Q_OR_OPEN(L,0),!MEM_Q_OR_OPEN(L,1),!MEM_Q_OR_OPEN(L,2),!MEM_Q_OR_OPEN(L,3),PICdur,PICalpha);
		setpiccolor(!MEM_Q_OR_OPEN(L,0),!MEM_Q_OR_OPEN(L,1),!MEM_Q_OR_OPEN(L,2),!MEM_Q_OR_OPEN(L,3),PICalpha);
	}




	/// <summary>
	/// Rebuilds the AR_ pools. In progressive mode only the current stage's form is offered, or all
	/// four once progress[1] is 4 or the dock level has all five stages at 10; progress[1] = 2
	/// gives AR_yesno [2]. In free mode every form MEM_Q_OR_OPEN allows is offered. AR_time_type
	/// keeps the original group index, so with only MEM_T[3] set, AR_time has one group and
	/// AR_time_type is [3].
	/// </summary>
	public void set_config() {
		AR_yesno = new List<int>();
		ct=0;
		for (k = 0; k < PAR_yesno.Length; k++) {
			if (doprogressive_dynamic) {
				if (progress[1] == 4 || checkfullycompleted(dock,5)) {
					AR_yesno.Insert(k,PAR_yesno[k]); 
				}else {
					if (progress[1] == k) {
						AR_yesno.Insert(ct,PAR_yesno[k]); 
						ct++;
					}
				}
			}else {
				if (MEM_Q_OR_OPEN(dock,k)) {
					AR_yesno.Insert(ct,PAR_yesno[k]); 
					ct++;
				}
			}
		}
		AR_verb = new List<string>();
		ct=0;
		for (k = 0; k < PAR_verb.Length; k++) {
			if (MEM_V[k]) {
				AR_verb.Insert(ct,PAR_verb[k]); 
				ct++;
			}
		}
		AR_subject = new List<string>();
		ct=0;
		for (k = 0; k < PAR_subject.Length; k++) {
			if (MEM_S[k]) {
				AR_subject.Insert(ct,PAR_subject[k]); 
				ct++;
			}
		}
		AR_time = new List<List<string>>();
		AR_time_positions = new List<List<List<string>>>();
		AR_time_type = new List<int>();
		ct=0;
		for (k = 0; k < PAR_time.Count; k++) {
			if (MEM_T[k]) {
				AR_time.Insert(ct,PAR_time[k]); 
				AR_time_positions.Insert(ct,PAR_time_positions[k]); 
				AR_time_type.Insert(ct,k); 
				ct++;
			}
		}
	}



	void Update() {
	}
				
	
	
	/// <summary>
	/// Moves the saved position back to teleport 0 and, in progressive mode, reactivates the
	/// current level unless the game is finished.
	/// </summary>
	public void backatorigin() {
		lastposition = teleports [0].transform.position;
		SavePlayer (); 
		if (doprogressive_dynamic) {
			if (progress[0] < 6) {
				gamestartpoint.intro.activatelevel (progress [0], true);
			}
		}
	}

	/// <summary>
	/// Starts the next level at stage 0 with score 0, so updateMEM_Q_toprogress opens form 0 only.
	/// Level 6 has no forms to set up, and reaching it marks the game completed.
	/// </summary>
	public void levelup() {
		progress[0]++;
		progress[1]=0;
		progress[2]=0;
		if (progress [0] < 6) {
			updateMEM_Q_toprogress();
			set_config ();//update config
		}
		lastposition = teleports [0].transform.position;
		SavePlayer (); 
		if (progress[0] == 6) {
			gamecompleted = true;
		}
	}

	/// <summary>
	/// Runs in the prize sequence, after stagedone's checknext has moved progress[1]; once the exam
	/// is passed progress[1] is 5 and the pools are left as they are.
	/// </summary>
	public void LEVEL_COMPLETED() {
		if (doprogressive_dynamic && progress[1] <= 4) {
			updateMEM_Q_toprogress();
			set_config();
		}
	}

	/// <summary>
	/// Leaves one time group enabled; nr of 6 or more clears all six.
	/// </summary>
	public void updateMEM_T_to(int nr) {
		for (k = 0; k < 6; k++) {
			MEM_T[k] = false;
		}
		if (nr < 6) {
			MEM_T[nr] = true;
		}
	}

	/// <summary>
	/// Expects progress[1] in 0..4: stages 0..3 open only their own form, stage 4 (the exam) opens
	/// all four. The change is saved.
	/// </summary>
	public void updateMEM_Q_toprogress() {
		for (k = 0; k < 4; k++) {
			MEM_Q[k] = false;
		}
		if (progress[1] == 4) {
			MEM_Q[0] = true;
			MEM_Q[1] = true;
			MEM_Q[2] = true;
			MEM_Q[3] = true;
		} else {
			MEM_Q[progress[1]] = true;
		}
		SavePlayer();
	}

	/// <summary>
	/// Shown at the end of the miss animation; processmistakes runs on the dialog.
	/// </summary>
	public void givesecondchance() {
		BLOCKER.SetActive(true);
		ui_secondchance.SetActive(true);
		ui_secondchance.GetComponent<ui_secondchance>().processmistakes();
	}

	/// <summary>
	/// Restarts a round on the same level through spot_handler.doclick3, with attemptinprogress set
	/// first, and clears the red score marks.
	/// </summary>
	public void chose_tryagain() {
		BLOCKER.SetActive(false);
		ui_secondchance.SetActive(false);
		ui_spin_small.SetActive(true);
		attemptinprogress = true;
		testarea[dock].GetComponent<level>().spot_handler.doclick3(gameObject);
		ui_exam.transform.Find("scorebar").GetComponent<scorebar>().noreds();
	}

	/// <summary>
	/// Gives up the sentence: finishtweenincorrect shows the full answer and returns control to the
	/// level.
	/// </summary>
	public void chose_new() {
		BLOCKER.SetActive(false);
		ui_secondchance.SetActive(false);
		finishtweenincorrect();
		ui_exam.transform.Find("scorebar").GetComponent<scorebar>().noreds();
	}

	public void spin() {
		// && binds tighter than ||, so the form is random when playing the current progressive
		// level or when pick is 5 (the exam), and otherwise is the picked stage. An empty AR_yesno
		// returns before any index is drawn, leaving the previous round's indices in place.
		if (doprogressive_dynamic && progress[0] == dock || pick == 5) {
			if (AR_yesno.Count > 0) {
				ran_yesno = UnityEngine.Random.Range(0, AR_yesno.Count);
				choice_ANQ = AR_yesno[ran_yesno];
			} else {
				return;
			}
		} else {
			choice_ANQ = pick;
		}
		// Range with ints excludes the maximum, so each index is valid for its list; ran_time_B is
		// drawn inside the group chosen by ran_time_A.
		ran_verb = UnityEngine.Random.Range(0, AR_verb.Count);
		ran_subject = UnityEngine.Random.Range(0, AR_subject.Count);
		ran_time_A = UnityEngine.Random.Range(0, AR_time.Count);
		ran_time_B = UnityEngine.Random.Range(0, AR_time[ran_time_A].Count);
	}

	/// <summary>
	/// Builds the type-code sequence, then the words. The first switch sets the leading token
	/// (subject for forms 0 and 1, auxiliary for 2 and 3, plus n't in 3 when contracted). The
	/// second sets the next one (auxiliary for 1; for 0 only outside tenses 0 and 1, whose verb
	/// carries the ending; subject for 2 and 3). The third adds "not" to forms 1 and 3 when not
	/// contracted. Form 3, tense 0, "he", contracted, "every day" gives [4, 8, 0, 1, 3, 6] and the
	/// rows "doesn't", "he", "play", "every day", ending in a question mark.
	/// </summary>
	public void genresult() {
		PHRASEFULL_type = new List<int>();
		PHRASEFULL = new List<string>();
		PHRASESTRIPPED_type = new List<int>();
		PHRASESTRIPPED = new List<string>();
		completephrase = "";
		alternatives = new List<string> { "not" };
		CHECK_subject();
		CHECK_aux();
		CHECK_verb();
		CHECK_time();
		bool time1done;
		switch (choice_ANQ) {
		case 0:
		case 1:
			PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 0);
			break;
		case 2:
			PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 4);
			break;
		case 3:
			PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 4);
			if (CONTRACT_dynamic) {
				PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 8);
			}
			break;
		}
		switch (choice_ANQ) {
		case 0:
			if (AR_time_type[ran_time_A] != 0 && AR_time_type[ran_time_A] != 1) {
				PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 4);
			}
			break;
		case 1:
			PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 4);
			if (CONTRACT_dynamic) {
				PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 8);
			}
			break;
		case 2:
		case 3:
			PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 0);
			break;
		}
		switch (choice_ANQ) {
		case 1:
		case 3:
			if (!CONTRACT_dynamic) {
				PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 7);
			}
			break;
		}
		// Only one of the time strings is non-empty, so at most one time position is used: type 2
		// before the verb or type 3 after it.
		if (TXT_time1 != "") {
			PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 2);
		}
		if (TXT_aux2 != "") {
			PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 5);
		}
		PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 1);
		PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 3);
		if (choice_ANQ == 2 || choice_ANQ == 3) {
			PHRASEFULL_type.Insert(PHRASEFULL_type.Count, 6);
		}
		showsequence = "";
		// checkflaws must run before the words are emitted, because it can change TXT_aux and
		// rewrite or remove type codes.
		checkflaws();
		time1done = false;
		for (k = 0; k < PHRASEFULL_type.Count; k++) {
			showsequence += PHRASEFULL_type[k].ToString();
			showsequence += " - ";
			bool space = true;
			// No space before n't, before a contracted auxiliary in a statement ("he's", "'ll") or
			// before ?.
			if (k != 0 && CONTRACT_dynamic && PHRASEFULL_type[k] == 8) {
				space = false;
			}
			if (CONTRACT_dynamic && choice_ANQ == 0 && PHRASEFULL_type[k] == 4) {
				space = false;
			}
			if (PHRASEFULL_type[k] == 6) {
				space = false;
			}
			if (space) {
				completephrase += " ";
			}
			switch (PHRASEFULL_type[k]) {
			case 0:
				PHRASEFULL.Insert(PHRASEFULL.Count, TXT_subject);
				completephrase += TXT_subject;
				PHRASESTRIPPED_type.Insert(PHRASESTRIPPED_type.Count, PHRASEFULL_type[k]);
				PHRASESTRIPPED.Insert(PHRASESTRIPPED.Count, TXT_subject);
				break;
			case 1:
				PHRASEFULL.Insert(PHRASEFULL.Count, TXT_verb);
				completephrase += TXT_verb;
				PHRASESTRIPPED_type.Insert(PHRASESTRIPPED_type.Count, PHRASEFULL_type[k]);
				PHRASESTRIPPED.Insert(PHRASESTRIPPED.Count, TXT_verb);
				break;
			case 2:
				PHRASEFULL.Insert(PHRASEFULL.Count, TXT_time1);
				completephrase += TXT_time1;
				PHRASESTRIPPED_type.Insert(PHRASESTRIPPED_type.Count, PHRASEFULL_type[k]);
				PHRASESTRIPPED.Insert(PHRASESTRIPPED.Count, TXT_time1);
				time1done = true;
				break;
			case 3:
				if (!time1done) {
					PHRASEFULL.Insert(PHRASEFULL.Count, TXT_time2);
					completephrase += TXT_time2;
					PHRASESTRIPPED_type.Insert(PHRASESTRIPPED_type.Count, PHRASEFULL_type[k]);
					PHRASESTRIPPED.Insert(PHRASESTRIPPED.Count, TXT_time2);
				}
				break;
			case 4:
				PHRASEFULL.Insert(PHRASEFULL.Count, TXT_aux);
				completephrase += TXT_aux;
				PHRASESTRIPPED_type.Insert(PHRASESTRIPPED_type.Count, PHRASEFULL_type[k]);
				// An auxiliary followed by n't becomes one pickable word such as "doesn't", unless
				// it already starts with an apostrophe.
				if (PHRASEFULL_type[k + 1] == 8 && PHRASEFULL[k].Substring(0, 1) != "'") {
					PHRASESTRIPPED.Insert(PHRASESTRIPPED.Count, TXT_aux + "n't");
				} else {
					PHRASESTRIPPED.Insert(PHRASESTRIPPED.Count, TXT_aux);
				}
				break;
			case 5:
				PHRASEFULL.Insert(PHRASEFULL.Count, TXT_aux2);
				completephrase += TXT_aux2;
				PHRASESTRIPPED_type.Insert(PHRASESTRIPPED_type.Count, PHRASEFULL_type[k]);
				PHRASESTRIPPED.Insert(PHRASESTRIPPED.Count, TXT_aux2);
				break;
			// ? and n't go into PHRASEFULL only; they are not pickable rows.
			case 6:
				PHRASEFULL.Insert(PHRASEFULL.Count, "?");
				completephrase += "?";
				break;
			case 7:
				PHRASEFULL.Insert(PHRASEFULL.Count, "not");
				completephrase += "not";
				PHRASESTRIPPED_type.Insert(PHRASESTRIPPED_type.Count, PHRASEFULL_type[k]);
				PHRASESTRIPPED.Insert(PHRASESTRIPPED.Count, "not");
				break;
			case 8:
				PHRASEFULL.Insert(PHRASEFULL.Count, "n't");
				completephrase += "n't";
				break;
			case 9:
				PHRASEFULL.Insert(PHRASEFULL.Count, " ");
				completephrase += " ";
				break;
			}
		}
		gen_audiosequence();
	}

	/// <summary>
	/// Debug helpers: these join or number the tokens and print them.
	/// </summary>
	public void GET_PHRASEFULL() {
		str_PHRASEFULL = "";
		for (k = 0; k < PHRASEFULL.Count; k++) {
			str_PHRASEFULL += PHRASEFULL[k];
			str_PHRASEFULL += " ";
		}
		print("str_PHRASEFULL = " + str_PHRASEFULL);
	}

	public void GET_PHRASESTRIPPED() {
		str_PHRASESTRIPPED = "";
		for (k = 0; k < PHRASESTRIPPED.Count; k++) {
			str_PHRASESTRIPPED += PHRASESTRIPPED[k];
			str_PHRASESTRIPPED += " ";
		}
		print("str_PHRASESTRIPPED = " + str_PHRASESTRIPPED);
	}

	public void print_PHRASEFULL() {
		string str = "PHRASEFULL = ";
		for (k = 0; k < PHRASEFULL.Count; k++) {
			str += "(" + k.ToString() + ") ";
			str += PHRASEFULL[k];
		}
		print(str);
	}

	public void print_PHRASESTRIPPED() {
		string str = "PHRASESTRIPPED = ";
		for (k = 0; k < PHRASESTRIPPED.Count; k++) {
			str += "(" + k.ToString() + ") ";
			str += PHRASESTRIPPED[k];
		}
		print(str);
	}

	/// <summary>
	/// Queues one voice clip per pickable word, so clip indices match row indices for sayword. A
	/// word starting with an apostrophe is voiced joined to the word before it: "I" then "'m" gives
	/// "i'm" and the clip name "im". The last word of a question is marked with a trailing "-".
	/// </summary>
	public void gen_audiosequence() {
		if (Audio.Voices != null) {
			Audio.Voices.init_voice_sequence(PHRASESTRIPPED.Count);
			for (k = 0; k < PHRASESTRIPPED.Count; k++) {
				bool question = k == PHRASESTRIPPED.Count - 1 && (choice_ANQ == 2 || choice_ANQ == 3);
				if (PHRASESTRIPPED[k].Substring(0, 1) == "'") {
					string joined = PHRASESTRIPPED[k - 1] + PHRASESTRIPPED[k];
					Audio.Voices.add_voice_sequence(audiostring(joined, question));
				} else {
					Audio.Voices.add_voice_sequence(audiostring(PHRASESTRIPPED[k], question));
				}
			}
		}
	}

	/// <summary>
	/// Builds the clip name: lower case, n't to nt, then apostrophes and spaces dropped. "doesn't"
	/// gives "doesnt", "going to" gives "goingto", and a question adds "-".
	/// </summary>
	public string audiostring(string str, bool Q) {
		string a = str.ToLower();
		a = a.Replace("n't", "nt");
		a = a.Replace("'", "");
		a = a.Replace(" ", "");
		if (Q) {
			a += "-";
		}
		return a;
	}

	void checkflaws() {
		if (TXT_aux == "am") {
			for (k = 0; k < PHRASEFULL_type.Count; k++) {
				if (PHRASEFULL_type[k] == 4 && PHRASEFULL_type[k + 1] == 8) {
					if (choice_ANQ == 1) {
						TXT_aux = "'m";
					}
					PHRASEFULL_type[k + 1] = 7;
					break;
				}
			}
		}
		// "will" with n't becomes the single word "won't" and the n't code is removed: form 1,
		// "they", "tomorrow" ends as [0, 4, 1, 3] and "they won't play tomorrow".
		if (TXT_aux == "will") {
			for (k = 0; k < PHRASEFULL_type.Count; k++) {
				if (PHRASEFULL_type[k] == 4 && PHRASEFULL_type[k + 1] == 8) {
					TXT_aux = "won't";
					PHRASEFULL_type.RemoveAt(k + 1);
					break;
				}
			}
		}
		if (AR_subject[ran_subject] == "I") {
			for (k = 0; k < PHRASEFULL_type.Count; k++) {
				if (PHRASEFULL_type[k] == 7 && PHRASEFULL_type[k + 1] == 0) {
					PHRASEFULL_type[k] = 0;
					PHRASEFULL_type[k + 1] = 7;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Picks the auxiliary from the tense and subject and adds that tense's wrong auxiliaries to
	/// alternatives. Contractions ('s, 've, 'm, 're, 'll) are used only for form 0 statements;
	/// tenses 0 and 1 never contract. Tense 2 with "she" gives "'s" when contracted and "has"
	/// otherwise. "777" stays only when the tense is outside 0..5, and then no alternatives are
	/// added.
	/// </summary>
	void CHECK_aux() {
		TXT_aux2 = "";
		TXT_aux = "777";
		string subject = AR_subject[ran_subject];
		bool contracted = CONTRACT_dynamic && choice_ANQ == 0;
		string[] alt;
		switch (AR_time_type[ran_time_A]) {
		case 0:
			if (subject == "he" || subject == "she") {
				TXT_aux = "does";
			} else {
				TXT_aux = "do";
			}
			alt = new string[]{"do", "does", "don't", "doesn't"};
			break;
		case 1:
			TXT_aux = "did";
			alt = new string[]{"did", "didn't"};
			break;
		case 2:
			if (contracted) {
				if (subject == "he" || subject == "she") {
					TXT_aux = "'s";
				} else {
					TXT_aux = "'ve";
				}
			} else if (subject == "he" || subject == "she") {
				TXT_aux = "has";
			} else {
				TXT_aux = "have";
			}
			alt = new string[]{"have", "has", "haven't", "hasn't"};
			break;
		case 3:
			set_aux_tobe(subject, contracted);
			alt = new string[]{"am", "is", "are", "isn't", "aren't"};
			break;
		case 4:
			if (contracted) {
				TXT_aux = "'ll";
			} else {
				TXT_aux = "will";
			}
			alt = new string[]{"will", "won't"};
			break;
		case 5:
			set_aux_tobe(subject, contracted);
			TXT_aux2 = "going to";
			alt = new string[]{"am", "is", "are", "isn't", "aren't", "going to"};
			break;
		default:
			return;
		}
		for (k = 0; k < alt.Length; k++) {
			alternatives.Insert(alternatives.Count, alt[k]);
		}
	}

	/// <summary>
	/// A subject outside the six known ones leaves TXT_aux unchanged.
	/// </summary>
	void set_aux_tobe(string subject, bool contracted) {
		if (subject == "I") {
			TXT_aux = contracted ? "'m" : "am";
		} else if (subject == "you" || subject == "we" || subject == "they") {
			TXT_aux = contracted ? "'re" : "are";
		} else if (subject == "he" || subject == "she") {
			TXT_aux = contracted ? "'s" : "is";
		}
	}

	/// <summary>
	/// Regular endings by tense: 0 adds s only in statements with he or she, 1 adds ed only in
	/// statements, 2 always adds ed, 3 adds ing, and 4 and 5 keep the base. The loop then adds the
	/// other three forms as distractors: for "walked" it adds walk, walks and walking.
	/// </summary>
	void CHECK_verb() {
		TXT_verb = AR_verb[ran_verb];
		switch (AR_time_type[ran_time_A]) {
		case 0:
			if (choice_ANQ == 0) {
				if (AR_subject[ran_subject] == "he" || AR_subject[ran_subject] == "she") {
					TXT_verb += "s";
				}
			}
			break;
		case 1:
			if (choice_ANQ == 0) {
				TXT_verb += "ed";
			}
			break;
		case 2:
			TXT_verb += "ed";
			break;
		case 3:
			TXT_verb += "ing";
			break;
		}
		string basis = AR_verb[ran_verb];
		string[] endings = new string[]{"", "s", "ed", "ing"};
		for (k = 0; k < 4; k++) {
			if (TXT_verb != basis + endings[k]) {
				alternatives.Insert(alternatives.Count, AR_verb[ran_verb] + endings[k]);
			}
		}
	}

	void CHECK_subject() {
		TXT_subject = AR_subject[ran_subject];
	}

	void CHECK_time() {
		// Only logs the indices when the position string is out of range.
		try {
			_ = AR_time_positions[ran_time_A][ran_time_B][choice_ANQ];
		} catch (ArgumentOutOfRangeException e) {
			print("ran_time_A = " + ran_time_A.ToString() + " ran_time_B = " + ran_time_B.ToString() + " error ArgumentOutOfRangeException = " + e.ToString());
		}
		// Both values are overwritten below.
		TXT_time1 = "--> TXT_time1 <--";
		TXT_time2 = "--> TXT_time2 <--";
		int place = 2;
		string positions = AR_time_positions[ran_time_A][ran_time_B][choice_ANQ];
		if (positions.Substring(1, 1) == "m") {
			if (positions.Substring(2, 1) == "e") {
				// Range(0, 100) > 50 holds for 51..99, so the expression goes before the verb in
				// 49 draws of 100.
				if (UnityEngine.Random.Range(0, 100) > 50) {
					place = 1;
				}
			} else {
				place = 1;
			}
		}
		// Place 1 fills TXT_time1 (type 2, before the verb); place 2 fills TXT_time2 (type 3,
		// after it).
		if (place == 2) {
			TXT_time1 = "";
			TXT_time2 = AR_time[ran_time_A][ran_time_B];
		} else {
			TXT_time1 = AR_time[ran_time_A][ran_time_B];
			TXT_time2 = "";
		}
		// "already" always goes before the verb; in forms 1 and 3 it is swapped for "yet" after
		// the verb.
		if (TXT_time1 == "already") {
			if (choice_ANQ == 1 || choice_ANQ == 3) {
				TXT_time1 = "";
				TXT_time2 = "yet";
			}
		}
	}

	/// <summary>
	/// Hides the explanation panels and moves the camera and view angle to the level's first view
	/// over one second, keeping the player busy while the tween runs.
	/// </summary>
	public void uilevelhide(GameObject obj) {
		ui_explain[current_ui].SetActive(false);
		ui_explainC[current_ui].SetActive(false);
		DOTween.Sequence()
			.Append(Camera.main.transform.DOLocalMove(testarea[dock].GetComponent<level>().camPosLevel1, 1f, false))
			.Join(DOTween.To(() => playercontroller.COFAngleY, x => playercontroller.COFAngleY = x, testarea[dock].GetComponent<level>().COFAngleYarea1, 1f))
			.OnUpdate(() => playercontroller.setbusy(true, "-"))
			.OnComplete(() => playercontroller.setbusy(false, "-"));
	}

	public void spinlevel() {
		// The tutorial skips spin and genresult: "you play", with "always" inserted between them
		// when tut is 1, and the voice queue sized for three clips.
		if (tutorial) {
			PHRASESTRIPPED_type = new List<int>();
			PHRASESTRIPPED = new List<string>();
			PHRASESTRIPPED_type.Insert(0, 0);
			PHRASESTRIPPED_type.Insert(1, 1);
			TXT_subject = "you";
			TXT_verb = "play";
			PHRASESTRIPPED.Insert(0, TXT_subject);
			PHRASESTRIPPED.Insert(1, TXT_verb);
			Audio.Voices.init_voice_sequence(3);
			Audio.Voices.add_voice_sequence(audiostring("you", false));
			if (tut == 1) {
				// Inserting at 1 shifts "play" to index 2, giving types [0, 2, 1].
				PHRASESTRIPPED_type.Insert(1, 2);
				TXT_time1 = "always";
				PHRASESTRIPPED.Insert(1, TXT_time1);
				Audio.Voices.add_voice_sequence(audiostring("always", false));
			}
			Audio.Voices.add_voice_sequence(audiostring("play", false));
			// Only "they" and "plays" serve as distractors; neither equals a correct word, so
			// generate_a_miss ends on its first draw.
			alternatives = new List<string>();
			alternatives.Insert(0, "they");
			alternatives.Insert(1, "plays");
			return;
		}
		spin();
		genresult();
	}

	public void undock() {
		testarea[docklevel].GetComponent<level>().spot_handler.init();
	}

	/// <summary>
	/// Spawns one row per pickable word, three beds per row, with the correct column drawn per row
	/// from 0..2. Columns sit at -hor, 0 and +hor around the spawner, rows step forward by ver and
	/// up by ztilt, each with random jitter. Beds are added to bed row by row, so bed[row * 3 +
	/// column] holds, which processchoice relies on. Only row 0 starts clickable.
	/// </summary>
	public void generate_airbeds(int type) {
		// Applied after the level's settings are copied, so type 1 forces swinging even when the
		// level has it off, and the swing values are read afterwards.
		void set_luchtbed_script(luchtbed_script L) {
			switch (type) {
			case 1:
				L.doswing = true;
				break;
			}
		}
		if (!tutorial) {
			ui_exam.SetActive(true);
		}
		ui_secondchance.GetComponent<ui_secondchance>().show(mistakes_max);
		update_gamescore("generate airbeds");
		ui_controls.SetActive(false);
		ui_pill.SetActive(false);
		hits = 0;
		_tekst_UI.SetText("", true);
		level lvl = testarea[dock].GetComponent<level>();
		cleanup(lvl.spawner.transform);
		bed = new List<GameObject>();
		OBJ = new List<List<GameObject>>();
		OBJ_correct = new List<GameObject>();
		for (k = 0; k < PHRASESTRIPPED_type.Count; k++) {
			OBJ.Insert(k, new List<GameObject>());
			// Range(0, 3) with ints gives 0, 1 or 2.
			int correct = UnityEngine.Random.Range(0, 3);
			for (m = 0; m < 3; m++) {
				Vector3 position = lvl.spawner.transform.position
					+ new Vector3((m - 1) * lvl.hor, 0f, k * lvl.ver)
					+ new Vector3(UnityEngine.Random.Range(-lvl.ranhor, lvl.ranhor), k * lvl.ztilt + UnityEngine.Random.Range(-lvl.ranztilt, lvl.ranztilt), UnityEngine.Random.Range(-lvl.ranver, lvl.ranver));
				GameObject d = Instantiate(lvl.spawnobject, position, Quaternion.identity, lvl.spawner.transform);
				OBJ[k].Insert(m, d);
				bed.Insert(bed.Count, d);
				luchtbed_script script = d.GetComponent<luchtbed_script>();
				script.inUP = lvl.inUP;
				script.inRIGHT = lvl.inRIGHT;
				script.inFW = lvl.inFW;
				script.moveintoposition = lvl.moveintoposition;
				script.moveintime_min = lvl.moveintime_min;
				script.moveintime_max = lvl.moveintime_max;
				script.dowave = lvl.dowave;
				script.doswing = lvl.doswing;
				set_luchtbed_script(script);
				if (script.doswing) {
					script.swingX = lvl.swingX;
					script.swingY = lvl.swingY;
					script.swingZ = lvl.swingZ;
				}
				script.magnet = lvl.magnet;
				script.scaletotext = lvl.scaletotext;
				script.maxscale = lvl.maxscale;
				script.resize = lvl.resize;
				script.row = k;
				script.mm = m;
				script.correctone = correct;
				if (dock == 2) {
					script.extras = lvl.extras;
					script.extrascript = true;
					script.extrascripttype = 3;
				}
				if (k != 0) {
					script.textcolor = lvl.textcolornext;
				} else {
					script.textcolor = lvl.textcolor;
				}
				if (m == correct) {
					OBJ_correct.Insert(OBJ_correct.Count, d);
					script.correctpick = true;
					script.txt = PHRASESTRIPPED[k];
					if (tutorial && k == 0) {
						lvl.arrow.SetActive(true);
						lvl.arrow.transform.position = d.transform.position;
						script.textcolor = new Color32(0, 255, 0, 255);
					}
				} else {
					script.correctpick = false;
					script.txt = generate_a_miss(k, PHRASESTRIPPED[k]);
				}
				// In questions every bed of the last row gets the ? appended, so it cannot tell
				// the beds apart.
				if (k == PHRASESTRIPPED_type.Count - 1) {
					if (choice_ANQ == 2 || choice_ANQ == 3) {
						script.txt += "?";
					}
				}
				script.clickable = false;
				if (k == 0) {
					script.clickable = true;
				}
			}
		}
	}

	/// <summary>
	/// Maps a row's type code to its current word; codes without a pickable word (6, 8, 9) give an
	/// empty string.
	/// </summary>
	string retrieve_hit(int nr) {
		switch (PHRASESTRIPPED_type[nr]) {
		case 0: return TXT_subject;
		case 1: return TXT_verb;
		case 2: return TXT_time1;
		case 3: return TXT_time2;
		case 4: return TXT_aux;
		case 5: return TXT_aux2;
		case 7: return "not";
		default: return "";
		}
	}

	/// <summary>
	/// Redraws until the word differs from the correct one, so a row never shows the right answer
	/// on a wrong bed.
	/// </summary>
	string generate_a_miss(int nr, string exception) {
		string miss = "000";
		do {
			miss = alternatives[UnityEngine.Random.Range(0, alternatives.Count)];
		} while (miss == exception);
		return miss;
	}

	void yellwoohoo() {
		if (do_woohoo) {
			Audio.play_effect(Audio.woohoo);
		}
	}

	void yellwoo() {
		if (do_woo) {
			Audio.play_effect(Audio.woo);
		}
	}

	/// <summary>
	/// Plays row nr's clip after half a second; the developer voice flag on LOGIN also enables it.
	/// </summary>
	public void sayword(int nr) {
		Sequence seq = DOTween.Sequence();
		if (do_voice || LOGIN.DEV_do_voice) {
			seq.AppendInterval(0.5f)
				.AppendCallback(() => Audio.Voices.play_wordV(nr));
		}
	}

	/// <summary>
	/// Handles a click on a bed, with b telling whether it was the correct word. The sequences are
	/// linked by OnComplete and all but P_1, C_1 and O_1 start paused, so each stage plays after
	/// the one before it. A hit unlocks the next row and, on the last row, scores the sentence and
	/// either celebrates or walks back to the start; a miss sinks the bed, walks the player back
	/// and offers a second chance.
	/// </summary>
	public void processchoice(bool b, Vector3 pos, int mm, int row, GameObject GO, GameObject BGobject, TextMeshPro _tekst, luchtbed_script self) {
		ui_spin_small.transform.Find("icon").Find("arrow").gameObject.SetActive(false);
		testarea[dock].GetComponent<level>().arrow.SetActive(false);
		testarea[dock].GetComponent<level>().spot_handler.clickable = true;
		testarea[dock].GetComponent<level>().spot_handler.bigclicker.SetActive(true);
		playercontroller.make_player_x("jump", "");
		float jumptime = 1.1f;
		Vector3 camtarget = testarea[dock].GetComponent<level>().camPosLevel3;
		// Centres the camera on the middle column whichever bed was clicked.
		camtarget.x = 0f;
		Vector3 camhigh = camtarget;
		camhigh.y = 8f;
		Sequence P_1 = DOTween.Sequence();
		Sequence P_2 = DOTween.Sequence();
		P_2.Pause();
		Sequence P_3 = DOTween.Sequence();
		P_3.Pause();
		Sequence P_4 = DOTween.Sequence();
		P_4.Pause();
		Sequence P_5 = DOTween.Sequence();
		P_5.Pause();
		Sequence P_2b = DOTween.Sequence();
		P_2b.Pause();
		Sequence P_4b = DOTween.Sequence();
		P_4b.Pause();
		Sequence C_1 = DOTween.Sequence();
		Sequence C_2 = DOTween.Sequence();
		C_2.Pause();
		Sequence O_1 = DOTween.Sequence();
		Sequence O_2 = DOTween.Sequence();
		O_2.Pause();

		P_1.OnStart(() => playercontroller.fadeoutlookaround(1f, true, "TM onstart"))
			.Append(playercontroller.player.transform.DOJump(pos + jumpcorrection, testarea[dock].GetComponent<level>().jumpup, 1, jumptime, false))
			.OnUpdate(() => playercontroller.setbusy(true, "********P_1********"));
		C_1.Append(Camera.main.transform.DOLocalMove(camhigh, 1f, false))
			.Append(Camera.main.transform.DOLocalMove(camtarget, 1f, false));
		// Tilts toward the clicked column: column 0 gives +tilt, column 1 none, column 2 -tilt.
		O_1.Join(DOTween.To(() => playercontroller.COFAngleY, x => playercontroller.COFAngleY = x, testarea[dock].GetComponent<level>().COFAngleYarea3, 1f))
			.Join(DOTween.To(() => playercontroller.COFAngleX, x => playercontroller.COFAngleX = x, -(mm - 1) * testarea[dock].GetComponent<level>().COF_tilt_sideways, 1f));
		yellwoo();
		// Locks the current row, whose beds start at index hits * 3.
		for (k = 0; k < 3; k++) {
			bed[hits * 3 + k].GetComponent<luchtbed_script>().clickable = false;
		}
		if (b) {
			if (do_voice) {
				sayword(row);
			}
			for (k = 0; k < 3; k++) {
				bed[hits * 3 + k].transform.Find("_TMP").gameObject.SetActive(false);
				// The bed three places on is the same column one row further; the last row has
				// none.
				if (hits < PHRASESTRIPPED.Count - 1) {
					luchtbed_script next = bed[hits * 3 + k + 3].GetComponent<luchtbed_script>();
					next.clickable = true;
					next.settextcolor(testarea[dock].GetComponent<level>().textcolor);
					if (tutorial && next.correctpick) {
						next.settextcolor(new Color32(0, 255, 0, 255));
						testarea[dock].GetComponent<level>().arrow.SetActive(true);
						testarea[dock].GetComponent<level>().arrow.transform.position = bed[hits * 3 + k + 3].transform.position;
					}
				}
			}
			hits++;
			update_tekst_UI(hits, true, "", false);
			// Last word: up scores the sentence and may set stagecompleted or examcompleted, which
			// choose the branch below.
			if (hits == PHRASESTRIPPED.Count) {
				up("d");
				C_1.OnComplete(() => C_2.Play());
				C_2.AppendInterval(0.5f)
					.Append(Camera.main.transform.DOLocalMove(playercontroller.camPosDefault, jumptime / 2f, false));
				O_1.OnComplete(() => O_2.Play());
				O_2.AppendInterval(0.5f)
					.Append(DOTween.To(() => playercontroller.COFAngleX, x => playercontroller.COFAngleX = x, 0f, jumptime / 2f))
					.Append(DOTween.To(() => playercontroller.COFAngleY, x => playercontroller.COFAngleY = x, 0f, jumptime / 2f))
					.AppendInterval(0.5f);
				P_1.OnComplete(() => P_2.Play());
				P_2.AppendCallback(() => playercontroller.setbusy(false, "********P_12********"))
					.AppendCallback(() => ToggleVisible(ui_spin, false))
					.AppendCallback(() => ToggleVisible(ui_spin_small, false))
					.AppendInterval(0.5f)
					.AppendCallback(() => OBJ_correct[OBJ_correct.Count - 1].GetComponent<luchtbed_script>().magnet = false)
					.AppendCallback(() => playercontroller.make_player_x("jump", ""))
					.Append(playercontroller.player.transform.DOJump(testarea[dock].GetComponent<level>().levelEndSpot.transform.position + jumpcorrection, 5.5f, 1, jumptime, false))
					.OnUpdate(() => playercontroller.setbusy(true, "********P_2********"))
					.AppendCallback(() => cleanup(testarea[dock].GetComponent<level>().spawner.transform));
				P_2.OnComplete(() => P_3.Play());
				P_3.AppendCallback(() => playercontroller.setbusy(false, "********P_23********"))
					.AppendCallback(() => playercontroller.rotateto(testarea[dock].GetComponent<level>().spot_handler.prep.transform, 0.5f, false, "walk", "idle", "-"))
					.AppendCallback(() => yellwoohoo())
					.AppendCallback(() => playercontroller.make_player_x("cheer", ""))
					.AppendInterval(1f)
					.AppendCallback(() => Audio.play_effect(Audio.woosh))
					.AppendCallback(() => playercontroller.make_player_x("uncheer", ""));
				if (stagecompleted || examcompleted) {
					Vector3 prizepos = testarea[dock].GetComponent<level>().spot_handler.prize.transform.position;
					// Reads as (progressive and stage 4) or (free mode and the exam pick), and
					// then sends the player to the end prize spot.
					if (doprogressive_dynamic && progress[1] == 4 || !doprogressive_dynamic && pick == 5) {
						prizepos = testarea[dock].GetComponent<level>().spot_handler.prizeend.transform.position;
					}
					P_3.OnComplete(() => P_4b.Play());
					P_4b.AppendCallback(LEVEL_COMPLETED)
						.AppendCallback(() => playercontroller.make_player_x("rollforwardnonstop", ""))
						.Append(playercontroller.player.transform.DOJump(prizepos + jumpcorrection, 5.5f, 1, jumptime, false))
						.OnUpdate(() => playercontroller.setbusy(true, "********P_2********"))
						.AppendCallback(() => playercontroller.rotateto(Camera.main.transform, 0.5f, false, "walk", "idle", "-"))
						.AppendCallback(() => playercontroller.make_player_x("idle", ""))
						.AppendInterval(1f)
						.Append(Camera.main.transform.DOLocalMove(playercontroller.camPosDefault, jumptime / 2f, false))
						.Join(DOTween.To(() => playercontroller.COFAngleX, x => playercontroller.COFAngleX = x, 0f, 1f))
						.Join(DOTween.To(() => playercontroller.COFAngleY, x => playercontroller.COFAngleY = x, testarea[dock].GetComponent<level>().COFAngleYarea1, 1f))
						.OnComplete(() => playercontroller.setbusy(false, "********P_4b********"));
					// stagedone runs during P_3, before P_4b, so its checknext has moved
					// progress[1] by the time LEVEL_COMPLETED runs.
					if (examcompleted) {
						P_3.AppendCallback(() => stagedone("exam"));
					} else {
						P_3.AppendCallback(() => stagedone("stage"));
					}
				} else {
					P_3.OnComplete(() => P_4.Play());
					P_4.AppendCallback(() => playercontroller.make_player_x("rollforwardnonstop", ""))
						.AppendCallback(() => ToggleVisible(ui_exam, false))
						.Append(playercontroller.player.transform.DOJump(testarea[dock].GetComponent<level>().spot_handler.prep.transform.position + jumpcorrection, 5.5f, 1, jumptime, false))
						.OnUpdate(() => playercontroller.setbusy(true, "********P_4********"));
					P_4.OnComplete(() => P_5.Play());
					P_5.AppendCallback(() => playercontroller.setbusy(false, "********P_45********"))
						.AppendCallback(() => playercontroller.make_player_x("idle", ""))
						.AppendInterval(1f)
						.AppendCallback(() => playercontroller.rotateto(testarea[dock].GetComponent<level>().levelStartSpot.transform, 1f, false, "walk", "idle", "-"))
						.Append(Camera.main.transform.DOLocalMove(testarea[dock].GetComponent<level>().camPosLevel1, 1f, false))
						.OnUpdate(() => playercontroller.setbusy(true, "********P_4********"))
						.Join(DOTween.To(() => playercontroller.COFAngleX, x => playercontroller.COFAngleX = x, 0f, 1f))
						.Join(DOTween.To(() => playercontroller.COFAngleY, x => playercontroller.COFAngleY = x, testarea[dock].GetComponent<level>().COFAngleYarea1, 1f))
						.AppendCallback(() => testarea[dock].GetComponent<level>().spot_handler.reactive_click(2))
						.AppendCallback(() => testarea[dock].GetComponent<level>().spot_handler.showarrow2(true))
						.AppendCallback(() => ToggleVisible(ui_controls, true))
						.AppendCallback(() => ToggleVisible(ui_pill, true))
						.AppendCallback(() => ToggleVisible(ui_toucharea, true))
						.AppendCallback(() => playercontroller.pause_circlecam(true))
						.AppendCallback(() => ToggleVisible(ui_exam, false))
						.AppendCallback(() => clear_tekst_UI())
						.OnComplete(() => playercontroller.setbusy(false, "********P_4b********"));
					// tut was already raised by up above, so tut == 2 here means this round
					// completed the tutorial.
					if (tutorial) {
						testarea[dock].GetComponent<level>().spot_handler.firstexplanation = true;
						P_5.AppendCallback(() => testarea[dock].GetComponent<level>().spot_handler.showarrow2(false))
							.AppendCallback(() => testarea[dock].GetComponent<level>().spot_handler.info.GetComponent<infolevel>().showarrow(true))
							.AppendCallback(() => setglobalclick(true, testarea[dock].GetComponent<level>().spot_handler.info.GetComponent<infolevel>().arrow, new Vector3(0f, 1f, 0f), false, Quaternion.Euler(0f, 0f, 0f), new Vector3(0.5f, 0.5f, 0.5f), "---", 0))
							.AppendCallback(() => testarea[dock].GetComponent<level>().spot_handler.info.GetComponent<infolevel>().clickable = true);
						if (tut == 2) {
							P_5.AppendCallback(() => ToggleVisible(ui_message, true))
								.AppendCallback(() => ui_message_settext("OK! now start"))
								.AppendCallback(() => tutorial = false)
								.AppendCallback(() => SavePlayer());
						}
					} else {
						P_5.AppendCallback(() => testarea[dock].GetComponent<level>().spot_handler.showarrow2(true));
					}
				}
			} else {
				P_1.OnComplete(() => playercontroller.setbusy(false, "********P_1 not last ********"));
			}
		} else {
			mistakes++;
			// Shows the correct words so far, then the clicked word struck through in red.
			update_tekst_UI(hits + 1, false, _tekst.text, false);
			if (!reminderoff) {
				ui_spin_small.transform.Find("icon").Find("arrow").gameObject.SetActive(true);
			}
			attemptinprogress = false;
			ui_spin_small.SetActive(false);
			_tekst.gameObject.SetActive(false);
			P_1.OnComplete(() => P_2b.Play());
			// The bed's constraints are released so it drops under physics, and are frozen again
			// after two seconds.
			P_2b.AppendCallback(() => playercontroller.setbusy(false, "********P_12b********"))
				.AppendCallback(() => freeze(GO, RigidbodyConstraints.None))
				.AppendCallback(() => splash(GO.transform.position, GO, BGobject, _tekst, self))
				.AppendCallback(() => playercontroller.tweenanglesto(1f, 0f, 0f, false, "-"))
				.AppendCallback(() => playercontroller.make_player_x("ballance", ""))
				.AppendInterval(2f)
				.AppendCallback(() => freeze(GO, RigidbodyConstraints.FreezeAll))
				.AppendCallback(() => playercontroller.rotateto(testarea[dock].GetComponent<level>().spot_handler.walkback_point1.transform, 0.5f, false, "walk", "idle", "-"))
				.Append(playercontroller.player.transform.DOMove(testarea[dock].GetComponent<level>().spot_handler.walkback_point1.transform.position, 1f, false))
				.OnUpdate(() => playercontroller.setbusy(true, "********P_2b DOmove 1 ********"))
				.Join(Camera.main.transform.DOLocalMove(playercontroller.camPosDefault, jumptime, false))
				.AppendInterval(0.2f)
				.AppendCallback(() => playercontroller.make_player_x("idle", ""))
				.AppendCallback(() => playercontroller.rotateto(testarea[dock].GetComponent<level>().spot_handler.walkback_point2.transform, 0.5f, false, "walk", "idle", "-"))
				.Append(playercontroller.player.transform.DOMove(testarea[dock].GetComponent<level>().spot_handler.walkback_point2.transform.position, 0.5f, false))
				.OnUpdate(() => playercontroller.setbusy(true, "********P_2b DOmove 2 ********"))
				.AppendInterval(0.2f)
				.AppendCallback(() => playercontroller.make_player_x("walk", ""))
				.AppendCallback(() => playercontroller.rotateto(testarea[dock].GetComponent<level>().spot_handler.prep.transform, 0.5f, false, "walk", "idle", "-"))
				.Append(playercontroller.player.transform.DOMove(testarea[dock].GetComponent<level>().spot_handler.prep.transform.position, 1f, false))
				.OnUpdate(() => playercontroller.setbusy(true, "********P_2b DOmove 3 ********"))
				.AppendCallback(() => playercontroller.make_player_x("idle", ""))
				.AppendInterval(1f)
				.Append(Camera.main.transform.DOLocalMove(testarea[dock].GetComponent<level>().camPosLevel1, 1f, false))
				.Join(DOTween.To(() => playercontroller.COFAngleX, x => playercontroller.COFAngleX = x, 0f, 1f))
				.Join(DOTween.To(() => playercontroller.COFAngleY, x => playercontroller.COFAngleY = x, testarea[dock].GetComponent<level>().COFAngleYarea1, 1f))
				.AppendCallback(() => playercontroller.rotateto(testarea[dock].GetComponent<level>().levelStartSpot.transform, 1f, false, "walk", "idle", "-"))
				.AppendCallback(() => givesecondchance());
		}
		// Cleared only after the branch has been built; the callbacks chosen from them are already
		// queued.
		stagecompleted = false;
		examcompleted = false;
	}

	/// <summary>
	/// Shows the whole sentence underlined in green for three seconds, then gives controls back.
	/// OnComplete fires after every appended callback, including the one added after it.
	/// </summary>
	public void finishtweenincorrect() {
		DOTween.Sequence()
			.AppendCallback(() => update_tekst_UI(PHRASESTRIPPED.Count, true, "", true))
			.AppendInterval(3f)
			.AppendCallback(() => testarea[dock].GetComponent<level>().spot_handler.reactive_click(2))
			.AppendCallback(() => ToggleVisible(ui_controls, true))
			.AppendCallback(() => ToggleVisible(ui_pill, true))
			.AppendCallback(() => ToggleVisible(ui_toucharea, true))
			.AppendCallback(() => playercontroller.pause_circlecam(true))
			.AppendCallback(() => ToggleVisible(ui_exam, false))
			.AppendCallback(() => testarea[dock].GetComponent<level>().spot_handler.showarrow2(true))
			.OnComplete(() => playercontroller.setbusy(false, "********P_2b********"))
			.AppendCallback(() => playercontroller.pause_circlecam(true));
	}

	/// <summary>
	/// Marks red on the scorebar, waits a second, animates the cross, then lowers the score with
	/// down.
	/// </summary>
	public void subtract() {
		DOTween.Sequence()
			.AppendCallback(() => ui_exam.transform.Find("scorebar").GetComponent<scorebar>().setred())
			.AppendInterval(1f)
			.AppendCallback(() => ui_secondchance.GetComponent<ui_secondchance>().animate_cross())
			.AppendCallback(() => down());
	}

	/// <summary>
	/// Lowers the score by one, never below 0. The progressive exam always uses column 4 and
	/// mirrors it into progress[2]. Elsewhere the stage column (4 when pick is 5) moves only while
	/// below 11, so a stage at 10 can drop to 9.
	/// </summary>
	public void down() {
		int stage;
		if (pick == 5) {
			stage = 4;
		} else {
			stage = choice_ANQ;
		}
		if (doprogressive_dynamic && progress[0] == dock && progress[1] == 4) {
			if (COMP()[dock][4] > 0) {
				COMP()[dock][4]--;
			}
			progress[2] = COMP()[dock][4];
		} else if (COMP()[dock][stage] < 11) {
			if (COMP()[dock][stage] > 0) {
				COMP()[dock][stage]--;
			}
			if (doprogressive_dynamic && progress[0] == dock && progress[1] == stage) {
				progress[2] = COMP()[dock][stage];
			}
		}
		SaveScore();
		update_gamescore("down");
	}

	/// <summary>
	/// During the tutorial only tut advances and nothing is saved. Otherwise the stage column (4
	/// when pick is 5) rises by one: 9 becomes 10 and sets stagecompleted, or examcompleted for
	/// column 4. In the progressive exam the exam column rises without the 10 cap.
	/// </summary>
	public void up(string who = "") {
		if (tutorial) {
			tut++;
			return;
		}
		int stage;
		if (pick == 5) {
			stage = 4;
		} else {
			stage = choice_ANQ;
		}
		if (doprogressive_dynamic && progress[0] == dock && progress[1] == 4) {
			COMP()[dock][4]++;
			progress[2] = COMP()[dock][4];
		} else if (COMP()[dock][stage] < 10) {
			COMP()[dock][stage]++;
			if (COMP()[dock][stage] == 10) {
				if (stage == 4) {
					examcompleted = true;
				} else {
					stagecompleted = true;
				}
			}
			if (doprogressive_dynamic && progress[0] == dock && progress[1] == stage) {
				progress[2] = COMP()[dock][stage];
			}
		}
		SaveScore();
		update_gamescore("up");
		attemptinprogress = false;
		ui_spin_small.SetActive(false);
		// In progressive mode the flags follow the current stage's score, which also covers the
		// exam reaching 10.
		if (doprogressive_dynamic && progress[0] == dock && COMP()[dock][progress[1]] == 10) {
			if (progress[1] < 4) {
				stagecompleted = true;
			} else if (progress[1] == 4) {
				examcompleted = true;
			}
		}
		// In free mode, finishing the four forms of the level loads that level's play scene.
		if (!doprogressive_dynamic && checkfullycompleted(dock, 4)) {
			loadgame(dock);
		}
	}

	/// <summary>
	/// When the current stage reaches 10, moves on one stage with score 0: [2, 1, 10] becomes [2,
	/// 2, 0] and MEM_Q becomes [F, F, T, F]. Stage 4 opens all four forms, and stage 4 moves on to
	/// 5 with MEM_Q unchanged. The save is written only when the score is 10.
	/// </summary>
	public void checknext() {
		if (progress[2] == 10) {
			if (progress[1] <= 4) {
				progress[1]++;
				progress[2] = 0;
				if (progress[1] < 4) {
					MEM_Q[progress[1] - 1] = false;
					MEM_Q[progress[1]] = true;
				} else if (progress[1] == 4) {
					for (m = 0; m < 4; m++) {
						MEM_Q[m] = true;
					}
				}
			}
			SavePlayer();
		}
	}

	public void stagedone(string what) {
		int vink;
		// Capsule count: 50 when the progressive exam is done, 20 otherwise.
		if (doprogressive_dynamic && progress[1] == 4) {
			vink = 50;
		} else {
			vink = 20;
			testarea[dock].GetComponent<level>().spot_handler.firstexplanation = true;
		}
		if (doprogressive_dynamic) {
			checknext();
		}
		// T1 celebrates for about ten seconds, then T2 removes the capsules and opens the
		// overview. dropprize is set after show_ui_overview has run, so dodropprize fires on the
		// next show_ui_overview call, not this one.
		Sequence T1 = DOTween.Sequence();
		Sequence T2 = DOTween.Sequence();
		T2.Pause();
		T1.AppendCallback(() => ToggleVisible(ui_message, true))
			.AppendCallback(() => ui_message_settext("excellent!"))
			.AppendInterval(2f)
			.AppendCallback(() => ui_message_settext(what + " completed"))
			.AppendCallback(() => ToggleVisible(ui_controls, true))
			.AppendCallback(() => ToggleVisible(ui_toucharea, true))
			.AppendCallback(() => playercontroller.circlecam = true)
			.AppendCallback(() => ToggleVisible(ui_exam, false))
			.AppendCallback(() => clear_tekst_UI())
			.AppendCallback(() => doeffect("fireworks", 10))
			.AppendCallback(() => doeffect("capsules", vink))
			.AppendCallback(() => Audio.play_effect(Audio.cheer))
			.AppendCallback(() => playercontroller.make_player_x("hiphopdouble", ""))
			.AppendInterval(2f)
			.AppendCallback(() => playercontroller.make_player_x("cheer", ""))
			.AppendInterval(6f)
			.AppendCallback(() => playercontroller.make_player_x("uncheer", ""));
		T2.AppendCallback(() => effects[1].transform.GetComponent<dropcapsules>().cleanup())
			.AppendCallback(() => show_ui_overview(true))
			.AppendCallback(() => dropprize = true);
		// progress[1] becomes 5 only through checknext after the exam, so the overview shows gold
		// for a passed level.
		if (doprogressive_dynamic && progress[1] == 5) {
			T2.AppendCallback(() => ui_overview.GetComponent<ui_overview>().setgold(true));
		}
		T1.OnComplete(() => T2.Play());
	}

	/// <summary>
	/// Same celebration as stagedone with 200 capsules; nothing follows it but the capsule cleanup.
	/// </summary>
	public void dogameend() {
		int vink = 200;
		Sequence T1 = DOTween.Sequence();
		Sequence T2 = DOTween.Sequence();
		T2.Pause();
		T1.AppendCallback(() => playercontroller.rotateto(Camera.main.transform, 1f, false, "walk", "idle", "-"))
			.AppendCallback(() => ToggleVisible(ui_message, true))
			.AppendCallback(() => ui_message_settext("GAME COMPLETED!"))
			.AppendCallback(() => doeffect("fireworks", 10))
			.AppendCallback(() => doeffect("capsules", vink))
			.AppendCallback(() => Audio.play_effect(Audio.cheer))
			.AppendCallback(() => playercontroller.make_player_x("cheer", ""))
			.AppendInterval(6f)
			.AppendCallback(() => playercontroller.make_player_x("uncheer", ""));
		T2.AppendCallback(() => effects[1].transform.GetComponent<dropcapsules>().cleanup());
		T1.OnComplete(() => T2.Play());
	}

	/// <summary>
	/// Three outcomes. A finished level (progressive stage 5, or all five stages done in free mode)
	/// points the navigator and global arrow at the jump-back trampoline and loads the level's play
	/// scene. A pending progressive exam announces itself. Anything else announces the next stage.
	/// Progressive completion then calls levelup; the other cases undock once the message sequence
	/// ends.
	/// </summary>
	public void dodropprize() {
		Sequence seq = DOTween.Sequence();
		if (doprogressive_dynamic && progress[1] == 5 || !doprogressive_dynamic && checkfullycompleted(dock, 5)) {
			seq.AppendCallback(() => ui_message_settext("Find Jump point"))
				.AppendInterval(5f);
			playercontroller.undockfromtest();
			playercontroller.shownavigator = true;
			testarea[dock].GetComponent<level>().trampolineback.SetActive(true);
			playercontroller.navigatoraim = testarea[dock].GetComponent<level>().trampolineback.GetComponent<jumpback>().springs[0];
			setglobalarrow(true, testarea[dock].GetComponent<level>().trampolineback.GetComponent<jumpback>().springs[0], new Vector3(0f, 3.5f, 0f), Quaternion.Euler(0f, 0f, 0f), "dodropprize", 0);
			globalclick.SetActive(false);
			loadgame(dock);
		} else if (doprogressive_dynamic && progress[1] == 4) {
			seq.AppendCallback(() => ui_message_settext("EXAM time!"))
				.AppendInterval(2f);
		} else {
			seq.AppendCallback(() => ui_message_settext("next stage"))
				.AppendInterval(2f);
		}
		seq.AppendCallback(() => ToggleVisible(ui_message, false));
		if (doprogressive_dynamic && progress[1] == 5) {
			testarea[dock].GetComponent<level>().trampolineback.GetComponent<jumpback>().springs[0].SetActive(true);
			testarea[dock].GetComponent<level>().spot_handler.finished = true;
			testarea[dock].GetComponent<level>().spot_handler.showarrow(false);
			levelup();
		} else {
			seq.AppendCallback(() => undock());
		}
		dropprize = false;
	}

	/// <summary>
	/// b true opens the overview and blocks input behind it, hiding the pill and quit button; false
	/// reverses that. It always shows the dock level with gold off and the delete boxes hidden.
	/// </summary>
	public void show_ui_overview(bool b) {
		Audio.play_effect(Audio.beep_info);
		ui_overview.GetComponent<ui_overview>().setgold(false);
		ToggleVisible(ui_pill, !b);
		ToggleVisible(ui_overview, b);
		BLOCKER.SetActive(b);
		ToggleVisible(ui_quit, !b);
		ui_overview.GetComponent<ui_overview>().displaylevel = dock;
		ui_overview.GetComponent<ui_overview>().refresh();
		ui_overview.GetComponent<ui_overview>().deleteboxes.SetActive(false);
		if (dropprize) {
			dodropprize();
		}
	}

	/// <summary>
	/// A null object is skipped, since cleanup may already have destroyed the bed.
	/// </summary>
	void freeze(GameObject GO, RigidbodyConstraints v) {
		if (GO != null) {
			GO.GetComponent<Rigidbody>().constraints = v;
		}
	}

	/// <summary>
	/// Stops the bed swinging, turns its background back upright over five seconds and plays the
	/// splash particles at the bed.
	/// </summary>
	void splash(Vector3 pos, GameObject GO, GameObject BGobject, TextMeshPro _tekst, luchtbed_script self) {
		if (BGobject != null) {
			self.doswing = false;
			BGobject.transform.DORotate(new Vector3(0f, 0f, 0f), 5f, RotateMode.Fast);
			effects[2].GetComponent<effectobjects>().obj[0].transform.position = pos;
			effects[2].GetComponent<effectobjects>().obj[0].GetComponent<ParticleSystem>().Play();
		}
	}

	/// <summary>
	/// Picks the contracted or plain explanation panel for current_ui.
	/// </summary>
	public GameObject getui() {
		if (CONTRACT_dynamic) {
			ui = ui_explainC[current_ui];
		} else {
			ui = ui_explain[current_ui];
		}
		return ui;
	}

	/// <summary>
	/// Builds rich text for the first nr words. When correct is false the last word is replaced by
	/// incorrectstring in red strikethrough; showcomplete wraps each word in green underline. No
	/// space is put before a word starting with an apostrophe, and ? is added once the sentence is
	/// complete. "you play" comes out as "&lt;color=#80FFFF&gt;You play&lt;/color&gt;".
	/// </summary>
	void update_tekst_UI(int nr, bool correct, string incorrectstring = "", bool showcomplete = false) {
		string txt = "";
		for (k = 0; k < nr; k++) {
			if (k == nr - 1 && !correct) {
				txt += "</color>";
				txt += "<color=#FF0000><s>";
				txt += incorrectstring;
				txt += "</s>";
			} else {
				if (showcomplete) {
					txt += "</color>";
					txt += "<color=#00FF00><u>";
				}
				txt += PHRASESTRIPPED[k];
			}
			if (k < nr - 1 && PHRASESTRIPPED[k + 1].Substring(0, 1) != "'") {
				txt += " ";
			}
		}
		if (hits == PHRASESTRIPPED.Count | showcomplete) {
			if (choice_ANQ == 2 || choice_ANQ == 3) {
				txt += "?";
			}
		}
		txt += "</color>";
		// UPPER upper-cases index 0, so it is handed the text after the leading tags.
		int first = 0;
		while (txt[first] == '<') first = txt.IndexOf('>', first) + 1;
		txt = txt.Substring(0, first) + UPPER(txt.Substring(first), txt.Substring(first, 1).ToUpper());
		txt = txt.Insert(0, "<color=#80FFFF>");
		_tekst_UI.SetText(txt, true);
	}

	/// <summary>
	/// Swaps the first character of ori for first.
	/// </summary>
	string UPPER(string ori, string first) {
		ori = ori.Remove(0, 1);
		ori = ori.Insert(0, first);
		return ori;
	}

	/// <summary>
	/// The scorebar shows the exam column for the progressive exam or the exam pick, and the
	/// current form's column otherwise.
	/// </summary>
	public void update_gamescore(string whocalledme) {
		ui_exam.transform.Find("textbar").gameObject.SetActive(true);
		if (doprogressive_dynamic && progress[0] == dock && progress[1] == 4) {
			ui_exam.transform.Find("scorebar").GetComponent<scorebar>().setscore(COMP()[dock][4]);
		} else if (pick == 5) {
			ui_exam.transform.Find("scorebar").GetComponent<scorebar>().setscore(COMP()[dock][4]);
		} else {
			ui_exam.transform.Find("scorebar").GetComponent<scorebar>().setscore(COMP()[dock][choice_ANQ]);
		}
		ui_overview.GetComponent<ui_overview>().updatescorebars();
	}

	void clear_tekst_UI() {
		_tekst_UI.SetText("", true);
	}

	/// <summary>
	/// Both setters walk the fixed child path bar/rec/txt.
	/// </summary>
	public void ui_message_settext(string str) {
		ui_message.transform.Find("bar").Find("rec").Find("txt").GetComponent<TextMeshProUGUI>().text = str;
	}

	public void ui_message_large_settext(string str) {
		ui_message_large.transform.Find("bar").Find("rec").Find("txt").GetComponent<TextMeshProUGUI>().text = str;
	}

	/// <summary>
	/// Swaps the big spin panel for the small one and starts a round through spot_handler.doclick3
	/// only when none is running.
	/// </summary>
	public void ui_spin_clicked() {
		ToggleVisible(ui_spin, false);
		ToggleVisible(ui_spin_small, true);
		ui_quit.SetActive(true);
		ui_spin_small.transform.Find("click").gameObject.SetActive(true);
		ui_spin_small.transform.Find("icon").gameObject.SetActive(false);
		dock_ui_spin_small();
		BLOCKER.SetActive(false);
		if (!attemptinprogress) {
			testarea[dock].GetComponent<level>().spot_handler.doclick3(gameObject);
			testarea[dock].GetComponent<level>().spot_handler.info.GetComponent<infolevel>().clickable = true;
			attemptinprogress = true;
		}
	}

	/// <summary>
	/// The first call shrinks the click pictogram onto the icon over one second; later calls swap
	/// them at once.
	/// </summary>
	public void dock_ui_spin_small() {
		if (!ISdocked_ui_spin_small) {
			Transform click = ui_spin_small.transform.Find("click");
			Transform icon = ui_spin_small.transform.Find("icon");
			click.DOScale(0.01f, 1f);
			click.DOLocalMove(new Vector3(icon.position.x, icon.position.y, 0f), 1f, false)
				.OnComplete(() => hide_picto());
			ISdocked_ui_spin_small = true;
		} else {
			hide_picto();
		}
	}

	public void hide_picto() {
		ui_spin_small.transform.Find("click").gameObject.SetActive(false);
		ui_spin_small.transform.Find("icon").gameObject.SetActive(true);
	}

	public void reset_ui_spin_small() {
	}

	/// <summary>
	/// Reopens the big spin panel, blocks input and turns the miss reminder off for good.
	/// </summary>
	public void reopen_ui_spin() {
		reminderoff = true;
		ui_spin_small.transform.Find("icon").Find("arrow").gameObject.SetActive(false);
		dock_ui_spin_small();
		ui_spin.SetActive(true);
		ui_quit.SetActive(false);
		BLOCKER.SetActive(true);
	}

	/// <summary>
	/// Opens the explanation for the current stage when the progressive level is below the exam:
	/// dock 2, stage 1 gives current_ui 9.
	/// </summary>
	public void button_stage_5() {
		if (doprogressive_dynamic && progress[0] == dock && progress[1] < 4) {
			current_ui = dock * 4 + progress[1];
			open_ui_explanation();
		} else {
			close_ui_explanation();
		}
	}

	public void open_ui_explanation() {
		getui().SetActive(true);
		getui().transform.Find("A").gameObject.SetActive(true);
		getui().transform.Find("B").gameObject.SetActive(false);
	}

	public void close_ui_explanation() {
		BLOCKER.SetActive(false);
		ui_quit.SetActive(true);
	}

	/// <summary>
	/// nr 0..3 picks that form and its explanation panel, and 5 picks the exam; 4 leaves pick
	/// unchanged.
	/// </summary>
	public void close_ui_stage(int nr) {
		if (nr < 4) {
			pick = nr;
			current_ui = dock * 4 + pick;
		} else if (nr == 5) {
			pick = 5;
		}
		Audio.play_effect(Audio.beep_info);
		ui_stage.SetActive(false);
	}

	/// <summary>
	/// Ticks stages 0..3 that are at 10 and shows the choice view when the level is finished (five
	/// stages in progressive mode, four forms all open and done in free mode). Pictures and texts
	/// are reset to white, then every stage but nr is dimmed; an nr outside 0..3 leaves all four
	/// white.
	/// </summary>
	public void open_ui_stage(int nr) {
		UI_stage stage = ui_stage.GetComponent<UI_stage>();
		stage.showhide_nextbutton(false);
		for (int i = 0; i < 4; i++) {
			if (checkcompleted(dock, i)) {
				stage.completedelement[i].SetActive(true);
			} else {
				stage.completedelement[i].SetActive(false);
			}
		}
		if (doprogressive_dynamic && checkfullycompleted(dock, 5) || !doprogressive_dynamic && checkfullycompleted(dock, 4) && checkfullyOPEN(dock)) {
			stage.showhideCHOICE(true);
			stage.showhideSTAGE(false);
		} else {
			stage.showhideCHOICE(false);
			stage.showhideSTAGE(true);
		}
		ui_stage.SetActive(true);
		pics = stage.pics.transform;
		Color white = new Color32(255, 255, 255, 255);
		pics.Find("emo1").GetComponent<Image>().color = white;
		pics.Find("emo2").GetComponent<Image>().color = white;
		pics.Find("emo3").GetComponent<Image>().color = white;
		pics.Find("emo4").GetComponent<Image>().color = white;
		pics.Find("txt1").GetComponent<TextMeshProUGUI>().color = white;
		pics.Find("txt2").GetComponent<TextMeshProUGUI>().color = white;
		pics.Find("txt3").GetComponent<TextMeshProUGUI>().color = white;
		pics.Find("txt3b").GetComponent<TextMeshProUGUI>().color = white;
		pics.Find("txt4").GetComponent<TextMeshProUGUI>().color = white;
		pics.Find("txt4b").GetComponent<TextMeshProUGUI>().color = white;
		switch (nr) {
		case 0:
			setpicalpha(false, true, true, true, PICdur, PICalpha);
			setpiccolor(false, true, true, true, PICalpha);
			break;
		case 1:
			setpicalpha(true, false, true, true, PICdur, PICalpha);
			setpiccolor(true, false, true, true, PICalpha);
			break;
		case 2:
			setpicalpha(true, true, false, true, PICdur, PICalpha);
			setpiccolor(true, true, false, true, PICalpha);
			break;
		case 3:
			setpicalpha(true, true, true, false, PICdur, PICalpha);
			setpiccolor(true, true, true, false, PICalpha);
			break;
		}
	}

	/// <summary>
	/// Each true flag fades that picture to the given alpha over dur seconds.
	/// </summary>
	void setpicalpha(bool a, bool b, bool c, bool d, float dur, byte alpha) {
		if (a) {
			setalpha_img(pics.Find("emo1").GetComponent<Image>(), dur, alpha);
		}
		if (b) {
			setalpha_img(pics.Find("emo2").GetComponent<Image>(), dur, alpha);
		}
		if (c) {
			setalpha_img(pics.Find("emo3").GetComponent<Image>(), dur, alpha);
		}
		if (d) {
			setalpha_img(pics.Find("emo4").GetComponent<Image>(), dur, alpha);
		}
	}

	/// <summary>
	/// Sets text colours at once; stages 3 and 4 have two text labels each.
	/// </summary>
	void setpiccolor(bool a, bool b, bool c, bool d, byte alpha) {
		Color col = new Color32(255, 255, 255, alpha);
		if (a) {
			pics.Find("txt1").GetComponent<TextMeshProUGUI>().color = col;
		}
		if (b) {
			pics.Find("txt2").GetComponent<TextMeshProUGUI>().color = col;
		}
		if (c) {
			pics.Find("txt3").GetComponent<TextMeshProUGUI>().color = col;
			pics.Find("txt3b").GetComponent<TextMeshProUGUI>().color = col;
		}
		if (d) {
			pics.Find("txt4").GetComponent<TextMeshProUGUI>().color = col;
			pics.Find("txt4b").GetComponent<TextMeshProUGUI>().color = col;
		}
	}

	void setalpha_img(Image img, float dur, byte alpha) {
		img.DOColor(new Color32(255, 255, 255, alpha), dur);
	}

	public void ToggleVisible(GameObject GO, bool b) {
		GO.SetActive(b);
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the children still exist until then.
	/// </summary>
	public void cleanup(Transform targ) {
		foreach (Transform c in targ) {
			Destroy(c.gameObject);
		}
	}

	/// <summary>
	/// Sets level, stage and score from the three input fields, then reapplies them through rec;
	/// int.Parse throws on text that is not a number.
	/// </summary>
	public void setat() {
		progress[0] = int.Parse(GameObject.Find("input1").GetComponent<TMP_InputField>().text);
		progress[1] = int.Parse(GameObject.Find("input2").GetComponent<TMP_InputField>().text);
		progress[2] = int.Parse(GameObject.Find("input3").GetComponent<TMP_InputField>().text);
		rec();
	}

	/// <summary>
	/// Writes the field values as level, stage and score into the score table, then reapplies
	/// through rec.
	/// </summary>
	public void saveat() {
		update_completed(int.Parse(GameObject.Find("input1").GetComponent<TMP_InputField>().text), int.Parse(GameObject.Find("input2").GetComponent<TMP_InputField>().text), int.Parse(GameObject.Find("input3").GetComponent<TMP_InputField>().text));
		rec();
	}

	/// <summary>
	/// Rebuilds the open forms and pools from progress, saves both locally and as scores, and
	/// refreshes the overview level and the testing fields.
	/// </summary>
	public void rec() {
		updateMEM_Q_toprogress();
		set_config();
		SavePlayer();
		SaveScore();
		ui_overview.GetComponent<ui_overview>().displaylevel = progress[0];
		adm.GetComponent<showtestingbuttons>().updatefields();
	}

	/// <summary>
	/// Fireworks fire three bursts a second apart, two units above the player; capsules drop dups
	/// capsules from the same height.
	/// </summary>
	public void doeffect(string type, int dups = 10) {
		switch (type) {
		case "fireworks":
			GameObject.Find("fireworks").transform.position = playercontroller.player.transform.position + new Vector3(0f, 2f, 0f);
			DOTween.Sequence()
				.AppendCallback(gen_fireworks)
				.AppendInterval(1f)
				.AppendCallback(gen_fireworks)
				.AppendInterval(1f)
				.AppendCallback(gen_fireworks);
			break;
		case "capsules":
			effects[1].transform.position = playercontroller.player.transform.position + new Vector3(0f, 2f, 0f);
			effects[1].transform.GetComponent<dropcapsules>().drop(dups);
			break;
		}
	}

	public void gen_fireworks() {
		foreach (GameObject c in effects[0].GetComponent<effectobjects>().obj) {
			c.transform.GetComponent<ParticleSystem>().Play();
		}
	}

	public void print_current_navigator_aim() {
		print(" current_navigator_aim = " + playercontroller.navigatoraim.name);
	}

	public void print_last_arrow_target() {
		print(" last_arrow_target = " + last_arrow_target.name);
	}

	/// <summary>
	/// The arrow's rotation is the target's rotation combined with rotoff.
	/// </summary>
	public void setglobalarrow(bool vis, GameObject targ, Vector3 off, Quaternion rotoff, string caller = "---", int ttt = 0) {
		last_arrow_target = targ;
		globalarrow.SetActive(vis);
		globalarrow.transform.position = targ.transform.position + off;
		globalarrow.transform.rotation = targ.transform.rotation * rotoff;
	}

	/// <summary>
	/// With rottotarg false, rotoff is used as an absolute rotation.
	/// </summary>
	public void setglobalclick(bool vis, GameObject targ, Vector3 off, bool rottotarg, Quaternion rotoff, Vector3 scale, string caller = "---", int ttt = 0) {
		globalclick.SetActive(vis);
		globalclick.transform.position = targ.transform.position + off;
		if (rottotarg) {
			globalclick.transform.rotation = targ.transform.rotation * rotoff;
		} else {
			globalclick.transform.rotation = rotoff;
		}
		globalclick.transform.localScale = scale;
	}

	/// <summary>
	/// Runs when the player flips the toggle and saves the new choice.
	/// </summary>
	public void toggle_contractions() {
		CONTRACT = toggle_contract.isOn;
		CONTRACT_dynamic = CONTRACT;
		SavePlayer();
	}

	/// <summary>
	/// Logged in, only the live value changes; offline the preference is saved too, and turning it
	/// on moves progress to the first unfinished stage. The start point is refreshed either way.
	/// </summary>
	public void toggle_doprogressive() {
		doprogressive_dynamic = toggle_progressive.isOn;
		if (!DBManager.LoggedIn) {
			doprogressive = toggle_progressive.isOn;
			if (toggle_progressive.isOn) {
				catchup_progress();
			}
			SavePlayer();
		}
		gamestartpoint.turnon_none();
		gamestartpoint.init_TriggerEnter();
	}

	/// <summary>
	/// catchup_progress points progress at the first stage, scanning levels 0..5 and stages 0..4,
	/// whose local completed value is not 10. MEM_Q has four entries: stage 4 (the exam) opens all
	/// four, as updateMEM_Q_toprogress does. If every entry is 10, progress is left unchanged.
	/// </summary>
	void catchup_progress() {
		hold = false;
		for (int lev = 0; lev < 6; lev++) {
			for (int stage = 0; stage < 5; stage++) {
				// Stages passed on the way are cleared; updateMEM_Q_toprogress then sets MEM_Q
				// again for the stage found.
				if (stage < 4) MEM_Q[stage] = false;
				// Reads the local completed table, not COMP(); the only call shown is in
				// toggle_doprogressive's offline branch.
				if (completed[lev][stage] != 10) {
					progress[0] = lev;
					progress[1] = stage;
					updateMEM_Q_toprogress();
					progress[2] = completed[lev][stage];
					hold = true;
					break;
				}
			}
			if (hold) {
				break;
			}
		}
	}

	public void savelocation(Vector3 pos) {
		lastposition = pos;
		SavePlayer();
	}

	public void loadlocation() {
		playercontroller.player.transform.position = lastposition;
	}

	public void settings_Audio() {
	}

	public void togglebackgroundmusic() {
	}

	public int extractcompleted(int a, int b) {
		return COMP()[a][b];
	}

	/// <summary>
	/// A stage counts as done only at exactly 10.
	/// </summary>
	public bool checkcompleted(int a, int b) {
		bool done = false;
		if (COMP()[a][b] == 10) {
			done = true;
		}
		return done;
	}

	/// <summary>
	/// Checks stages 0..tot-1 of level a: tot 4 covers the forms, 5 includes the exam, and tot 0
	/// returns true.
	/// </summary>
	public bool checkfullycompleted(int a, int tot) {
		bool done = true;
		for (m = 0; m < tot; m++) {
			if (!checkcompleted(a, m)) {
				done = false;
			}
		}
		return done;
	}

	/// <summary>
	/// Checks only forms 0..3, not the exam.
	/// </summary>
	public bool checkfullyOPEN(int a) {
		bool open = true;
		for (m = 0; m < 4; m++) {
			if (!OP()[a][m]) {
				open = false;
			}
		}
		return open;
	}

	public void quit() {
		BLOCKER.SetActive(true);
		UI_MAINMENU.transform.GetComponent<ui_menu>().settext("Exit game?");
		UI_MAINMENU.transform.GetComponent<ui_menu>().confirmtype = 0;
		UI_MAINMENU.transform.GetComponent<ui_menu>().showconfirmation(true);
	}

	public void quickjumps() {
		ui_quickjumps.SetActive(!ui_quickjumps.activeInHierarchy);
	}

	public void test() {
		dodropprize();
	}

	public void print_times() {
		for (k = 0; k < PAR_time.Count; k++) {
		}	
		for (k = 0; k < AR_time.Count; k++) {
			for (m = 0; m < AR_time[k].Count; m++) {
				print("k = " + k.ToString() + " || AR_time m = " + m.ToString() + " || value = "+AR_time[k][m]);
			}
		}	
	}
	/// <summary>
	/// Rows are counted from the local table but values are read through COMP().
	/// </summary>
	public void print_completed() {
		for (k = 0; k < completed.Length; k++) {
			string str = "TIME = " + k.ToString();
			for (m = 0; m < COMP()[k].Length; m++) {
				str += " - [" + m.ToString()+"-"+COMP() [k] [m].ToString()+"]";
			}
			print(str);
		}
	}
	public void print_open() {
		for (k = 0; k < OPEN.Count; k++) {
			string str = "OPEN = " + k.ToString();
			for (m = 0; m < OP() [k].Count; m++) {
				str += " - [" + m.ToString()+"-"+OP() [k] [m].ToString()+"]";
			}
			print(str);
		}
	}

	/// <summary>
	/// True when all five stages of level nr are 10; verbtense_blank below is true when all five
	/// are 0.
	/// </summary>
	public bool verbtense_completed(int nr) {
		bool del=true;
		for (k = 0; k < 5; k++) {
	
			if (COMP()[nr][k] != 10) {
				del=false;
			}
		}
		return del;
	}
	public bool verbtense_blank(int nr) {
		bool del=true;
		for (k = 0; k < 5; k++) {
			
			if (COMP()[nr][k] !=0) {
				del=false;
			}
		}
		return del;
	}



	/// <summary>
	/// Maps scores 0..10 to the letters a..k; any other value gives an empty string, which shortens
	/// the recovery string.
	/// </summary>
	string int_to_letter(int nr) {
		string a="";
		switch (nr) {
		case 0: a="a";break;
		case 1: a="b"; break;
		case 2: a="c";break;
		case 3: a="d";break;
		case 4: a="e";break;
		case 5: a="f"; break;
		case 6: a="g";break;
		case 7: a="h";break;
		case 8: a="i";break; 
		case 9: a="j"; break;
		case 10: a="k"; break;
		}
		 return a;
	}

	/// <summary>
	/// Inverse of int_to_letter; an unknown letter gives 0.
	/// </summary>
	int letter_to_int(string str) {
		int  a=0;
		switch (str) {
		case "a": a=0;break;
		case "b": a=1;break;
		case "c": a=2;break; 
		case "d": a=3;break;
		case "e": a=4;break;
		case "f": a=5;break; 
		case "g": a=6;break;
		case "h": a=7;break;
		case "i": a=8;break; 
		case "j": a=9;break; 
		case "k": a=10;break;
		}
		return a;
	}




	public void del_blank_completed() {
		completed=null;
	}
	/// <summary>
	/// Builds six rows of five zeros. The rows are written through COMP(), so they land in this new
	/// array only while DBManager.LoggedIn is false.
	/// </summary>
	public void create_blank_completed() {
		completed=new int[6][];
		for (k = 0; k < 6; k++) {
			COMP()[k]=new int[5];
			for (m = 0; m < 5; m++) {
				COMP()[k][m]=0;
			}
		}
	}

	/// <summary>
	/// Encodes the table row by row: a row of {10, 3, 0, 0, 0} gives "kdaaa", and the full string
	/// has 30 letters.
	/// </summary>
	public string completedrecoverystring_set() {
		completedrecoverystring="";
		for (k = 0; k < 6; k++) {
			for (m = 0; m < 5; m++) {
				completedrecoverystring+=int_to_letter (COMP () [k] [m]);
			}
		}
		return completedrecoverystring;
	}

	/// <summary>
	/// Decodes the 30-letter string, cell [k][m] coming from position k * 5 + m; it needs at least
	/// 30 characters.
	/// </summary>
	public int[][] completedrecoverystring_get() {
		print ("completedrecoverystring = "+completedrecoverystring);
		int[][] comp=new int[6][];
		for (k = 0; k < 6; k++) {
			comp[k]=new int[5];
			for (m = 0; m < 5; m++) {
				comp[k][m]=letter_to_int(completedrecoverystring.Substring(k*5+m,1));
			}
		}
		return comp;
	}



	/// <summary>
	/// Shows a message for duration seconds, then hides it.
	/// </summary>
	public void popupmessage(string str, float duration) {
		DOTween.Sequence()
			.AppendCallback(()=>ToggleVisible(ui_message,true))
			.AppendCallback(()=>ui_message_settext(str))
			.AppendInterval(duration)
			.AppendCallback(()=>ToggleVisible(ui_message,false));
	}

	/// <summary>
	/// One additive play scene per level, indexed like dock.
	/// </summary>
	string[] scenestrings = { "PLAY1", "PLAY2", "PLAY3", "PLAY4", "PLAY5", "PLAY6" };
	Scene[] PLAYscenes = new Scene[6];

	/// <summary>
	/// Unloads every play scene first, so at most one is loaded on top of the main scene.
	/// </summary>
	public void loadgame(int nr) {
			unloadgame ();
			LoadSceneParameters sp=new LoadSceneParameters (LoadSceneMode.Additive);
			PLAYscenes [nr] = SceneManager.LoadScene (scenestrings[nr],sp);
	}

	/// <summary>
	/// Unloads by name each scene whose stored entry has a name.
	/// </summary>
	public void unloadgame() {
		for (k = 0; k < 6; k++) {
			if (PLAYscenes [k].name != null) {
					SceneManager.UnloadSceneAsync (scenestrings[k]);
			}
		}
	}

	/// <summary>
	/// A timeScale of 0 also halts DOTween tweens that run on scaled time, which is their default.
	/// </summary>
	public void pausegame(bool b) {
		if (b) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

}
