/*
 * After m_begin_time seconds from enabling, scrolls one material's texture offset at
 * uvAnimationRate per second and spins the object around an axis built from the three rotation
 * flags at speed degrees per second. Both effects pause while the renderer is disabled, but the
 * offset keeps accumulating. Disabling stops the coroutines and resets the offset to zero.
 */
using UnityEngine;
using System.Collections;

public class ScrollingUVs_Spinning_start_time : MonoBehaviour 
{
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";

	Vector2 uvOffset = Vector2.zero;

	[SerializeField] bool rotation_forward;
	[SerializeField] bool rotation_right;
	[SerializeField] bool rotation_up;

	public int materialIndex;
	public float speed;

	private Renderer renderer;
	private Material cache_mat;

	public float m_begin_time;

	private void Awake()
	{
		this.renderer = GetComponent<Renderer>();
		// The per-renderer material is taken once here, so changing materialIndex after Awake has
		// no effect.
		this.cache_mat = this.renderer.materials[materialIndex];
	}

	private void OnEnable()
	{
		this.StopAllCoroutines();
		this.StartCoroutine(begin());
	}

	private void OnDisable()
	{
		StopAllCoroutines();
		cache_mat.SetTextureOffset(textureName, Vector2.zero);
	}

	private IEnumerator begin()
	{
		this.uvOffset = Vector2.zero;
		this.cache_mat.SetTextureOffset( textureName, this.uvOffset);		
		this.transform.Rotate(Vector3.forward, 0);

		yield return new WaitForSeconds(this.m_begin_time);

		this.StartCoroutine(this.play());
	}

	IEnumerator play()
	{
		float x = rotation_right ? 1 : 0;
		float y = rotation_up ? 1 : 0;
		float z = rotation_forward ? 1 : 0;

		// For example, setting right and forward gives the axis (1, 0, 1).
		var axis = new Vector3(x, y, z);

		while (true)
		{
			uvOffset += (uvAnimationRate * Time.deltaTime);
			if (renderer.enabled)
			{			
				cache_mat.SetTextureOffset(textureName, uvOffset);			 
				transform.Rotate(axis, Time.deltaTime * speed);
			}

			yield return null;
		}
	}
}
