/*
 * Fakes bold text on a UI Text by duplicating the glyph quads between paired <b> and </b> tags
 * with small horizontal offsets in effectColor. ModifyMesh finds the tags in the raw text, pairs
 * the i-th opening tag with the i-th closing tag, and turns each tag's character index into a
 * vertex index at six stream vertices per character. ApplyShadowZeroAlloc does the copying, and
 * startBIndex and endBIndex choose which pairs are treated.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Text))]
public class BoldTextEffect : BaseMeshEffect
{
    private static readonly Regex s_BoldBeginRegex = new Regex("<b>", RegexOptions.IgnoreCase);
    private static readonly Regex s_BoldEndRegex = new Regex("</b>", RegexOptions.IgnoreCase);
    private Text m_Text;
    
    [Range(1,5)]
    public int Strength=5;
    public int startBIndex;
    public int endBIndex = 999;
    public Color effectColor = Color.white;

    private Text TextComp
    {
        get
        {
            if (m_Text == null)
            {
                m_Text = GetComponent<Text>();
            }
            
            return m_Text;
        }
    }

    private MatchCollection begin;
    private MatchCollection end;
    
    /// <summary>
    /// Appends an unchanged copy of each vertex in [start, end) to the end of the list, then shifts
    /// the vertex in place by (x, y) and recolours it; raising Capacity first avoids repeated
    /// reallocation while appending.
    /// </summary>
    protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
    {
        var neededCpacity = verts.Count + end - start;
        if (verts.Capacity < neededCpacity)
            verts.Capacity = neededCpacity;
        for (int i = start; i < end; ++i)
        {
            UIVertex v = verts[i];
            verts.Add(v);
            Vector3 pos = v.position;
            pos.x += x;
            pos.y += y;
            v.position = pos;
            v.color = color;
            verts[i] = v;
        }
    }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        begin = s_BoldBeginRegex.Matches(TextComp.text);
        end = s_BoldEndRegex.Matches(TextComp.text);
        if (begin != null && end != null)
        {
            // Pairs are taken in order, stopping at endBIndex or when either tag list runs out.
            for (int i = Mathf.Max(startBIndex, 0); i < endBIndex && i < begin.Count && i < end.Count; i++)
            {
                // With Strength 5, a vertex at x ends at x-4 in place, and copies are appended at
                // x in its original colour, then at x+1, x, x-1, x-2 and x-3.
                ApplyShadowZeroAlloc(verts, effectColor, begin[i].Index * 6, end[i].Index * 6, 1f, 0);
                for (int n = 0; n < Strength; n++)
                {
                    ApplyShadowZeroAlloc(verts, effectColor, begin[i].Index * 6, end[i].Index * 6, -1f, 0);
                }
            }
        }
        
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }
}
