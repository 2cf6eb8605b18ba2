// Stand-in for the Standard Assets mesh-combining helper (written here from CombineChildren's calls,
// not the original): it really merges the meshes, moving each instance's vertices by its matrix and
// keeping the triangles of its submesh.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>One mesh holding every instance; strips are not built, the triangles are kept as a list.</summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines)
		{
			if (combine.mesh == null) continue;
			int offset = vertices.Count;
			Matrix4x4 normalMatrix = combine.transform.inverse.transpose;
			foreach (Vector3 v in combine.mesh.vertices) vertices.Add(combine.transform.MultiplyPoint(v));
			foreach (Vector3 n in combine.mesh.normals) normals.Add(normalMatrix.MultiplyVector(n).normalized);
			uv.AddRange(combine.mesh.uv);
			foreach (int index in combine.mesh.GetTriangles(combine.subMeshIndex)) triangles.Add(index + offset);
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
