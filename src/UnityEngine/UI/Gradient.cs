/*
 * UI mesh effect that tints a graphic with a vertical colour gradient. ModifyMesh pulls the vertex
 * stream and ModifyVertices finds the lowest and highest vertex y. It then multiplies each vertex
 * colour by bottomColor blended toward topColor according to the vertex's height. The result
 * replaces the mesh as a triangle stream.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[AddComponentMenu ("UI/Effects/Gradient")]
	public class Gradient : BaseMeshEffect
	{
		[SerializeField]
		private Color32 topColor = Color.white;
		[SerializeField]
		private Color32 bottomColor = Color.black;
		
		public override void ModifyMesh (VertexHelper vh)
		{
			if (!IsActive ())
				return;
			
			List<UIVertex> vertexList = new List<UIVertex>();
			
			vh.GetUIVertexStream(vertexList);
			
			ModifyVertices(vertexList);
			
			vh.Clear();
			vh.AddUIVertexTriangleStream(vertexList);
		}
		
		public void ModifyVertices (List<UIVertex> vertexList)
		{
			if (!IsActive ())
				return;
            float bottomY = float.MaxValue;
            float topY = float.MinValue;

            float y;

            for (int i = 0; i < vertexList.Count; i++) {
                UIVertex uiVertex = vertexList [i];

                y = uiVertex.position.y;

                if (y > topY) {
                    topY = y;
                }
                if (y < bottomY) {
                    bottomY = y;
                }
			}
			
			float uiElementHeight = topY - bottomY;

			for (int i = 0; i < vertexList.Count; i++) {
				UIVertex uiVertex = vertexList [i];
				
                // The blend factor runs from 0 at the lowest vertex to 1 at the highest. For
                // example, with bottom 0, top 100 and a vertex at y 25, the factor is 0.25, a
                // quarter of the way from bottomColor to topColor.
                Color color = (Color)uiVertex.color * (Color)Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
                // Converting back multiplies each channel by 255 and truncates, so 0.5 becomes
                // 127.
                uiVertex.color = new Color32((byte)(color.r * 255), (byte)(color.g * 255), (byte)(color.b * 255), (byte)(color.a * 255));
                
				vertexList[i] = uiVertex;
			}
		}
		
	}
}
