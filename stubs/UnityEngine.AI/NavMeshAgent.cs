// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (no navmesh: the agent goes straight to its destination).
namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 velocity;
		Vector3 destination;
		bool hasPath;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			hasPath = false;
			return true;
		}

		void Update()
		{
			velocity = Vector3.zero;
			if (!hasPath) return;
			Vector3 d = destination - transform.position;
			float step = speed * Time.deltaTime;
			if (d.magnitude <= step)
			{
				transform.position = destination;
				hasPath = false;
				return;
			}
			// Moves at full speed at once and turns instantly. Unity's agent accelerates and turns
			// at angularSpeed.
			velocity = d.normalized * speed;
			transform.position += velocity * Time.deltaTime;
			if (d.x != 0f || d.z != 0f) transform.rotation = Quaternion.LookRotation(new Vector3(d.x, 0f, d.z));
		}
	}
}
