/*
 * Shows the end-of-run results and lets the player watch a rewarded video for bonus coins.
 * on_result, raised through the game event notifier, stores the result and fills the distance,
 * best distance, coin and new-record labels. A successful video hides the ad button and starts
 * routine_coin_up, which counts the bonus up on the labels for one second and only then adds the
 * reward through the game manager. show displays the screen and the coin bar, shows a banner, and
 * on every second call shows an interstitial outside the editor.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CGameOverUI : MonoBehaviour {
	COverlappedNumberUI label_distance;
	COverlappedNumberUI label_best_distance;
	UILabel label_coin;
	GameObject obj_new;
	GameObject obj_ad;
	/// <summary>
	/// The result is kept so the coin animation can read total_reward_coin and bonus_coin_after_ad
	/// later.
	/// </summary>
	game_result result_data;

	void Awake(){
		var result = transform.Find("result");

		label_distance = result.Find("distance").gameObject.AddComponent<COverlappedNumberUI>();	
		label_best_distance = result.Find("best_no").gameObject.AddComponent<COverlappedNumberUI>();
		obj_new = result.Find("new").gameObject;
		label_coin = result.Find("no_coin").GetComponent<UILabel>();
		obj_ad = result.Find("b_ad").gameObject;
		CUIManager.add_button_event(result.Find("b_ad").gameObject, new EventDelegate(this.on_ad));

		CUIManager.add_button_event(transform.Find("b_start").gameObject, new EventDelegate(this.on_restart));

		// Subscribes once in Awake; reload_scene resets the notifier before reloading the scene.
		CGameEventNotifier.update_game_result += this.on_result;
	}

	void on_result(game_result result){
		this.result_data = result;

		label_distance.refresh(CGameUtility.convert_to_comma(result.distance));

		label_best_distance.refresh(CGameUtility.convert_to_comma(CSingleton<CUserManager>.Instance.owner.account.record_data.best_distance));
		label_coin.text = CGameUtility.convert_to_comma(result.total_reward_coin);
		obj_new.SetActive(result.is_new_distance);
	}

	void on_ad(){
		// The callback is static, so it is replaced each time a screen requests a video.
		CVideoAdManager.OnRewardedVideoFinished = this.on_ad_result;
		CSingletonMonobehaviour<CVideoAdManager>.Instance.show_video_ad();
	}

	void on_restart(){
		CSingletonMonobehaviour<CGameManager>.Instance.reload_scene();
	}

	void on_ad_result(bool is_success){
		if (is_success) {
			this.obj_ad.SetActive(false);

			// Any running count-up is stopped before a new one starts.
			StopAllCoroutines();
			StartCoroutine(routine_coin_up());
		}
	}

	System.Collections.IEnumerator routine_coin_up(){
		// This is a snapshot of the balance: the animated display adds to it, and the real reward
		// is added only after the loop.
		var user_coin = CSingleton<CUserManager>.Instance.owner.account.coin;
		var before_bonus_coin = this.result_data.total_reward_coin;
		var from = 0;
		var to = this.result_data.bonus_coin_after_ad;
		var begin = Time.time;
		var duration = 1f;
		while (true) {
			// With duration 1 this is simply the seconds since the start, and the loop ends once a
			// full second has passed.
			var elapsed_time = (Time.time - begin) / duration;
			if (elapsed_time >= duration) {
				break;
			}

			var coin = (int)EasingUtil.linear(from, to, elapsed_time);

			this.label_coin.text = CGameUtility.convert_to_comma(before_bonus_coin + coin);
			CSingletonMonobehaviour<CUIManager>.Instance.get_component<CCoinUI>().refresh_coin(user_coin + coin);
			yield return null;
		}

		// Sets the final total (for example, a 120 reward plus a 300 bonus shows 420) and then
		// refreshes the coin bar from the account.
		this.label_coin.text = CGameUtility.convert_to_comma(before_bonus_coin + to);
		CSingletonMonobehaviour<CGameManager>.Instance.add_bonus_reward();
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CCoinUI>().refresh_coin();
	}

	void on_backbutton(){
		CExitUI.show();
	}

	/// <summary>
	/// The counter is static, so it counts across all game-over screens: calls 1 and 2 raise it to
	/// 2, which resets it and shows an interstitial.
	/// </summary>
	static int gameover_count = 0;

	public static void show(){
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.GAME_RESULT);
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.COIN);
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CCoinUI>().refresh_coin();
		CSingletonMonobehaviour<CAdMobManager>.Instance.ShowBanner();

		gameover_count++;
		if (gameover_count >= 2) {
			gameover_count = 0;

			if (Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.OSXEditor) {
				Debug.Log("==================== Show large banner ====================");
			} else {
				CSingletonMonobehaviour<CAdMobManager>.Instance.ShowInterstitial();
			}
		}
	}
}
