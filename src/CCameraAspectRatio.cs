/*
 * Fits the main camera viewport to the fixed target aspect once at start, centering it between
 * bars.
 */
using UnityEngine;

public class CCameraAspectRatio : MonoBehaviour
{

	float targetaspect = ResolutionDefine.FIXED_WIDTH / ResolutionDefine.FIXED_HEIGHT;

	void Start()
	{
		float windowaspect = (float)Screen.width / (float)Screen.height;
		
		float scaleheight = windowaspect/ targetaspect;
		
		// Narrower windows shrink the height: a target of 1.6 and a window of 1.2 give height 0.75
		// at y 0.125; wider windows shrink the width the same way.
		if (scaleheight < 1.0f)
		{
			Rect rect = Camera.main.rect;
			
			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
			
			Camera.main.rect = rect;
		}
		else
		{
			float scalewidth = 1.0f / scaleheight;
			
			Rect rect = Camera.main.rect;
			
			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;
			
			Camera.main.rect = rect;
		}
	}
}
