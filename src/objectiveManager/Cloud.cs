/*
 * Drifts a cloud at a randomized speed and destroys it after a set lifetime; until Reinstance is
 * called, speed stays zero and nothing schedules its removal.
 */
using UnityEngine;

namespace objectiveManager
{
    public class Cloud : MonoBehaviour
    {
        float lifetime;
        float speed;

        Rigidbody2D rb;

        void Start()
        {
            rb = GetComponent<Rigidbody2D>();
        }

        void Update()
        {
            // Falls at half its horizontal speed, so a speed of 4 moves (4, -2).
            rb.velocity = new Vector2(speed, -speed/2);
        }

        public void Reinstance(float cloudSpeed, float newLifetime)
        {
            lifetime = newLifetime;
            // A cloudSpeed of 4 becomes between 2 and 6.
            speed = cloudSpeed * Random.Range(0.5f, 1.5f);
            Invoke("DestroyCloud", lifetime);
        }

        void DestroyCloud()
        {
            Destroy(gameObject);
        }

    }
}
