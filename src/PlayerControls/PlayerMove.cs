/*
 * Moves the player across a grid toward a marker cell by following a list of cell centers built by
 * a greedy stepping search, and can fire a named action when the walk ends. A move starts in one
 * of two ways: SetPath reads the mouse, while SetPath(Vector3) and moveAction take a world
 * position. Each of these calls GetPath, which places the marker through PlaceMarker and returns
 * the cells. Update then calls MovePlayer every frame until the player reaches the marker. path,
 * endPoint, pointIndex and the marker are shared state that each new move overwrites.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlayerControls {
    public class PlayerMove : MonoBehaviour {
        audioManager.AudioManager audioManager;
        /// <summary>
        /// Layer mask passed to the point raycasts in PlaceMarker and OnGround.
        /// </summary>
        int ground = 512;
        /// <summary>
        /// Layer mask for the overlap check in isOccupied.
        /// </summary>
        int interactableLayer = 1024;
        /// <summary>
        /// Hidden scene object whose position is the snapped goal cell; the player counts as
        /// arrived when its own position equals this one.
        /// </summary>
        Transform positionMarker;
        PlayerActions pickupScrip;
        GameObject targetToInvoke;
        Vector2[] path;
        public float angle;
        /// <summary>
        /// Index in path where walking stops: the path length for SetPath, one less for moveAction.
        /// </summary>
        int endPoint;
        Grid grid;
        string actionToInvoke;

        Vector3 target;
        int pointIndex;
        public float speed;
        bool inputEnabled = true;
        void Start() {
            audioManager = GameObject.Find("AudioManager").GetComponent<audioManager.AudioManager>();
            // The marker starts on the player, so Update does nothing until a path moves it.
            positionMarker = new GameObject("positionMarker").transform;
            grid = GameObject.FindGameObjectWithTag("Grid").GetComponent<Grid>();
            pickupScrip = GetComponent<PlayerActions>();
            positionMarker.position = transform.position;
        }
        void Update() {
            if (positionMarker.position != transform.position) {
                MovePlayer();
            }
        }
        void MovePlayer() {
            // Distance for this frame; for example, speed 2 at 0.02 seconds per frame gives 0.04
            // units.
            float step = speed * Time.deltaTime;

            if (transform.position != positionMarker.position) {
                if (pointIndex < endPoint) {
                    // angle is refreshed toward the current waypoint before moving, so it follows
                    // the direction of travel.
                    angle = AngleBetweenVector2(transform.position, path[pointIndex]);
                    transform.position = Vector2.MoveTowards(transform.position, path[pointIndex], step);
                    // MoveTowards lands exactly on the waypoint once it is within one step, so
                    // this equality advances to the next waypoint.
                    if (new Vector2(transform.position.x, transform.position.y) == path[pointIndex]) {
                        pointIndex++;
                    }

                }
                else {
                    // A target object gets the action by SendMessage. Both fields are cleared so
                    // the action fires once, and clearing actionToInvoke here keeps the next
                    // branch from firing as well.
                    if (targetToInvoke != null && actionToInvoke != null) {
                        targetToInvoke.SendMessage(actionToInvoke);
                        actionToInvoke = null;
                        targetToInvoke = null;
                    }
                    if (actionToInvoke != null) {
                        // With no target, the action is called by name on PlayerActions after 0.1
                        // seconds; PlaceMarker(Vector3) cancels it if a new move starts first.
                        pickupScrip.Invoke(actionToInvoke, 0.1f);
                        actionToInvoke = null;
                    }

                }
            }
        }
        public void SetPath() {
            path = GetPath();
            // The whole path is walked, ending on the marker cell.
            endPoint = path.Length;
        }
        public void SetPath(Vector3 endPos) {
            path = GetPath(endPos);
            endPoint = path.Length;
        }
        void PlaceMarker() {
            // Restarts walking from the first waypoint of the path about to be built.
            pointIndex = 0;
            Vector3 target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero direction and zero distance make this a point test for a ground collider
            // under the cursor.
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(target.x, target.y), Vector2.zero, 0, ground);


            // If the point is not on a Movable collider, the marker stays where it was, so the
            // path leads to the previous goal.
            if (hit.transform != null && hit.transform.tag == "Movable") {
                // Snap the marker to the center of a cell
                positionMarker.transform.localPosition = GetCellCenter(target);

            }
        }
        public void moveAction(Vector3 endPos, string action) {
            path = GetPath(endPos);
            // Stopping one waypoint short leaves the player on the cell before the target, and
            // then the action fires; a one-cell path gives 0 and fires without moving.
            endPoint = path.Length - 1;
            actionToInvoke = action;
            targetToInvoke = null;
        }
        public void moveAction(Vector3 endPos, string action, GameObject target) {
            path = GetPath(endPos);
            endPoint = path.Length - 1;
            actionToInvoke = action;
            targetToInvoke = target;
        }
        void PlaceMarker(Vector3 endPos) {
            // Cancels every pending Invoke on PlayerActions, including a delayed action left from
            // an earlier arrival.
            pickupScrip.CancelInvoke();

            pointIndex = 0;
            RaycastHit2D hit = Physics2D.Raycast(endPos, Vector2.zero, 0, ground);

            if (hit.transform != null && hit.transform.tag == "Movable") {

                // Snap the marker to the center of a cell
                positionMarker.transform.localPosition = GetCellCenter(endPos);
            }
        }
        public bool isOccupied(Vector2 pos) {
            // Checks a circle of radius 0.1; any Plant or Pickup collider there makes the cell
            // occupied, and no hits give false.
            Collider2D[] objectsInRadius = Physics2D.OverlapCircleAll(pos, 0.1f, interactableLayer);
            int gridCheckCounter = 0;
            foreach (Collider2D item in objectsInRadius) {
                if (item.tag == "Plant" || item.tag == "Pickup") {

                    gridCheckCounter++;
                }
            }
            if (gridCheckCounter > 0) {
                return true;
            }
            return false;

        }
        public Vector3 GetCellCenter(Vector3 target) {

            Vector3Int cell = grid.LocalToCell(target);
            // Adds a quarter of the cell size to the cell center; with a cell size of (1, 0.5, 1)
            // the offset is (0.25, 0.125, 0.25). Marker and path points both pass through here, so
            // they land on the same set of points.
            return grid.GetCellCenterLocal(cell) + grid.cellSize /4;
        }
        /// <summary>
        /// Greedy walk from the player's cell toward the marker. Each step moves 0.7 in x and 0.3
        /// in y toward it, or 0 on an axis already matched, and then snaps to a cell center. For
        /// example, a marker up and to the left gives a step of (-0.7, 0.3) before snapping.
        /// </summary>
        Vector2[] GetPath() {
            List<Vector2> path = new List<Vector2>();
            int stepCount = 0;
            float stepLengthX = 0;
            float stepLengthY = 0;
            Vector2 tile = GetCellCenter(transform.position);
            PlaceMarker();
            while (tile != new Vector2(positionMarker.position.x, positionMarker.position.y)) {

                if (tile.x < positionMarker.position.x) {
                    stepLengthX = 0.7f;
                }
                if (tile.x > positionMarker.position.x) {
                    stepLengthX = -0.7f;
                }
                if (tile.x == positionMarker.position.x) {
                    stepLengthX = 0;
                }
                if (tile.y < positionMarker.position.y) {
                    stepLengthY = 0.3f;
                }
                if (tile.y > positionMarker.position.y) {
                    stepLengthY = -0.3f;
                }
                if (tile.y == positionMarker.position.y) {
                    stepLengthY = 0;
                }
                // If the next cell is not Movable ground and the marker is higher, the upward step
                // grows to 0.6 to try a cell further up; in other cases the step is kept.
                if (!OnGround(GetCellCenter(tile + new Vector2(stepLengthX, stepLengthY)))) {
                    if (positionMarker.position.y > tile.y) {
                        stepLengthY += 0.3f;
                    }
                    if (positionMarker.position.y < tile.y) {
                        stepLengthY += 0;
                    }
                }
                tile += new Vector2(stepLengthX, stepLengthY);
                tile = GetCellCenter(tile);
                // Every snapped cell is recorded, including the last one, which equals the marker.
                path.Add(tile);
                stepCount++;
                // Stops after 1001 steps and returns the partial path, so an unreachable marker
                // cannot loop forever.
                if (stepCount > 1000) {
                    Debug.Log("Took too long to calculate path");
                    break;
                }
            }
            return path.ToArray();
        }
        /// <summary>
        /// Same walk as GetPath(), but the marker is placed from endPos instead of the mouse.
        /// </summary>
        Vector2[] GetPath(Vector3 endPos) {
            List<Vector2> path = new List<Vector2>();
            int stepCount = 0;
            float stepLengthX = 0;
            float stepLengthY = 0;
            Vector2 tile = GetCellCenter(transform.position);
            PlaceMarker(endPos);
            while (tile != new Vector2(positionMarker.position.x, positionMarker.position.y)) {

                if (tile.x < positionMarker.position.x) {
                    stepLengthX = 0.7f;
                }
                if (tile.x > positionMarker.position.x) {
                    stepLengthX = -0.7f;
                }
                if (tile.x == positionMarker.position.x) {
                    stepLengthX = 0;
                }
                if (tile.y < positionMarker.position.y) {
                    stepLengthY = 0.3f;
                }
                if (tile.y > positionMarker.position.y) {
                    stepLengthY = -0.3f;
                }
                if (tile.y == positionMarker.position.y) {
                    stepLengthY = 0;
                }
                if (!OnGround(GetCellCenter(tile + new Vector2(stepLengthX, stepLengthY)))) {
                    if (positionMarker.position.y > tile.y) {
                        stepLengthY += 0.3f;
                    }
                    if (positionMarker.position.y < tile.y) {
                        stepLengthY += 0;
                    }
                }
                tile += new Vector2(stepLengthX, stepLengthY);
                tile = GetCellCenter(tile);
                path.Add(tile);
                stepCount++;
                if (stepCount > 1000) {
                    Debug.Log("Took too long to calculate path");
                    break;
                }
            }
            return path.ToArray();
        }
        bool OnGround(Vector2 targetPos) {
            // Point test as in PlaceMarker; returns true only for a collider tagged Movable.
            RaycastHit2D hit = Physics2D.Raycast(targetPos, Vector2.zero, 0, ground);
            if (hit.transform == null || hit.transform.tag != "Movable") {
                return false;
            }
            else {
                return true;
            }
        }
        /// <summary>
        /// Returns a signed angle in degrees from +x, from -180 to 180, negative when the target is
        /// below. CharacterAnimationSystem reads it through the public angle to pick the sprite.
        /// </summary>
        int AngleBetweenVector2(Vector2 vec1, Vector2 vec2) {
            Vector2 diference = vec2 - vec1;
            // Vector2.Angle is unsigned, from 0 to 180, so the sign comes from the y comparison.
            // From (0,0) to (0,-1) it gives 90, times -1, so -90.
            float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
            return Mathf.RoundToInt(Vector2.Angle(Vector2.right, diference) * sign);
        }
        public void ToggleInput() {
            if (inputEnabled) {
                inputEnabled = false;
            }
            else {
                inputEnabled = true;
            }
        }
        public void InputTrue() {
            inputEnabled = true;
        }
        public void InputFalse() {
            inputEnabled = false;
        }
    }
}
