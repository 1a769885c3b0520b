// Stand-in for Unity's physics: sphere casts against sphere colliders.
namespace UnityEngine
{
	public class SphereCollider : Component
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public SphereCollider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		/// <summary>True when the sphere swept from origin along direction meets an active object's SphereCollider.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (SphereCollider c in (SphereCollider[])Object.FindObjectsOfType(typeof(SphereCollider)))
			{
				Vector3 center = c.transform.position;
				float t = Mathf.Clamp(Vector3.Dot(center - origin, d), 0, distance);
				Vector3 p = origin + d * t;
				if ((center - p).magnitude > radius + c.radius || found && t >= hit.distance) continue;
				hit = new RaycastHit { point = p, distance = t, collider = c };
				found = true;
			}
			return found;
		}
	}
}
