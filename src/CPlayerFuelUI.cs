/*
 * Drives the fuel bar: update_fuel moves the slider toward remain / total using a step of
 * Time.deltaTime * 3 on each call, while reset_fuel sets it at once.
 */
using UnityEngine;
using DG.Tweening;

public class CPlayerFuelUI : MonoBehaviour {
	UISlider slider_fuel;

	void Awake(){
		this.slider_fuel = GetComponent<UISlider>();
		CGameEventNotifier.update_fuel += this.update_fuel;
		CGameEventNotifier.reset_fuel += this.reset_fuel;
	}

	void update_fuel(float remain, float total){
		var amount = remain / total;
		this.slider_fuel.value = EasingUtil.linear(this.slider_fuel.value, amount, Time.deltaTime * 3f);
	}

	void reset_fuel(float remain, float total){
		var amount = remain / total;
		this.slider_fuel.value = amount;
	}
}
