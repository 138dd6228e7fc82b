// Stand-in for the Unity engine (not the engine): 2D colliders, bodies and queries, the grid and the camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box around the object's position plus offset; scale and rotation are not applied.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal Vector2 center => (Vector2)transform.position + offset;

        internal float DistanceTo(Vector2 point)
        {
            Vector2 c = center;
            float dx = Math.Max(Math.Abs(point.x - c.x) - size.x / 2, 0), dy = Math.Max(Math.Abs(point.y - c.y) - size.y / 2, 0);
            return MathF.Sqrt(dx * dx + dy * dy);
        }

        internal bool Overlaps(BoxCollider2D other) =>
            Math.Abs(center.x - other.center.x) < (size.x + other.size.x) / 2 && Math.Abs(center.y - other.center.y) < (size.y + other.size.y) / 2;
    }

    /// <summary>No gravity and no collisions: velocity moves the object each physics step; triggers are reported to the body's object.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        Vector2? moveTo;
        List<Collider2D> touching = new List<Collider2D>();

        public void MovePosition(Vector2 position) => moveTo = position;

        internal void Step(float deltaTime)
        {
            Vector3 p = transform.position;
            Vector2 next = moveTo ?? (Vector2)p + velocity * deltaTime;
            transform.position = new Vector3(next.x, next.y, p.z);
            moveTo = null;
        }

        internal void Triggers()
        {
            var own = GetComponent<BoxCollider2D>();
            if (own == null || !own.enabled) return;
            var now = Physics2D.Colliders(~0).Where(c => c.isTrigger && c.gameObject != gameObject && own.Overlaps(c)).ToList<Collider2D>();
            foreach (Collider2D c in now.Except(touching)) Engine.SendAll(gameObject, "OnTriggerEnter2D", c);
            foreach (Collider2D c in touching.Except(now)) Engine.SendAll(gameObject, "OnTriggerExit2D", c);
            touching = now;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics2D
    {
        internal static IEnumerable<BoxCollider2D> Colliders(int layerMask) =>
            Engine.Active().Where(g => (layerMask & 1 << g.layer) != 0).SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled);

        internal static void Step(float deltaTime)
        {
            var bodies = Engine.Active().SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList();
            bodies.ForEach(b => b.Step(deltaTime));
            bodies.ForEach(b => b.Triggers());
        }

        /// <summary>The scripts cast zero-length rays, a point test: the first collider on the masked layers that holds the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            new RaycastHit2D { collider = Colliders(layerMask).FirstOrDefault(c => c.DistanceTo(origin) == 0) };

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => c.DistanceTo(point) <= radius).ToArray<Collider2D>();
    }

    /// <summary>A rectangular 2D grid at its object's origin: cell = floor(local / cellSize), centre = (cell + 0.5) * cellSize; z is not used.</summary>
    public class Grid : Behaviour
    {
        public Vector3 cellSize = new Vector3(1, 1, 0);

        public Vector3Int LocalToCell(Vector3 localPosition) =>
            new Vector3Int((int)MathF.Floor(localPosition.x / cellSize.x), (int)MathF.Floor(localPosition.y / cellSize.y), 0);

        public Vector3 GetCellCenterLocal(Vector3Int cellPosition) => new Vector3((cellPosition.x + 0.5f) * cellSize.x, (cellPosition.y + 0.5f) * cellSize.y, 0);
    }

    /// <summary>An orthographic camera; screen points are pixels from the lower left.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1920, pixelHeight = 1080;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        Vector2 Extent => new Vector2(2 * orthographicSize * pixelWidth / pixelHeight, 2 * orthographicSize);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / Extent.x + 0.5f, (position.y - c.y) / Extent.y + 0.5f, position.z - c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / pixelWidth - 0.5f) * Extent.x, c.y + (position.y / pixelHeight - 0.5f) * Extent.y, c.z + position.z);
        }
    }
}
