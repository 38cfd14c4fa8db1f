/*
 * When the object is clicked, breaks its mesh into one physics-driven GameObject per triangle,
 * blows the pieces outward, slows time briefly and then removes the original.
 */
using UnityEngine;
using System.Collections;
using ZStart.Core;

public class SplitMeshIntoTrianglesTest : ZBehaviourBase 
{
    IEnumerator SplitMesh()
    {
        MeshFilter MF = GetComponent<MeshFilter>();
        MeshRenderer MR = GetComponent<MeshRenderer>();
        Mesh M = MF.mesh;

        Vector3[] verts = M.vertices;
        Vector3[] normals = M.normals;
        Vector2[] uvs = M.uv;
        int length = 3;


        for (int submesh = 0; submesh < M.subMeshCount; submesh++)
        {
            int[] indices = M.GetTriangles(submesh);

            // Indices come in threes, one triangle each; the mesh's uv and normals arrays must be
            // as long as its vertex array or the copies below go out of range.
            for (int i = 0; i < indices.Length; i += length)
            {
                Vector3[] newVerts = new Vector3[length];
                Vector3[] newNormals = new Vector3[length];
                Vector2[] newUvs = new Vector2[length];
                for (int n = 0; n < 3; n++)
                {
                    int index = indices[i + n];
                    newVerts[n] = verts[index];
                    newUvs[n] = uvs[index];
                    newNormals[n] = normals[index];
                }

                Mesh mesh = new Mesh();
                mesh.vertices = newVerts;
                mesh.normals = newNormals;
                mesh.uv = newUvs;

                // Listing the triangle in both windings makes it visible from both sides.
                mesh.triangles = new int[] { 0, 1, 2, 2, 1, 0 };

                // i / 3 restarts at 0 for each submesh, so names can repeat across submeshes.
                GameObject GO = new GameObject("Triangle " + (i / length));
                GO.transform.position = transform.position;
                GO.transform.rotation = transform.rotation;
                GO.AddComponent<MeshRenderer>().material = MR.materials[submesh];
                GO.AddComponent<MeshFilter>().mesh = mesh;

                GO.AddComponent<BoxCollider>();
                // Pushes each piece with force 100 away from the original's position, within
                // radius 30.
                GO.AddComponent<Rigidbody>().AddExplosionForce(100, transform.position, 30);
                // Each piece lasts between 5 and 10 seconds.
                Destroy(GO, 5 + Random.Range(0f, 5f));
            }
        }

        MR.enabled = false;
        Time.timeScale = 0.2f;
        // WaitForSeconds counts scaled time, so at a scale of 0.2 this wait lasts about 4 real
        // seconds.
        yield return new WaitForSeconds(0.8f);
        Time.timeScale = 1f;
        Destroy(gameObject);
    }

    /// <summary>
    /// OnMouseDown only fires if this object has a collider.
    /// </summary>
    void OnMouseDown()
    {
        StartCoroutine(SplitMesh());
    }
}
