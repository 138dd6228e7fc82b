using UnityEngine;


// class to manage the player's movement controlled by arrow keys
// recongizes boundaries for feasable movement


namespace PlayerControls
{
    /// <summary>
    /// Keyboard movement within trigger areas tagged Movable; leaving one stops new velocity from
    /// being set and freezes sprite facing.
    /// </summary>
    public class PlayerMovement : MonoBehaviour
    {
        public float moveSpeed = 5f;

        private bool withinBounds;

        public SpriteRenderer sprite;

        private Rigidbody2D rb;
        private bool inputEnabled;




        // Start is called before the first frame update
        void Start()
        {
            withinBounds = true;
            inputEnabled = true;
            rb = GetComponent<Rigidbody2D>();
        }

        // Update is called once per frame
        void Update()
        {

            if (withinBounds == true && inputEnabled == true)
            {
                float horizontalMovement = Input.GetAxisRaw("Horizontal");
                float verticalMovement = Input.GetAxisRaw("Vertical");
                // Lerp by 0.8 from zero just scales the axis, e.g. full input at speed 5 gives
                // velocity 4.
                rb.velocity = new Vector2(Mathf.Lerp(0, Input.GetAxis("Horizontal") * moveSpeed, 0.8f), Mathf.Lerp(0, Input.GetAxis("Vertical") * moveSpeed, 0.8f));
            }

            // Zero velocity keeps the last facing; flipX true means moving right.
            if (rb.velocity.x < 0 && withinBounds == true)
            {
                sprite.flipX = false;
            }
            else if (rb.velocity.x > 0 && withinBounds == true)
            {
                sprite.flipX = true;
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.tag == "Movable")
            {
                withinBounds = true;
            }
        }

        /// <summary>
        /// Exiting any Movable trigger clears the flag and stops the body, even if still inside
        /// another overlapping one.
        /// </summary>
        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.tag == "Movable")
            {
                withinBounds = false;
                rb.velocity = Vector2.zero;
            }
        }

        public void ToggleInput()
        {
            if (inputEnabled == true)
            {
                inputEnabled = false;
            }
            else
            {
                inputEnabled = true;
            }
        }

        public void InputTrue()
        {
            inputEnabled = true;
        }

        public void InputFalse()
        {
            inputEnabled = false;
        }

    }
}
