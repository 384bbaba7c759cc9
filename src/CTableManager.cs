/*
 * Loads the game's static data tables once and keeps them for the whole session as a persistent
 * singleton. Each table is a JSON array in a text asset under Resources/tables; its rows are
 * decoded into Hashtables, wrapped in a Ref record, and stored in a list or in a dictionary keyed
 * by an id, a name or a grouping field. Awake must run before load_all, because it creates the
 * containers the loaders fill. load_all runs every loader and then post_load, and returns at once
 * on a second call. The static helpers read single fields from a row Hashtable and treat a missing
 * field as an empty string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class CTableManager : CSingletonMonobehaviour<CTableManager> {
  /*---------------------------------------------------------------------------------------------
    public - properties
  ---------------------------------------------------------------------------------------------*/
  public Dictionary<int, RefItem> items { get; private set; }
  /// <summary>
  /// Rows are grouped by their level value, and each list keeps table order.
  /// </summary>
  public Dictionary<int, List<RefLevel>> levels { get; private set; }

  /// <summary>
  /// Assigned in post_load, not Awake, so it is null until load_all completes; stage_checkpoint and
  /// last_levels are likewise only set by their loaders.
  /// </summary>
  public List<RefItem> npcs { get; private set; }
  public Dictionary<int, List<RefPlayerAbility>> player_abilities { get; private set; }
  public Dictionary<PLAYER_ABILITY, RefAbilityDefine> ability_define { get; private set; }
  public RefStageCheckpoint stage_checkpoint { get; private set; }
  public List<RefCharacter> characters { get; private set; }
  public List<RefStageLevel> stage_levels { get; private set; }
  public List<RefAchievement> achievement { get; private set; }
  public List<RefLeaderboard> leaderboard { get; private set; }
  public Dictionary<int, RefInappList> inapp_list { get; private set; }
  public Dictionary<string, RefGlobal> global { get; private set; }
  public Dictionary<string, RefSound> sounds { get; private set; }
  public Dictionary<int, RefStoreInapp> store_inapp { get; private set; }
  public List<RefLevel> last_levels { get; private set; }
  /// <summary>
  /// Set only after every loader and post_load return, so an exception in any of them leaves it
  /// false.
  /// </summary>
  private bool is_initialized = false;


  /*---------------------------------------------------------------------------------------------
    override
  ---------------------------------------------------------------------------------------------*/
  void Awake() {
    this.items = new Dictionary<int, RefItem>();
    this.player_abilities = new Dictionary<int, List<RefPlayerAbility>>();
    this.ability_define = new Dictionary<PLAYER_ABILITY, RefAbilityDefine>();
    this.characters = new List<RefCharacter>();
    this.stage_levels = new List<RefStageLevel>();
    this.achievement = new List<RefAchievement>();
    this.leaderboard = new List<RefLeaderboard>();
    this.inapp_list = new Dictionary<int, RefInappList>();
    this.global = new Dictionary<string, RefGlobal>();
    this.levels = new Dictionary<int, List<RefLevel>>();
    this.sounds = new Dictionary<string, RefSound>();
    this.store_inapp = new Dictionary<int, RefStoreInapp>();
    
    // Keeps the loaded tables alive across scene loads.
    DontDestroyOnLoad(this.gameObject);
  }
  void post_load() {
    this.npcs = RefItem.find_items(new List<ITEM_TYPE> {ITEM_TYPE.WILD_PET, ITEM_TYPE.PET});
    
    if (this.npcs.Count <= 0) {
      // load_all fails with this exception unless RefItem.find_items returns at least one entry
      // for the two types.
      throw new Exception("no npcs");
    }
  }


  /*---------------------------------------------------------------------------------------------
    public
  ---------------------------------------------------------------------------------------------*/
  public void load_all() {
    if (this.is_initialized == true) {
      return;
    }
    
    this.load_items();
    this.load_stage_checkpoint();
    this.load_ability_define();
    this.load_player_ability();
    this.load_characters();
    this.load_stage_levels();
    this.load_achievement();
    this.load_leaderboard();
    this.load_inapp_list();
    this.load_global();
    this.load_levels();
    this.load_sounds();
    this.load_store_inapp();
    // post_load runs last, after every table, including items, has been filled.
    this.post_load();

    this.is_initialized = true;
  }

  void load_items() {
    TextAsset text = Resources.Load<TextAsset>("tables/item");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      // Rows whose service field is missing or not 1 are left out entirely. On a duplicate idx,
      // the first row is kept.
      if (this.is_service(array[i] as Hashtable) == false) {
        continue;
      }
      RefItem add_item = new RefItem(array[i] as Hashtable);

      if (this.items.ContainsKey(add_item.idx) == false) {
        this.items.Add(add_item.idx, add_item);
      }
    }
  }

  void load_stage_checkpoint() {
    TextAsset text = Resources.Load<TextAsset>("tables/stage_checkpoint");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      // Each row replaces the previous one, so only the last row is kept, and an empty table
      // leaves stage_checkpoint null.
      this.stage_checkpoint = new RefStageCheckpoint(array[i] as Hashtable);
    }
  }

  void load_ability_define() {
    TextAsset text = Resources.Load<TextAsset>("tables/ability_define");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      RefAbilityDefine add_item = new RefAbilityDefine(array[i] as Hashtable);

      // On a duplicate ability, the first row is kept.
      if (this.ability_define.ContainsKey(add_item.ability) == false) {
        this.ability_define.Add(add_item.ability, add_item);
      }
    }
  }

  void load_player_ability() {
    TextAsset text = Resources.Load<TextAsset>("tables/player_ability");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      RefPlayerAbility add_item = new RefPlayerAbility(array[i] as Hashtable);

      // Rows sharing a char_quantity are gathered into one list in table order.
      if (this.player_abilities.ContainsKey(add_item.char_quantity) == false) {
        this.player_abilities.Add(add_item.char_quantity, new List<RefPlayerAbility>());
      }

      this.player_abilities[add_item.char_quantity].Add(add_item);
    }
  }

  void load_characters() {
    TextAsset text = Resources.Load<TextAsset>("tables/player_character");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      RefCharacter add_item = new RefCharacter(array[i] as Hashtable);
      this.characters.Add(add_item);
    }
  }

  void load_stage_levels() {
    TextAsset text = Resources.Load<TextAsset>("tables/stage_level");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      RefStageLevel add_item = new RefStageLevel(array[i] as Hashtable);
      this.stage_levels.Add(add_item);
    }
  }

  void load_achievement() {
    TextAsset text = Resources.Load<TextAsset>("tables/achievements");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      // Rows with a missing or empty idx are skipped, as in the leaderboard, inapp and store
      // tables.
      if (is_invalid(array[i] as Hashtable, "idx")) { continue; }
      
      RefAchievement add_item = new RefAchievement(array[i] as Hashtable);
      this.achievement.Add(add_item);
    }
  }

  void load_leaderboard() {
    TextAsset text = Resources.Load<TextAsset>("tables/leaderboard");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      if (is_invalid(array[i] as Hashtable, "idx")) { continue; }

      RefLeaderboard add_item = new RefLeaderboard(array[i] as Hashtable);
      this.leaderboard.Add(add_item);
    }
  }

  void load_inapp_list() {
    TextAsset text = Resources.Load<TextAsset>("tables/inapp_list");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      if (is_invalid(array[i] as Hashtable, "idx")) { continue; }

      RefInappList add_item = new RefInappList(array[i] as Hashtable);
      // The key comes from parsing the raw idx field, not from the record, and Add throws on a
      // repeated idx.
      int idx = int.Parse(get_data(array[i] as Hashtable, "idx").ToString());
      this.inapp_list.Add(idx, add_item);
    }
  }

  void load_global() {
    TextAsset text = Resources.Load<TextAsset>("tables/global");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      RefGlobal add_item = new RefGlobal(array[i] as Hashtable);
      // Add throws ArgumentException if two rows share a name.
      this.global.Add(add_item.name, add_item);
    }
  }

  void load_levels() {
    TextAsset text = Resources.Load<TextAsset>("tables/level");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    RefLevel prev = null;
    for (int i = 0; i < array.Count; i++) {
      RefLevel add_item = new RefLevel(array[i] as Hashtable);
      
      // The first row of each level gets add_accum(0), and every later row gets the previous row's
      // accum, so the running total depends on the rows of one level being contiguous. prev is
      // non-null in the else branch because that level already had an earlier row.
      if (this.levels.ContainsKey(add_item.level) == false) {
        this.levels.Add(add_item.level, new List<RefLevel>());
        add_item.add_accum(0);
      }
      else {
        add_item.add_accum(prev.accum);
      }
      prev = add_item;

      this.levels[add_item.level].Add(add_item);
      // After the loop, this holds the list of the last row's level; it stays null for an empty
      // table.
      last_levels = this.levels[add_item.level];
    }
  }

  void load_sounds() {
    TextAsset text = Resources.Load<TextAsset>("tables/sound");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      RefSound add_item = new RefSound(array[i] as Hashtable);
      // On a duplicate name, the first row is kept.
      if (this.sounds.ContainsKey(add_item.name) == false) {
        this.sounds.Add(add_item.name, add_item);
      }
    }
  }

  void load_store_inapp() {
    TextAsset text = Resources.Load<TextAsset>("tables/store_inapp");

    ArrayList array = XUtil.MiniJSON.jsonDecode(text.text) as ArrayList;

    for (int i = 0; i < array.Count; i++) {
      if (is_invalid(array[i] as Hashtable, "idx")) { continue; }

      RefStoreInapp add_item = new RefStoreInapp(array[i] as Hashtable);
      // Add throws ArgumentException on a repeated idx.
      this.store_inapp.Add(add_item.idx, add_item);
    }
  }

  public static bool is_invalid(Hashtable table, string key) {
    // A missing key reads as string.Empty, so it counts as invalid just like an empty value.
    return (get_data(table, key).ToString().Length <= 0);
  }

  bool is_service(Hashtable table) {
    if (table["service"] == null) { return false; }
    // int.Parse throws if the field holds non-numeric text.
    return (int.Parse(table["service"].ToString()) == 1);
  }

  public static object get_data(Hashtable table, string key) {
    // Missing keys come back as string.Empty rather than null, so callers' ToString calls yield an
    // empty string.
    if (table[key] == null) { return string.Empty; }
    return table[key];
  }

  public static object[] get_split_data(Hashtable table, string key) {
    // The cast requires a string value. An empty field returns null instead of an array, and "a^b"
    // splits into two entries.
    string str = (string)get_data(table, key);
    if (str.Length <= 0) { return null; }

    return str.Split(new char[1] { '^' });
  }

  public static object[] get_split_data(Hashtable table, string key, char separator) {
    string str = (string)get_data(table, key);
    if (str.Length <= 0) { return null; }

    return str.Split(new char[1] { separator });
  }

  public static DateTime convert_to_datetime(Hashtable table, string key) {
    // Expects year, month and day as the first three dot-separated parts. An empty field makes
    // values null, so indexing it throws.
    object[] values = get_split_data(table, key, '.');

    int year =  int.Parse(values[0].ToString());
    int month = int.Parse(values[1].ToString());
    int day =   int.Parse(values[2].ToString());
    
    return new DateTime(year, month, day);
    
  }
  public static Enum find_matched_type(Hashtable table, string key, Enum default_type) {
    string str = get_data(table, key).ToString();
    if (str.Length <= 0) { return default_type; }
    // Compares the field text with each member name of the default's enum type, case-sensitively.
    // A matching name returns that member; empty or unmatched text returns default_type.
    foreach (Enum type in Enum.GetValues(default_type.GetType())) {
      if (type.ToString() == str) {
        return type;
      }
    }
    return default_type;
  }
}
