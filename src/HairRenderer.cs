/*
 * Strands share one set of buffers: Awake gives each strand found under it, strand i, the vertex
 * slice starting at i × 2 × numberOfPointsPerHair (two vertices per point) and root-colour slot i,
 * then sizes the buffers to cover all strands. Strands write the public arrays directly and raise
 * a SetDirty flag; LateUpdate then copies only the flagged arrays and clears all three flags, so a
 * write without a flag waits for a later one. The colour flag also refreshes the root-colour
 * texture on the material.
 */
using UnityEngine;

/// <summary>
/// Holds the vertex, uv and colour buffers that its child strands write into, and pushes what
/// changed into its mesh, and the strands' root colours into a one-row texture, once a frame.
/// </summary>
public class HairRenderer : MonoBehaviour
{
    public Vector3[] vertices;
    public Vector2[] uvs;
    public Vector2[] uvs2;
    public Color32[] colors;
    public Color32[] rootColors;

    private bool _dirtyVertices;
    private bool _dirtyUvs;
    private bool _dirtyColors;
    private Texture2D _rootColorsTexture;
    private int _rootColorsID;

    void Awake()
    {
        var lines = gameObject.GetComponentsInChildren<CustomLineRenderer>();
        // For example, at 8 points per hair each strand spans 16 vertices, so strand 1 starts at
        // vertex 16.
        int verticesPerLine = 2 * SharedGameState.numberOfPointsPerHair;
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i].hairRenderer = this;
            lines[i].indexOffset = verticesPerLine * i;
            lines[i].rootColorIndexOffset = i;
        }

        vertices = new Vector3[verticesPerLine * lines.Length];
        uvs = new Vector2[vertices.Length];
        uvs2 = new Vector2[vertices.Length];
        colors = new Color32[vertices.Length];
        rootColors = new Color32[lines.Length];
        // One pixel per strand, in the same order as rootColors.
        _rootColorsTexture = new Texture2D(lines.Length, 1);
        _rootColorsID = Shader.PropertyToID("_RootColors");
    }

    public void SetDirtyVertices()
    {
        _dirtyVertices = true;
    }

    public void SetDirtyUvs()
    {
        _dirtyUvs = true;
    }

    public void SetDirtyColors()
    {
        _dirtyColors = true;
    }

    void LateUpdate()
    {
        var mesh = GetComponent<MeshFilter>().mesh;
        if (_dirtyVertices)
        {
            mesh.vertices = vertices;
        }
        if (_dirtyUvs)
        {
            mesh.uv = uvs;
            mesh.uv2 = uvs2;
        }
        if (_dirtyColors)
        {
            mesh.colors32 = colors;
            _rootColorsTexture.SetPixels32(rootColors);
            _rootColorsTexture.Apply();
            GetComponent<Renderer>().material.SetTexture(_rootColorsID, _rootColorsTexture);
        }
        _dirtyVertices = _dirtyUvs = _dirtyColors = false;
    }
}
