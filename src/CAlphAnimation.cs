/*
 * Fades a material's alpha through keyframes. time and alpha are parallel arrays, and each
 * neighbouring pair is one linearly interpolated segment, so at least two keys are needed. The
 * alpha is written to _TintColor when the material has that property, otherwise to the shared
 * material's color. With loop set, the sequence restarts after a one-frame pause.
 */
using UnityEngine;
using System.Collections;

public class CAlphAnimation : MonoBehaviour
{
	public float[] time;
	public float[] alpha;
	public bool loop = false;

	private bool use_tintcolor = false;

	public int materialIndex = 0;

	private void OnEnable()
	{
		StartCoroutine(render());
	}

	IEnumerator render()
	{
		if (gameObject.GetComponent<Renderer>().materials[materialIndex].HasProperty("_TintColor")) { use_tintcolor = true; }
		else { use_tintcolor = false; }

		while (true)
		{
			yield return StartCoroutine(draw_once());
			if (loop == false) break;

			yield return 0;
		}
	}

	IEnumerator draw_once()
	{
		var prev_time = 0f;

		for (int i = 0; i < (time.Length - 1); i++)
		{
			var elapsed_time = time[i + 1] - time[i];
			// Gives the rate per second. For example, keys at 0.5 and 1.5 give elapsed_time 1 and
			// duration 1, so after 0.25 s the lerp factor is 0.25.
			var duration = 1 / elapsed_time;

			prev_time = Time.time;
			while (true)
			{
				var from = alpha[i];
				var to = alpha[i + 1];
				var val = Mathf.Lerp(from, to, duration * (Time.time - prev_time));

				if (use_tintcolor)
				{
					Color color = gameObject.GetComponent<Renderer>().materials[materialIndex].GetColor("_TintColor");
					color.a = val;
					gameObject.GetComponent<Renderer>().materials[materialIndex].SetColor("_TintColor", color);
				}
				else
				{
					Color color = gameObject.GetComponent<Renderer>().sharedMaterials[materialIndex].color;
					color.a = val;
					gameObject.GetComponent<Renderer>().sharedMaterials[materialIndex].color = color;
				}
				// The segment ends after a frame that wrote its target alpha.
				if ((Time.time - prev_time) >= elapsed_time) break;
				yield return 0;
			}
		}
	}
}
