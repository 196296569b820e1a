// Part of the engine's stand-in (stubs/UnityEngine): bodies that move by their velocity, box colliders
// that report overlaps, raycasts and cameras. There is no solver: objects pass through each other.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		// Kept, not simulated: there is no ground.
		public bool useGravity = true;

		// Mass 1: an impulse is a change of velocity.
		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force; }

		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		/// <summary>
		/// The mode is ignored and the vector is added to angularVelocity as is, with no inertia,
		/// unlike Unity.
		/// </summary>
		public void AddTorque(float x, float y, float z, ForceMode mode) { angularVelocity = angularVelocity + new Vector3(x, y, z); }
	}

	public class Collider : Component
	{
		public bool isTrigger;

		/// <summary>
		/// Colliders other than BoxCollider have no bounds here, so they never touch anything or
		/// stop a ray, unlike Unity.
		/// </summary>
		internal virtual bool Bounds(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box ignores the object's rotation, unlike Unity's BoxCollider.
		/// </summary>
		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 middle = transform.position + center;
			min = middle - size / 2;
			max = middle + size / 2;
			return true;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders()
		{
			var found = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (go.live)
					foreach (Component c in go.components)
						if (c is Collider collider && !c.destroyed)
							found.Add(collider);
			return found;
		}

		internal static void Step(float dt)
		{
			List<Collider> colliders = Colliders();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.rigidbody;
				if (!go.live || !body)
					continue;
				go.transform.position = go.transform.position + body.velocity * dt;
				Vector3 turn = body.angularVelocity * dt;
				float angle = (float)Math.Sqrt(turn.x * turn.x + turn.y * turn.y + turn.z * turn.z);
				if (angle > 0)
					go.transform.rotation = Quaternion.From(System.Numerics.Quaternion.CreateFromAxisAngle((turn / angle).n, angle) * go.transform.rotation.n);
				body.velocity = body.velocity * Math.Max(0, 1 - body.drag * dt);
			}
			contacts.RemoveWhere(pair => !colliders.Contains(pair.Item1) || !colliders.Contains(pair.Item2));
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.rigidbody && !b.rigidbody)
						continue;
					bool touching = Overlap(a, b);
					// Unity also sends OnTriggerExit and the Stay messages; this stub never does.
					if (touching && contacts.Add((a, b)))
						Report(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
					else if (!touching && contacts.Remove((a, b)) && !a.isTrigger && !b.isTrigger)
						Report(a, b, "OnCollisionExit");
				}
		}

		static void Report(Collider a, Collider b, string message)
		{
			bool trigger = message == "OnTriggerEnter";
			a.gameObject.SendMessage(message, trigger ? b : (object)new Collision { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage(message, trigger ? a : (object)new Collision { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (!a.Bounds(out Vector3 amin, out Vector3 amax) || !b.Bounds(out Vector3 bmin, out Vector3 bmax))
				return false;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		// The nearest collider whose bounds the ray meets within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			bool any = false;
			foreach (Collider c in Colliders())
			{
				if (!c.Bounds(out Vector3 min, out Vector3 max))
					continue;
				float enter = 0, exit = maxDistance;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				for (int axis = 0; axis < 3 && enter <= exit; axis++)
				{
					if (Math.Abs(d[axis]) < 1e-9f)
					{
						if (o[axis] < lo[axis] || o[axis] > hi[axis])
							exit = -1;
						continue;
					}
					float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				// A ray starting inside a box hits it at its origin, whereas Unity's raycasts skip
				// colliders that contain their origin.
				if (enter <= exit && enter <= nearest)
				{
					nearest = enter;
					any = true;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter };
				}
			}
			return any;
		}
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
					if (go.GetComponent<Camera>())
						return go.GetComponent<Camera>();
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float halfHeight = Screen.height * 0.5f;
			float sx = (position.x - Screen.width * 0.5f) / halfHeight, sy = (position.y - halfHeight) / halfHeight;
			Quaternion r = transform.rotation;
			if (orthographic)
				return new Ray { origin = transform.position + r * new Vector3(sx * orthographicSize, sy * orthographicSize, 0), direction = r * new Vector3(0, 0, 1) };
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
			Vector3 d = new Vector3(sx * tan, sy * tan, 1);
			return new Ray { origin = transform.position, direction = r * (d / (float)Math.Sqrt(d.x * d.x + d.y * d.y + 1)) };
		}
	}
}
