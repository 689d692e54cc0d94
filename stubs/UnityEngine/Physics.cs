// Stand-in for the Unity engine: colliders, rays, rigidbodies, contacts, mouse messages, particles and the nav mesh.
// Plain on purpose: bounds are axis-aligned (rotation is ignored), bodies fall and rest on the first surface below their top (one started partly inside comes out on it), no solver.
// Rays skip triggers and the "Ignore Raycast" layer, as with Physics.queriesHitTriggers off.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody ? rigidbody.transform : collider?.transform;
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform => collider.attachedRigidbody ? collider.attachedRigidbody.transform : collider.transform;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Scenery", "Item" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        Rigidbody body; int bodyStamp = -1;
        public Rigidbody attachedRigidbody
        {
            get { if (bodyStamp != Engine.structure) { body = GetComponentInParent<Rigidbody>(); bodyStamp = Engine.structure; } return body; }
        }
        Bounds cached; int stamp = -1;
        public Bounds bounds
        {
            get
            {
                int s = transform.Stamp * 31 + Version;
                if (s != stamp) { cached = WorldBounds(); stamp = s; }
                return cached;
            }
        }
        internal virtual int Version => 0;
        internal abstract Bounds WorldBounds();
        internal bool Live => this && enabled && gameObject.activeInHierarchy;
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

        /// <summary>Distance along the ray to this collider; a ray that starts inside it passes through.</summary>
        internal virtual bool Cast(Ray ray, float max, out RaycastHit hit) => Physics.CastBox(bounds, ray, max, this, out hit);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds WorldBounds() => new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, size)));
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        internal override Bounds WorldBounds() => new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, new Vector3(radius * 2, height, radius * 2))));
    }

    /// <summary>Tests the mesh's triangles, bucketed on a grid over x and z so that rays over a large terrain stay quick.</summary>
    public class MeshCollider : Collider
    {
        const float Cell = 4;
        [SerializeField] Mesh mesh;
        Vector3[] world;
        Dictionary<(int, int), List<int>> grid;
        int builtFor = -1;
        public Mesh sharedMesh { get => mesh; set { mesh = value; builtFor = -1; } }
        internal override int Version => mesh ? mesh.version : 0;
        internal override Bounds WorldBounds()
        {
            return mesh && mesh.vertices.Length > 0 ? mesh.WorldBounds(transform.localToWorldMatrix) : new Bounds(transform.position, Vector3.zero);
        }
        static (int, int) Key(float x, float z) => ((int)Math.Floor(x / Cell), (int)Math.Floor(z / Cell));
        void Build()
        {
            var m = transform.localToWorldMatrix;
            world = mesh.vertices.Select(v => m.MultiplyPoint3x4(v)).ToArray();
            grid = new Dictionary<(int, int), List<int>>();
            var tris = mesh.triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = world[tris[i]], b = world[tris[i + 1]], c = world[tris[i + 2]];
                var lo = Key(Math.Min(a.x, Math.Min(b.x, c.x)), Math.Min(a.z, Math.Min(b.z, c.z)));
                var hi = Key(Math.Max(a.x, Math.Max(b.x, c.x)), Math.Max(a.z, Math.Max(b.z, c.z)));
                for (int x = lo.Item1; x <= hi.Item1; x++)
                    for (int z = lo.Item2; z <= hi.Item2; z++)
                    {
                        if (!grid.TryGetValue((x, z), out var list)) grid[(x, z)] = list = new List<int>();
                        list.Add(i);
                    }
            }
            builtFor = transform.Stamp * 31 + mesh.version;
        }
        internal override bool Cast(Ray ray, float max, out RaycastHit hit)
        {
            hit = default;
            if (!mesh || !Physics.Clip(bounds, ray, max, out float t0, out float t1)) return false;
            if (builtFor != transform.Stamp * 31 + mesh.version) Build();
            var seen = new HashSet<(int, int)>();
            float flat = (float)Math.Sqrt(ray.direction.x * ray.direction.x + ray.direction.z * ray.direction.z);
            float step = flat < 1e-6f ? float.MaxValue : Cell / 2 / flat, best = max;
            var tris = mesh.triangles;
            for (float t = t0; ; t += step)
            {
                var k = Key(ray.GetPoint(Math.Min(t, t1)).x, ray.GetPoint(Math.Min(t, t1)).z);
                for (int x = k.Item1 - 1; x <= k.Item1 + 1; x++)
                    for (int z = k.Item2 - 1; z <= k.Item2 + 1; z++)
                    {
                        if (!seen.Add((x, z)) || !grid.TryGetValue((x, z), out var list)) continue;
                        foreach (int i in list)
                        {
                            Vector3 a = world[tris[i]], b = world[tris[i + 1]], c = world[tris[i + 2]];
                            if (Triangle(ray, a, b, c, out float d) && d <= best)
                            {
                                best = d;
                                var n = Vector3.Cross(b - a, c - a).normalized;
                                hit = new RaycastHit { distance = d, point = ray.GetPoint(d), normal = Vector3.Dot(n, ray.direction) > 0 ? -n : n, collider = this };
                            }
                        }
                    }
                if (t >= t1 || best < t - 2 * Cell / Math.Max(flat, 1e-6f)) break;
            }
            return hit.collider != null;
        }
        static bool Triangle(Ray r, Vector3 a, Vector3 b, Vector3 c, out float t)
        {
            t = 0;
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(r.direction, e2);
            float det = Vector3.Dot(e1, p);
            if (Math.Abs(det) < 1e-9f) return false;
            Vector3 s = r.origin - a;
            float u = Vector3.Dot(s, p) / det;
            if (u < 0 || u > 1) return false;
            Vector3 q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(r.direction, q) / det;
            if (v < 0 || u + v > 1) return false;
            t = Vector3.Dot(e2, q) / det;
            return t > 0;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool useGravity = true, isKinematic, detectCollisions = true;
        public RigidbodyConstraints constraints;
        public Vector3 velocity, angularVelocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// Moves the transform at once, unlike Unity, which moves the body during the next physics
        /// step and interpolates a kinematic one.
        /// </summary>
        public void MovePosition(Vector3 target) => transform.position = target;
        /// <summary>
        /// Velocity changes at once instead of at the next physics step as in Unity, so the new
        /// velocity can be read right after the call.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            velocity += mode == ForceMode.Force ? force * (dt / mass) : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / mass : force;
        }
        /// <summary>
        /// Divides by mass where Unity uses the inertia tensor, and takes no ForceMode.
        /// </summary>
        public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * (Time.fixedDeltaTime / mass); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var away = position - explosionPosition;
            float falloff = explosionRadius > 0 ? Mathf.Clamp01(1 - away.magnitude / explosionRadius) : 1;
            AddForce(away.normalized * explosionForce * falloff);
        }

        internal Collider[] Own => GetComponentsInChildren<Collider>().Where(c => c.Live && c.attachedRigidbody == this).ToArray();

        /// <summary>Gravity and velocity move the body; it comes to rest on the collider below its top, and loses speed there.</summary>
        internal void Step(float dt)
        {
            if (isKinematic || !gameObject.activeInHierarchy) return;
            if (useGravity) velocity += Physics.gravity * dt;
            Vector3 pos = position, next = pos + velocity * dt;
            var own = Own;
            Bounds b = own.Length > 0 ? own[0].bounds : new Bounds(pos, Vector3.zero);
            foreach (var c in own) { b.Encapsulate(c.bounds.min); b.Encapsulate(c.bounds.max); }
            float pivotAboveBottom = pos.y - b.min.y;
            if (velocity.y <= 0 && detectCollisions
                && Physics.Cast(new Ray(new Vector3(next.x, b.max.y, next.z), Vector3.down), b.size.y + Math.Max(0, -velocity.y * dt) + 0.05f, c => c.attachedRigidbody != this, out var hit)
                && hit.point.y >= next.y - pivotAboveBottom)
            {
                next.y = hit.point.y + pivotAboveBottom;
                velocity = new Vector3(velocity.x * 0.9f, 0, velocity.z * 0.9f);
            }
            position = next;
            // Only the rotation flags are read, and any one of them stops all turning; the
            // FreezePosition flags are ignored, while Unity holds each frozen axis on its own.
            if ((constraints & RigidbodyConstraints.FreezeRotation) == 0 && angularVelocity.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
                angularVelocity *= 0.95f;
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Cast(ray, maxDistance, c => (layerMask & (1 << c.gameObject.layer)) != 0, out hitInfo);

        /// <summary>The nearest live, solid collider along the ray that the filter accepts.</summary>
        internal static bool Cast(Ray ray, float max, Func<Collider, bool> accept, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = max;
            foreach (var c in Engine.colliders.ToList())
                if (c.Live && !c.isTrigger && c.gameObject.layer != 2 && accept(c) && c.Cast(ray, best, out var h) && h.distance <= best)
                {
                    best = h.distance;
                    hitInfo = h;
                }
            return hitInfo.collider != null;
        }

        /// <summary>Where the ray enters and leaves the box (t0 is 0 when it starts inside).</summary>
        internal static bool Clip(Bounds b, Ray r, float max, out float t0, out float t1)
        {
            t0 = 0; t1 = max;
            for (int i = 0; i < 3; i++)
            {
                float o = i == 0 ? r.origin.x : i == 1 ? r.origin.y : r.origin.z, d = i == 0 ? r.direction.x : i == 1 ? r.direction.y : r.direction.z;
                float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
                float a = (lo - o) / d, c = (hi - o) / d;
                t0 = Math.Max(t0, Math.Min(a, c));
                t1 = Math.Min(t1, Math.Max(a, c));
            }
            return t0 <= t1;
        }

        internal static bool CastBox(Bounds b, Ray r, float max, Collider c, out RaycastHit hit)
        {
            hit = default;
            if (b.Contains(r.origin) || !Clip(b, r, max, out float t, out _)) return false;
            var p = r.GetPoint(t);
            Vector3 n = Vector3.zero, e = b.extents, d = p - b.center;
            if (Math.Abs(Math.Abs(d.x) - e.x) < 1e-3f) n = new Vector3(Math.Sign(d.x), 0, 0);
            else if (Math.Abs(Math.Abs(d.y) - e.y) < 1e-3f) n = new Vector3(0, Math.Sign(d.y), 0);
            else n = new Vector3(0, 0, Math.Sign(d.z));
            hit = new RaycastHit { distance = t, point = p, normal = n, collider = c };
            return true;
        }

        /// <summary>One physics step: bodies and agents move, then trigger and collision messages from touching bounds.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var rb in Engine.Live<Rigidbody>().ToList()) rb.Step(dt);
            foreach (var agent in Engine.Live<AI.NavMeshAgent>().ToList()) agent.Step(dt);
            foreach (var ps in Engine.Live<ParticleSystem>().ToList()) ps.Step();

            var live = Engine.colliders.Where(c => c.Live).ToList();
            var boxes = live.ToDictionary(c => c, c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in live)
            {
                var body = a.attachedRigidbody;
                // A kinematic body raises collision messages here too, while Unity needs a
                // non-kinematic rigidbody on one side of a colliding pair.
                if (!body || !body.detectCollisions) continue;
                var near = boxes[a];
                near.Expand(0.02f);
                foreach (var b in live)
                {
                    var other = b.attachedRigidbody;
                    if (other == body || (other && !other.detectCollisions) || now.Contains((b, a)) || !near.Intersects(boxes[b])) continue;
                    now.Add((a, b));
                }
            }
            foreach (var pair in now) Notify(pair, contacts.Contains(pair) || contacts.Contains((pair.Item2, pair.Item1)) ? "Stay" : "Enter");
            foreach (var pair in contacts.ToList())
                if (!now.Contains(pair) && !now.Contains((pair.Item2, pair.Item1)) && pair.Item1 && pair.Item2) Notify(pair, "Exit");
            contacts.Clear();
            contacts.UnionWith(now);
        }
        static void Notify((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (!self) continue;
                if (trigger) Engine.SendAll(self.gameObject, "OnTrigger" + phase, other);
                else Engine.SendAll(self.gameObject, "OnCollision" + phase, new Collision { collider = other });
            }
        }

        /// <summary>The camera's ray through the mouse (the screen centre while the cursor is locked) gives OnMouseOver and OnMouseDown.</summary>
        internal static void MouseMessages()
        {
            var cam = Camera.main;
            if (!cam) return;
            var at = Cursor.lockState == CursorLockMode.Locked ? new Vector3(Screen.width / 2f, Screen.height / 2f) : Input.mousePosition;
            if (!Raycast(cam.ScreenPointToRay(at), out var hit, cam.farClipPlane)) return;
            var targets = new List<GameObject> { hit.collider.gameObject };
            if (hit.transform.gameObject != hit.collider.gameObject) targets.Add(hit.transform.gameObject);
            foreach (var g in targets)
            {
                // Only OnMouseOver and OnMouseDown are sent; Unity also sends OnMouseEnter,
                // OnMouseExit, OnMouseUp and OnMouseDrag.
                Engine.SendAll(g, "OnMouseOver");
                if (Input.GetMouseButtonDown(0)) Engine.SendAll(g, "OnMouseDown");
            }
        }
    }

    public struct ParticleCollisionEvent
    {
        public Component colliderComponent;
    }

    /// <summary>Nothing is emitted; while it plays, the collider its forward ray hits is reported as a particle collision.</summary>
    public class ParticleSystem : Component
    {
        const float Reach = 20;
        [field: SerializeField] public bool isPlaying { get; private set; }
        RaycastHit last;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        internal void Step()
        {
            last = default;
            if (!isPlaying || !Physics.Cast(new Ray(transform.position, transform.forward), Reach, c => !c.transform.IsChildOf(transform), out last)) return;
            Engine.SendAll(gameObject, "OnParticleCollision", last.collider.gameObject);
        }
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            if (last.collider && last.collider.gameObject == go)
                collisionEvents.Add(new ParticleCollisionEvent { colliderComponent = last.collider });
            return collisionEvents.Count;
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    /// <summary>The nav mesh is the static ground: solid colliders without a rigidbody.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;
        /// <summary>
        /// Only a vertical ray through the source point is tried and areaMask is ignored; Unity
        /// finds the nearest nav mesh point within maxDistance in any direction.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            bool found = Physics.Cast(new Ray(sourcePosition + Vector3.up * maxDistance, Vector3.down), maxDistance * 2,
                c => !c.attachedRigidbody && !c.GetComponentInParent<NavMeshAgent>(), out var ray);
            hit = new NavMeshHit { position = found ? ray.point : sourcePosition };
            return found;
        }
    }

    /// <summary>Walks straight toward its destination at its speed, kept on the ground.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 velocity, destination;
        bool hasPath;
        /// <summary>
        /// Always returns true and leads to a straight line; Unity returns false when no path can
        /// be requested.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasPath = false; return true; }
        internal void Step(float dt)
        {
            var to = destination - transform.position;
            to.y = 0;
            // Arrival is a fixed 0.1 in the horizontal plane, where Unity's agent uses its
            // stoppingDistance and acceleration.
            if (!enabled || isStopped || !hasPath || to.magnitude <= 0.1f) { velocity = Vector3.zero; return; }
            var next = transform.position + to.normalized * Math.Min(speed * dt, to.magnitude);
            if (NavMesh.SamplePosition(next, out var ground, 2, NavMesh.AllAreas)) next.y = ground.position.y;
            velocity = to.normalized * speed;
            transform.position = next;
        }
    }
}
