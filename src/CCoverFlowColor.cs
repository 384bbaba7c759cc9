/*
 * Swaps the shader on every material of the first Renderer found under this object. That renderer
 * is looked up lazily, in Start or on the first change_color call.
 */
using UnityEngine;

public class CCoverFlowColor : MonoBehaviour {
	public enum COLOR_TYPE : byte
	{
		BASIC,
		GRAY,
	}

	new Renderer	renderer;

	bool	mStarted;

	void Start ()
	{
		if (!mStarted)
		{
			mStarted = true;

			if (renderer == null)
			{
				renderer = GetComponentInChildren<Renderer>();
			}
		}
	}

	public void change_color(COLOR_TYPE type, string shader_name)
	{
		if (enabled)
		{
			// if this is called before Start(), mStarted == false
			if (!mStarted)
			{
				Start();
			}

			for (int i = 0, count = renderer.materials.Length; i < count; ++i)
			{
				renderer.materials[i].shader = Shader.Find(shader_name);
			}
		}
	}
}
