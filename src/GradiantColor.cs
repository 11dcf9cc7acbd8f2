/*
 * Colors each vertex of this object's mesh between color1 and color2 by its local y. Lerp clamps
 * y, so y at or below 0 gives color1, y of 1 or above gives color2, and 0.5 gives the midpoint.
 */
using UnityEngine;

public class GradiantColor : MonoBehaviour {

    public Color color1;
    public Color color2;

    // Use this for initialization
    void Start ()
    {
        Mesh extrudedMesh = GetComponent<MeshFilter>().mesh;
        var vertices = extrudedMesh.vertices;
        var colors = new Color[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            colors[i] = Color.Lerp(color1, color2, vertices[i].y);
        }
        extrudedMesh.colors = colors;

    }
	
}
