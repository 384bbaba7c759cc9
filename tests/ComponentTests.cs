/*
 * Builds small scenes by hand between Engine.BeginBuild and Engine.EndBuild, attaching the game's
 * components with the children they look up, then advances frames and checks positions, material
 * values, active flags, label text and log lines. make creates and parents each object and
 * Scenes.set fills fields by name. f2, yaw, labels and shown turn results into short strings or
 * angles, so the assertions compare exact text or ranges. Each test runs isolated, so singletons
 * such as CTableManager and CCloudSaveManager start fresh, and the tests that read tables call
 * load_all first.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The components a scene or a prefab attaches, attached as a scene would (with the children they
/// look up) and run over frames; and the public calls other programs make.
/// </summary>
public class ComponentTests
{
    [Fact]
    public void camera_rig_follows_at_the_chosen_speed_and_letterboxes()
    {
        Isolated.Run(() =>
        {
            var play = new Play();
            // A portrait 480 × 960 window: the asserted camera rect starts at y 0.08 and is 0.83
            // high, leaving bars of about 0.08 above and below.
            Screen.SetResolution(480, 960, false);
            Engine.BeginBuild();
            var player = make("player", null, typeof(Rigidbody));
            var root = make("camera_root", null, typeof(CCameraFollow));
            root.transform.position = new Vector3(0f, 3f, 0f);
            // Scenes.set writes the target field by name, as a scene file would.
            Scenes.set(root.GetComponent<CCameraFollow>(), "target", player.transform);
            var smooth = make("smooth", root.transform, typeof(CSmoothMover));
            var cam = make("Main Camera", smooth.transform, typeof(Camera), typeof(CCameraAspectRatio));
            cam.tag = "MainCamera";
            cam.transform.localPosition = new Vector3(0f, 0f, -7f);
            var light = make("light", null, typeof(CPlayerFollower));
            Scenes.set(light.GetComponent<CPlayerFollower>(), "target", player.transform);
            var sign = make("sign", null, typeof(CBillboard));
            sign.transform.position = new Vector3(4f, 0f, 30f);
            var coin = make("coin", null, typeof(CScaleModifier));
            Engine.EndBuild();

            // At 10 units per second along z, the 30 frames bring the player to about z 5, inside
            // the 4.5–5.5 range checked.
            player.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 10f);
            play.run("frames 30");
            Rect rect = Camera.main.rect;
            Assert.Equal("0.00 0.08 1.00 0.83", f2(rect.x, rect.y, rect.width, rect.height));
            // At the starting speed the root has not moved along z yet, while the light, a
            // CPlayerFollower, sits exactly on the player.
            Assert.Equal(0f, root.transform.position.z);
            Assert.InRange(player.transform.position.z, 4.5f, 5.5f);
            Assert.Equal(player.transform.position, light.transform.position);
            // CScaleModifier has turned the coin about 20 degrees around y: atan2(0.34, 0.94) ≈
            // 19.9.
            Assert.Equal("0.34 0.00 0.94", f2(coin.transform.forward));

            var follow = root.GetComponent<CCameraFollow>();
            // After the slower speed, a height of 5 and a 30-degree yaw are set, 60 frames leave
            // the root 0.2–0.3 behind the player in z, risen from 3 to about 4.3 and turned about
            // 19 of the 30 degrees, so height and rotation ease toward their targets.
            follow.change_follow_speed(CCameraFollow.FOLLOW_SPEED.SLOW);
            follow.change_height(5f);
            follow.change_rotation(Quaternion.Euler(0f, 30f, 0f));
            play.run("frames 60");
            Assert.InRange(player.transform.position.z - root.transform.position.z, 0.2f, 0.3f);
            Assert.InRange(root.transform.position.y, 4.2f, 4.4f);
            Assert.InRange(yaw(root.transform.forward), 18f, 20f);
            // The billboard's forward must point from the sign toward the camera, compared to two
            // decimals.
            Assert.Equal(f2((cam.transform.position - sign.transform.position).normalized), f2(sign.transform.forward));
        });
    }

    [Fact]
    public void effects_fade_play_sprite_frames_show_late_and_remove_themselves()
    {
        Isolated.Run(() =>
        {
            var play = new Play();
            Engine.BeginBuild();
            var glow = make("glow", null, typeof(MeshRenderer));
            // The additive particle shader carries its colour in _TintColor, so the fade is read
            // there while the material's main colour alpha stays 1.
            var tint = new Material(Shader.Find("Particles/Additive"));
            tint.SetColor("_TintColor", new Color(1f, 0.5f, 0f, 1f));
            glow.GetComponent<Renderer>().sharedMaterials = new[] { tint };
            var fade = glow.AddComponent<CAlphAnimation>();
            // Times and alphas pair by index: glow fades from 1 to 0 over half a second and does
            // not loop.
            fade.time = new[] { 0f, 0.5f };
            fade.alpha = new[] { 1f, 0f };
            var shadow = make("shadow", null, typeof(MeshRenderer), typeof(CAlphAnimation));
            fade = shadow.GetComponent<CAlphAnimation>();
            // Shadow rises from 0 to 1 by 0.5 s, falls to 0.5 at 1 s and loops: at 0.6 s it reads
            // 1 − 0.5 × 0.2 = 0.9, and at 1.1 s it has wrapped to 0.1 s, about 0.2.
            fade.time = new[] { 0f, 0.5f, 1f };
            fade.alpha = new[] { 0f, 1f, 0.5f };
            fade.loop = true;
            var sheet = make("sheet", null, typeof(MeshRenderer), typeof(CSSpriteAni_mirotra_nocam));
            var sprite = sheet.GetComponent<CSSpriteAni_mirotra_nocam>();
            // A 4 × 2 sheet, so each frame covers a quarter of the width and half the height, the
            // texture scale of (0.25, 0.5) checked below.
            sprite.uvAnimationTileX = 4;
            sprite.uvAnimationTileY = 2;
            var delayed = make("delayed", null, typeof(CDelayedActive)).GetComponent<CDelayedActive>();
            // The spark child is off at 0.25 s, on at 0.6 s and off again by 1.1 s.
            delayed.delay = delayed.hide_delay = 0.5f;
            var spark = make("spark", delayed.transform);
            var dust = make("dust", null, typeof(CAutoDestroy));
            // The dust removes itself after its 0.5-second duration; Unity's == null is true for a
            // destroyed object, which the checks rely on.
            Scenes.set(dust.GetComponent<CAutoDestroy>(), "duration", 0.5f);
            Engine.EndBuild();

            // Fifteen frames are a quarter second here: glow and shadow both sit halfway between
            // their first two keys, so both read 0.5.
            play.run("frames 15");
            Color color = glow.GetComponent<Renderer>().material.GetColor("_TintColor");
            Assert.Equal("1.00 0.50 0.00 0.50", f2(color.r, color.g, color.b, color.a));
            Assert.Equal(1f, glow.GetComponent<Renderer>().material.color.a);
            Assert.Equal("0.50", f2(shadow.GetComponent<Renderer>().sharedMaterials[0].color.a));
            Material frame = sheet.GetComponent<Renderer>().material;
            Assert.True(sheet.GetComponent<Renderer>().enabled);
            Assert.Equal(new Vector2(0.5f, 0.5f), frame.GetTextureOffset("_MainTex"));
            Assert.Equal(new Vector2(0.25f, 0.5f), frame.GetTextureScale("_MainTex"));
            Assert.False(spark.activeSelf);
            Assert.True(dust != null);

            // Twenty-one more frames make 36, about 0.6 s.
            play.run("frames 21");
            Assert.InRange(glow.GetComponent<Renderer>().material.GetColor("_TintColor").a, 0f, 0.1f);
            Assert.InRange(shadow.GetComponent<Renderer>().sharedMaterials[0].color.a, 0.85f, 0.95f);
            Assert.Equal(new Vector2(0.25f, 0f), frame.GetTextureOffset("_MainTex"));
            Assert.True(spark.activeSelf);
            Assert.True(dust == null);

            // After stop the sheet's renderer is disabled, the sheet moves to y 10000 and the
            // texture offset stays at its last frame.
            sprite.stop();
            play.run("frames 30");
            Assert.Equal(10000f, sheet.transform.position.y);
            Assert.False(sheet.GetComponent<Renderer>().enabled);
            Assert.Equal(new Vector2(0.25f, 0f), frame.GetTextureOffset("_MainTex"));
            Assert.InRange(shadow.GetComponent<Renderer>().sharedMaterials[0].color.a, 0f, 0.3f);
            Assert.False(spark.activeSelf);
        });
    }

    [Fact]
    public void siren_booster_hides_ui_and_bg_from_the_main_camera_and_scrolls_its_fast_effect()
    {
        Isolated.Run(() =>
        {
            // Play.drive starts a run.
            var play = Play.drive();
            Play.no_traffic();
            var camera = Camera.main;
            // Layer bit masks: during the boost the main camera culls the UI and bg layers and
            // draws everything else.
            int ui = 1 << LayerMask.NameToLayer("UI");
            int bg = 1 << LayerMask.NameToLayer("bg");
            play.run("tap siren_on");
            Assert.Equal(~(ui | bg), camera.cullingMask);

            play.run("seconds 1.5");
            // The fast effect is a clone of booster_fast placed under the camera.
            Transform fast = camera.transform.Find("booster_fast(Clone)");
            Assert.True(fast.gameObject.activeInHierarchy);
            Material lines = fast.Find("speed_lines").GetComponent<Renderer>().material;
            // After 1.5 s the speed lines have scrolled to about −1.5 in y.
            Assert.InRange(lines.GetTextureOffset("_MainTex").y, -1.6f, -1.4f);
            // Rotating up by an angle θ around z gives (−sin θ, cos θ), so yaw of (−x, y) returns
            // θ, the spin's roll, checked at 50–65 degrees.
            Vector3 up = fast.Find("spin").localRotation * Vector3.up;
            Assert.InRange(yaw(new Vector3(-up.x, 0f, up.y)), 50f, 65f);

            play.run("seconds 4");
            // By 5.5 s the boost has ended: the effect is inactive, the lines are back at zero
            // offset and bg is drawn again, while UI stays culled.
            Assert.False(fast.gameObject.activeInHierarchy);
            Assert.Equal(Vector2.zero, lines.GetTextureOffset("_MainTex"));
            Assert.Equal(~ui, camera.cullingMask);
        });
    }

    [Fact]
    public void ui_widgets_show_what_they_are_given()
    {
        Isolated.Run(() =>
        {
            var play = new Play();
            // Tables are loaded before the widgets are built so that the widgets can read them.
            CSingletonMonobehaviour<CTableManager>.Instance.load_all();
            Engine.BeginBuild();
            var combo = make("combo", null, typeof(CComboUI));
            make("Label", combo.transform, typeof(UILabel));
            var bonus = make("bonus", null, typeof(CBonusObjectUI));
            var talent = make("talent", null, typeof(CTalentEffectUI));
            for (int i = 0; i < 5; i++)
            {
                // "bonus"[i] names the children b, o, n, u and s, all starting inactive.
                make("bonus"[i].ToString(), bonus.transform).SetActive(false);
            }
            foreach (string rating in new[] { "fantastic", "perfect", "good", "bad" })
            {
                make(rating, talent.transform, typeof(UILabel));
            }
            var best = make("best", null, typeof(UILabel), typeof(CBestRecordUI));
            var siren = make("siren_disable", null, typeof(CSirenDisableUI));
            // Both no and limit get an effect child label, four labels in all.
            make("effect", make("no", siren.transform, typeof(UILabel)).transform, typeof(UILabel));
            make("effect", make("limit", siren.transform, typeof(UILabel)).transform, typeof(UILabel));
            var button = make("button", null, typeof(UISprite), typeof(CButtonColorChanger));
            var title = make("title", null, typeof(UILabel)).GetComponent<UILabel>();
            // With a left pivot and a width of 200, the mark should land at x 200 plus its
            // 10-pixel offset, 210, and y 5.
            title.pivot = UIWidget.Pivot.Left;
            title.width = 200;
            var mark = make("mark", title.transform, typeof(CFollowingToLabel));
            Scenes.set(mark.GetComponent<CFollowingToLabel>(), "owner_label", title);
            Scenes.set(mark.GetComponent<CFollowingToLabel>(), "offset", new Vector2(10f, 5f));
            var steps = make("upgrade_step", null, typeof(CUpgradeStepUI));
            for (int i = 1; i <= 10; i++)
            {
                var quest = make("quest" + i, steps.transform, typeof(UISprite));
                foreach (string label in new[] { "no", "title1", "info1", "title2", "info2" })
                {
                    make(label, quest.transform, typeof(UILabel));
                }
            }
            var quality = make("b_quality", null, typeof(CQualityButton));
            make("txt", quality.transform, typeof(UILabel));
            var close = make("button_help_close", make("help", null, typeof(CUIHelp)).transform);
            var slot = make("slot", null, typeof(CCoverFlowSlot));
            var model = make("model", slot.transform, typeof(MeshRenderer));
            Engine.EndBuild();
            // One frame lets the components start before they are called.
            play.run("frames 1");

            CGameEventNotifier.update_combo_count(1, 7);
            // update_bonus_object(2, 3) leaves only the child at index 2, "n", shown; (0, 0) later
            // leaves none shown.
            CGameEventNotifier.update_bonus_object(2, 3);
            talent.SendMessage("on_perfect", talent);
            best.GetComponent<CBestRecordUI>().apply_comma(true);
            best.GetComponent<CBestRecordUI>().refresh_no(12345, true);
            siren.GetComponent<CSirenDisableUI>().refresh(3, 5);
            button.GetComponent<CButtonColorChanger>().initialize("btn_on", "btn_off");
            button.GetComponent<CButtonColorChanger>().turn_off();
            steps.GetComponent<CUpgradeStepUI>().refresh();
            // OnPress and OnClick are sent by name, as the UI would send them.
            quality.SendMessage("OnPress", true);
            close.SendMessage("OnClick");
            slot.GetComponent<CCoverFlowColor>().change_color(CCoverFlowColor.COLOR_TYPE.GRAY, "Unlit/Gray");
            play.run("frames 6");

            // The combo's one label shows the count 7; each siren label and its effect child show
            // the same value, giving "3 3 5 5".
            Assert.Equal("7", labels(combo));
            Assert.Equal("n", shown(bonus));
            Assert.Equal("perfect", shown(talent));
            Assert.Equal("12,345", best.GetComponent<UILabel>().text);
            Assert.Equal("3 3 5 5", labels(siren));
            Assert.Equal("btn_off", button.GetComponent<UISprite>().spriteName);
            Assert.Equal(new Vector3(210f, 5f, 0f), mark.transform.localPosition);
            // labels reads a quest's five labels in order: no, title1, info1, title2, info2.
            Assert.Equal("5 Siren time +0.5 sec Fuel per pickup +1", labels(steps.transform.Find("quest1").gameObject));
            Assert.Equal("10 Coins per pickup +1 Start from stage2", labels(steps.transform.Find("quest2").gameObject));
            Assert.Equal(new Color(32f / 255f, 34f / 255f, 57f / 255f), steps.transform.Find("quest1").GetComponent<UISprite>().color);
            Assert.Equal("HIGH", labels(quality));
            Assert.Equal("Unlit/Gray", model.GetComponent<Renderer>().material.shader.name);

            // Twelve more frames and the talent rating has hidden itself again.
            play.run("frames 12");
            Assert.Equal("", shown(talent));
            CGameEventNotifier.update_bonus_object(0, 0);
            Assert.Equal("", shown(bonus));
            // The calls above must log no missing-receiver message and no exception.
            Assert.DoesNotContain(play.log, line => line.Contains("receiver") || line.Contains("Exception"));
        });
    }

    [Fact]
    public void swipes_and_plain_touches_reach_the_notify_list()
    {
        Isolated.Run(() =>
        {
            var play = new Play();
            Engine.BeginBuild();
            var listener = make("listener", null, typeof(Listener));
            // The swipe manager sends its messages to the objects in notify_list, here only the
            // listener.
            Scenes.set(make("swipe", null, typeof(CTouchSwipeManager)).GetComponent<CTouchSwipeManager>(), "notify_list", new List<GameObject> { listener });
            Engine.EndBuild();
            play.run("frames 1");

            // A touch held over two frames moves from the first point to the second.
            float[][] touches = { new[] { 300f, 360f }, new[] { 360f, 250f }, new[] { 100f }, new[] { 100f, 105f } };
            // Each inner array is one touch; the extra frame after it releases the touch before
            // the next starts.
            foreach (float[] ys in touches)
            {
                foreach (float y in ys)
                {
                    Input.Touch(new Vector3(240f, y, 0f));
                    play.run("frames 1");
                }
                play.run("frames 1");
            }
            // A rise of 60 reads as swipe 1 and a fall of 110 as −1; a single point and a 5-pixel
            // move end as plain touches with 0; reset 0 is logged first.
            Assert.Equal(new[] { "reset 0", "on_swipe 1", "on_swipe -1", "on_touch_ended 0", "on_touch_ended 0" }, play.log);
        });
    }

    [Fact]
    public void public_calls_load_scenes_report_scores_and_fetch_saves()
    {
        Isolated.Run(() =>
        {
            var play = new Play();
            // Each registered scene builds one root object when loaded; only "first" is loaded at
            // the start.
            Engine.RegisterScene("first", () => new GameObject("first_root"));
            Engine.RegisterScene("second", () => new GameObject("second_root"));
            Engine.LoadScene("first");
            var owner = make("loader", null, typeof(Listener)).GetComponent<Listener>();
            Assert.True(CAsyncSceneLoader.exist("first"));
            Assert.False(CAsyncSceneLoader.exist("second"));

            // The loader is a coroutine, so it needs a MonoBehaviour to run on; the finish
            // callback logs "finished" once the additive load is done.
            owner.StartCoroutine(CAsyncSceneLoader.routine_load_by_name("second", LoadSceneMode.Additive, progress => { }, () => Debug.Log("finished")));
            play.run("frames 5");
            Assert.Contains("finished", play.log);
            Assert.True(CAsyncSceneLoader.exist("second"));

            IGameCenter dummy = make("game_center", null, typeof(CDummyGameCenterPluginManager)).GetComponent<CDummyGameCenterPluginManager>();
            dummy.goto_market("com.example.app");
            Assert.Contains("Application.OpenURL: market://details?id=com.example.app", play.log);

            CSingletonMonobehaviour<CTableManager>.Instance.load_all();
            // With the tables loaded, loading scores logs the id leaderboard_best_distance.
            CLeaderboardManager.load_score(LEADERBOARD_TYPE.BEST_DISTANCE);
            Assert.Contains(play.log, line => line.StartsWith("Google Play scores loaded for leaderboard_best_distance:"));

            var cloud = CSingletonMonobehaviour<CCloudSaveManager>.Instance;
            cloud.callback_visible_loading_ui = shown => Debug.Log("loading " + shown);
            // A fetch while signed out shows the loading UI and hides it again once.
            cloud.fetch();
            play.run("frames 2");
            Assert.Equal(new[] { "loading True", "loading False" }, play.log.Where(line => line.StartsWith("loading ")));
            // After signing in and saving, the log is cleared and a single fetch then shows and
            // hides the loading UI twice.
            CSingletonMonobehaviour<CLeaderboardManager>.Instance.sign_in();
            cloud.save();
            play.run("frames 2");
            play.log.Clear();
            cloud.fetch();
            play.run("frames 3");
            Assert.Equal(new[] { "loading True", "loading False", "loading True", "loading False" }, play.log.Where(line => line.StartsWith("loading ")));
        });
    }

    /// <summary>
    /// Logs the messages a component sends; an owner for coroutines.
    /// </summary>
    class Listener : MonoBehaviour
    {
        /// <summary>
        /// Reached through SendMessage by method name, so each name must match the message sent.
        /// </summary>
        void on_swipe(float direction) { Debug.Log("on_swipe " + direction); }
        void on_touch_ended(float direction) { Debug.Log("on_touch_ended " + direction); }
        void reset(float direction) { Debug.Log("reset " + direction); }
    }

    /// <summary>
    /// With worldPositionStays false the new object keeps its zero local position under the parent.
    /// </summary>
    static GameObject make(string name, Transform parent, params System.Type[] components)
    {
        var obj = new GameObject(name);
        if (parent != null)
        {
            obj.transform.SetParent(parent, false);
        }
        foreach (System.Type type in components)
        {
            obj.AddComponent(type);
        }
        return obj;
    }

    static string f2(params float[] values)
    {
        // Rounds to two places, and adding 0f turns −0 into 0 so a value like −0.001 prints "0.00"
        // rather than "-0.00"; InvariantCulture keeps the dot as decimal separator.
        return string.Join(" ", values.Select(v => ((float)System.Math.Round(v, 2) + 0f).ToString("0.00", CultureInfo.InvariantCulture)));
    }

    static string f2(Vector3 v)
    {
        return f2(v.x, v.y, v.z);
    }

    /// <summary>
    /// Degrees from z toward x.
    /// </summary>
    static float yaw(Vector3 direction)
    {
        // For example (1, 0, 1) gives 45 and (1, 0, 0) gives 90.
        return (float)System.Math.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// The texts of the labels under parent, in order.
    /// </summary>
    static string labels(GameObject parent)
    {
        // GetComponentsInChildren includes the parent's own label and skips inactive ones.
        return string.Join(" ", parent.GetComponentsInChildren<UILabel>().Select(l => l.text));
    }

    /// <summary>
    /// The names of the active children.
    /// </summary>
    static string shown(GameObject parent)
    {
        // Only direct children count, each by its own active flag.
        return string.Join(" ", parent.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }
}
