/*
 * Holds a set of assigned clips and exposes one public method per clip so other code can trigger
 * sound effects. The forward and back sounds play through the AudioSource on this GameObject at
 * 0.8 volume, so that component must be present. The other clips are played with PlayClipAtPoint,
 * which creates a temporary source at this object's position.
 */
using UnityEngine;

namespace audioManager
{
public class AudioManager : MonoBehaviour 
{
    public AudioClip forwardSound;
    public AudioClip backSound;
    public AudioClip eb_Confirm;
    public AudioClip eb_Sad;
    public AudioClip eb_Happy;
    public AudioClip eb_Victory;
    public AudioClip eb_Error;
    public AudioClip pick_Up;
    public AudioClip put_Down;
    public AudioClip watering_Splash;

	void Update ()
    {
        // Each frame the 5 key on the top row goes down, the sad clip plays once.
        if (Input.GetKeyDown (KeyCode.Alpha5))
        {
            EB_Sad ();
        }
	}

    public void PlayForwardSound ()
    {
        // GetComponent runs on every call, and PlayOneShot lets overlapping presses layer rather
        // than cut each other off.
        GetComponent<AudioSource> ().PlayOneShot (forwardSound, .8f);
    }

    public void PlayBackSound ()
    {
        GetComponent<AudioSource> ().PlayOneShot (backSound, .8f);
    }

    public void EB_Sad ()
    {
        // The sound is placed at where this object is when called and does not follow it
        // afterwards.
        AudioSource.PlayClipAtPoint (eb_Sad, this.transform.position);
    }

    public void EB_Victory ()
    {
        AudioSource.PlayClipAtPoint (eb_Victory, this.transform.position);
    }

    public void EB_Error ()
    {
        AudioSource.PlayClipAtPoint (eb_Error, this.transform.position);
    }

    public void EB_Happy ()
    {
        AudioSource.PlayClipAtPoint (eb_Happy, this.transform.position);
    }
    
    public void EB_Confirm ()
    {
        AudioSource.PlayClipAtPoint (eb_Confirm, this.transform.position);
    }

    public void Watering_Splash ()
    {
        AudioSource.PlayClipAtPoint (watering_Splash, this.transform.position);
    }

    public void Pick_Up ()
    {
        AudioSource.PlayClipAtPoint (pick_Up, this.transform.position);
    }

    public void Put_Down ()
    {
        AudioSource.PlayClipAtPoint (put_Down, this.transform.position);
    }
}
}
