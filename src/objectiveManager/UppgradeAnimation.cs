/*
 * While started is true, grows the object's scale by adding yCurve at the elapsed time to each
 * axis of the scale captured in Start; LevelManager sets started.
 */
using UnityEngine;

namespace objectiveManager {
    public class UppgradeAnimation : MonoBehaviour {
        public AnimationCurve yCurve;
        Vector3 originalScale;
        Rigidbody2D body;
        float timeElapsed;
        public bool started;
        Vector2 startposition;
        public bool animDelay;
        void Start() {
            started = false;
            originalScale = transform.localScale;

        }
        void Awake() {
            body = GetComponent<Rigidbody2D>();
        }

        void StartAnimation(){
            animDelay = false;
        }
        void FixedUpdate() {
            if (started) {
                // Inside FixedUpdate, Time.deltaTime is the fixed step. Turning started off keeps
                // the current scale and the elapsed time.
                timeElapsed += Time.deltaTime;
                transform.localScale = new Vector3(originalScale.x + yCurve.Evaluate(timeElapsed), originalScale.y + yCurve.Evaluate(timeElapsed), originalScale.z + yCurve.Evaluate(timeElapsed));
            }
        }
    }
}
