/// <summary>
/// 인게임 이벤트들을 관리하는 script. 개별 script에서 인게임 이벤트 로직이 수행되어야 할 경우 해당 class를 등록합니다.
/// </summary>
public static class CGameEventNotifier {
    /// <summary>
    /// These delegate types take zero to five arguments and return nothing; each field below uses
    /// the one that matches its notification's payload.
    /// </summary>
    public delegate void ParamDelegate();
    public delegate void ParamDelegate<T>(T a);
    public delegate void ParamDelegate<T, T2>(T a, T2 b);
    public delegate void ParamDelegate<T, T2, T3>(T a, T2 b, T3 c);
    public delegate void ParamDelegate<T, T2, T3, T4>(T a, T2 b, T3 c, T4 d);
    public delegate void ParamDelegate<T, T2, T3, T4, T5>(T a, T2 b, T3 c, T4 d, T5 e);

    //변수

    //거리 갱신 시
    public static ParamDelegate<int, bool> update_best_distance = delegate (int a, bool b) { };
    /// <summary>
    /// Every field starts as an empty anonymous method, so raising a notification with no
    /// subscribers runs nothing instead of throwing on a null delegate.
    /// </summary>
    public static ParamDelegate<int, bool> update_best_combo = delegate (int a, bool b) { };
    public static ParamDelegate<int, bool> update_best_stage = delegate (int a, bool b) { };
    public static ParamDelegate<int> update_distance = delegate (int a) { };
    public static ParamDelegate<int> update_stage = delegate (int a) { };
    public static ParamDelegate<float> update_mileage_progress = delegate (float a) { };
    /// <summary>
    /// Coin totals use long, so subscribers receive counts beyond the int range without a cast.
    /// </summary>
    public static ParamDelegate<long> update_coin = delegate (long a) { };


    public static ParamDelegate on_new_record = delegate () { };
    //연료 상태 변경시
    public static ParamDelegate<float, float> update_fuel = delegate (float a, float b) { };
    public static ParamDelegate<float, float> reset_fuel = delegate (float a, float b) { };
    public static ParamDelegate<float> on_add_fuel = delegate (float a) { };
    //콤보 갱신시
    public static ParamDelegate<int, int> update_combo_count = delegate (int a, int b) { };
    public static ParamDelegate<float> update_combo_remain_time = delegate (float a) { };
    //보너스 오브젝트 상태 변경 시
    public static ParamDelegate<int, int> update_bonus_object = delegate (int a, int b) { };

    /// <summary>
    /// The position is a Vector3 struct, so each subscriber receives its own copy and cannot change
    /// the sender's value.
    /// </summary>
    public static ParamDelegate<UnityEngine.Vector3> update_player_position = delegate (UnityEngine.Vector3 a) { };
    public static ParamDelegate<float> update_player_current_speed = delegate (float a) { };

    //actor hp 변경 시 
    public static ParamDelegate<int, int> update_player_hp = delegate (int a, int b) { };

    //actor energy siren 변경 시 
    public static ParamDelegate<int, int, int, int, bool> update_energy_siren = delegate (int a, int b, int c, int d, bool e) { };    //type, state, current, max, animation

    //게임 결과 처리 시
    public static ParamDelegate<game_result> update_game_result = delegate (game_result a) { };

    public static ParamDelegate on_start_bonus_time = delegate () { };
    public static ParamDelegate on_end_bonus_time = delegate () { };
    /// <summary>
    /// These are public static delegate fields, not events, so code elsewhere can subscribe with
    /// +=, overwrite with = and invoke them directly; CBoosterEffectManager subscribes to the
    /// booster start and end pair.
    /// </summary>
    public static ParamDelegate on_start_booster_time = delegate () { };
    public static ParamDelegate on_pre_end_booster_time = delegate () { };
    public static ParamDelegate on_end_booster_time = delegate () { };


    //---------------------------------------------------------------
    //함수
    public static void reset()
    {
        // Every notification is replaced with a fresh empty delegate, which drops all subscribers
        // at once, including handlers such as those CBoosterEffectManager attaches in Awake; reset
        // therefore has to run before those components subscribe, or their handlers stop being
        // called.
        update_best_distance    = delegate (int a, bool b) { };
        update_best_combo       = delegate (int a, bool b) { };
        update_best_stage       = delegate (int a, bool b) { };
        update_distance         = delegate (int a) { };
        update_stage            = delegate (int a) { };
        update_mileage_progress = delegate (float a) { };
        update_coin             = delegate (long a) { };
        on_new_record           = delegate () { };

        update_fuel             = delegate(float a, float b) { };
        reset_fuel              = delegate(float a, float b) { };
        on_add_fuel             = delegate(float a) { };

        update_combo_count      = delegate(int a, int b){ };
        update_combo_remain_time = delegate (float a) { };

        update_bonus_object     = delegate(int a, int b){ };

        update_player_position      = delegate(UnityEngine.Vector3 a) { };
        update_player_current_speed = delegate (float a) { };
        update_player_hp            = delegate(int a, int b){ };

        update_energy_siren     = delegate(int a, int b, int c, int d, bool e){ };
        update_game_result      = delegate(game_result a){ };
        
        on_start_bonus_time     = delegate() { };
        on_end_bonus_time       = delegate () { };
        // A delegate keeps a reference to its handler's target, so a handler left attached would
        // still be called after its component is destroyed; replacing the delegate here removes
        // such entries.
        on_start_booster_time   = delegate () { };
        on_pre_end_booster_time = delegate () { };
        on_end_booster_time     = delegate () { };
    }
}
