/*
 * Runs a level scene. It loads the saved level prefab between gate animations, advances and saves
 * progress, and shows an interstitial ad at most once per 300 seconds. It also grants hints or a
 * level-3 minigame skip for rewarded videos from AdMob or Unity Ads. Hint state is hint_status
 * (one flag per solved step) plus current_subhint, which give_rewards uses as row and column into
 * hints_text. skip_minigame_id is set before a rewarded ad is shown and read when the reward
 * arrives to pick hint or skip. The AdMob reward callback only raises admob_reward_give, which
 * Update acts on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using TMPro;

using System;
using GoogleMobileAds.Api;

public class m_controller : MonoBehaviour {
	public GameObject gate_1, gate_2;
	Animator g1_anim, g2_anim;

	GameObject current_level;
	int level;

	bool next_level;
	public Animator window_anim;

	AudioSource[] a_s;

	float cooldown_start;

	public GameObject btn;

	public GameObject skip_btn_lvl3;
	minigame minigame_script_lv3;

	/// <summary>
	/// 0 makes a rewarded ad show a hint, 1 makes it skip the level-3 minigame instead; reset to 0
	/// after every reward and after every skipped or failed ad.
	/// </summary>
	int skip_minigame_id;

	/// <summary>
	/// One flag per puzzle step of the current level, set by destroy_hint; assign_hints replaces it
	/// with an array sized to the level's hint rows.
	/// </summary>
	bool[] hint_status = new bool[4];

	/// <summary>
	/// Frame counter that limits Update's ad and reward check to once every 31 frames.
	/// </summary>
	int clk;

	bool first_start = true;

	/// <summary>
	/// Column of hints_text shown next for the current row; reset to 0 when a step is solved or a
	/// level loads.
	/// </summary>
	int current_subhint;

	public GameObject win_hint;

    InterstitialAd interstitial;
	RewardBasedVideoAd rewardBasedVideo_admob;

	bool admob_reward_give;

	/// <summary>
	/// Rows are the level's steps and the three columns are successive subhints; an empty string
	/// marks a subhint that does not exist.
	/// </summary>
	string[,] hints_text;
	int subhint;

	public TextMesh head_text;
	public TextMeshPro tx, tx2;


	// Use this for initialization
	void Start () {
		cooldown_start = Time.time;
		// Keeps the screen from dimming or locking during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		g1_anim = gate_1.GetComponent<Animator> ();
		g2_anim = gate_2.GetComponent<Animator> ();

		level = PlayerPrefs.GetInt ("s_p");
		g1_anim.Play ("start");
		g2_anim.Play ("start");
		// The saved level index is zero-based while prefabs are numbered from 1: a stored 0 loads
		// "lvl_1", a stored 2 loads "lvl_3".
		current_level = Instantiate (Resources.Load ("lvl_" + (level + 1))) as GameObject;

		// Runs after the level is instantiated, so the new level's sources, active or not, also
		// get the saved mute setting.
		a_s = Resources.FindObjectsOfTypeAll (typeof(AudioSource)) as AudioSource[];
		for (int i = 0; i < a_s.Length; i++) {
			if (PlayerPrefs.GetInt ("mute") == 0) {
				a_s[i].mute = false;
			} else {
				a_s[i].mute = true;
			}
		}

		assign_hints ();

	    // Every handler added below is removed again in OnDestroy; a new subscription here needs
	    // its matching removal there.
	    rewardBasedVideo_admob = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo_admob.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo_admob.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo_admob.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo_admob.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo_admob.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo_admob.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo_admob.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

		// Both ads are requested at scene load so one may be ready by the time show_hint or
		// nextlevel asks.
		RequestRewardBasedVideo();
		RequestInterstitial_admob();

		// The skip button is hidden at once and shown by Update only when a rewarded video is
		// ready; GameObject.Find sees active objects only, so it must be active when this runs.
		if (GameObject.Find ("skip_btn_level_three") != null) {
			skip_btn_lvl3 = GameObject.Find ("skip_btn_level_three");
			skip_btn_lvl3.SetActive (false);
		}

		if (GameObject.Find ("mini_game_go") != null) {
			minigame_script_lv3 = GameObject.Find ("mini_game_go").GetComponent<minigame> ();
		}
	}
	
	// Update is called once per frame
	public void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape fades in the window animator's "start" state instead of quitting, unlike the
			// menu.
			window_anim.CrossFade ("start", 0.5f);
		}
		// clk reaches 31 and resets, so the block below runs on frames 31, 62, 93 and so on.
		clk++;

		if (clk > 30) {
			clk = 0;

		// The hint button, and the level-3 skip button when present, show only if either network
		// has a rewarded video ready and the level index is below 6.
		if (Advertisement.IsReady ("rewardedVideo") || rewardBasedVideo_admob.IsLoaded ()) {
			if (level < 6) {
				btn.gameObject.SetActive (true);

				if (skip_btn_lvl3 != null) {
					skip_btn_lvl3.SetActive (true);
				}
			} else {
				btn.gameObject.SetActive (false);

				if (skip_btn_lvl3 != null) {
					skip_btn_lvl3.SetActive (false);
				}
			}
		} else {
			btn.gameObject.SetActive (false);

			if (skip_btn_lvl3 != null) {
				skip_btn_lvl3.SetActive (false);
			}
		}

		// The reward from AdMob is granted here rather than in its callback, so it can lag the
		// callback by up to 31 frames.
		if (admob_reward_give) {
			admob_reward_give = false;
			give_rewards ();
		}
		}
	}

	/// <summary>
	/// Progress is saved as soon as the level is won, so quitting before nextlevel still resumes at
	/// the next level; nextlevel reads the incremented level.
	/// </summary>
	public void game_over() {
		level++;
		g1_anim.Play ("stop");
		g2_anim.Play ("stop");
		next_level = true;

		PlayerPrefs.SetInt ("s_p", level);
	}
	/// <summary>
	/// AdMob is tried first and Unity Ads second; with neither ready nothing happens.
	/// skip_minigame_id is left as it is, normally 0, so the reward becomes a hint.
	/// </summary>
	public void show_hint() {
		if (rewardBasedVideo_admob.IsLoaded ()) {
			rewardBasedVideo_admob.Show ();
		} else if (Advertisement.IsReady ("rewardedVideo")) {
			ShowRewardedAd ();
		}
	}

	public void nextlevel() {
		// The old level is destroyed and unused assets unloaded before the next prefab is loaded,
		// so both are not held at once.
		Destroy (current_level);
		Resources.UnloadUnusedAssets ();
        current_level = Instantiate(Resources.Load ("lvl_" + (level + 1))) as GameObject;

		g1_anim.Play ("start");
		g2_anim.Play ("start");

		a_s = Resources.FindObjectsOfTypeAll (typeof(AudioSource)) as AudioSource[];
		for (int i = 0; i < a_s.Length; i++) {
			if (PlayerPrefs.GetInt ("mute") == 0) {
				a_s[i].mute = false;
			} else {
				a_s[i].mute = true;
			}
		}

		// Cooldown check: last ad at 100 s and a call at 420 s gives 320 > 300, so an ad shows and
		// cooldown_start becomes 420; a call at 600 s gives 180 and shows none. A loaded AdMob
		// interstitial is preferred, otherwise Unity Ads' default placement.
		if (Time.time - cooldown_start > 300) {
			if (interstitial.IsLoaded ()) {
				show_admob_ad ();
			} else {
				Advertisement.Show ();
			}
			cooldown_start = Time.time;
		}

		// Hints for the new level start at the first subhint of the first row.
		current_subhint = 0;
		assign_hints ();

		// Looked up again after each load so these references follow the level now on screen when
		// it has these objects.
		if (GameObject.Find ("skip_btn_level_three") != null) {
			skip_btn_lvl3 = GameObject.Find ("skip_btn_level_three");
			skip_btn_lvl3.SetActive (false);
		}

		if (GameObject.Find ("mini_game_go") != null) {
			minigame_script_lv3 = GameObject.Find ("mini_game_go").GetComponent<minigame> ();
		}
	}

	public void exit_menu() {
		// Same 300-second cooldown as nextlevel; the ad is requested before the menu scene, index
		// 0, loads.
		if (Time.time - cooldown_start > 300) {
			if (interstitial.IsLoaded ()) {
				show_admob_ad ();
			} else {
				Advertisement.Show ();
			}
			cooldown_start = Time.time;
		}
		SceneManager.LoadScene(0);
	}

	/// <summary>
	/// Marks a step solved so give_rewards moves to the next row; an index past the array is
	/// ignored, and resetting current_subhint makes the next hint start at subhint 1.
	/// </summary>
	public void destroy_hint(int hint_number)
    {
		current_subhint = 0;
		if (hint_number < hint_status.Length) {
			hint_status [hint_number] = true;
		}
	}

	/// <summary>
	/// Each branch sizes hint_status to its table's row count, clearing all solved flags, and picks
	/// the first table when the system language is Russian, Ukrainian or Belarusian, the second
	/// otherwise. A level index with no branch leaves both fields as they were.
	/// </summary>
	void assign_hints() {
		if (level == 0) {
			hint_status = new bool[6];
			if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian) {
				hints_text = new string[,] {
					{"Компьютер не включен, думаю проблема в этом", "", ""},
					{"Интересно, что будет если открыть ДВД-ром?", "", ""},
					{"Нужно чем-то поддеть провод с радиатора", "", ""},
					{"Устройству брута не хватает одной кнопки", "Полагаю можно временно извлечь пока ненужную кнопку", "Если поменять местами кнопки, то можно будет вклюить устройство брута"},
					{"Нужно вернуть кнопку на место", "Поменяйте кнопки местами и включите брут", ""},
					{"Осталось ввести полученый код", "", ""},
				};
			} else {
				hints_text = new string[,] {
					{"电脑没开机，我想问题就是这", "", ""},
					{"我不知道如果我打开DVD - ROM会发生什么？", "", ""},
					{"我需要一些东西来钩住散热器上的电线", "",""},
					{"设备没有一个按钮", "我想你可以暂时改变不必要的按钮", "如果你交换按钮，你可以打开强力装置"},
					{"你需要把按钮放回原处", "交换按钮并打开暴力模式", ""},
					{"仍然需要输入接收到的代码", "", ""},
				};
			}
		}
		if (level == 1) {
			hint_status = new bool[6];
			if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian) {
				hints_text = new string[,] {
					{"Похоже куллер можно остановить выключателем, который под ним", "", ""},
					{"Возможно тот шуруп пригодится", "", ""},
					{"Можно всавить шуруп в качестве рычага выключателя", "", ""},
					{"Нужно определить правильную последовательность символов на кнопках", "Ромб на табличке это подсказка для остальных символов", "Все символы должны быть геометрическими фигурами"},
					{"Нужно достать пинцетом микросхему и вставить в нужное место", "", ""},
					{"Нужно заполнить все поле на экране", "", ""},
				};
			} else {
				hints_text = new string[,] {
					{"看起来冷却器可以通过下面的开关停止", "",""},
					{"也许那颗螺丝钉会派上用场", "",""},
					{"你可以把螺钉作为开关杆插入", "",""},
					{"您需要确定按钮上正确的字符序列", "板上的菱形是其余符号的提示", "所有符号必须是几何图形"},
					{"我们需要用镊子取一片芯片，并将其插入正确的位置", "",""},
					{"有必要填充屏幕上的整个字段", "",""},
				};
			}
		}
		if (level == 2) {
			hint_status = new bool[7];
			if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian) {
				hints_text = new string[,] {
					{"Лопнула трубка, ее нужно починить", "На первое время можно заклеить трубку пластырем", "Пластырь находится под БИОС-ом"},
					{"Нужно найти к чему подходит тот электронный ключ", "", ""},
					{"Йод нужно смешать с водой", "", ""},
					{"Раствор йода нужно вылить на бмагу чтобы проявить чернила из крахмала", "", ""},
					{"Судя по ошибке - нужно вытащить и вставить CMOS-батарею", "", ""},
					{"Чтобы узнать время BIOS - нужно пройти миниигру и зажечь все зеленые лампочки", "", ""},
					{"Время зашифровано на шахматной доске", "Шахматные фигуры изображают циферблат часов", "Время БИОС - 21:30"},
				};
			} else {
				hints_text = new string[,] {
					{"电子管爆裂了，需要修理", "第一次可以用创可贴密封电子管", "创可贴在BIOS下面"},
					{"我们需要找出那把电子钥匙的用途", "",""},
					{"碘必须与水混合", "",""},
					{"碘溶液必须倒在纸上以显示淀粉中的墨水", "",""},
					{"从错误判断-你需要拔出和插入cmos电池", "",""},
					{"为了找出BIOS的时间-你需要通过这个小游戏并且点亮所有的绿灯", "",""},
					{"棋盘上的时间是加密的", "棋子描绘的是钟面", "BIOS的时间是 21:30"},
				};
			}
		}
		if (level == 3) {
			hint_status = new bool[7];
			if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian) {
				hints_text = new string[,] {
					{"Между кнопками застряло металлическое кольцо. Думаю оно пригодится", "" ,""},
					{"Нужно распилить кольцо пополам","Нижняя асть корпуса похожа на пилу, возможно ею можно распилить кольцо",""},
					{"Из этого выйдет неплохой магнит", "Осталось найти электромагнит и намагнитить кольцо", "Открытая часть электромгнита находится в верхней левой части"},
					{"Один из предохранителей магнитопроводящий. Можно достать его магнитом", "",""},
					{"Попробуй покачать телефон влево-вправо", "Возможно если телефон перевернуть, - предохранитель выпадет",""},
					{"Нужно разобрать символы на ассоциативные пары","Ассоциация к первой паре: Посейдон","Ассоциации к парам такие: Посейдон, Погодные условия, Стрелка компаса указывает на север, Настольные игры, Принять и Отклонить"},
					{"Соедините все провода в правильные цепи питания","2 и 3 часть платы перепутаны местами",""},
				};
			} else {
				hints_text = new string[,] {
					{"一个金属环卡在按钮之间，我认为它很有用", "" ,""},
					{"需要把金属环切成两半","箱底类似于锯子，也许它能切金属环",""},
					{"这将是一块很好的磁铁", "剩下的就是找到电磁体并磁化环", "电磁铁的开口部分在左上部分"},
					{"其中一个保险丝是导磁的，你可以用磁铁得到它", "",""},
					{"试着左右摇摆手机", "也许如果把电话翻过来，保险丝就会断了",""},
					{"我们需要解析关联对的符号","第一对的组合:海神号","一堆组合的条件: 海神，天气状况，指南针指向北方，棋盘游戏，接受和拒绝"},
					{"将所有电线连接到正确的电源电路","板的2和3部分颠倒",""},
				};
			}
		}
		if (level == 4) {
			hint_status = new bool[3];
			if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian) {
				hints_text = new string[,] {
					{"Найдите правильную последовательность нажатия кнопок", "", ""},
					{"Недостающий элемент прогресса находиться внизу", "", ""},
					{"Нужно повторять последовательность цветов", "", ""},
				};
			} else {
				hints_text = new string[,] {
					{"找到正确的按钮顺序", "",""},
					{"缺失的进展因素在底部", "",""},
					{"有必要重复颜色的顺序", "",""},
				};
			}
		}
		if (level == 5) {
			hint_status = new bool[4];

            if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian) {
			hints_text = new string[,] {
				{"Чтобы получить 1.0V в отсеке STASH, - нужно вставить последовательно аккумулятор 1.0V и болт", "", ""},
				{"Открутите ответкой крышку зарядного устройства CHARGE и пройдите мини игру, после этого можно заряжать аккумуляторы до 4.2 вольт", "В мини игре нужно расставить микросхемы по цветам. При нажатии на микросхему, она перемещается в направлении стрелки только при условии что в этом направлении пустое место, либо микросхема противоположного цвета и за ней пустое место",""},
				{"Откройте отверткой крышку под шестеренкой и вставьте в слот заряженный до 4.2 вольт аккумулятор. Достаньте третий аккумулятор с шестеренки", "", ""},
				{"При параллельном соединении аккумуляторов их конечное напряжение можно высчитать по такой формуле (А1+А2/2) где А1, А2 это напряжения первого и второго аккумулятора", "Соединяйте в компенсаторе аккумуляторы в такой последовательности: 4,2+1=2,6; 2,6+1=1,8; отложите один 1,8 в сторону и соедините 4,2+1=2,6. Соедините 2,6 с отложэенным 1,8; 2,2+1=1,6; отложите один 1,6 в сторону. Из оставшихся соедините 1,6 и 1,0 и получите все нужные аккумуляторы для установки в слоты процессора",""},
			};
            } else {
                hints_text = new string[,] {
					{"要将1.0V放入储物室，你需要串联一个1.0V电池和一个螺栓", "", ""},
					{"拧下充电器充电盖，通过迷你游戏，你可以给电池充电到4.2伏特", "在迷你游戏中，你需要把筹码换成颜色。当你点击一个芯片时，它只会在这个方向上有一个空的空间，或者一个颜色相反的芯片，并且在它后面有一个空的空间时，才会在箭头的方向上移动",""},
					{"用螺丝刀打开齿轮下的盖，将充电至4.2伏的电池插入插槽。从齿轮上拆下第三节电池", "", ""},
					{"当电池并联时，可以使用以下公式( A1 + A2 / 2 )计算它们的最终电压，其中A1、A2是第一和第二电池的电压", "按照以下顺序连接补偿器中的电池: 4.2 + 1 = 2.6；2.6 + 1 = 1.8；将1.8放在一边，连接4.2 + 1 = 2.6。将2.6与挂起的1.8连接；2.2 + 1 = 1.6；留出1.6。从剩余的连接1.6和1.0中获取所有必要的电池，以便安装在处理器插槽中",""},
				};
            }
		}
		if (level == 9) {
			hint_status = new bool[5];
            if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
            {
                hints_text = new string[,] {
                    {"Последовательность кнопок такая: 3, 4, 5, 1. Нумерация кнопок слева-направо и сверху-вниз", "", ""},
                    {"Последовательность кнопок такая: 3, 1, 2, 5, 4. Нумерация кнопок слева-направо и сверху-вниз", "", ""},
                    {"Последовательность кнопок такая: 7, 5, 3, 2, 6, 4. Нумерация кнопок слева-направо и сверху-вниз", "", ""},
                    {"Последовательность кнопок такая: 2, 4, 3, 6, 1. Нумерация кнопок слева-направо и сверху-вниз", "", ""},
                    {"Последовательность кнопок такая: 4, 10, 2, 5, 6, 9. Нумерация кнопок слева-направо и сверху-вниз", "", ""},
                };
            }
            else {
                hints_text = new string[,] {
                    {"按钮的顺序如下: 3、4、5、1。从左到右和从上到下的按钮编号", "", ""},
                    {"按钮的顺序如下: 3、1、2、5、4。从左到右和从上到下的按钮编号", "", ""},
                    {"按钮的顺序如下: 7、5、3、2、6、4。从左到右和从上到下的按钮编号", "", ""},
                    {"按钮的顺序如下: 2、4、3、6、1。从左到右和从上到下的按钮编号", "", ""},
                    {"按钮的顺序如下: 4、10、2、5、6、9。从左到右和从上到下的按钮编号", "", ""},
                };
            }
		}
    }


    void ShowRewardedAd()
    {
        // Shows the Unity Ads "rewardedVideo" placement; the outcome arrives in HandleShowResult.
        ShowOptions options = new ShowOptions ();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult (ShowResult result)
    {
        // Only a finished view grants; a skipped or failed one clears skip_minigame_id so a
        // pending skip request does not carry into a later ad.
        if (result == ShowResult.Finished) {
            give_rewards ();
        } else if (result == ShowResult.Skipped) {
            Debug.LogWarning ("Video was skipped - Do NOT reward the player");
            skip_minigame_id = 0;

        } else if (result == ShowResult.Failed) {
            Debug.LogError ("Video failed to show. ");
            skip_minigame_id = 0;
        }
    }

    private void RequestInterstitial_admob()
    {
        interstitial = null;

        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

        // One interstitial per scene, reloaded after each show and released in OnDestroy.
        interstitial = new InterstitialAd(adUnitId);
        load_admob_ad ();
    }

    void load_admob_ad() {
        AdRequest request = new AdRequest.Builder ().Build();
        interstitial.LoadAd(request);
    }
    
    void show_admob_ad() {
        if (interstitial.IsLoaded()) { 
            interstitial.Show();
            // The next interstitial is requested right after showing so one may be loaded when the
            // cooldown next passes.
            load_admob_ad ();
        }
    }

    private void RequestRewardBasedVideo()
    {
        string app_id = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
        // create AdRequest
        AdRequest request = new AdRequest.Builder().Build();
        // request RewardBasedVideo
        this.rewardBasedVideo_admob.LoadAd(request, app_id);
    }

    /// <summary>
    /// With skip_minigame_id 0 this opens the hint window and shows the next subhint; with 1 it
    /// skips the level-3 minigame and shows no hint.
    /// </summary>
    void give_rewards() {
        if (skip_minigame_id == 0) {

            win_hint.SetActive (true);

        // hint_row counts leading solved steps: {true, true, false, …} gives 2. The loop stops one
        // short of the end, so with all six flags true the row is 5, the last one.
        int hint_row = 0;
        for (int i = 0; i < hint_status.Length - 1; i++) {
            if (hint_status [i] == true) {
                hint_row ++;
            } else {
                break;
            }
        }

        // Subhint count comes from empty columns: {"a","b",""} gives 2; {"a","",""} gives 1, since
        // the column 1 check runs last and overrides.
        int subhint = 3;

        if (hints_text [hint_row, 2].Length == 0) {
            subhint = 2;
        }

        if (hints_text [hint_row, 1].Length == 0) {
            subhint = 1;
        }
        if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian) {
            head_text.text = "Подсказка " + (current_subhint + 1) + "/" + subhint;
        } else {
            head_text.text = "提示 " + (current_subhint + 1) + "/" + subhint;
        }
        tx.text = hints_text [hint_row, current_subhint];
        tx2.text = hints_text [hint_row, current_subhint];
        // Advancing is clamped to the last subhint, so repeated rewards on a 3-subhint row show
        // 1/3, 2/3, 3/3, 3/3.
        current_subhint++;
        if (current_subhint > subhint - 1) {
            current_subhint = subhint - 1;
        }
        }
		// The skip runs only when a minigame component was found; the id is reset to 0 either way.
		if (skip_minigame_id == 1 && minigame_script_lv3 != null) {
			minigame_script_lv3.skip_minigame ();
		}

		skip_minigame_id = 0;
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// A rewarded video can be shown only once per load, so a new one is requested as soon as the
    /// current one closes; one closed without a reward skips nothing later.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        if (!admob_reward_give) {
            skip_minigame_id = 0;
        }
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Only raises the flag; Update grants the reward on its next 31-frame check.
        admob_reward_give = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        // Leaving the app through an ad click is treated the same as earning the reward.
        admob_reward_give = true;
    }



    /// <summary>
    /// RewardBasedVideoAd.Instance is a singleton that outlives this scene, so the handlers are
    /// removed here to stop it calling a destroyed controller; this scene's interstitial is released.
    /// </summary>
    public void OnDestroy() {
        this.interstitial.Destroy ();

        this.rewardBasedVideo_admob.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        this.rewardBasedVideo_admob.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        this.rewardBasedVideo_admob.OnAdOpening -= this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        this.rewardBasedVideo_admob.OnAdStarted -= this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo_admob.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        this.rewardBasedVideo_admob.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        this.rewardBasedVideo_admob.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
    }

	/// <summary>
	/// The id has to be set before the ad is shown, because give_rewards reads it when the reward
	/// comes in; with no video ready it goes back to 0.
	/// </summary>
	public void skip_minigame_lvl3() {
		skip_minigame_id = 1;

		if (rewardBasedVideo_admob.IsLoaded ()) {
			rewardBasedVideo_admob.Show ();
		} else if (Advertisement.IsReady ("rewardedVideo")) {
			ShowRewardedAd ();
		} else {
			skip_minigame_id = 0;
		}
	}
}
