/*
 * Defines a square or circular area on the ground plane, from which GetPosition returns random
 * points, and draws its outline as a gizmo, in edit mode too.
 */
using UnityEngine;

namespace TDSTK{
	[ExecuteInEditMode]
	public class TDSArea : MonoBehaviour{
		public AreaType type;

		public enum AreaType { Square, Circle }
		
		private Transform _thisT;
		[HideInInspector] public Color gizmoColor;
		
		void Awake(){
			_thisT = transform;
		}
		
		public Quaternion GetRotation(){
			return Quaternion.Euler(0,_thisT.rotation.eulerAngles.y,0);
		}
		public Vector3 GetPos(){
			// Falls back to transform when called before Awake has cached it.
			return _thisT!=null ? _thisT.position : transform.position;
		}
		
		//return a random position based on the dimension of the area
		public Vector3 GetPosition(){
			if(type == AreaType.Square){
				Vector3 scale=_thisT.localScale;

				// Local scale acts as half-extents: scale x 3 gives x offsets in [-3, 3].
				float xPos=Random.Range(-scale.x, scale.x);
				float zPos=Random.Range(-scale.z, scale.z);
				
				return _thisT.position + _thisT.rotation* new Vector3(xPos,0,zPos);
			}
			if(type == AreaType.Circle){
				// A random unit direction scaled by a random radius up to the largest scale
				// component, the same radius the circle gizmo draws.
				Vector3 pos=new Vector3(Random.Range(-1f,1f),0,Random.Range(-1f,1f)).normalized;
				return _thisT.position + _thisT.rotation* pos * Random.Range(0, GetMaximumScale());
			}
			return _thisT.position;
		}
		
		private float GetMaximumScale(){
			if(_thisT != null){
				Vector3 scale=_thisT.localScale;
				return Mathf.Max(Mathf.Max(scale.x, scale.y), scale.z);
			}
			return Mathf.Max(Mathf.Max(transform.localScale.x, transform.localScale.y), transform.localScale.z);
		}
		
		
		private void OnDrawGizmos(){
			Gizmos.color=gizmoColor;
			switch(type){
			case AreaType.Square:
				Transform t =transform;
				Vector3 p = t.position;
				Quaternion r = t.rotation;
				Vector3 s = t.localScale;

				// Corners sit at ±scale; the four lines below join adjacent corners, not
				// diagonals.
				Vector3 p1 = p + r * new Vector3(s.x, 0, s.z);
				Vector3 p2 = p + r * new Vector3(s.x, 0, -s.z);
				Vector3 p3 = p + r * new Vector3(-s.x, 0, s.z);
				Vector3 p4 = p + r * new Vector3(-s.x, 0, -s.z);
					
				Gizmos.DrawLine(p1, p2);
				Gizmos.DrawLine(p1, p3);
				Gizmos.DrawLine(p2, p4);
				Gizmos.DrawLine(p3, p4);
					
				break;
			case AreaType.Circle:
				Gizmos.DrawWireSphere(transform.position, GetMaximumScale());
				break;
			}
		}
	}
}
