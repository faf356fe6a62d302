// Stand-in for Unity's 2D physics and Animator (UnityEngine): bodies, box colliders, contact messages, overlap queries, host-made animation states.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force, Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        internal Collider2D ground;
        internal Vector3 groundAt;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = Vector2.one;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        /// <summary>
        /// Every collider is treated as an axis-aligned box built from offset and size, and
        /// rotation is ignored, while Unity's BoxCollider2D turns with its Transform.
        /// </summary>
        internal (float xMin, float yMin, float xMax, float yMax) Box
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
                float hx = Mathf.Abs(size.x * s.x) / 2, hy = Mathf.Abs(size.y * s.y) / 2;
                return (c.x - hx, c.y - hy, c.x + hx, c.y + hy);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other)
        {
            collider = other;
            gameObject = other.attachedRigidbody?.gameObject ?? other.gameObject;
        }

        public Collider2D collider { get; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private const float Skin = 0.01f;

        /// <summary>
        /// The default mask of -1 includes every layer, Ignore Raycast as well, which Unity's
        /// default query mask leaves out.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Engine.Live<Collider2D>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0).Where(c =>
            {
                var b = c.Box;
                return Vector2.Distance(point, new Vector2(Mathf.Clamp(point.x, b.xMin, b.xMax), Mathf.Clamp(point.y, b.yMin, b.yMax))) <= radius;
            }).ToArray();

        internal static void Step()
        {
            List<Collider2D> colliders = Engine.Live<Collider2D>().Where(c => c.enabled).ToList();
            List<Collider2D> solid = colliders.Where(c => !c.isTrigger).ToList();
            List<Collider2D> solidStatic = solid.Where(c => c.attachedRigidbody == null).ToList();
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                Move(body, solid.Where(c => c.attachedRigidbody == body).ToList(), solid.Except(solidStatic).ToList(), solidStatic);
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra != null || rb != null) && ra != rb && Touch(a.Box, b.Box))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                Notify(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            }
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList())
            {
                Notify(pair, "Exit");
            }
            contacts = now;
        }

        // Gravity, then the move: a body does not walk into another body, and one that falls across the top of a static
        // solid collider rests on it, rides it and slows down on it (friction 0.4).
        private static void Move(Rigidbody2D body, List<Collider2D> own, List<Collider2D> solidDynamic, List<Collider2D> solidStatic)
        {
            // Unlike Unity, bodies never push one another or land on another body: a sideways move
            // into a body is undone, and only static colliders can hold a body up.
            List<Collider2D> bodies = solidDynamic.Except(own).ToList();
            bool Blocked() => own.Any(c => bodies.Any(o => Overlap(c.Box, o.Box)));
            Transform t = body.transform;
            if (body.ground != null && !t.IsChildOf(body.ground.transform))
            {
                t.position += body.ground.transform.position - body.groundAt;
            }
            body.ground = null;
            body.velocity += gravity * body.gravityScale * Time.fixedDeltaTime;
            Vector2 step = body.velocity * Time.fixedDeltaTime;
            bool wasBlocked = Blocked();
            t.position += new Vector3(step.x, 0f, 0f);
            if (!wasBlocked && Blocked())
            {
                t.position -= new Vector3(step.x, 0f, 0f);
                body.velocity = new Vector2(0f, body.velocity.y);
            }
            t.position += new Vector3(0f, step.y, 0f);
            float lift = 0f;
            foreach (Collider2D c in own)
            {
                var b = c.Box;
                foreach (Collider2D s in solidStatic)
                {
                    var g = s.Box;
                    if (b.xMax > g.xMin && b.xMin < g.xMax && b.yMin - step.y >= g.yMax - Skin && b.yMin < g.yMax && g.yMax - b.yMin > lift)
                    {
                        lift = g.yMax - b.yMin;
                        body.ground = s;
                    }
                }
            }
            if (body.ground != null)
            {
                t.position += new Vector3(0f, lift, 0f);
                body.velocity = new Vector2(Mathf.MoveTowards(body.velocity.x, 0f, 0.4f * -gravity.y * Time.fixedDeltaTime), 0f);
                body.groundAt = body.ground.transform.position;
            }
        }

        private static bool Overlap((float xMin, float yMin, float xMax, float yMax) a, (float xMin, float yMin, float xMax, float yMax) b) =>
            a.xMin < b.xMax - 1e-4f && b.xMin < a.xMax - 1e-4f && a.yMin < b.yMax - 1e-4f && b.yMin < a.yMax - 1e-4f;

        private static bool Touch((float xMin, float yMin, float xMax, float yMax) a, (float xMin, float yMin, float xMax, float yMax) b) =>
            a.xMin <= b.xMax + 1e-4f && b.xMin <= a.xMax + 1e-4f && a.yMin <= b.yMax + 1e-4f && b.yMin <= a.yMax + 1e-4f;

        private static void Notify((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Deliver(pair.a, pair.b, message, trigger);
            Deliver(pair.b, pair.a, message, trigger);
        }

        // Sent to the collider's GameObject and to its body's GameObject.
        private static void Deliver(Collider2D self, Collider2D other, string message, bool trigger)
        {
            object[] args = { trigger ? other : new Collision2D(other) };
            GameObject bodyObject = self.attachedRigidbody?.gameObject;
            foreach (GameObject go in new[] { self.gameObject, bodyObject }.Distinct())
            {
                if (go != null && go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToList())
                    {
                        Engine.Call(c, message, args);
                    }
                }
            }
        }
    }

    public class AnimatorState
    {
        public string name;
        public float length;
        public string trigger;
        public string whileBool;
        public string[] events;
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        /// <summary>
        /// Only the bare state name matches here, while Unity's IsName also accepts the
        /// layer-qualified path.
        /// </summary>
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        /// <summary>
        /// Float parameters are stored but drive no state here, unlike Unity, where any parameter
        /// can feed a transition.
        /// </summary>
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly HashSet<string> triggers = new HashSet<string>();
        private AnimatorState current;
        private float elapsed;
        private bool fired;

        // For the host: a state entered by a trigger, by a bool while it is true, or by Play; its events are sent halfway through.
        public void AddState(string name, float length, string trigger = null, string whileBool = null, params string[] events) =>
            states.Add(new AnimatorState { name = name, length = length, trigger = trigger, whileBool = whileBool, events = events });

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => triggers.Add(name);
        public void Play(string stateName) => Enter(states.Find(s => s.name == stateName));
        /// <summary>
        /// The layer index is ignored, and with no state playing the name is a fixed Idle, while
        /// Unity reports the controller's actual state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(current?.name ?? "Idle");

        private void Enter(AnimatorState state)
        {
            current = state;
            elapsed = 0f;
            fired = false;
        }

        internal void Advance()
        {
            if (!enabled)
            {
                return;
            }
            if (current != null)
            {
                elapsed += Time.deltaTime;
                if (!fired && elapsed >= current.length / 2)
                {
                    fired = true;
                    foreach (string e in current.events)
                    {
                        gameObject.SendMessage(e);
                    }
                }
                if (elapsed >= current.length || (current.whileBool != null && !GetBool(current.whileBool)))
                {
                    current = null;
                }
            }
            if (current == null)
            {
                Enter(states.FirstOrDefault(s => s.trigger != null ? triggers.Remove(s.trigger) : s.whileBool != null && GetBool(s.whileBool)));
            }
        }
    }
}
