/*
 * Empty component: its Start does nothing when attached.
 */
using UnityEngine;

public class UnityAnalyticsIntegration : MonoBehaviour {
	void Start() {
	}
}
