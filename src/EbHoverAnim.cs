using UnityEngine;
//Script intentially written in a way to eliminate weird initial frame corrections
[RequireComponent(typeof(Rigidbody2D))]
public class EbHoverAnim : MonoBehaviour {
    public AnimationCurve yCurve;
    public GameObject eb_Parent;
	Rigidbody2D body;
	float timeElapsed;
	bool started;

    Vector2 startposition;
	public bool animDelay;

	// Use this for initialization
	void Awake () {
		body=GetComponent<Rigidbody2D>();
	}
    //only initiate animation after EB is picked up and thrown
	void StartAnimation()
	{
		animDelay = false;
	}

	/// <summary>
	/// Waits while animDelay is set, then starts the curve from time zero.
	/// </summary>
	void FixedUpdate () {
		if(!started)
		{
			if(animDelay)
			{
				// Invoke is queued on every physics step while animDelay stays true, so several
				// calls can be pending.
				Invoke("StartAnimation", 0.1f);
			}
			else if (!animDelay)
			{
				started = true;
				timeElapsed = 0;
			}
		}else
		{
			timeElapsed+=Time.deltaTime;
            startposition = eb_Parent.transform.position;
			// Follows the parent each step, with the curve giving only the vertical offset.
			body.MovePosition(new Vector2 (startposition.x, startposition.y+yCurve.Evaluate(timeElapsed)));
		}
	}
}
