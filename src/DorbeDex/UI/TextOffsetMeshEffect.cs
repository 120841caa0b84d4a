/*
 * Shifts every vertex of a Text's mesh by a stored offset whenever the mesh is modified.
 * SetTextOffset stores a new offset, with z set to 0, and marks the Text's vertices dirty so the
 * shift applies on the next rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorbeDex.UI
{
    [RequireComponent(typeof(Text))]
    public class TextOffsetMeshEffect : BaseMeshEffect
    {
        private Vector3 textOffset = new Vector3(0f, 0f, 0f);

        public override void ModifyMesh(VertexHelper vh)
        {
            if(!IsActive())
                return;

            UIVertex vertex = new UIVertex();
            for(int i = 0; i < vh.currentVertCount; ++i) {
                vh.PopulateUIVertex(ref vertex, i);
                vertex.position += textOffset;
                vh.SetUIVertex(vertex, i);
            }
        }

        public void SetTextOffset(Vector2 newOffset)
        {
            textOffset = newOffset;
            MarkChanged();
        }

        protected void MarkChanged()
        {
            GetComponent<Text>().SetVerticesDirty();
        }
    }
}
