using UnityEngine;

public class C_Tile : MonoBehaviour
{
    public int m_SubTex;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //smoke
        if (m_SubTex == 3 ||
            m_SubTex == 4 ||
            m_SubTex == 5)
        {
            // Random.Range with ints excludes the max, so only 99 passes: about a 1% chance of
            // smoke per frame.
            if (Random.Range(0, 100) > 98)
            {
                C_FXManager.m_Instance.AddFx(new Vector3(transform.position.x, 0, transform.position.z),3,1);
            }
             
        }
    }

    void Init()
    {

    }

    /// <summary>
    /// subtex indexes a 16x16 texture atlas; it also sets m_SubTex, which controls the smoke.
    /// </summary>
    public void MakeMesh(float subtex)
    {
        m_SubTex = (int)subtex;

        //set UV's
        float x;
        float y;
        // Width and height of one atlas cell in UV space (1/16).
        float mod = 0.0625f;

        //top/bottom
        y = (int)(subtex / 16);
        // Unity UVs start at the bottom, so atlas rows are flipped, e.g. subtex 17 -> row 1 -> y
        // 14 -> v 0.875.
        y = 15 - y;

        //left/right
        x = subtex - (y) * 16;

        x = x * mod;
        y = y * mod;
        Mesh mesh = new Mesh();
        mesh.name = "TileMesh";
        mesh.Clear();

        //6 cv's = 2 polys = 2d plane
        int ItemCount = 6;
        Vector3[] vertices = new Vector3[ItemCount];
        int[] triangles = new int[ItemCount];
        Vector2[] uv = new Vector2[ItemCount];

        //now do 6 verts and uvs, by counting 0-5
        int k = 0;

        //1 verts[0] 0
        vertices[k] = new Vector3(-0.5f, 0, -0.5f);
        uv[k] = new Vector3(x, y);
        k++;

        //2 verts[1] 1
        vertices[k] = new Vector3(0.5f, 0, 0.5f);
        uv[k] = new Vector3(x + mod, y + mod);
        k++;

        //3 verts[1] 1
        vertices[k] = new Vector3(0.5f, 0, -0.5f);
        uv[k] = new Vector3(x + mod, y);
        k++;

        //4 verts[0] 0 
        vertices[k] = new Vector3(-0.5f, 0, -0.5f);
        uv[k] = new Vector3(x, y);
        k++;

        //5 verts[2] 2
        vertices[k] = new Vector3(-0.5f, 0, 0.5f);
        uv[k] = new Vector3(x, y + mod);
        k++;

        //6 verts[1] 1
        vertices[k] = new Vector3(0.5f, 0, 0.5f);
        uv[k] = new Vector3(x + mod, y + mod);
        k++;

    //assign

        //use length for triangLes
        k = 0;

        //add 0-count verts to tris, in a quad adding four is two polies,
        for (int ia = 0; ia < ItemCount; ia++)
        {
            // Each vertex is used once, giving triangles 0-1-2 and 3-4-5 with no shared vertices.
            triangles[k++] = ia;
        }


        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uv;

        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        MeshFilter vdMeshFilter = gameObject.GetComponent<MeshFilter> ();
        vdMeshFilter.mesh = mesh;

        MeshCollider col = gameObject.GetComponent<MeshCollider>();
        // The collider shares the render mesh. Both components must already be on the object.
        col.sharedMesh = mesh;
    }




}
