/*
 * Spreads UI text characters apart by moving each character's quad right by _textSpacing times its
 * index, leaving the first character in place.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1.0f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        List<UIVertex> list = new List<UIVertex>();
        vh.GetUIVertexStream(list);
        int indexCount = vh.currentIndexCount;

        // The stream holds six vertices per quad while the helper stores four, so stream positions
        // 0 to 2 map to vertices 4k to 4k+2 and position 4 to 4k+3; for i = 10, k = 1 and vertex 7
        // is set.
        for (int i = 6; i < indexCount; i++)
        {
            var vert = list[i];
            vert.position += new Vector3(_textSpacing * (i / 6), 0, 0);
            list[i] = vert;

            if (i % 6 <= 2)
            {
                vh.SetUIVertex(vert, i / 6 * 4 + i % 6);
            }

            if (i % 6 == 4)
            {
                vh.SetUIVertex(vert, i / 6 * 4 + i % 6 - 1);
            }
        }
    }
}
