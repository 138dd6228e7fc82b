using UnityEngine;

namespace PlayerControls
{
    /// <summary>
    /// A* search node; FCost = gCost + hCost, e.g. g 3 and h 4 give 7. Parent links trace the path
    /// back.
    /// </summary>
    public class Node
    {
        // a* algorithm 

        public bool isWall;
        public float hCost; // estimated cost of dest to current
        public float gCost; // cost of start to current
        public Vector2 position;
        public float FCost
        {
            get
            {
                return hCost + gCost;
            }
        }

        public Node parent;

        public Node(bool a_Wall, float a_hCost, float a_gCost, Vector2 a_posistion)
        {
            isWall = a_Wall;
            hCost = a_hCost;
            gCost = a_gCost;
            position = a_posistion;
        }

    }
}
