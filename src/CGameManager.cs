/*
 * Runs one play session of an endless driving game as a scene-wide singleton. Awake loads tables,
 * localization, saved user data, helper components and sounds, and Start shows the main menu
 * through the intro camera. restart switches to the play camera and resets the player, score,
 * stage, combo and spawners, and start_distance_counting then runs the fuel timer and a per-frame
 * score coroutine. gameover records results, pays coins and saves, then shows the result screen,
 * while play_continue resumes the same run. Option toggles, boosters, purchases and taps pass
 * through here to the user data, the player's state machine and the helper managers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Other scripts reach it through CGameManager.Instance, as restart itself does.
/// </summary>
public class CGameManager : CSingletonMonobehaviour<CGameManager>
{
    public enum GAMEOVER_REASON
    {
        CRASHED,
        EMPTY_FUEL
    }

    [SerializeField]
    private CObjectSpawnManager spawn_manager;

    public CObjectSpawnManager SpawnManager
    {
        get
        {
            return spawn_manager;
        }
    }

    /// <summary>
    /// Assigned in the Inspector. Awake initializes it, and reset, restart and
    /// update_player_position forward to it.
    /// </summary>
    [SerializeField]
    private CEndlessRoadGroupManager road_for_visual;

    /// <summary>
    /// Taken from this GameObject in Awake. gameover stops and disables it, and restart and
    /// play_continue enable it and reset it again.
    /// </summary>
    private CTouchManager touch_manager;
    /// <summary>
    /// Accident prop instantiated once in Awake from Resources and kept inactive. It is exposed
    /// through EffectBomb, and restart and play_continue deactivate it again.
    /// </summary>
    private GameObject effect_bomb;
    private float playing_start_time;	
    
    /// <summary>
    /// Mask for current_score: the field holds the score XORed with this constant, and the property
    /// XORs again to recover it, since x ^ k ^ k == x. A score of 0 is therefore stored as KEY_XOR
    /// itself.
    /// </summary>
    private const int KEY_XOR = 19088743;
    private int current_score;
    /// <summary>
    /// Always read and write the score through this property, because the field holds only the
    /// masked value. The field's default of 0 reads back as KEY_XOR until restart assigns 0 here.
    /// </summary>
    public int CurrentScore
    {
        get
        {
            return this.current_score ^ CGameManager.KEY_XOR;
        }
        private set
        {
            this.current_score = value ^ CGameManager.KEY_XOR;
        }
    }

    public GameObject EffectBomb
    {
        get
        {
            return this.effect_bomb;
        }
    }

    private CPlayerBoosterManager booster_manager;

    /// <summary>
    /// Found by name in Awake. It is null if the scene has no object named main_light_shadow.
    /// </summary>
    public GameObject light_shadow { get; private set; }

    public float speed_ratio { get; private set; }

    /// <summary>
    /// Counts continues; play_continue increments it.
    /// </summary>
    private CPlayingContinueManager continue_manager;

    private CCameraShake camera_shake;

    private AssetGPULoader gpu_preloader;
    private CStageTimeManager stage_time_manager;
    private CTapComboManager tap_combo_manager;
    private CStageManager stage_manager;
    private CSimpleCarMovement player_movement;
    /// <summary>
    /// Raised by each restart and not reset while the scene stays loaded.
    /// </summary>
    private int playcount = 0;

    /// <summary>
    /// Built in Awake around the gamecenter component, so gamecenter must be created and
    /// initialized before it.
    /// </summary>
    private CAchievementSender achievement_sender;

    public IGameCenter gamecenter { get; private set; }

    /// <summary>
    /// The order matters. Tables and character resources load before the save file is applied,
    /// localization is set before the UI is created, gamecenter exists before achievement_sender,
    /// and load_sounds reads the sound table, so it comes last.
    /// </summary>
    private void Awake()
    {
        initialize_system_setting();
        set_language();

        // The table manager must be loaded before load_sounds and the level lookups read from it.
        CSingletonMonobehaviour<CTableManager>.Instance.load_all();
        CSingletonMonobehaviour<CCharacterResourceManager>.Instance.initialize();
        // Applies the save file to the user manager, so later code can use owner.account.
        CSingleton<CUserManager>.Instance.update(CSingleton<CSaveFileManager>.Instance.load());

        // Looked up by name. Start and restart toggle these two objects to switch between the
        // intro view and the in-play camera.
        this.obj_intro = GameObject.Find("main_cam_intro");
        this.obj_main_cam = GameObject.Find("camera_root");

        // These managers are added to this GameObject at runtime, and the rest of the class uses
        // them through these references.
        stage_time_manager = this.gameObject.AddComponent<CStageTimeManager>();
        tap_combo_manager = this.gameObject.AddComponent<CTapComboManager>();
        stage_manager = this.gameObject.AddComponent<CStageManager>();

        // The accident effect is created once and reused rather than spawned per crash.
        this.effect_bomb = GameObject.Instantiate(Resources.Load("prefab/map/drive_prop_accident")) as GameObject;
        this.effect_bomb.SetActive(false);

        this.touch_manager = this.GetComponent<CTouchManager>();
        this.light_shadow = GameObject.Find("main_light_shadow");

        CSingletonMonobehaviour<CEffectManager>.Instance.initialize();
        this.booster_manager = this.GetComponent<CPlayerBoosterManager>();

        CUIManager.create_ui();

        this.continue_manager = new CPlayingContinueManager();
        this.camera_shake = this.gameObject.GetComponent<CCameraShake>();
        this.gpu_preloader = this.gameObject.AddComponent<AssetGPULoader>();

        // The road and the spawner are initialized here, before Start or restart calls reset or
        // restart on them.
        this.road_for_visual.initialize();
        this.spawn_manager.initialize();

        // Takes the first CSimpleCarMovement in the scene. Most methods go through this reference
        // and its sibling components (CStateManager, CIngamePlayer, CPlayerTouchManager), so the
        // scene must contain the player car.
        this.player_movement = GameObject.FindObjectOfType<CSimpleCarMovement>();

        gamecenter = this.gameObject.AddComponent<CGameCenterPluginManager>();
        this.gamecenter.initialize();

        this.achievement_sender = new CAchievementSender(gamecenter);

        this.gameObject.AddComponent<CCheatKey>();

        load_sounds();
    }

    /// <summary>
    /// Keeps the screen from sleeping and asks Unity for 60 frames per second.
    /// </summary>
    private void initialize_system_setting()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Loads the data CSV and then the system CSV. It picks the device language only if the loaded
    /// tables list it, and falls back to English otherwise.
    /// </summary>
    private void set_language()
    {
        TextAsset dataTables = Resources.Load<TextAsset>("tables/Localization_data");
        Localization.LoadCSV(dataTables, false);

        TextAsset systemTables = Resources.Load<TextAsset>("tables/Localization_system");
        Localization.LoadCSV(systemTables, true);

        // SystemLanguage.ToString gives the enum name, such as "English", which must match an
        // entry in knownLanguages exactly.
        var language = Application.systemLanguage.ToString();
        var exits = Array.Exists(Localization.knownLanguages, obj => obj == language);
        if (!exits)
        {
            language = SystemLanguage.English.ToString();
        }

        Localization.language = language;
    }

    /// <summary>
    /// Runs after Awake, so the player, UI and road already exist. It equips the saved active
    /// character, resets speed, shows the main menu, faces the car forward, resets the road and
    /// switches to the intro camera. Last, it applies the saved sound and quality options.
    /// </summary>
    private void Start()
    {		
        this.player_movement.GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.CHANGE_CHARACTER, CSingleton<CUserManager>.Instance.owner.account.char_inventory.get_activated_character());
        this.player_movement.GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.RESET_SPEED);

        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.MAIN_MENU);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainMenuUI>().refresh();

        this.road_for_visual.change_scroll_direction(false);
        this.player_movement.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);

        this.reset();

        this.obj_intro.SetActive(true);
        this.obj_main_cam.SetActive(false);
        Camera.main.GetComponentInParent<CCameraFollow>().change_follow_speed(CCameraFollow.FOLLOW_SPEED.IMMEDIATELY);

        this.update_sound();
        this.update_quality();
    }

    /// <summary>
    /// Builds each sound's path from its type and resource. A row with type X and resource Y loads
    /// "sounds/X/Y" and registers it under the row's name with its loop flag.
    /// </summary>
    private void load_sounds()
    {
        foreach( KeyValuePair<string, RefSound> kvp in CSingletonMonobehaviour<CTableManager>.Instance.sounds )
        {
            string resource_path = string.Format("sounds/{0}/{1}", kvp.Value.sound_type.ToString(), kvp.Value.resource);
            CSingletonMonobehaviour<CSoundManager>.Instance.load_sound(resource_path, kvp.Value.name, kvp.Value.sound_type, kvp.Value.is_loop);
        }
    }

    private GameObject obj_intro;
    private GameObject obj_main_cam;

    /// <summary>
    /// Fills result_data from the score, best combo, current stage and the touch-rating counts, and
    /// lets it compute the reward. It then updates the best distance, pays the reward and saves
    /// before reporting to the leaderboard and achievements. Spawning and touch input stop, and the
    /// result screen follows after 0.5 s.
    /// </summary>
    public void gameover(GAMEOVER_REASON reason)
    {
        this.result_data = new game_result();

        result_data.distance = this.CurrentScore;
        // Compared against the stored best before update_best_distance runs below, so a run that
        // beats the record is flagged. A run that only equals the best is not new.
        result_data.is_new_distance = result_data.distance > CSingleton<CUserManager>.Instance.owner.account.record_data.best_distance ? true : false;
        result_data.combo = this.tap_combo_manager.best_tap_count;
        result_data.is_new_combo = false;
        result_data.stage_idx = this.stage_manager.ref_current_level.level;
        result_data.is_new_stage = false;
        result_data.fantastic = this.player_movement.GetComponent<CPlayerTouchManager>().accum_fantastic_count;
        result_data.perfect = this.player_movement.GetComponent<CPlayerTouchManager>().accum_perfect_count;
        result_data.good = this.player_movement.GetComponent<CPlayerTouchManager>().accum_good_count;
        result_data.coin_item_quantity = this.player_movement.GetComponent<CPlayerTouchManager>().accum_coin_count;

        result_data.calculate_reward_coin();

        var user = CSingleton<CUserManager>.Instance.owner;

        // save runs after both the record update and the coin payment, so the two changes persist
        // together.
        user.account.record_data.update_best_distance(this.CurrentScore);
        user.increase_coin(this.result_data.total_reward_coin);
        CSingleton<CUserManager>.Instance.owner.save();

        this.gamecenter.submit_score(LEADERBOARD_TYPE.BEST_DISTANCE, this.CurrentScore);
        this.achievement_sender.send_distance(this.CurrentScore);

        // Ends update_score, so the score stops changing after result_data was taken. It must come
        // before the StartCoroutine below, or the result coroutine would be stopped too.
        this.StopAllCoroutines();

        this.spawn_manager.stop();
        this.spawn_manager.enabled = false;
        this.touch_manager.stop();
        this.touch_manager.enabled = false;

        this.StartCoroutine(show_gameover_ui());
    }

    /// <summary>
    /// Precondition: gameover has run, because result_data is assigned only there.
    /// </summary>
    public void add_bonus_reward()
    {
        var user = CSingleton<CUserManager>.Instance.owner;
        user.increase_coin(this.result_data.bonus_coin_after_ad);
        CSingleton<CUserManager>.Instance.owner.save();
    }

    /// <summary>
    /// The main camera must carry a VignetteAndChromaticAberration component.
    /// </summary>
    public void show_camera_effect(bool flag)
    {
        var vignette = Camera.main.GetComponent<VignetteAndChromaticAberration>();
        vignette.enabled = flag;
    }

    /// <summary>
    /// Hides all UI first so only the game-over screen remains, and listeners receive the same
    /// result_data that gameover built.
    /// </summary>
    public void show_gameresult_ui()
    {
        this.show_camera_effect(true);
        CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
        CGameOverUI.show();

        CGameEventNotifier.update_game_result(this.result_data);
    }

    /// <summary>
    /// Waits 0.5 s of scaled game time after gameover before showing the results.
    /// </summary>
    private IEnumerator show_gameover_ui()
    {
        yield return new WaitForSeconds(0.5f);
        
        this.show_gameresult_ui();
    }

    /// <summary>
    /// Resumes the current run after gameover. Score, stage, combo and in-run coins are kept; only
    /// spawned objects and effects are cleared before driving starts again. Unlike restart, it
    /// passes true to spawn_manager.restart and does not reset the player or stage.
    /// </summary>
    public void play_continue()
    {
        CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();

        this.continue_manager.plus_continue_count();
        this.playing_start_time = Time.time;

        CSingletonMonobehaviour<CEffectManager>.Instance.set_visible_crash_effect(false);

        this.touch_manager.enabled = true;
        this.touch_manager.reset();

        this.spawn_manager.enabled = true;

        // Removes the objects still alive from the crashed run before spawning restarts.
        spawn_manager.clear_live_objects();

        CSingletonMonobehaviour<CEffectManager>.Instance.clear();
        this.effect_bomb.SetActive(false);

        this.playing_start_time = Time.time;

        spawn_manager.restart(true);

        player_movement.start_driving(PLAYER_STATE.SPEEDUP);

        this.show_score_ui();
    }

    /// <summary>
    /// Resets only the scenery road; Start and restart both call it.
    /// </summary>
    public void reset()
    {
        this.road_for_visual.reset();
    }

    private void initialize_ui()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPlayUI>().initialize();
    }

    /// <summary>
    /// Begins a new run. It switches from the intro to the play camera, seeds the in-run coins from
    /// the account, puts the car at the origin, sets the score to zero, returns to stage 1 and
    /// clears combo, effects and spawned objects. Fresh values then go to the UI before touch and
    /// driving are enabled. Distance counting is left to start_distance_counting.
    /// </summary>
    public void restart()
    {
        CGameManager.Instance.show_camera_effect(false);
        Camera.main.GetComponent<VignetteAndChromaticAberration>().enabled = false;

        this.initialize_ui();

        CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();

        this.obj_intro.SetActive(false);
        this.obj_main_cam.SetActive(true);

        this.road_for_visual.change_scroll_direction(false);

        this.reset();

        // The in-run coin counter starts from the account's coins, so on_coin adds on top of the
        // saved total.
        this.player_movement.GetComponent<CIngamePlayer>().reset(CSingleton<CUserManager>.Instance.owner);

        this.player_movement.transform.position = Vector3.zero;
        this.player_movement.transform.rotation = Quaternion.identity;

        this.playcount++;
        // Stores 0 ^ KEY_XOR in the field, so the UI update below reads back 0.
        this.CurrentScore = 0;
        this.playing_start_time = Time.time;

        // Level lookups such as get_current_levels and find_level use the level set here.
        this.stage_manager.reset_stage(1);
        this.apply_stage_level();

        CSingletonMonobehaviour<CEffectManager>.Instance.set_visible_crash_effect(false);
        tap_combo_manager.reset();

        this.spawn_manager.enabled = true;

        spawn_manager.clear_live_objects();

        CSingletonMonobehaviour<CEffectManager>.Instance.clear();
        this.effect_bomb.SetActive(false);

        this.playing_start_time = Time.time;

        spawn_manager.restart(false);

        this.show_score_ui();

        CGameEventNotifier.update_distance(this.CurrentScore);
        CGameEventNotifier.update_stage(this.stage_manager.ref_current_level.level);
        CGameEventNotifier.update_bonus_object(0, 0);
        CGameEventNotifier.update_coin(CSingleton<CUserManager>.Instance.owner.account.coin);
        CGameEventNotifier.update_mileage_progress(1f);

        this.refresh_combo_status();
        this.refresh_best_record();

        this.touch_manager.enabled = true;
        this.touch_manager.reset();

        player_movement.start_driving(PLAYER_STATE.SPEEDUP);
        player_movement.notify_siren(false);

        this.player_movement.GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.RESET_SPEED);
        this.player_movement.GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.CHANGE_CHARACTER, CSingleton<CUserManager>.Instance.owner.account.char_inventory.get_activated_character());

        CSoundUtility.stop("bgm_shop");
        CSoundUtility.play_keep("bgm_main");

        // Reapplied each run, so bloom and the light's shadows follow the saved option.
        this.update_quality();
    }

    /// <summary>
    /// Sends the booster step and the current tap count, so each tap or cancel keeps the combo
    /// display in step.
    /// </summary>
    private void refresh_combo_status()
    {
        CGameEventNotifier.update_combo_count(tap_combo_manager.get_booster_step(), tap_combo_manager.tap_count);
    }

    /// <summary>
    /// Shows the saved best distance at the start of a run; gameover works out is_new_distance on
    /// its own.
    /// </summary>
    private void refresh_best_record()
    {
        var user = CSingleton<CUserManager>.Instance.owner;

        CGameEventNotifier.update_best_distance(user.account.record_data.best_distance, false);
    }

    /// <summary>
    /// Resets and starts the stage timer, gives the UI the full fuel values and starts
    /// update_score. Each call starts another update_score coroutine, and gameover's
    /// StopAllCoroutines ends them all.
    /// </summary>
    public void start_distance_counting()
    {
        this.stage_time_manager.reset_time();
        this.stage_time_manager.start_countdown();

        CGameEventNotifier.reset_fuel(stage_time_manager.remain_time, stage_time_manager.total_time);

        this.StartCoroutine(update_score());
    }

    private void show_score_ui()
    {
        CPlayUI.show();
    }

    /// <summary>
    /// Loops once per frame until stopped. The score is the car's mileage truncated to int (123.9
    /// becomes 123), and distance, speed and fuel go to the UI. The stage manager receives the
    /// mileage before truncation.
    /// </summary>
    IEnumerator update_score()
    {
        // Latches after the first new-record event, so on_new_record fires at most once per
        // coroutine run.
        var is_first_new_record = false;

        var user = CSingleton<CUserManager>.Instance.owner;

        while (true)
        {
            this.CurrentScore = (int)this.player_movement.Mileage;
            CGameEventNotifier.update_distance(this.CurrentScore);
            CGameEventNotifier.update_player_current_speed(player_movement.get_current_speed());

            CGameEventNotifier.update_fuel(stage_time_manager.remain_time, stage_time_manager.total_time);

            // 신기록
            bool is_new_record = user.account.record_data.best_distance > 0 && this.CurrentScore > user.account.record_data.best_distance;
            // A new record needs a stored best above 0, so a player with no stored best never
            // triggers it. With a best of 500, a score of 501 fires the event once.
            if (is_new_record && is_first_new_record == false)
            {
                CGameEventNotifier.on_new_record();
                is_first_new_record = true;
            }

            this.stage_manager.update_player_distance(player_movement.Mileage);

            yield return null;
        }
    }

    /// <summary>
    /// Forwards the fuel running out to the player's state machine as TIME_OVER.
    /// </summary>
    public void on_time_over()
    {
        this.player_movement.GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.TIME_OVER);
    }

    public bool is_time_over()
    {
        return this.stage_time_manager.is_time_over();
    }

    /// <summary>
    /// Flips the saved option, saves it, and applies it at once.
    /// </summary>
    public void toggle_quality()
    {
        CSingleton<CUserManager>.Instance.owner.toggle_quality();
        CSingleton<CUserManager>.Instance.owner.save();

        this.update_quality();
    }

    /// <summary>
    /// Only option_quality == 1 turns on bloom and hard shadows, and any other value turns both
    /// off. Only the first Light that FindObjectOfType returns is changed.
    /// </summary>
    private void update_quality()
    {
        bool use_effect = (CSingleton<CUserManager>.Instance.owner.account.option_quality == 1);
        Camera.main.GetComponent<BloomOptimized>().enabled = use_effect;
        if (use_effect)
        {
            Light light = GameObject.FindObjectOfType<Light>();
            light.shadows = LightShadows.Hard;
        }
        else {
            Light light = GameObject.FindObjectOfType<Light>();
            light.shadows = LightShadows.None;
        }
    }

    public void toggle_bgm()
    {
        CSingleton<CUserManager>.Instance.owner.toggle_bgm();
        CSingleton<CUserManager>.Instance.owner.save();

        this.update_sound();
    }

    public void toggle_effect_sound()
    {
        CSingleton<CUserManager>.Instance.owner.toggle_effect_sound();
        CSingleton<CUserManager>.Instance.owner.save();

        this.update_sound();
    }

    /// <summary>
    /// Each saved option gives full volume when it equals 1 and silence otherwise. The effect
    /// option also sets NGUI's UI sound volume, and the music option also plays or stops all sounds
    /// through CSoundUtility.
    /// </summary>
    public void update_sound()
    {
        if (CSingleton<CUserManager>.Instance.owner.account.option_effect_sound == 1)
        {
            NGUITools.soundVolume = 1f;
            CSoundUtility.set_effect_volume(1f);
        }
        else
        {
            NGUITools.soundVolume = 0f;
            CSoundUtility.set_effect_volume(0f);
        }

        if (CSingleton<CUserManager>.Instance.owner.account.option_bgm == 1)
        {
            CSoundUtility.set_bgm_volume(1f);
            CSoundUtility.play_all();
        }
        else
        {
            CSoundUtility.set_bgm_volume(0f);
            CSoundUtility.stop_all();
        }
    }

    public void update_player_position(Vector3 position)
    {
        road_for_visual.update_actor_position(position);
    }

    public void on_tap()
    {
        this.on_combo();
    }

    /// <summary>
    /// Adds the get_coin ability value, truncated to int, to the in-run coins and shows the new
    /// total. The ability depends on the number of owned characters (see get_player_ability).
    /// </summary>
    public void on_coin()
    {
        this.player_movement.GetComponent<CIngamePlayer>().increase_coin((int)this.get_player_ability().get_value(PLAYER_ABILITY.get_coin));
        CGameEventNotifier.update_coin(this.player_movement.GetComponent<CIngamePlayer>().coin);
    }

    /// <summary>
    /// Adds the f_fuel_up global value to the stage timer and tells the UI the same amount.
    /// </summary>
    public void on_fuel()
    {
        float extend_time = RefGlobal.find("f_fuel_up").val;
        this.stage_time_manager.extend_time(extend_time);

        CGameEventNotifier.on_add_fuel(extend_time);
    }

    /// <summary>
    /// Counts the tap in the combo and refreshes the display right after.
    /// </summary>
    public void on_combo()
    {
        tap_combo_manager.tap();

        this.refresh_combo_status();
    }

    private void apply_stage_level()
    {
    }

    public void on_arrived_stage_checkpoint(GameObject checkpoint_obj)
    {
    }

    /// <summary>
    /// Does nothing while the car reports it cannot use the siren. Otherwise it sends USE_BOOSTER
    /// to the state machine.
    /// </summary>
    public void request_booster()
    {
        if (player_movement.can_use_siren() == false)
        {
            return;
        }

        this.player_movement.GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.USE_BOOSTER);
    }

    public void request_starting_booster()
    {
        this.player_movement.GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.USE_STARTING_BOOSTER);
    }

    /// <summary>
    /// Moves spawned objects to both sides of the road and runs the booster for the character's
    /// siren_time with a distance of 0. The stage timer stays paused until on_booster_end resumes
    /// it.
    /// </summary>
    public void on_use_booster()
    {
        spawn_manager.move_to_both_side();

        float duration = player_movement.ref_character.siren_time;
        this.booster_manager.begin_booster(duration, 0f);

        this.stage_time_manager.pause();
    }

    /// <summary>
    /// The boost covers a share of the best distance. With g_start_booster 20 and a best of 3000,
    /// distance is 600 and the bonus mileage is 100 (600 - 500). With a best below 2500 at that
    /// share, the bonus is negative.
    /// </summary>
    public void on_use_starting_booster()
    {
        spawn_manager.move_to_both_side();

        float per = RefGlobal.find("g_start_booster").val / 100f;

        float distance = CSingleton<CUserManager>.Instance.owner.account.record_data.best_distance * per;
        this.booster_manager.begin_booster(0f, distance);

        float actual_minus_distance = distance - 500f;
        this.player_movement.update_bonus_mileage(actual_minus_distance);

        this.stage_time_manager.pause();
    }

    /// <summary>
    /// Resumes the stage timer paused by either booster.
    /// </summary>
    public void on_booster_end()
    {
        this.stage_time_manager.resume();
    }

    /// <summary>
    /// Ability values depend only on how many characters are owned, not on which one is active.
    /// </summary>
    public CPlayerAbility get_player_ability()
    {
        var inven = CSingleton<CUserManager>.Instance.owner.account.char_inventory;
        return RefPlayerAbility.calculate(inven.characters.Count);
    }	

    /// <summary>
    /// Equips the character and saves first, so the account and the state machine agree, then lets
    /// the car react to the new character.
    /// </summary>
    public void on_change_character(RefCharacter refchar)
    {
        CSingleton<CUserManager>.Instance.owner.equip_character(refchar);
        CSingleton<CUserManager>.Instance.owner.save();

        this.player_movement.GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.CHANGE_CHARACTER, refchar);

        player_movement.on_character_changed();
    }

    /// <summary>
    /// The tapped object must carry a component implementing ITouchReaction; it always receives 1f.
    /// </summary>
    public void on_tap_enemy(GameObject obj)
    {
        obj.GetComponent<ITouchReaction>().on_touch(1f);
    }

    /// <summary>
    /// Tapping empty space breaks the combo.
    /// </summary>
    public void on_tap_empty()
    {
        this.cancel_combo();
    }

    public void cancel_combo()
    {
        tap_combo_manager.cancel();

        this.refresh_combo_status();
    }

    public void shake_camera()
    {
        this.camera_shake.shake();
    }

    public void decrease_time(float time)
    {
        stage_time_manager.decrease_time(time);
    }

    /// <summary>
    /// Returns the table's own list for the current level, so a caller that modifies it changes the
    /// shared table. copy_current_levels gives a separate list.
    /// </summary>
    public List<RefLevel> get_current_levels()
    {
        List<RefLevel> reflevels = CSingletonMonobehaviour<CTableManager>.Instance.levels[stage_manager.ref_current_level.level];
        return reflevels;
    }

    /// <summary>
    /// Shallow copy: a new list holding the same RefLevel objects. Adding, removing or reordering
    /// leaves the table's list untouched, but edits to the entries still show there.
    /// </summary>
    public List<RefLevel> copy_current_levels()
    {
        List<RefLevel> reflevels = CSingletonMonobehaviour<CTableManager>.Instance.levels[stage_manager.ref_current_level.level];

        List<RefLevel> dup_reflevels = new List<RefLevel>();
        for (int i = 0; i < reflevels.Count; ++i)
        {
            dup_reflevels.Add(reflevels[i]);
        }

        return dup_reflevels;
    }

    /// <summary>
    /// Returns the first entry of the current level with that sub type, or the default value if
    /// none matches.
    /// </summary>
    public RefLevel find_level(ITEM_SUB_TYPE sub_type)
    {
        return get_current_levels().Find(obj => obj.item_sub_type == sub_type);
    }

    public void reload_scene()
    {
        CGameEventNotifier.reset();
        SceneManager.LoadScene("game_v2");
    }

    private game_result result_data;

    /// <summary>
    /// Registers on_inapp_result as the callback before buying, so this purchase's result comes
    /// back here.
    /// </summary>
    public void buy_inapp(RefStoreInapp refinapp)
    {
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.inapp.callback_result = this.on_inapp_result;
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.inapp.BuyProductID(refinapp.product_id);
    }

    /// <summary>
    /// On success it closes the store UI, grants the reward and animates the coin display from the
    /// old balance to the new one. A failed purchase changes nothing.
    /// </summary>
    private void on_inapp_result(bool result, RefStoreInapp refinapp)
    {
        if (result == false)
        {
            return;    
        }

        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CInappUI>().close();

        int prev_coin = CSingleton<CUserManager>.Instance.owner.account.coin;

        this.reward_inapp(refinapp);

        int result_coin = CSingleton<CUserManager>.Instance.owner.account.coin;

        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CCoinUI>().increase_coin(prev_coin, result_coin);
    }

    /// <summary>
    /// Grants the gold and the ad flag and saves, then refresh_ad_state hides and destroys the
    /// banner if the account now skips banners.
    /// </summary>
    private void reward_inapp(RefStoreInapp refinapp)
    {
        CSingleton<CUserManager>.Instance.owner.increase_coin(refinapp.reward_gold);
        CSingleton<CUserManager>.Instance.owner.set_ad_flag(refinapp.reward_adv_skip);
        CSingleton<CUserManager>.Instance.owner.save();

        this.refresh_ad_state();
    }

    public void refresh_ad_state()
    {
        if (CSingleton<CUserManager>.Instance.owner.is_pass_banner())
        {
            CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();
            CSingletonMonobehaviour<CAdMobManager>.Instance.DestroyBanner();
        }
    }

    /// <summary>
    /// Forwards which sides of the screen were touched to the player's state machine.
    /// </summary>
    public void on_touch(bool left, bool right)
    {
        this.player_movement.GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.TAP_SCREEN, left, right);
    }
}
