// Stand-in for Unity's 2D physics step: each fixed step moves rigidbodies by velocity and gravity, stops dynamic bodies on solid colliders (bounding boxes), sends OnTrigger/OnCollision 2D messages when colliders start or stop overlapping, and OnMouse messages for a click on a collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Physics2D
    {
        public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b, int layerMask) =>
            OverlapAreaAll(a, b).Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).ToArray();

        const float Touch = 1e-4f;
        static HashSet<(Collider2D, Collider2D)> s_Triggers = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<Rigidbody2D, Vector2> s_Impacts = new Dictionary<Rigidbody2D, Vector2>();

        internal static void ResetSimulation() { s_Triggers.Clear(); s_Contacts.Clear(); s_Impacts.Clear(); }

        /// <summary>One fixed step: bodies move, dynamic ones stop on solid colliders, then the messages of the overlaps that began or ended.</summary>
        internal static void Simulate(float dt)
        {
            s_Impacts.Clear();
            var colliders = All().ToList();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!body.simulated || body.bodyType == RigidbodyType2D.Static) continue;
                var v = body.velocity;
                // Only gravity changes velocity here, with no mass, drag, friction, bounciness or
                // rotation, all of which Unity's 2D physics applies.
                if (body.bodyType == RigidbodyType2D.Dynamic) v += gravity * body.gravityScale * dt;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                body.velocity = v;
                if (v != Vector2.zero) body.transform.position += (Vector3)(v * dt);
                if (body.bodyType == RigidbodyType2D.Dynamic) StopOnSolids(body, colliders);
            }

            var boxes = colliders.Select(c => c.bounds).ToArray();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            var triggers = new HashSet<(Collider2D, Collider2D)>();
            var contacts = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    // The layer collision matrix is not consulted, so colliders on any two layers
                    // can touch, unlike Unity.
                    if (bodies[i] == bodies[j] || !Overlap(boxes[i], boxes[j], Touch)) continue;
                    if (a.isTrigger || b.isTrigger) triggers.Add((a, b));
                    else if (IsDynamic(bodies[i]) || IsDynamic(bodies[j])) contacts.Add((a, b));
                }
            // Only Enter and Exit messages are sent; Unity also sends OnTriggerStay2D and
            // OnCollisionStay2D on each step while an overlap lasts.
            s_Triggers = Notify(s_Triggers, triggers, "OnTriggerEnter2D", "OnTriggerExit2D", (self, other) => other);
            s_Contacts = Notify(s_Contacts, contacts, "OnCollisionEnter2D", "OnCollisionExit2D", (self, other) => new Collision2D
            {
                collider = other, otherCollider = self,
                relativeVelocity = Impact(self.attachedRigidbody) - Impact(other.attachedRigidbody)
            });
        }

        static bool IsDynamic(Rigidbody2D body) => body != null && body.bodyType == RigidbodyType2D.Dynamic;

        static Vector2 Impact(Rigidbody2D body) => body == null ? Vector2.zero : s_Impacts.TryGetValue(body, out var v) ? v : body.velocity;

        static bool Overlap(Bounds a, Bounds b, float slack) =>
            a.min.x <= b.max.x + slack && a.max.x >= b.min.x - slack && a.min.y <= b.max.y + slack && a.max.y >= b.min.y - slack;

        /// <summary>Pushes the body out of each solid collider it sinks into, the shorter way, and stops its motion that way.</summary>
        static void StopOnSolids(Rigidbody2D body, List<Collider2D> colliders)
        {
            foreach (var own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList())
                foreach (var solid in colliders)
                {
                    if (solid.isTrigger || solid.attachedRigidbody == body) continue;
                    Bounds a = own.bounds, b = solid.bounds;
                    float dx = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
                    float dy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
                    if (dx <= 0 || dy <= 0) continue;
                    var v = body.velocity;
                    if (!s_Impacts.ContainsKey(body)) s_Impacts[body] = v;
                    if (dy <= dx)
                    {
                        float dir = a.center.y >= b.center.y ? 1 : -1;
                        body.transform.position += new Vector3(0, dir * dy, 0);
                        if (v.y * dir < 0) v.y = 0;
                    }
                    else
                    {
                        float dir = a.center.x >= b.center.x ? 1 : -1;
                        body.transform.position += new Vector3(dir * dx, 0, 0);
                        if (v.x * dir < 0) v.x = 0;
                    }
                    body.velocity = v;
                }
        }

        static HashSet<(Collider2D, Collider2D)> Notify(HashSet<(Collider2D, Collider2D)> before, HashSet<(Collider2D, Collider2D)> now,
            string enter, string exit, Func<Collider2D, Collider2D, object> argument)
        {
            foreach (var (a, b) in now.Where(p => !before.Contains(p)).ToList()) { Send(a, b, enter, argument); Send(b, a, enter, argument); }
            foreach (var (a, b) in before.Where(p => !now.Contains(p)).ToList()) { Send(a, b, exit, argument); Send(b, a, exit, argument); }
            return now;
        }

        /// <summary>The message goes to the collider's object and, when the rigidbody it belongs to is elsewhere, to that one too.</summary>
        static void Send(Collider2D self, Collider2D other, string message, Func<Collider2D, Collider2D, object> argument)
        {
            if (!Object.Alive(self) || !Object.Alive(other) || !self.gameObject.activeInHierarchy) return;
            var arg = argument(self, other);
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static GameObject s_MousePressed;

        /// <summary>
        /// OnMouseDown (then OnMouseDrag while held) on the object with a collider that the click
        /// landed on (the clicked object itself, or the collider under the mouse), OnMouseUp on release.
        /// </summary>
        internal static void SendMouseEvents(GameObject clicked)
        {
            // OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton, which Unity also
            // sends, are never sent here.
            if (Input.GetMouseButtonDown(0))
            {
                s_MousePressed = clicked != null ? (clicked.GetComponent<Collider2D>() != null || clicked.GetComponent<Collider>() != null ? clicked : null)
                    : Camera.main != null ? OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))?.gameObject : null;
                if (s_MousePressed != null) s_MousePressed.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
            if (!Object.Alive(s_MousePressed)) { s_MousePressed = null; return; }
            if (Input.GetMouseButton(0)) s_MousePressed.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonUp(0))
            {
                var pressed = s_MousePressed; s_MousePressed = null;
                pressed.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public partial struct LayerMask
    {
        /// <summary>Unity's built-in layers; the project's own layers (its layer settings) get the numbers from 8 on as they are first named.</summary>
        static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            lock (s_Layers)
            {
                int layer = s_Layers.IndexOf(name);
                if (layer >= 0) return layer;
                // An unknown name is appended and given the next number from 8 up to 31, and
                // GetMask counts it too; Unity returns -1 for a layer not named in its settings.
                if (s_Layers.Count >= 32) return -1;
                s_Layers.Add(name);
                return s_Layers.Count - 1;
            }
        }

        public static string LayerToName(int layer)
        {
            lock (s_Layers) return layer >= 0 && layer < s_Layers.Count ? s_Layers[layer] : "";
        }

        public static int GetMask(params string[] names) =>
            names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | (1 << l));
    }
}
