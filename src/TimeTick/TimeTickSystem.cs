/*
 * Counts fixed-length ticks from frame time and raises a static OnTick event with the running tick
 * number. Plant managers subscribe to that event for their per-tick changes.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TimeTick
{
    /*
     * Time control for all player facing logic
     */
    public class TimeTickSystem : MonoBehaviour
    {
        public class OnTickEventArgs : EventArgs
        {
            public int tick;
        }

        private int tick;

        public static event EventHandler<OnTickEventArgs> OnTick;

        public float tickTimerMax = 1f;
        private float tickTimer;

        private void Awake()
        {
            tick = 0;
        }

        private void Update()
        {
            tickTimer += Time.deltaTime;
            if (tickTimer >= tickTimerMax)
            {
                // Relies on Unity's implicit bool conversion for GameObject. A missing "Mother
                // Plant" only logs and does not stop ticking.
                if (GameObject.Find("Mother Plant") == false)
                {
                    Debug.Log("GameOver");
                }

                // Subtracting keeps the overshoot: with tickTimerMax 1 and a timer of 1.02, the
                // next tick starts from 0.02. Only one tick fires per frame, however long the
                // frame was.
                tickTimer -= tickTimerMax;
                tick++;
                if(OnTick!= null)
                {
                   OnTick(this, new OnTickEventArgs{ tick = tick });
                 }
            }
        }
    }

}
