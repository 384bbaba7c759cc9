/*
 * Plays a sprite-sheet animation by setting the material's texture offset and scale over a grid of
 * uvAnimationTileX by uvAnimationTileY frames at framesPerSecond. Start and OnEnable both hide the
 * renderer for m_begin_time seconds, reset the frame clock and call play, which restarts the
 * per-frame play_loop. Looping sheets wrap around, while a non-looping sheet hides after its last
 * frame. stop parks the object far above its start and hides it.
 */
using UnityEngine;
using System.Collections;

public class CSSpriteAni_mirotra_nocam : MonoBehaviour
{
	public int uvAnimationTileX = 24;
	public int uvAnimationTileY = 1;
	public float framesPerSecond = 10.0f;
	public bool m_bLoop = true;

	private float m_init_time;
	public float m_begin_time;
	private int m_nIndex;
	private float m_fTime;

	private Camera gui_cam;
	private Vector3 original_position;

	private void Awake()
	{
		this.gui_cam = Camera.main;	
		this.original_position = gameObject.transform.position;
	}

	IEnumerator Start()
	{
		GetComponent<Renderer>().enabled = false;
		yield return new WaitForSeconds(m_begin_time);

		m_fTime = Time.time;
		m_init_time = Time.time;
		GetComponent<Renderer>().enabled = true;
		calc_frame();

		play();
	}

	void OnEnable()
	{
		StartCoroutine(pre_start());
	}

	IEnumerator pre_start()
	{
		GetComponent<Renderer>().enabled = false;
		yield return new WaitForSeconds(m_begin_time);
		m_fTime = Time.time;

		play();
	}

	IEnumerator play_loop()
	{
		while (true)
		{
			this.calc_frame();
			yield return 0;
		}
	}

	public void play()
	{
		this.GetComponent<Renderer>().enabled = true;

		// Stops any earlier loop first, so repeated play calls never leave two loops writing the
		// offset.
		StopAllCoroutines();
		StartCoroutine(play_loop());
	}

	public void stop()
	{
		var pos = this.original_position;
		pos.y = 10000;
		gameObject.transform.position = pos;

		this.GetComponent<Renderer>().enabled = false;
		this.StopAllCoroutines();
	}

	private void calc_frame()
	{
		if (m_bLoop)
		{
			// Example with 24x1 tiles at 10 fps: 2.5 s gives index 25, which wraps to 1, so uIndex
			// is 1, vIndex is 0 and offset x is 1/24.
			int index = (int)((Time.time - m_fTime) * framesPerSecond);
			index = index % (uvAnimationTileX * uvAnimationTileY);

			Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
			int uIndex = index % uvAnimationTileX;
			int vIndex = index / uvAnimationTileX;

			// Rows are counted from the top while UV origin is at the bottom, so row 0 starts at 1
			// - size.y.
			Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);

			GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
			GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
		}
		else
		{
			int index = (int)((Time.time - m_fTime) * framesPerSecond);
			// Past the last frame the renderer is disabled, but play_loop keeps running.
			if (index > (uvAnimationTileX * uvAnimationTileY) - 1)
			{
				GetComponent<Renderer>().enabled = false;
			}
			else
			{
				index = index % (uvAnimationTileX * uvAnimationTileY);

				Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
				int uIndex = index % uvAnimationTileX;
				int vIndex = index / uvAnimationTileX;

				Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);

				GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
				GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
			}
		}
	}
}
