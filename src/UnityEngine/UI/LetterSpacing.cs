/*
 * Mesh effect for a UI Text that moves each character's quad along x in proportion to its place in
 * its line, widening or narrowing the gaps between letters. ModifyMesh pulls the text's triangle
 * stream, passes it to ModifyVertices and rebuilds the mesh from the result.
 */
using UnityEngine;
using System.Collections.Generic;


namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
	public class LetterSpacing : BaseMeshEffect
	{
		[SerializeField]
		private float m_spacing = 0f;

		protected LetterSpacing()
		{}

		public float spacing
		{
			get { return m_spacing; }
			// Marks the graphic's vertices dirty only on a real change, so the mesh is rebuilt
			// with the new spacing.
			set
			{
				if (m_spacing == value)
					return;
				m_spacing = value;
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}


		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
				return;
			
			List<UIVertex> verts = new List<UIVertex>();
			vh.GetUIVertexStream( verts );
			
			ModifyVertices( verts );
			
			vh.Clear();
			vh.AddUIVertexTriangleStream( verts );
		}

		/// <summary>
		/// Assumes six vertices per character in the triangle stream, in the text's order, plus one
		/// extra character slot for each line break.
		/// </summary>
		public void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
				return;

			Text text = GetComponent<Text>();
			if(text == null)
			{
				Debug.LogWarning("LetterSpacing: Missing Text component");
				return;
			}

			string[] lines = text.text.Split('\n');
			Vector3 newPosition;
			// Spacing is in hundredths of the font size: spacing 10 with fontSize 20 gives 2 units
			// per letter.
			float scaledSpacing = spacing * text.fontSize / 100;
      // Left alignment adds nothing, center shifts each line back by half its added width, and
      // right by all of it.
      float alignmentFactor = 0;
			switch(text.alignment)
			{
				case TextAnchor.LowerLeft: case TextAnchor.MiddleLeft: case TextAnchor.UpperLeft:
          alignmentFactor = 0f;
					break;
				case TextAnchor.LowerCenter: case TextAnchor.MiddleCenter: case TextAnchor.UpperCenter:
          alignmentFactor = 0.5f;
					break;
				case TextAnchor.LowerRight: case TextAnchor.MiddleRight: case TextAnchor.UpperRight:
          alignmentFactor = 1;
					break;
			}

			int vertsIndex = 0;
			for (int k = 0; k < lines.Length;k++)
			{
				string word = lines[k];
        // With scaledSpacing 2 and center alignment, a three-letter line gets letterOffset 2, so
        // its letters move by -2, 0 and 2 and the line stays centred.
        float letterOffset = (word.Length - 1) * scaledSpacing * alignmentFactor;
				for (int i = 0; i < word.Length; i++)
				{
					int index = vertsIndex * 6;
					int index1 = vertsIndex * 6 + 1;
					int index2 = vertsIndex * 6 + 2;
					int index3 = vertsIndex * 6 + 3;
					int index4 = vertsIndex * 6 + 4;
					int index5 = vertsIndex * 6 + 5;
					
					// Stops once the stream has no full quad left for this character.
					if (index5 > verts.Count - 1)
						return;
					
					UIVertex v = verts[index];
					UIVertex v1 = verts[index1];
					UIVertex v2 = verts[index2];
					UIVertex v3 = verts[index3];
					UIVertex v4 = verts[index4];
					UIVertex v5 = verts[index5];
					
					newPosition = Vector3.right * (scaledSpacing * i - letterOffset);
					
					v.position += newPosition;
					v1.position += newPosition;
					v2.position += newPosition;
					v3.position += newPosition;
					v4.position += newPosition;
					v5.position += newPosition;
					verts[index] = v;
					verts[index1] = v1;
					verts[index2] = v2;
					verts[index3] = v3;
					verts[index4] = v4;
					verts[index5] = v5;
					vertsIndex++;
				}
				// Skips the slot taken by the line break between lines.
				vertsIndex++;
			}
		}
	}
}
