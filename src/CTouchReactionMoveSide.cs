/*
 * Touch reaction that pushes the object sideways, away from the line x = 0. on_touch starts a
 * coroutine that turns off the collider, so the object can't be touched again. The coroutine then
 * sets the rigidbody's x from the inspector curve for duration seconds.
 */
using UnityEngine;
using System.Collections;

public class CTouchReactionMoveSide : MonoBehaviour, ITouchReaction
{
    /// <summary>
    /// The curve value at normalized time, times power and direction, gives the x offset from the
    /// start position.
    /// </summary>
    [SerializeField]
    private AnimationCurve curve;

    /// <summary>
    /// Seconds the curve movement lasts; set in the inspector.
    /// </summary>
    [SerializeField]
    private float duration = 0.3f;

    void ITouchReaction.on_touch(float power)
    {
	StartCoroutine(routine_move_by_curve(power));
    }

    private IEnumerator routine_move_by_addforce(float power)
    {
	GetComponent<Collider>().enabled = false;
	
	// -- 실험 2
	Rigidbody body = GetComponent<Rigidbody>();
	body.isKinematic = false;

	float speed = 5.0f*power;
	float dir = 1.0f;
	// Objects left of x = 0 move left, all others move right.
	if (body.position.x < 0)
	    dir = -1.0f;
	body.AddForce(Vector3.right*dir*speed, ForceMode.Impulse);

	float duration = 0.5f*power;
	// Wait is 0.5·power divided by 5·power, so it is 0.1 seconds for any nonzero power; then the
	// body is stopped and made kinematic again.
	yield return new WaitForSeconds(duration/speed);
	body.velocity = Vector3.zero;
	body.isKinematic = true;
    }

    private IEnumerator routine_move_by_tweening(float power)
    {
	GetComponent<Collider>().enabled = false;

	// -- 실험 1
	Rigidbody body = GetComponent<Rigidbody>();

	float dir = 1.0f;
	if (body.position.x < 0)
	    dir = -1.0f;

	float duration = 0.3f;
	float begin = Time.time;
	float elapsed_time = 0.0f;
	float from = body.position.x;
	// Target is 1.1 units outward, reached with a spring ease over 0.3 seconds.
	float to = (from + 1.1f*dir);
	while (elapsed_time < duration)
	{
	    elapsed_time = Time.time-begin;
	    Vector3 pos = body.position;
	    pos.x = EasingUtil.spring(from, to, (elapsed_time/duration));
	    body.position = pos;
	    
	    yield return null;
	}
    }

    private IEnumerator routine_move_by_curve(float power)
    {
	GetComponent<Collider>().enabled = false;

	Rigidbody body = GetComponent<Rigidbody>();

	float dir = 1.0f;
	if (body.position.x < 0)
	    dir = -1.0f;

	float begin = Time.time;
	float elapsed_time = 0.0f;
	float from = body.position.x;
	while (elapsed_time < duration)
	{
	    elapsed_time = Time.time-begin;
	    Vector3 pos = body.position;
	    // With from 2, power 1, direction +1 and a curve value of 1, x becomes 3.
	    pos.x = from+curve.Evaluate(elapsed_time/duration)*power*dir;
	    body.position = pos;
	    
	    yield return null;
	}
    }
}
