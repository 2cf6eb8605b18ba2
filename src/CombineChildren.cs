using UnityEngine;
using System.Collections;

/// Combine children meshes with same material together into one new child.
/// This is useful when you have lots of small meshes using the same material.
/// Using CombineChildren on them may give you better rendering performance!
/// 
/// Childs using the same material and having different textures gets combined
/// anyway. I.e. you don't need same textures, but @u{same material}.

[AddComponentMenu ("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {

	/// This option has a far longer preprocessing time at startup but leads to better runtime performance.
	public bool generateTriangleStrips = true;

	void Start () {
		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
		// Child matrices are premultiplied by this inverse so combined vertices end up in this
		// object's local space.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();
		
		for (int i=0;i<filters.Length;i++) {
			MeshFilter filter = filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance;
			instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			
			// Disabled renderers and filters without a mesh are left as they are and not combined.
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				instance.transform = myTransform * filter.transform.localToWorldMatrix;			
				
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++) {
					// Renderers with more materials than submeshes map the extra materials onto
					// the last submesh.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
					// Hashtable returns null for an unknown key, which starts a new list for that
					// material.
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {
						objects.Add(instance);
					} else {
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}
				
				// Sources are hidden rather than destroyed, so their colliders and scripts keep
				// working.
				curRenderer.enabled = false;
			}
		}
		
		foreach(DictionaryEntry de in materialToMesh)
		{
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// We have a maximum of one material, so just attach the mesh to our own game object			
			if(materialToMesh.Count == 1)
			{
				// Make sure we have a mesh filter & renderer
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");
								
				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			// We have multiple materials to take care of, build one mesh / gameobject for each material
			// and parent it to this object
			else
			{
				// Each child gets identity local transform so its vertices, already in this
				// object's space, stay in place.
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}		
		}
	}
}
