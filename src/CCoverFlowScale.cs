/*
 * Tweens a target's scale between the scale captured on first start and that scale multiplied per
 * axis by max_size, e.g. a base of 1 and a max_size of 1.2 grow it to 1.2. OnDisable resets the
 * NGUI TweenScale to the base and stops it.
 */
using UnityEngine;

public class CCoverFlowScale : MonoBehaviour {
	public	Transform	tweenTarget;
	public	Vector3		max_size = new Vector3(1.2f, 1.2f, 1.2f);
	public	float		duration = .2f;

	Vector3	mScale;
	bool	mStarted;

	void Start ()
	{
		if (!mStarted)
		{
			mStarted = true;

			if (tweenTarget == null)
			{
				tweenTarget = transform;
			}
			mScale = tweenTarget.localScale;
		}
	}

	void OnDisable ()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenScale tween = tweenTarget.GetComponent<TweenScale>();

			if (tween != null)
			{
				tween.value = mScale;
				tween.enabled = false;
			}
		}
	}

	public void change_scale(bool play_direction)
	{
		if (enabled)
		{
			// if this is called before Start(), mStarted == false
			if (!mStarted)
			{
				Start();
			}

			TweenScale tween = TweenScale.Begin(tweenTarget.gameObject, duration, play_direction? Vector3.Scale(mScale, max_size) : mScale);
			tween.method = UITweener.Method.EaseInOut;
		}
	}
}
