/*
 * Builds a filled shape from the mouse path: each frame the left button is held, the cursor point
 * at depth 0.8 from the camera is added to a list, and from three points on the mesh is rebuilt as
 * a triangle fan around the first point.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MeshTest : MonoBehaviour {

    Vector3[] vertices;
    int[] triangles;

    int count = 0;
    Mesh mesh;
    List<Vector3> list;

    void Start () {
        gameObject.AddComponent<MeshFilter>();
        gameObject.AddComponent<MeshRenderer>();
        list = new List<Vector3>();
        mesh = GetComponent<MeshFilter>().mesh;
        GetComponent<MeshRenderer>().material.color = Color.white;
        GetComponent<MeshRenderer>().material.shader = Shader.Find("Transparent/Diffuse");
        mesh.Clear();
	}
	
	// Update is called once per frame
	void Update () {
	    if (Input.GetMouseButton(0))
        {
            count++;
            list.Add(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.8f)));
        }
	    if(count>=3)
        {
            // A fan over n points has n - 2 triangles: 5 points give (0,2,1), (0,3,2), (0,4,3).
            // Listing i + 2 before i + 1 sets the winding, which decides the facing side.
            triangles = new int[3 * (count - 2)];
            vertices = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                vertices[i] = list[i];
            }

            for (int i = 0, c = count-2; i < c; i++)
            {
                triangles[3 * i] = 0;
                triangles[3 * i + 1] = i + 2;
                triangles[3 * i + 2] = i + 1;

            }


            mesh.vertices = vertices;
            mesh.triangles = triangles;
        }
       
    }
}
