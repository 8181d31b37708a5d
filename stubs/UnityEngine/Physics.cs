// Stand-in for the Unity engine (UnityEngine.dll): colliders, 2D rigid bodies and particle systems.
// Gravity is integrated each frame; a particle system's drops fall straight down and hit the first
// 3D collider under the emitter, which is sent as OnParticleCollision to the system's object.
namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class Collider2D : Behaviour
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal virtual bool OverlapPoint(Vector2 point) { return bounds.Contains(new Vector3(point.x, point.y, bounds.center.z)); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public override Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(size.x * s.x, size.y * s.y, 0)); } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public override Bounds bounds { get { float d = 2 * radius * Math.Abs(transform.lossyScale.x); return new Bounds(transform.position, new Vector3(d, d, 0)); } }
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1, mass = 1;
		public bool isKinematic;
		public Vector2 velocity;
		Vector2 force;

		public void AddForce(Vector2 force) { this.force += force; }

		internal override void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
				Vector3 p = transform.position;
				transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
			}
			force = Vector2.zero;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		/// <summary>The scripts cast along the camera's forward axis, which in 2D is a ray of no length: the
		/// hits are the 2D colliders of active objects under the origin (Ignore Raycast left out).</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			return PlayerLoop.Colliders<Collider2D>().Where(c => c.OverlapPoint(origin)).Select(c => new RaycastHit2D { collider = c }).ToArray();
		}
	}

	[RequireComponent(typeof(Renderer))]
	public class ParticleSystem : Component
	{
		public float emissionRate = 10, startLifetime = 1, startSpeed = 5, time;
		public bool enableEmission = true;
		List<float> ages = new List<float>();
		List<CollisionEvent> hits = new List<CollisionEvent>();
		float toEmit;

		public struct CollisionEvent
		{
			public Collider collider;
			public Vector3 intersection;
		}

		public int particleCount { get { return ages.Count; } }
		public int safeCollisionEventSize { get { return hits.Count; } }

		public void Emit(int count) { for (int i = 0; i < count; i++) ages.Add(0); }
		public void Clear() { ages.Clear(); }

		public int GetCollisionEvents(GameObject go, CollisionEvent[] collisionEvents)
		{
			int n = 0;
			foreach (CollisionEvent e in hits) if (e.collider.gameObject == go && n < collisionEvents.Length) collisionEvents[n++] = e;
			return n;
		}

		internal override void Step(float dt)
		{
			time += dt;
			for (int i = ages.Count - 1; i >= 0; i--) if ((ages[i] += dt) >= startLifetime) ages.RemoveAt(i);
			hits.Clear();
			if (!enableEmission) return;
			for (toEmit += emissionRate * dt; toEmit >= 1; toEmit--)
			{
				ages.Add(0);
				Drop(transform.position);
			}
			foreach (GameObject other in hits.Select(h => h.collider.gameObject).Distinct().ToArray())
				PlayerLoop.SendToObject(gameObject, "OnParticleCollision", other);
		}

		/// <summary>The highest collider top under the drop is hit; where two already hold the emitter, the nearer one.</summary>
		void Drop(Vector3 from)
		{
			Collider best = null;
			float bestY = float.MinValue;
			foreach (Collider c in PlayerLoop.Colliders<Collider>(false))
			{
				Bounds b = c.bounds;
				if (from.x < b.min.x || from.x > b.max.x || from.y < b.min.y) continue;
				float y = Math.Min(b.max.y, from.y);
				if (y > bestY || (y == bestY && b.center.z < best.bounds.center.z)) { best = c; bestY = y; }
			}
			if (best != null) hits.Add(new CollisionEvent { collider = best, intersection = new Vector3(from.x, bestY, from.z) });
		}
	}
}
