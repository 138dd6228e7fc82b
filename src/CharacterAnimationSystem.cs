/*
 * Each frame, reads the facing angle from the PlayerMove on this object and shows the matching one
 * of eight direction sprites. The sprite goes on a separate renderer found by the object name
 * "Screen". Each direction also sets the renderer's sorting order, and most set its horizontal
 * flip. These settings persist until a later angle matches, so Up and Down keep whatever flip the
 * previous direction left.
 */
using UnityEngine;
using PlayerControls;

/*
 * Responsible for swapping the player's sprite to
 * match the current movement angle.
 * 
 */
public class CharacterAnimationSystem : MonoBehaviour
{
    PlayerMove playerMove;
    Animator playerAnimator;
    SpriteRenderer spriteRenderer;

    public GameObject theSprite;

    public Sprite eb_Up;
    public Sprite eb_Down;
    public Sprite eb_Up_Right;
    public Sprite eb_Up_Left;
    public Sprite eb_Down_Right;
    public Sprite eb_Down_Left;
    public Sprite eb_Right;
    public Sprite eb_Left;

    void Start()
    {
        playerAnimator = GetComponent<Animator>();
        playerMove = GetComponent<PlayerMove>();
        // The renderer comes from the scene object named "Screen", not from this object, and that
        // object must exist when Start runs.
        spriteRenderer = GameObject.Find("Screen").GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        AnimatePlayer();
    }

   
    void AnimatePlayer()
    {
        // Exact float matches; an angle outside these eight values keeps the last sprite.
        if (playerMove.angle == 90)
        {
            spriteRenderer.sprite = eb_Up;
            // Upward facings use sorting order 3 and all other facings use 5, so the sprite draws
            // lower while facing away.
            spriteRenderer.sortingOrder = 3;
        }
        else if (playerMove.angle == 27)
        {
            spriteRenderer.sprite = eb_Up_Right;
            // All three right-facing cases set flipX to true, and the left-facing cases clear it.
            spriteRenderer.flipX = true;
            spriteRenderer.sortingOrder = 3;
        }
        else if (playerMove.angle == -27)
        {
            spriteRenderer.sprite = eb_Down_Right;
            spriteRenderer.sortingOrder = 5;
            spriteRenderer.flipX = true;
        }
        else if (playerMove.angle == 0)
        {
            spriteRenderer.sprite = eb_Right;
            spriteRenderer.flipX = true;
            spriteRenderer.sortingOrder = 5;
        }
        else if (playerMove.angle == -90)
        {
            spriteRenderer.sprite = eb_Down;
            spriteRenderer.sortingOrder = 5;
        }
        else if (playerMove.angle == 153)
        {
            spriteRenderer.sprite = eb_Up_Left;
            spriteRenderer.flipX = false;
            spriteRenderer.sortingOrder = 3;
        }
        else if (playerMove.angle == 180)
        {
            spriteRenderer.sprite = eb_Left;
            spriteRenderer.flipX = false;
            spriteRenderer.sortingOrder = 5;
        }
        else if (playerMove.angle == -153)
        {
            spriteRenderer.sprite = eb_Down_Left;
            spriteRenderer.flipX = false;
            spriteRenderer.sortingOrder = 5;
        }



    }
}
