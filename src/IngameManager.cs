/*
 * Runs one play session of a two-character runner. Awake reads stage, sound, character and item
 * choices from Global, then sets up stage art, music, health bars and item counts, and requests an
 * interstitial ad. Each frame, Update advances time, distance and score, drains the active
 * character's health through health(), plays the fever cut-in, and turns GameButton flags into
 * jets and shuriken. Physics callbacks apply damage through DamageHealth or add pickups, and a
 * finish line leads through StageClear into GameOver. GameOver saves records, stops time and shows
 * the finish banner, after which Update shows the ad or the result screen. Global.bonus_stage is a
 * string state shared by the start line, the finish line and Update: "N", "Y", "1", "0" and "N2".
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using GoogleMobileAds;
using GoogleMobileAds.Common;

public class IngameManager : MonoBehaviour
{
    /// <summary>
    /// Animator on this manager's own GameObject. Only the "attack" trigger is fired on it, unlike
    /// `animator`, which belongs to Player.
    /// </summary>
    Animator anim;
    /// <summary>
    /// Prefab that Attack instantiates just above this object.
    /// </summary>
    public GameObject Shuriken;
    public GameObject CoinPref;          // pick up coin
    public GameObject Pause_GUI;            // 일시 정지 GUI
    public GameObject Sub_GUI;              // 서브 gui
    public GameObject StageBG;
    public GameObject StageObj;
    public GameObject FeverGUI;
    public GameObject FinishGUI;
    /// <summary>
    /// GPGS component on this same GameObject. GameOver sends it SendBoardScore when a new best
    /// score is set.
    /// </summary>
    private GPGS GPGS;
    public ParticleSystem Boost;            // 가스가 남기는 잔상 (파티클)
    public Transform MissilePoint;          // 미사일이 생성되게하는 옵젝
    public Light LeftLight;                 // 빛 - 좌측 버튼 빛
    public Light RightLight;                // 빛 - 우측 버튼 빛
    public bool isMoving = true;
    public Text Text_Gold;
    /// <summary>
    /// Distance rate: Update adds Speed × deltaTime to Meter every frame.
    /// </summary>
    public float Speed = 0f;                  //현재 스피드의 값
    public float Meter = 0f;                  //이동 거리 M값
    public int Gold = 0;
    public float PlayTime = 0;               // 플레이 타임.
    public GameButton GB;
    public GameButton GB2;
    public GameObject TagBtn;
    /// <summary>
    /// Time.time at which health() runs next. Update moves it DrainInterval ahead after each call.
    /// </summary>
    float nextTimeDrain;
    /// <summary>
    /// Awake sets maxValue and the starting value from HpValue by level, so the range is 70 to 270
    /// and not a fixed 100.
    /// </summary>
    public Slider healthBarSlider1;          //현재 체력을 나타 냄 0~100
    public Slider healthBarSlider2;
    /// <summary>
    /// Set only by GameOver. While true, Update skips drain, score tick, blink and tag cooldown,
    /// and UnPause keeps time stopped.
    /// </summary>
    private bool isGameOver;
    public GameObject Final_GUI;           // 최종 스코어 및 기록 표시 GUI
    /// <summary>
    /// Handle1 and Handle2 are the blinking markers. On the "on" half of each tick only the active
    /// character's marker is shown.
    /// </summary>
    public GameObject Handle1;
    public GameObject Handle2;
    /// <summary>
    /// Flips on every score tick, so each marker is on for one 0.2 s tick and off for the next.
    /// </summary>
    private bool isHandle;
    float nextTimeTick;
    float nextTime4;
    /// <summary>
    /// Time at which the fever banner may start leaving. It is pushed forward while the banner is
    /// still sliding in.
    /// </summary>
    float nextTimeFever;
    // 아이템 관련
    public Animator Player;
    /// <summary>
    /// Animator on Player. Awake and CharChange swap its controller to the active character's
    /// "Char0N_Ingame" asset.
    /// </summary>
    private Animator animator;
    public Canvas Hp1;
    public Canvas Hp2;
    private float fadeTime = 0;           // time since the last fade step
    /// <summary>
    /// Gold earned in this run. SaveData adds it into Global.u_gold once, and GameOver compares it
    /// with the gold record.
    /// </summary>
    private int golds;                      // 최종 인게임 금액
    private int items1;                     // 인게임에서 사용량
    private int items2;
    /// <summary>
    /// Tag items on hand, parsed from Global.u_item01. CharChange(2) spends one per swap, and
    /// SaveData writes the count back.
    /// </summary>
    private int tagItems;                   // 인게임에서 사용량
    /// <summary>
    /// Coin-double items on hand. Awake spends one if any exist, and SaveData writes the rest back.
    /// </summary>
    private int coinItems;                  // 인게임에서 사용량
    /// <summary>
    /// Gold multiplier for coin pickups: 2 when a coin item was spent in Awake, else 1.
    /// </summary>
    private int coinPlus;                   // 코인 패시브 상승 계수
    /// <summary>
    /// Running score as float. It is shown with thousands separators and compared against the
    /// stored record at GameOver.
    /// </summary>
    private float Score;                    // 점수
    /// <summary>
    /// Set from game_speed in Awake. Every score gain is multiplied by it; with 1.5, a tick adds 15
    /// and a silver coin 150.
    /// </summary>
    private float ScorePlus;                // 기본 재화 획득량의 증가*(1+*)
    public Text item3_count;
    public Text Text_score;                 // 스코어
    public Text Text_Meter;                 // 미터
    /// <summary>
    /// Direction of the blink: 0 while alpha falls, 1 while it rises back.
    /// </summary>
    private int playerFade;                 // 점멸 시, 0=안보이게, 1=보이게
    /// <summary>
    /// Set by health() when bar 1 runs out. It stops any swap back to slot 1 and stops bar 1 from
    /// being refilled over time.
    /// </summary>
    private bool player1Dead;
    private bool player2Dead;
    // 캐릭 변환 
    public RectTransform rect1;              // 태그 시, 구분하기 위한 팻말 이미지1
    public RectTransform rect2;              // 태그 시, 구분하기 위한 팻말 이미지2
    public GameObject BackBG1;              // 태그 시 활주로 배경 전환
    public GameObject BackBG2;              // 태그 시 활주로 배경 전환
    public GameObject Item_Coin;            // 동전  * 2 아이템 사용 표시
    /// <summary>
    /// True while the blink after a tag swap (or at run start) is running. Collision and trigger
    /// damage are ignored meanwhile.
    /// </summary>
    private bool playerChange;
    /// <summary>
    /// Set by every damaging hit and cleared only when the blink finishes, so no second hit can
    /// land until then.
    /// </summary>
    public bool PlayerDamage;
    /// <summary>
    /// Time when the tag button becomes usable again, 3 s after a paid tag.
    /// </summary>
    float nextTimeTag;
    // 사운드
    public AudioClip[] Sound;
    public AudioSource audio;
    /// <summary>
    /// Mirrors Global.TotalSoundMute "Y". When true, SoundPlay plays nothing; Bgm is muted
    /// separately in Awake.
    /// </summary>
    bool SoundMuteB;
    public AudioSource Bgm;
    /// <summary>
    /// Time.time at which the 0.4 s hit state ends and Update restores gravity, animation and
    /// colour.
    /// </summary>
    float DamageTime;
    // 환경
    private bool bonusMode;
    /// <summary>
    /// Makes the jet sound play once per press instead of every frame the button is held.
    /// </summary>
    private bool SoundOn;
    /// <summary>
    /// Fever cut-in phase: false while the panels slide in and hold, true while they slide out.
    /// </summary>
    private bool FeverImg;
    /// <summary>
    /// Tracks whether the Android back key opened the pause screen, so the next press closes it.
    /// </summary>
    private bool SystemOpens;
    /// <summary>
    /// Frames counted since GameOver showed the finish banner.
    /// </summary>
    private int finishFrames;
    /// <summary>
    /// Guard so Update's both-bars-empty check starts GameOver once.
    /// </summary>
    private bool gameover_start;
    /// <summary>
    /// True from a hit until DamageTime. It blocks jet lift, and on expiry Update restores the
    /// player's normal state.
    /// </summary>
    private bool DamageExit;
    /// <summary>
    /// True while the tag button is disabled after a paid tag.
    /// </summary>
    private bool tagDelay;
    /// <summary>
    /// Next Time.time at which the resting partner's bar gets its regen amount.
    /// </summary>
    float RecoveryTime;
    /// <summary>
    /// Makes SaveData add the run's gold to the stored total once per run.
    /// </summary>
    private bool gold_added;

    /// <summary>
    /// Set by StageClear so GameOver shows the clear banner instead of the game-over one.
    /// </summary>
    private bool stageClear;
    /// <summary>
    /// True from GameOver until Update has waited its frames and shown the ad or the result screen.
    /// </summary>
    private bool game_finish;
    /// <summary>
    /// Makes GameOver count the play and check the gold record once per run.
    /// </summary>
    private bool play_counted;

    //광고
    private string adUnitIdInterst;
    /// <summary>
    /// Current interstitial. RequestInterstitial replaces it, and it is destroyed after closing or
    /// at GameOver if not loaded.
    /// </summary>
    private InterstitialAd interstitial;

    /// <summary>
    /// Plays Sound[Num] once unless muted. Num must be a valid index into Sound.
    /// </summary>
    void SoundPlay(int Num)
    {
        if (!SoundMuteB)
        {
            // PlayClipAtPoint spawns a temporary AudioSource at the origin, so several clips can
            // overlap without cutting each other off.
            AudioSource.PlayClipAtPoint(Sound[Num], Vector3.zero);
        }
    }

    /// <summary>
    /// Runs once before the run starts. Everything later reads the state it fills, so its order
    /// matters: CurrentChar must run before any HpValue or UpValue lookup.
    /// </summary>
    void Awake()
    {
        // The frame-counted finish delay and the per-frame fever slides assume this target rate.
        Application.targetFrameRate = 60;

        // "Y" mutes both music and effects. Any other value leaves sound on.
        if (Global.TotalSoundMute == "Y")
        {
            Bgm.mute = true;
            SoundMuteB = true;
        }
        else
        {
            Bgm.mute = false;
            SoundMuteB = false;
        }

        // 난이도 설정
        stage_select = int.Parse(Global.u_stage_select);

        // The stage string "1" to "4" picks music, label texts, the backdrop and the stage object.
        // Any other value changes none of them. The hell branch sets no music clip.
        if (Global.u_stage_select == "1")      // easy
        {
            Bgm.clip = (AudioClip)Resources.Load("Sounds/Stage/STAGE 1");
            Bgm.Play();
            // These child names must exist under Sub_GUI, and the same "stageBg"/"stageTxt" names
            // under the "Canvas" child of both Final_GUI and Pause_GUI.
            Sub_GUI.transform.FindChild("StageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_easy");
            Sub_GUI.transform.FindChild("StageTxt").GetComponent<Text>().text = "Easy";
            // The "HellTxt" label is shown only in the hell branch.
            Sub_GUI.transform.FindChild("HellTxt").gameObject.SetActive(false);
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("stageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_easy");
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("stageTxt").GetComponent<Text>().text = "Easy";
            Pause_GUI.transform.FindChild("Canvas").transform.FindChild("stageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_easy");
            Pause_GUI.transform.FindChild("Canvas").transform.FindChild("stageTxt").GetComponent<Text>().text = "Easy";
            StageBG.transform.FindChild("BackGround1").gameObject.SetActive(true);
            StageObj.transform.FindChild("EasyStage").gameObject.SetActive(true);
        }
        else if (Global.u_stage_select == "2") // normal
        {
            Bgm.clip = (AudioClip)Resources.Load("Sounds/Stage/STAGE 2");
            Bgm.Play();
            Sub_GUI.transform.FindChild("StageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_Nomal");
            Sub_GUI.transform.FindChild("StageTxt").GetComponent<Text>().text = "Normal";
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("stageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_Nomal");
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("stageTxt").GetComponent<Text>().text = "Normal";
            Pause_GUI.transform.FindChild("Canvas").transform.FindChild("stageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_Nomal");
            Pause_GUI.transform.FindChild("Canvas").transform.FindChild("stageTxt").GetComponent<Text>().text = "Normal";
            Sub_GUI.transform.FindChild("HellTxt").gameObject.SetActive(false);
            StageBG.transform.FindChild("BackGround2").gameObject.SetActive(true);
            StageObj.transform.FindChild("NormalStage").gameObject.SetActive(true);
        }
        else if (Global.u_stage_select == "3") // hard
        {
            Bgm.clip = (AudioClip)Resources.Load("Sounds/Stage/STAGE 3");
            Bgm.Play();
            Sub_GUI.transform.FindChild("StageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_hard");
            Sub_GUI.transform.FindChild("StageTxt").GetComponent<Text>().text = "Hard";
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("stageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_hard");
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("stageTxt").GetComponent<Text>().text = "Hard";
            Pause_GUI.transform.FindChild("Canvas").transform.FindChild("stageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_hard");
            Pause_GUI.transform.FindChild("Canvas").transform.FindChild("stageTxt").GetComponent<Text>().text = "Hard";
            Sub_GUI.transform.FindChild("HellTxt").gameObject.SetActive(false);
            StageBG.transform.FindChild("BackGround3").gameObject.SetActive(true);
            StageObj.transform.FindChild("HardStage").gameObject.SetActive(true);
        }
        else if (Global.u_stage_select == "4") // hell
        {
            Sub_GUI.transform.FindChild("StageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_hell");
            Sub_GUI.transform.FindChild("StageTxt").GetComponent<Text>().text = "Hell";
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("stageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_hell");
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("stageTxt").GetComponent<Text>().text = "Hell";
            Pause_GUI.transform.FindChild("Canvas").transform.FindChild("stageBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/stage_hell");
            Pause_GUI.transform.FindChild("Canvas").transform.FindChild("stageTxt").GetComponent<Text>().text = "Hell";
            Sub_GUI.transform.FindChild("HellTxt").gameObject.SetActive(true);
            StageBG.transform.FindChild("BackGround4").gameObject.SetActive(true);
            StageObj.transform.FindChild("HellStage").gameObject.SetActive(true);
        }


        // Max health by character level, read as HpValue[level - 1], so levels run 1 to 10: level
        // 1 gives 70, level 10 gives 270.
        HpValue[0] = 70;
        HpValue[1] = 80;
        HpValue[2] = 90;
        HpValue[3] = 100;
        HpValue[4] = 110;
        HpValue[5] = 130;
        HpValue[6] = 150;
        HpValue[7] = 180;
        HpValue[8] = 220;
        HpValue[9] = 270;

        // Regen by the "up" stat, read as UpValue[up - 1]. health() gives it to the resting
        // partner every 10 s; up 3 gives +6.
        UpValue[0] = 2;
        UpValue[1] = 4;
        UpValue[2] = 6;
        UpValue[3] = 8;
        UpValue[4] = 10;
        UpValue[5] = 15;
        UpValue[6] = 20;
        UpValue[7] = 25;
        UpValue[8] = 30;
        UpValue[9] = 40;

        // The first ad is requested at scene start so it can load during the run.
        RequestInterstitial();

        // 플레이어 변수 설정
        CharChoice1 = int.Parse(Global.u_char01_sel);
        // 0 means no second character was chosen; later code treats that as a solo run.
        CharChoice2 = int.Parse(Global.u_char02_sel);
        // Fills char01_lv and char01_up, which the lines below need for the HpValue lookup and bar
        // width.
        CurrentChar(1);
        animator = Player.gameObject.GetComponent<Animator>();
        // The controller is loaded by name; CharChoice1 3 loads "Char03_Ingame". If the asset is
        // missing, `as` yields null.
        animator.runtimeAnimatorController = Resources.Load("Char0" + CharChoice1 + "_Ingame") as RuntimeAnimatorController;
        rect1.transform.FindChild("Char01").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/HpChar0" + CharChoice1);
        // Bar width grows 7% per level above 1: level 1 gives scale 1.0, level 10 gives 1 + 0.07 ×
        // 9 = 1.63.
        float hp1 = 1 + 0.07f * (char01_lv - 1);
        healthBarSlider1.maxValue = HpValue[char01_lv - 1];
        healthBarSlider1.value = HpValue[char01_lv - 1];
        // The background is drawn 0.06 narrower than the fill and handle areas, which all use the
        // full scale.
        healthBarSlider1.transform.FindChild("Background").GetComponent<RectTransform>().localScale = new Vector3(hp1 - 0.06f, 1f, 1f);
        healthBarSlider1.transform.FindChild("Fill Area").GetComponent<RectTransform>().localScale = new Vector3(hp1, 1f, 1f);
        healthBarSlider1.transform.FindChild("Handle Slide Area").GetComponent<RectTransform>().localScale = new Vector3(hp1, 1f, 1f);
        healthBarSlider1.transform.FindChild("BackBg1").transform.FindChild("Panel2").GetComponent<RectTransform>().localScale = new Vector3(hp1, 1f, 1f);

        // Second slot: same setup as slot 1, using char02 stats and the second bar's child names.
        if (CharChoice2 != 0)          // 0=선택X, 1~=선택
        {
            rect2.transform.FindChild("Char02").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/HpChar0" + CharChoice2);
            CurrentChar(2);
            float hp2 = 1 + 0.07f * (char02_lv - 1);
            healthBarSlider2.maxValue = HpValue[char02_lv - 1];
            healthBarSlider2.value = HpValue[char02_lv - 1];
            healthBarSlider2.transform.FindChild("Background").GetComponent<RectTransform>().localScale = new Vector3(hp2 - 0.06f, 1f, 1f);
            healthBarSlider2.transform.FindChild("Fill Area").GetComponent<RectTransform>().localScale = new Vector3(hp2, 1f, 1f);
            healthBarSlider2.transform.FindChild("Handle Slide Area").GetComponent<RectTransform>().localScale = new Vector3(hp2, 1f, 1f);
            healthBarSlider2.transform.FindChild("BackBg2").transform.FindChild("Panel").GetComponent<RectTransform>().localScale = new Vector3(hp2, 1f, 1f);
        }
        else
        {
            // Solo run: the second health canvas is hidden and bar 2 starts at 0.
            Hp2.enabled = false;
            healthBarSlider2.value = 0f;
        }

        // Item counts are stored as strings. int.Parse throws if either is not a number.
        tagItems = int.Parse(Global.u_item01);
        coinItems = int.Parse(Global.u_item02);

        // Global's speed value also becomes the score multiplier.
        game_speed = Global.game_speed;
        ScorePlus = game_speed;
        // Resets shared flags from any earlier run: no speed bonus, bonus state "N", no damage in
        // progress.
        Global.game_speed_plus = 0f;
        Global.bonus_stage = "N";
        Global.ingame_damage = false;

        // One coin-double item is used up per run when any are owned. The decrement reaches
        // storage only through SaveData.
        if (coinItems > 0)
        {
            Item_Coin.SetActive(true);
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("Coinx2").gameObject.SetActive(true);
            coinItems--;
            coinPlus = 2;
        }
        else
        {
            Item_Coin.SetActive(false);
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("Coinx2").gameObject.SetActive(false);
            coinPlus = 1;
        }

        // Both components are fetched from this GameObject, so GPGS and an Animator must sit
        // beside this script.
        GPGS = GetComponent<GPGS>();
        anim = GetComponent<Animator>();

        // The run starts with the invulnerable blink running, as after a tag swap.
        playerChange = true;
    }

    /// <summary>
    /// Copies the level and "up" stat of the chosen character (ids 1 to 4) from Global's
    /// per-character strings into slot 1 or 2. Other ids leave the slot at its default of 1 and 1.
    /// </summary>
    public void CurrentChar(int type)
    {
        if (type == 1)
        {
            if (CharChoice1 == 1)
            {
                char01_lv = int.Parse(Global.u_char01_lv);
                char01_up = int.Parse(Global.u_char01_up);
            }
            else if (CharChoice1 == 2)
            {
                char01_lv = int.Parse(Global.u_char02_lv);
                char01_up = int.Parse(Global.u_char02_up);
            }
            else if (CharChoice1 == 3)
            {
                char01_lv = int.Parse(Global.u_char03_lv);
                char01_up = int.Parse(Global.u_char03_up);
            }
            else if (CharChoice1 == 4)
            {
                char01_lv = int.Parse(Global.u_char04_lv);
                char01_up = int.Parse(Global.u_char04_up);
            }
        }
        else if (type == 2)
        {
            if (CharChoice2 == 1)
            {
                char02_lv = int.Parse(Global.u_char01_lv);
                char02_up = int.Parse(Global.u_char01_up);
            }
            else if (CharChoice2 == 2)
            {
                char02_lv = int.Parse(Global.u_char02_lv);
                char02_up = int.Parse(Global.u_char02_up);
            }
            else if (CharChoice2 == 3)
            {
                char02_lv = int.Parse(Global.u_char03_lv);
                char02_up = int.Parse(Global.u_char03_up);
            }
            else if (CharChoice2 == 4)
            {
                char02_lv = int.Parse(Global.u_char04_lv);
                char02_up = int.Parse(Global.u_char04_up);
            }
        }

    }

    /// <summary>
    /// health() runs every 0.09 s and drains 0.1, about 1.11 health per second.
    /// </summary>
    private float DrainInterval = 0.09f;
    /// <summary>
    /// The score tick runs every 0.2 s, so with ScorePlus 1 the score rises by 50 per second.
    /// </summary>
    private float TickInterval = 0.2f;
    private float TimeLeft4 = 0.2f;
    /// <summary>
    /// Starting and reset alpha for the blink.
    /// </summary>
    private float fades = 0.7f;

    /// <summary>
    /// Defaults only; Awake overwrites both from Global.
    /// </summary>
    int CharChoice1 = 1;     // 캐릭터 작업
    int CharChoice2 = 9;
    /// <summary>
    /// Active slot. It decides which bar drains, takes damage and gets healed, and which portrait
    /// the fever cut-in shows.
    /// </summary>
    int PlayerChoice = 1;   // 1=player01, 2=player02
    float game_speed = 1f; // 사전 작업용, Global 로부터 데이터를 가져옴
    int[] HpValue = new int[10];
    int[] UpValue = new int[10];
    int char01_lv = 1;
    int char01_up = 1;
    int char02_lv = 1;
    int char02_up = 1;
    int CurrentChoice = 1;
    /// <summary>
    /// Numeric copy of Global.u_stage_select, used by StageClear and the per-stage counters in
    /// GameOver.
    /// </summary>
    int stage_select=1;
    /// <summary>
    /// Per-frame driver. Because Update also runs while Time.timeScale is 0, checks that use
    /// Time.time stall during pause and after GameOver, while frame-counted steps still move.
    /// </summary>
    void Update()
    {
    	// Scaled time, so paused time does not count. GameOver rounds it into the play-time
    	// record.
    	PlayTime += Time.deltaTime;

        // Both bars at zero ends the run here. GameOver sets gameover_start, so this check never
        // runs it again after health() or StageClear has. A second character that was never chosen
        // starts at 0, so in a solo run only bar 1 decides this.
        if (healthBarSlider1.value <= 0f && healthBarSlider2.value <= 0f && gameover_start == false)
        {
            // Set before the call so the check cannot fire again on later frames.
            gameover_start = true;
            GameOver();
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            // Android only: the back key toggles pause, and SystemOpens remembers which state the
            // key last set.
            if (Input.GetKeyDown(KeyCode.Escape) && SystemOpens == false)
            {
                SystemOpens = true;
                Pause();

            }
            else if (Input.GetKeyDown(KeyCode.Escape) && SystemOpens == true)
            {
                SystemOpens = false;
                UnPause();
            }
        }

        // finishFrames counts frames. Update keeps running while Time.timeScale is 0 after
        // GameOver, so the count still advances. At the 60 fps target, 150 frames is about 2.5 s
        // of finish banner before the ad or the result screen.
        if (game_finish)
        {
            finishFrames++;
            if (finishFrames >= 150)
            {
                FinishGUI.SetActive(false);

                // With a loaded ad, the result screen comes from HandleInterstitialClosed after
                // the ad closes; otherwise it is shown right away.
                if (interstitial.IsLoaded())
                {
                    interstitial.Show();

                    // Counts shown ads across sessions. Counts 1 to 9 each report their own event
                    // name; 10 and above share one.
                    Global.IGA_AD_Banner++;
                    PlayerPrefs.SetInt("IGA_AD_Banner", Global.IGA_AD_Banner);

                    // The first shown ad also reports a first-time event.
                    if (Global.IGA_AD_Banner == 1)
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("AD_banner_full1");
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("AD_banner_full1");
                    }
                    else if (Global.IGA_AD_Banner == 2)
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("AD_banner_full2");
                    }
                    else if (Global.IGA_AD_Banner == 3)
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("AD_banner_full3");
                    }
                    else if (Global.IGA_AD_Banner == 4)
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("AD_banner_full4");
                    }
                    else if (Global.IGA_AD_Banner == 5)
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("AD_banner_full5");
                    }
                    else if (Global.IGA_AD_Banner == 6)
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("AD_banner_full6");
                    }
                    else if (Global.IGA_AD_Banner == 7)
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("AD_banner_full7");
                    }
                    else if (Global.IGA_AD_Banner == 8)
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("AD_banner_full8");
                    }
                    else if (Global.IGA_AD_Banner == 9)
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("AD_banner_full9");
                    }
                    else
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("AD_banner_full10over");
                    }
                }
                else
                {
                    Final_GUI.SetActive(true);
                }

                // Cleared so this block runs once per finish.
                game_finish = false;
            }
        }

        if (Global.bonus_stage == "Y")
        {
            // State "Y", set by FeverStart: on one frame every normal stage is hidden, the bonus
            // stage, its music and the fever effect are shown, and bonusMode begins.
            Bgm.clip = (AudioClip)Resources.Load("Sounds/Stage/BONUS_STAGE");
            Bgm.Play();
            StageBG.transform.FindChild("BackGround1").gameObject.SetActive(false);
            StageObj.transform.FindChild("EasyStage").gameObject.SetActive(false);
            StageBG.transform.FindChild("BackGround2").gameObject.SetActive(false);
            StageObj.transform.FindChild("NormalStage").gameObject.SetActive(false);
            StageBG.transform.FindChild("BackGround3").gameObject.SetActive(false);
            StageObj.transform.FindChild("HardStage").gameObject.SetActive(false);
            StageBG.transform.FindChild("BackGround4").gameObject.SetActive(false);
            StageObj.transform.FindChild("HellStage").gameObject.SetActive(false);
            StageBG.transform.FindChild("BackGroundB").gameObject.SetActive(true);
            StageObj.transform.FindChild("BonusStage").gameObject.SetActive(true);
            Player.transform.FindChild("FeverEffect").gameObject.SetActive(true);
            // Moving to "1" keeps this setup from running again on the next frame.
            Global.bonus_stage = "1";
            bonusMode = true;

        }
        else if (Global.bonus_stage == "1")
        {
            // State "1": the cut-in animates one step per frame, sliding in, holding, sliding out,
            // then sets state "0".
            FeverGUI.SetActive(true);

            // Shows the portrait of the character active at this moment, "CharGUI/cut-in_0N".
            if (PlayerChoice == 1)
            {
                FeverGUI.transform.FindChild("Char").GetComponent<Image>().sprite = Resources.Load<Sprite>("CharGUI/cut-in_0" + CharChoice1);
            }
            else
            {
                FeverGUI.transform.FindChild("Char").GetComponent<Image>().sprite = Resources.Load<Sprite>("CharGUI/cut-in_0" + CharChoice2);
            }

            if (FeverImg == false)
            {
                // Slide-in moves a fixed amount per frame: Cut 20 left down to x 280, Char 15 left
                // down to x 315, Fever 15 down to y 130.
                if (FeverGUI.transform.FindChild("Cut").localPosition.x > 280f)
                {
                    FeverGUI.transform.FindChild("Cut").GetComponent<RectTransform>().localPosition -= new Vector3(20f, 0, 0);
                }
                if (FeverGUI.transform.FindChild("Char").localPosition.x > 315f)
                {
                    FeverGUI.transform.FindChild("Char").GetComponent<RectTransform>().localPosition -= new Vector3(15f, 0, 0);
                }
                if (FeverGUI.transform.FindChild("Fever").localPosition.y > 130f)
                {
                    FeverGUI.transform.FindChild("Fever").GetComponent<RectTransform>().localPosition -= new Vector3(0, 15f, 0);
                    // Restarted each frame Fever still moves, so the 1 s hold counts from the
                    // frame Fever stops.
                    nextTimeFever = Time.time + 1f;
                }
                else if (Time.time >= nextTimeFever)
                {
                    FeverImg = true;
                }
            }
            else
            {
                // Slide-out: Cut +30 and Char +20 toward x 1000, Fever +150 toward y 600.
                if (FeverGUI.transform.FindChild("Cut").localPosition.x < 1000f)
                {
                    FeverGUI.transform.FindChild("Cut").GetComponent<RectTransform>().localPosition += new Vector3(30f, 0, 0);
                }
                if (FeverGUI.transform.FindChild("Char").localPosition.x < 1000f)
                {
                    FeverGUI.transform.FindChild("Char").GetComponent<RectTransform>().localPosition += new Vector3(20f, 0, 0);
                }
                // Only Fever decides the end. From y 130 it needs four steps (280, 430, 580, 730)
                // and hides the panel on the fifth frame, wherever Cut and Char are.
                if (FeverGUI.transform.FindChild("Fever").localPosition.y < 600f)
                {
                    FeverGUI.transform.FindChild("Fever").GetComponent<RectTransform>().localPosition += new Vector3(0f, 150f, 0);
                }
                else
                {
                    Global.bonus_stage = "0";
                    FeverGUI.SetActive(false);
                }

            }// FeverImg
        }
        else if (Global.bonus_stage == "N2" && Global.u_stage_select=="4") // hell
        {

            // Hell state "N2", set at the finish line: each frame in this state puts the hell
            // stage back and ends bonus mode. Music restarts only on a frame where HellStage was
            // still inactive.
            if (StageObj.transform.FindChild("HellStage").gameObject.active == false)
            {
                Bgm.clip = (AudioClip)Resources.Load("Sounds/Stage/STAGE 3");
                Bgm.Play();
            }
                StageBG.transform.FindChild("BackGround1").gameObject.SetActive(false);
                StageObj.transform.FindChild("EasyStage").gameObject.SetActive(false);
                StageBG.transform.FindChild("BackGround2").gameObject.SetActive(false);
                StageObj.transform.FindChild("NormalStage").gameObject.SetActive(false);
                StageBG.transform.FindChild("BackGround3").gameObject.SetActive(false);
                StageObj.transform.FindChild("HardStage").gameObject.SetActive(false);
                StageBG.transform.FindChild("BackGround4").gameObject.SetActive(true);
                StageObj.transform.FindChild("HellStage").gameObject.SetActive(true);
                StageBG.transform.FindChild("BackGroundB").gameObject.SetActive(false);
                StageObj.transform.FindChild("BonusStage").gameObject.SetActive(false);
                Player.transform.FindChild("FeverEffect").gameObject.SetActive(false);
                bonusMode = false;
                FeverImg = false;
            

        }

        // "#,###" prints nothing for zero, so zero is written as "0". 12345 becomes "12,345", with
        // the separator of the current culture.
        if (Score == 0)
        {
            Text_score.text = "0";
        }
        else
        {
            Text_score.text = string.Format("{0:#,###}", Score);
        }



        if (golds == 0)
        {
            Text_Gold.text = "0";
        }
        else
        {
            Text_Gold.text = string.Format("{0:#,###}", golds);
        }

        // Distance is shown rounded to a whole number: 1234.6 becomes "1,235M".
        Meter += Time.deltaTime * Speed;
        Text_Meter.text = string.Format("{0:#,###}M", Meter);

        //================================= 체력 감소 ==============================  
        if (!isGameOver)
        {
            // The next time is counted from now rather than from the last deadline, so at most one
            // drain runs per frame. At 10 fps the drain falls to 1.0 per second.
            if (Time.time >= nextTimeDrain)
            {
                nextTimeDrain = Time.time + DrainInterval;
                health();
            }

            // 핸들 점멸과, 재화 획득량 증가 계산
            if (Time.time >= nextTimeTick)
            {
                // With ScorePlus 1, 10 points per tick, about 3,000 points per minute.
                Score += 10 * ScorePlus;
                nextTimeTick = Time.time + TickInterval;

                // Both markers go off on this tick; on the next tick the active slot's marker
                // alone comes on.
                if (isHandle == true)
                {
                    if (PlayerChoice == 1)
                    {
                        Handle1.SetActive(false);
                        Handle2.SetActive(false);
                    }
                    else
                    {
                        Handle2.SetActive(false);
                        Handle1.SetActive(false);
                    }
                    isHandle = false;
                }
                else
                {
                    if (PlayerChoice == 1)
                    {
                        Handle1.SetActive(true);
                        Handle2.SetActive(false);
                    }
                    else
                    {
                        Handle2.SetActive(true);
                        Handle1.SetActive(false);
                    }
                    isHandle = true;
                }

                // The fade steps only inside this 0.2 s block. So fadeTime gains one frame's delta
                // per tick, and at 60 fps that already passes 0.01. Alpha goes 0.7 → 0.4 in three
                // steps, then up to 0.9 in five, about 1.6 s in all. playerChange and PlayerDamage
                // stay true for that time, which blocks new damage.
                if (playerChange || PlayerDamage)
                {
                    fadeTime += Time.deltaTime;

                    if (playerFade == 1 && fadeTime >= 0.01f)
                    {
                        fades += 0.1f;
                        Player.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, fades);
                        fadeTime = 0;
                        if (fades >= 0.9f)
                        {
                            Player.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1f);
                            playerChange = false;
                            PlayerDamage = false;
                            fades = 0.7f;
                            playerFade = 0;
                        }
                    }
                    else if (fadeTime >= 0.01f && playerFade == 0)
                    {
                        fades -= 0.1f;
                        Player.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, fades);
                        fadeTime = 0;
                        if (fades <= 0.4f)
                        {
                            playerFade = 1;
                        }
                    }
                }
            }

            // The tag button comes back once Time.time reaches nextTimeTag, 3 s after a paid swap.
            if (tagDelay == true)
            {
                if (Time.time >= nextTimeTag)
                {
                    TagBtn.GetComponent<Button>().interactable = true;
                    tagDelay = false;
                }
            }

            // Shows the tag items left.
            item3_count.text = string.Format("{0}", tagItems);

        }



        // 발사
        if (GB2.isClick_Fire)
        {
            // On every frame the flag is true, a shuriken is scheduled 0.1 s later and the attack
            // animation is triggered.
            Invoke("Attack", 0.1f);
            anim.SetTrigger("attack");
        }

        // 가스 분사
        if (GB.isClick_Jump)
        {
            // The jet sound plays on the first held frame only; SoundOn resets when the button is
            // released.
            if (SoundOn == false)
            {
                SoundPlay(8);
                SoundOn = true;
            }
            Player.transform.FindChild("GasEffect").gameObject.SetActive(true);
            // Lift is given only outside the hit state and while this object's Rigidbody2D speed
            // is under 4; it sets Player's velocity to 1.5 upward.
            if (GetComponent<Rigidbody2D>().velocity.magnitude < 4f && DamageExit == false)
            {
                Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 1.5f);
            }

        }
        else
        {
            SoundOn = false;
            Player.transform.FindChild("GasEffect").gameObject.SetActive(false);
        }

        // When the 0.4 s hit state ends, animation, gravity and full colour come back.
        // PlayerDamage stays set, so the blink starts over from alpha 0.7 and damage stays blocked
        // until it ends.
        if (DamageExit == true && Time.time >= DamageTime)
        {
            if (Time.time >= DamageTime - 0.3f)
            {
                Player.gameObject.GetComponent<Animator>().enabled = true;
            }

            DamageExit = false;
            Global.ingame_damage = false;
            Player.GetComponent<Rigidbody2D>().gravityScale = 1;
            Player.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1f);
            playerChange = false;
            fades = 0.7f;
            playerFade = 0;
        }
    }

    /// <summary>
    /// Target of Invoke("Attack") in Update. It spawns a shuriken 0.2 units above this object,
    /// unrotated.
    /// </summary>
    void Attack()
    {
        Instantiate(Shuriken, transform.position + Vector3.up * 0.2f, Quaternion.identity);
    }

    /// <summary>
    /// Spawns one coin prefab at the fixed point (15, 1, 0).
    /// </summary>
    void CoinCreate()
    {
        Instantiate(CoinPref, new Vector3(15f, 1f, 0f), Quaternion.identity);
    }

    void OnCollisionEnter2D(Collision2D collidingObject)
    {
        GetComponent<Rigidbody2D>().WakeUp();

        // In bonus mode solid contacts do no harm.
        if (!bonusMode)
        {
            // Obstacle hit: sounds, freeze gravity, start the 0.4 s hit state, publish it in
            // Global.ingame_damage, remove the obstacle and take 20 health through type 0.
            if (collidingObject.gameObject.tag == "Obstacle" && PlayerDamage == false && playerChange == false)
            {
                SoundPlay(1);
                SoundPlay(9);
                Player.GetComponent<Rigidbody2D>().gravityScale = 0;
                PlayerDamage = true;
                DamageExit = true;
                Global.ingame_damage = PlayerDamage;
                DamageTime = Time.time + 0.4f;
                collidingObject.gameObject.SetActive(false);
                DamageHealth(0);
            }
            else if (collidingObject.gameObject.tag == "Roof_Top" && PlayerDamage == false && playerChange == false)
            {
                SoundPlay(1);
                SoundPlay(9);
                Player.transform.position = new Vector3(-2, 1.7f, 0);
                Player.GetComponent<Rigidbody2D>().gravityScale = 0;
                PlayerDamage = true;
                DamageExit = true;
                Global.ingame_damage = PlayerDamage;
                DamageTime = Time.time + 0.4f;
                DamageHealth(0);
            }
            else if (collidingObject.gameObject.tag == "Roof_Bottom" && PlayerDamage == false && playerChange == false)
            {
                SoundPlay(1);
                SoundPlay(9);
                Player.transform.position = new Vector3(-2, 1, 0);
                Player.GetComponent<Rigidbody2D>().gravityScale = 0;
                PlayerDamage = true;
                DamageExit = true;
                Global.ingame_damage = PlayerDamage;
                DamageTime = Time.time + 0.4f;
                DamageHealth(0);
            }

        }
    }

    /// <summary>
    /// Trigger pickups and hazards, matched by tag. Only the first matching branch runs. Collected
    /// items turn into an effect sprite shifted 0.3 left and stay active.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collidingObject)
    {
        //---------------------- Coins --------------------------------------
        if (collidingObject.gameObject.tag == "SilverCoin")
        {
            // Gold is scaled by coinPlus and score by ScorePlus: with coin-double and speed 1, a
            // silver coin gives 20 gold and 100 points.
            golds += 10 * coinPlus;
            Score += 100 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/A_SilverCoinEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            // Coins have their Animator stopped so it cannot replace the effect sprite.
            collidingObject.gameObject.GetComponent<Animator>().enabled = false;
            SoundPlay(0);
        }
        else if (collidingObject.gameObject.tag == "GoldCoin")
        {
            golds += 20 * coinPlus;
            Score += 200 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/A_GoldCoinEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            collidingObject.gameObject.GetComponent<Animator>().enabled = false;
            SoundPlay(0);
        }
        else if (collidingObject.gameObject.tag == "BigCoin")
        {
            golds += 30 * coinPlus;
            Score += 300 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/A_GoldCoinEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            collidingObject.gameObject.GetComponent<Animator>().enabled = false;
            SoundPlay(2);
        }
        //----------------------- Diamond_jems ----------------------------
        else if (collidingObject.gameObject.tag == "Eat01")
        {
            // Diamonds and gems give score only, no gold.
            Score += 100 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/A_DiaEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(3);
        }
        else if (collidingObject.gameObject.tag == "Eat02")
        {
            Score += 100 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/A_DiaEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(3);
        }
        else if (collidingObject.gameObject.tag == "Eat03")
        {
            Score += 200 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/A_DiaEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(3);
        }
        else if (collidingObject.gameObject.tag == "GemBlueS")
        {
            Score += 300 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/D_BlueJemEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(4);
        }
        else if (collidingObject.gameObject.tag == "GemBlueR")
        {
            Score += 500 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/D_BlueJemEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(4);
        }
        else if (collidingObject.gameObject.tag == "GemGreenS")
        {
            Score += 300 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/D_GreenJemEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(4);
        }
        else if (collidingObject.gameObject.tag == "GemGreenR")
        {
            Score += 500 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/D_GreenJemEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(4);
        }
        else if (collidingObject.gameObject.tag == "GemRedS")
        {
            Score += 300 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/D_RedJemEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(4);
        }
        else if (collidingObject.gameObject.tag == "GemRedR")
        {
            Score += 500 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/D_RedJemEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(4);
        }
        else if (collidingObject.gameObject.tag == "Item01")
        {
            // Health items add 40 to the active bar. Slider clamps the value to maxValue, so a
            // full bar gains nothing.
            collidingObject.gameObject.SetActive(false);
            SoundPlay(5);
            if (PlayerChoice == 1)
            {
                healthBarSlider1.value += 40;
            }
            else
            {
                healthBarSlider2.value += 40;
            }
        }
        //-------------------------- Obstacle -----------------------------------
        else if (collidingObject.gameObject.tag == "Obstacle2" && PlayerDamage == false && playerChange == false)
        {
            SoundPlay(1);
            SoundPlay(9);
            Player.GetComponent<Rigidbody2D>().gravityScale = 0;
            // Trigger hazards start the same hit state as solid obstacles. Obstacle2 and Obstacle3
            // use type 1 (skull sprite, −20), hurdle01 type 3 (−50).
            PlayerDamage = true;
            DamageExit = true;
            Global.ingame_damage = PlayerDamage;
            DamageTime = Time.time + 0.4f;
            collidingObject.gameObject.SetActive(false);
            DamageHealth(1);
        }
        else if (collidingObject.gameObject.tag == "Obstacle3" && PlayerDamage == false && playerChange == false)
        {
            SoundPlay(1);
            SoundPlay(9);
            Player.GetComponent<Rigidbody2D>().gravityScale = 0;
            PlayerDamage = true;
            DamageExit = true;
            Global.ingame_damage = PlayerDamage;
            DamageTime = Time.time + 0.4f;
            collidingObject.gameObject.SetActive(false);
            DamageHealth(1);
        }
        else if (collidingObject.gameObject.tag == "hurdle01" && PlayerDamage == false && playerChange == false)
        {
            SoundPlay(1);
            SoundPlay(9);
            Player.GetComponent<Rigidbody2D>().gravityScale = 0;
            PlayerDamage = true;
            DamageExit = true;
            Global.ingame_damage = PlayerDamage;
            DamageTime = Time.time + 0.4f;
            collidingObject.gameObject.SetActive(false);
            DamageHealth(3);
        }
        //------------------------  Game Field ----------------------------------
        else if (collidingObject.gameObject.tag == "StartLine")
        {
            // The start line begins the fever sequence by setting state "Y" for Update.
            FeverStart();
            collidingObject.gameObject.SetActive(false);
        }
        else if (collidingObject.gameObject.tag == "FinishLine")
        {
            // Stages 1 to 3 end the run as a clear. On hell the run goes on: state "N2" makes
            // Update restore the hell stage.
            if (Global.u_stage_select != "4")
            {
                StageClear();
            }
            else
            {
                Global.bonus_stage = "N2";
                bonusMode = false;
            }
            collidingObject.gameObject.SetActive(false);
        }
        else if (collidingObject.gameObject.tag == "Eat_100")
        {
            Score += 100 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/A_DiaEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(3);
        }
        else if (collidingObject.gameObject.tag == "Eat_200")
        {
            Score += 100 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/A_DiaEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(3);
        }
        else if (collidingObject.gameObject.tag == "Eat_300")
        {
            Score += 100 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/A_DiaEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(3);
        }
        else if (collidingObject.gameObject.tag == "Eat_500")
        {
            Score += 100 * ScorePlus;
            collidingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effect/A_DiaEffect");
            collidingObject.gameObject.GetComponent<Transform>().position = new Vector3(collidingObject.transform.position.x - 0.3f, collidingObject.transform.position.y, collidingObject.transform.position.z);
            SoundPlay(3);
        }
        else if (collidingObject.gameObject.tag == "Item_30")
        {
            collidingObject.gameObject.SetActive(false);
            SoundPlay(5);
            if (PlayerChoice == 1)
            {
                healthBarSlider1.value += 40;
            }
            else
            {
                healthBarSlider2.value += 40;
            }
        }
        else if (collidingObject.gameObject.tag == "Item_40")
        {
            collidingObject.gameObject.SetActive(false);
            SoundPlay(5);
            if (PlayerChoice == 1)
            {
                healthBarSlider1.value += 40;
            }
            else
            {
                healthBarSlider2.value += 40;
            }
        }
        else if (collidingObject.gameObject.tag == "Item_60")
        {
            collidingObject.gameObject.SetActive(false);
            SoundPlay(5);
            if (PlayerChoice == 1)
            {
                healthBarSlider1.value += 40;
            }
            else
            {
                healthBarSlider2.value += 40;
            }
        }
    }

    /// <summary>
    /// Shows a hit sprite for the active character and takes health from the active bar. The
    /// Animator is turned off so it does not overwrite the sprite until Update turns it back on.
    /// Type 1 picks the skull sprite, others the damage sprite. Type 3 takes 50, type 2 takes 30,
    /// and the rest take 20; a 70 bar hit by a hurdle drops to 20.
    /// </summary>
    void DamageHealth(int type)
    {
        if (PlayerChoice == 1)
        {
            Player.gameObject.GetComponent<Animator>().enabled = false;
            // The character id is parsed again from Global on each hit. An id outside 1 to 4 gets
            // no hit sprite but still loses health.
            if (int.Parse(Global.u_char01_sel) == 1)
            {
                if (type == 1)
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/01_Hero/H_FireSkull");
                }
                else
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/01_Hero/D_FireDemage");
                }
            }
            else if (int.Parse(Global.u_char01_sel) == 2)
            {
                if (type == 1)
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/02_Heroine/H_BikiSkull");
                }
                else
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/02_Heroine/D_BikiDamage");
                }
            }
            else if (int.Parse(Global.u_char01_sel) == 3)
            {
                if (type == 1)
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/03_Prisoner/H_PrisonerSkull");
                }
                else
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/03_Prisoner/D_PrisonerDamage");
                }
            }
            else if (int.Parse(Global.u_char01_sel) == 4)
            {
                if (type == 1)
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/04_baby/H_BabySkull");
                }
                else
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/04_baby/D_BabyDamage");
                }
            }

            if (type == 3)
            {
                healthBarSlider1.value -= 50;
            }
            else if (type == 2)
            {
                healthBarSlider1.value -= 30;
            }
            else
            {
                healthBarSlider1.value -= 20;
            }
        }
        else if (PlayerChoice == 2)
        {
            Player.gameObject.GetComponent<Animator>().enabled = false;
            if (int.Parse(Global.u_char02_sel) == 1)
            {
                if (type == 1)
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/01_Hero/H_FireSkull");
                }
                else
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/01_Hero/D_FireDemage");
                }
            }
            else if (int.Parse(Global.u_char02_sel) == 2)
            {
                if (type == 1)
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/02_Heroine/H_BikiSkull");
                }
                else
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/02_Heroine/D_BikiDamage");
                }
            }
            else if (int.Parse(Global.u_char02_sel) == 3)
            {
                if (type == 1)
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/03_Prisoner/H_PrisonerSkull");
                }
                else
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/03_Prisoner/D_PrisonerDamage");
                }
            }
            else if (int.Parse(Global.u_char02_sel) == 4)
            {
                if (type == 1)
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/04_baby/H_BabySkull");
                }
                else
                {
                    Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Character/04_baby/D_BabyDamage");
                }
            }

            if (type == 3)
            {
                healthBarSlider2.value -= 50;
            }
            else if (type == 2)
            {
                healthBarSlider2.value -= 30;
            }
            else
            {
                healthBarSlider2.value -= 20;
            }
        }
    }

    /// <summary>
    /// Swaps the active character. Type 1, from health() when slot 1 runs out, only goes 1→2. Type
    /// 2 is the paid tag: it needs a tag item and a partner, starts a 3 s button cooldown, and
    /// swaps either way. Any other type, 0 from health(), swaps either way for free. A swap never
    /// moves onto a slot marked dead.
    /// </summary>
    public void CharChange(int type)
    {
        if (type == 1)
        {
            if (PlayerChoice == 1 && !player2Dead)
            {
                animator = Player.gameObject.GetComponent<Animator>();
                // The partner's controller is loaded the same way as in Awake, by id.
                animator.runtimeAnimatorController = Resources.Load("Char0" + CharChoice2 + "_Ingame") as RuntimeAnimatorController;
                PlayerChoice = 2;
                // Sorting order brings the active character's health canvas to the front.
                Hp1.sortingOrder = -2;
                Hp2.sortingOrder = -1;
                // The name plates trade places by (24, −17), and the reverse swap moves them back
                // exactly.
                rect1.localPosition = new Vector3(rect1.localPosition.x + 24, rect1.localPosition.y - 17, 0);
                rect2.localPosition = new Vector3(rect2.localPosition.x - 24, rect2.localPosition.y + 17, 0);
                BackBG1.SetActive(true);
                BackBG2.SetActive(false);
                // Starts the invulnerable blink that Update's tick runs.
                playerChange = true;
            }
        }
        else if (type == 2)
        {
            // CharChoice2 0 means a solo run, so the tag never works there.
            if (tagItems > 0 && CharChoice2 != 0)
            {
                // The cooldown starts as soon as the item check passes, before the dead-slot
                // checks below.
                nextTimeTag = Time.time + 3f;
                TagBtn.GetComponent<Button>().interactable = false;
                tagDelay = true;

                if (PlayerChoice == 1 && !player2Dead)
                {
                    animator = Player.gameObject.GetComponent<Animator>();
                    animator.runtimeAnimatorController = Resources.Load("Char0" + CharChoice2 + "_Ingame") as RuntimeAnimatorController;
                    PlayerChoice = 2;
                    Hp1.sortingOrder = -2;
                    Hp2.sortingOrder = -1;
                    rect1.localPosition = new Vector3(rect1.localPosition.x + 24, rect1.localPosition.y - 17, 0);
                    rect2.localPosition = new Vector3(rect2.localPosition.x - 24, rect2.localPosition.y + 17, 0);
                    BackBG1.SetActive(true);
                    BackBG2.SetActive(false);
                    tagItems--;
                    playerChange = true;
                }
                else if (PlayerChoice == 2 && !player1Dead)
                {
                    animator = Player.gameObject.GetComponent<Animator>();
                    animator.runtimeAnimatorController = Resources.Load("Char0" + CharChoice1 + "_Ingame") as RuntimeAnimatorController;
                    PlayerChoice = 1;
                    Hp1.sortingOrder = -1;
                    Hp2.sortingOrder = -2;
                    rect1.localPosition = new Vector3(rect1.localPosition.x - 24, rect1.localPosition.y + 17, 0);
                    rect2.localPosition = new Vector3(rect2.localPosition.x + 24, rect2.localPosition.y - 17, 0);
                    BackBG1.SetActive(false);
                    BackBG2.SetActive(true);
                    tagItems--;
                    playerChange = true;
                }
            }
        }
        else
        {
            if (PlayerChoice == 1 && !player2Dead)
            {
                animator = Player.gameObject.GetComponent<Animator>();
                animator.runtimeAnimatorController = Resources.Load("Char0" + CharChoice2 + "_Ingame") as RuntimeAnimatorController;
                PlayerChoice = 2;
                Hp1.sortingOrder = -2;
                Hp2.sortingOrder = -1;
                rect1.localPosition = new Vector3(rect1.localPosition.x + 24, rect1.localPosition.y - 17, 0);
                rect2.localPosition = new Vector3(rect2.localPosition.x - 24, rect2.localPosition.y + 17, 0);
                BackBG1.SetActive(true);
                BackBG2.SetActive(false);
                playerChange = true;
            }
            else if (PlayerChoice == 2 && !player1Dead)
            {
                animator = Player.gameObject.GetComponent<Animator>();
                animator.runtimeAnimatorController = Resources.Load("Char0" + CharChoice1 + "_Ingame") as RuntimeAnimatorController;
                PlayerChoice = 1;
                Hp1.sortingOrder = -1;
                Hp2.sortingOrder = -2;
                rect1.localPosition = new Vector3(rect1.localPosition.x - 24, rect1.localPosition.y + 17, 0);
                rect2.localPosition = new Vector3(rect2.localPosition.x + 24, rect2.localPosition.y - 17, 0);
                BackBG1.SetActive(false);
                BackBG2.SetActive(true);
                playerChange = true;
            }
        }


    }

    /// <summary>
    /// Called every 0.09 s from Update before GameOver, and it does nothing in bonus mode. The
    /// active bar loses 0.1. Every 10 s the partner, if not dead, gains its UpValue. When the
    /// active bar is empty, that slot is marked dead and play moves to the partner or ends. A level
    /// 1 character with no hits lasts 70 / 0.1 × 0.09 = 63 s.
    /// </summary>
    void health()
    {
        if (!bonusMode)
        {
            if (healthBarSlider1.value <= 0 && healthBarSlider2.value <= 0)
            {
                GameOver();
            }
            else if (PlayerChoice == 1)
            {
                if (healthBarSlider1.value > 0)
                {
                    healthBarSlider1.value -= 0.1f;
                    // RecoveryTime is shared by both slots, so after a swap the partner regen
                    // waits for the same 10 s clock.
                    if (!player2Dead && Time.time >= RecoveryTime)
                    {
                        RecoveryTime = Time.time + 10;
                        healthBarSlider2.value += UpValue[char02_up - 1];
                    }
                }
                else
                {
                    player1Dead = true;
                    // The CharChoice2 check covers solo runs, where player2Dead is never set.
                    if (!player2Dead && CharChoice2 != 0)
                    {
                        CharChange(1);
                    }
                    else
                    {
                        GameOver();
                    }
                }
            }
            else if (PlayerChoice == 2)
            {
                if (healthBarSlider2.value > 0)
                {
                    healthBarSlider2.value -= 0.1f;
                    if (!player1Dead && Time.time >= RecoveryTime)
                    {
                        RecoveryTime = Time.time + 10;
                        healthBarSlider1.value += UpValue[char01_up - 1];
                    }
                }
                else
                {
                    player2Dead = true;
                    // Slot 2 is reached only by a swap, so there is always a slot 1 character to
                    // return to unless it is already dead.
                    if (!player1Dead)
                    {
                        CharChange(0);
                    }
                    else
                    {
                        GameOver();
                    }
                }
            }
            else
            {
                GameOver();
            }
        }
    }

    /// <summary>
    /// Type 0 (replay or lobby) saves only the consumable items. A positive type also adds the
    /// run's gold into the stored total. gold_added makes sure the gold is added once even if
    /// GameOver runs more than once.
    /// </summary>
    void SaveData(int type)
    {
        // Item counts are written back for both types, so spending a tag or coin item is saved
        // even when leaving from the pause screen.
        Global.u_item01 = tagItems.ToString();
        Global.u_item02 = coinItems.ToString();

        PlayerPrefs.SetString("u_item01", Global.u_item01);
        PlayerPrefs.SetString("u_item02", Global.u_item02);
        if (type > 0)
        {
            if (!gold_added)
            {
                Global.u_score = Score.ToString();
                // Adds run gold to the stored total: a stored "500" plus a run of 120 becomes
                // "620". u_score gets the score as a float string.
                Global.u_gold = (golds + int.Parse(Global.u_gold)).ToString();
                gold_added = true;
            }

            PlayerPrefs.SetString("u_score", Global.u_score);
            PlayerPrefs.SetString("u_gold", Global.u_gold);
        }
    }

    /// <summary>
    /// Restores time before reloading, since Time.timeScale keeps its value across scene loads and
    /// Pause or GameOver leave it at 0.
    /// </summary>
    public void Replay()
    {
        SaveData(0);
        Time.timeScale = 1f;
        Application.LoadLevel("InGameScene");
    }

    /// <summary>
    /// Same as Replay, but loads the lobby scene.
    /// </summary>
    public void MainGo()
    {
        SaveData(0);
        Time.timeScale = 1f;
        Application.LoadLevel("LobbyScene");
    }

    /// <summary>
    /// Zero timeScale freezes physics, scaled time and Invoke timers. Update keeps running, so the
    /// back key can still unpause.
    /// </summary>
    public void Pause()
    {
        Time.timeScale = 0f;
        Pause_GUI.SetActive(true);
    }

    public void UnPause()
    {
        // After GameOver time stays stopped, so the run does not go on behind the result screen.
        Time.timeScale = isGameOver ? 0f : 1f;
        Pause_GUI.SetActive(false);
    }

    /// <summary>
    /// Update sees the new state on its next frame.
    /// </summary>
    public void FeverStart()
    {
        Global.bonus_stage = "Y";
    }

    /// <summary>
    /// Unlocks the next stage only when the stored unlock equals the cleared stage, so clearing
    /// easy with "3" stored leaves it at "3". Hell unlocks nothing. It then ends the run as a
    /// clear.
    /// </summary>
    public void StageClear()
    {
        if (stage_select == 1)
        {
            if (Global.u_stage_unlock == "1")
            {
                Global.u_stage_unlock = "2";
                PlayerPrefs.SetString("u_stage_unlock", "2");
            }
        }
        else if (stage_select == 2)
        {
            if (Global.u_stage_unlock == "2")
            {
                Global.u_stage_unlock = "3";
                PlayerPrefs.SetString("u_stage_unlock", "3");
            }

        }
        else if (stage_select == 3)
        {
            if (Global.u_stage_unlock == "3")
            {
                Global.u_stage_unlock = "4";
                PlayerPrefs.SetString("u_stage_unlock", "4");
            }
        }

        stageClear = true;
        GameOver();
    }

    /// <summary>
    /// play_counted limits the play count and the gold record to one update even if GameOver is
    /// called more than once. Score is a float, and it is compared against the stored record after
    /// int.Parse, so the record is stored without decimals only if Score is whole.
    /// </summary>
    public void GameOver()
    {
        // The gold text uses "#,##0" so zero shows as "0"; the score format shows an empty text
        // for zero.
        Final_GUI.transform.FindChild("Canvas").transform.FindChild("score").GetComponent<Text>().text = string.Format("{0:#,###}", Score);
        Final_GUI.transform.FindChild("Canvas").transform.FindChild("CoinTxt").GetComponent<Text>().text = string.Format("{0:#,##0}", golds);

        if (stageClear)
        {
            FinishGUI.transform.FindChild("gameover").gameObject.SetActive(false);
            FinishGUI.transform.FindChild("clear").gameObject.SetActive(true);
        }
        else
        {
            FinishGUI.transform.FindChild("gameover").gameObject.SetActive(true);
            FinishGUI.transform.FindChild("clear").gameObject.SetActive(false);
        }

        // Math.Round rounds halves to even: a PlayTime of 62.5 gives 62. Records are kept as
        // strings and parsed each time.
        if(System.Math.Round(PlayTime)>int.Parse(Global.myrecord_playtime))
        {
            Global.myrecord_playtime = System.Math.Round(PlayTime).ToString();
        }

        if(!play_counted)
        {
            Global.myrecord_play = (int.Parse(Global.myrecord_play) + 1).ToString();

            if(golds > int.Parse(Global.myrecord_gold))
            {
                Global.myrecord_gold = golds.ToString();
            }

            play_counted = true;
        }

        // A new best score is stored, sent to the GPGS component's SendBoardScore, and shown with
        // a sound. The other records are written to PlayerPrefs further down.
        if (Score > int.Parse(Global.myrecord_score))
        {
            Global.myrecord_score = Score.ToString();
            PlayerPrefs.SetString("myrecord_score", Global.myrecord_score);

            // SendMessage calls SendBoardScore on every script of the GPGS component's GameObject.
            GPGS.SendMessage("SendBoardScore");
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("newrecord").gameObject.SetActive(true);
            SoundPlay(6);
        }


        // Per-stage play counters are stored and reported to the analytics plugin. Counts 1 to 5
        // on easy and normal, and 1 to 3 on hard and hell, also report a first-time event. From 10
        // on a shared event name is used.
        if (stage_select == 1)
        {
            Global.IGA_PlayGame1++;
            PlayerPrefs.SetInt("IGA_PlayGame1", Global.IGA_PlayGame1);

            if (Global.IGA_PlayGame1 == 1)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_easy1");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_easy1");
            }
            else if (Global.IGA_PlayGame1 == 2)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_easy2");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_easy2");
            }
            else if (Global.IGA_PlayGame1 == 3)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_easy3");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_easy3");
            }
            else if (Global.IGA_PlayGame1 == 4)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_easy4");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_easy4");
            }
            else if (Global.IGA_PlayGame1 == 5)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_easy5over");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_easy5");
            }
            else if (Global.IGA_PlayGame1 == 6)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_easy6");
            }
            else if (Global.IGA_PlayGame1 == 7)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_easy7");
            }
            else if (Global.IGA_PlayGame1 == 8)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_easy8");
            }
            else if (Global.IGA_PlayGame1 == 9)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_easy9");
            }
            else
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_easy10over");
            }
        }
        else if (stage_select == 2)
        {
            Global.IGA_PlayGame2++;
            PlayerPrefs.SetInt("IGA_PlayGame2", Global.IGA_PlayGame2);

            if (Global.IGA_PlayGame2 == 1)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_normal1");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_normal1");
            }
            else if (Global.IGA_PlayGame2 == 2)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_normal2");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_normal2");
            }
            else if (Global.IGA_PlayGame2 == 3)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_normal3");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_normal3");
            }
            else if (Global.IGA_PlayGame2 == 4)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_normal4");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_normal4");
            }
            else if (Global.IGA_PlayGame2 == 5)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_normal5over");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_normal5");
            }
            else if (Global.IGA_PlayGame2 == 6)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_normal6");
            }
            else if (Global.IGA_PlayGame2 == 7)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_normal7");
            }
            else if (Global.IGA_PlayGame2 == 8)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_normal8");
            }
            else if (Global.IGA_PlayGame2 == 9)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_normal9");
            }
            else
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_normal10over");
            }
        }
        else if (stage_select == 3)
        {
            Global.IGA_PlayGame3++;
            PlayerPrefs.SetInt("IGA_PlayGame3", Global.IGA_PlayGame3);

            if (Global.IGA_PlayGame3 == 1)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_hard1");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hard1");
            }
            else if (Global.IGA_PlayGame3 == 2)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_hard2");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hard2");
            }
            else if (Global.IGA_PlayGame3 == 3)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_hard3over");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hard3");
            }
            else if (Global.IGA_PlayGame3 == 4)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hard4");
            }
            else if (Global.IGA_PlayGame3 == 5)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hard5");
            }
            else if (Global.IGA_PlayGame3 == 6)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hard6");
            }
            else if (Global.IGA_PlayGame3 == 7)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hard7");
            }
            else if (Global.IGA_PlayGame3 == 8)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hard8");
            }
            else if (Global.IGA_PlayGame3 == 9)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hard9");
            }
            else
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hard10over");
            }
        }
        else if (stage_select == 4)
        {
            Global.IGA_PlayGame4++;
            PlayerPrefs.SetInt("IGA_PlayGame4", Global.IGA_PlayGame4);

            if (Global.IGA_PlayGame4 == 1)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_hell1");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hell1");
            }
            else if (Global.IGA_PlayGame4 == 2)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_hell2");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hell2");
            }
            else if (Global.IGA_PlayGame4 == 3)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Play_hell3over");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hell3");
            }
            else if (Global.IGA_PlayGame4 == 4)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hell4");
            }
            else if (Global.IGA_PlayGame4 == 5)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hell5");
            }
            else if (Global.IGA_PlayGame4 == 6)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hell6");
            }
            else if (Global.IGA_PlayGame4 == 7)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hell7");
            }
            else if (Global.IGA_PlayGame4 == 8)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hell8");
            }
            else if (Global.IGA_PlayGame4 == 9)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hell9");
            }
            else
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("Play_hell10over");
            }
        }

        // Grade by score: under 40,000 D, under 80,000 C, under 120,000 B, under 160,000 A, else
        // S. A score of 95,000 gets B.
        if (Score < 40000)
        {
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("grade").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/UI_grade_d");
        }
        else if (Score < 80000)
        {
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("grade").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/UI_grade_c");
        }
        else if (Score < 120000)
        {
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("grade").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/UI_grade_b");
        }
        else if (Score < 160000)
        {
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("grade").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/UI_grade_a");
        }
        else
        {
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("grade").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUIImage/UI_grade_s");
        }

        // The coin-double badge is shown again on the result screen when the item was used this
        // run.
        if (coinPlus == 2)
        {
            Final_GUI.transform.FindChild("Canvas").transform.FindChild("Coinx2").gameObject.SetActive(true);
        }

        PlayerPrefs.SetString("myrecord_playtime", Global.myrecord_playtime);
        PlayerPrefs.SetString("myrecord_gold", Global.myrecord_gold);
        PlayerPrefs.SetString("myrecord_play", Global.myrecord_play);

        // Type 1 also adds the run's gold to the stored total.
        SaveData(1); // 1=연속게임

        // Time stops before the flags are set and the banner shown; Update then counts
        // finishFrames to move on to the ad or the result screen.
        Time.timeScale = 0f;
        isGameOver = true;
        gameover_start = true;
        FinishGUI.SetActive(true);
        game_finish = true;

        // A new ad is requested only if the current one is not ready, so an already loaded ad is
        // kept for the 150-frame display in Update. The one not ready is destroyed first.
        if (!interstitial.IsLoaded())
        {
            interstitial.Destroy();
            RequestInterstitial();
        }
    }

    /// <summary>
    /// Builds a new interstitial, subscribes the close handler and starts loading. Each call
    /// replaces the field, so Awake and GameOver call it only when no older ad is kept.
    /// </summary>
    private void RequestInterstitial()
    {
        adUnitIdInterst = "ca-app-pub-0000000000000000/0000000000";
        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitIdInterst);
        this.interstitial.OnAdClosed += HandleInterstitialClosed;
        this.interstitial.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Builds a plain ad request with no extra options.
    /// </summary>
    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
            .Build();
    }

    /// <summary>
    /// After the ad closes its object is freed and the result screen shown, which completes the
    /// path Update started with Show().
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        interstitial.Destroy();

        Final_GUI.SetActive(true);

    }
}
