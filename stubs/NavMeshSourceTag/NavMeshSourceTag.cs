// Stand-in for the NavMeshComponents sample's NavMeshSourceTag (a marker on navigation meshes).
using UnityEngine;

public class NavMeshSourceTag : MonoBehaviour
{
}
