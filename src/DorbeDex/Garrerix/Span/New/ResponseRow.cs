/*
 * Holds the span objects placed in one horizontal layout row and can put them back into it.
 * AddSpanObject parents an object under the layout and records it. ResetSpanObjects goes through
 * that record to clear each bubble, stop any upward motion and parent each object again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeDex.Garrerix.Span.New
{
    public class ResponseRow : MonoBehaviour
    {
        [SerializeField] private HorizontalLayoutGroup horizontalLayout;

        public List<NewSpanObject> SpanObjects { get; private set; }

        private void Awake()
        {
            SpanObjects = new List<NewSpanObject>();
        }

        public void AddSpanObject(NewSpanObject newSpanObject)
        {
            newSpanObject.transform.SetParent(horizontalLayout.transform);
            SpanObjects.Add(newSpanObject);
        }

        public void ResetSpanObjects()
        {
            foreach (var spanObject in SpanObjects)
            {
                spanObject.Bubble.ResetState();
                spanObject.goingUp = false;
                // Detaching and reattaching puts each object last among the layout's children, so
                // after the loop the child order matches the list order.
                spanObject.transform.SetParent(null);
                spanObject.transform.SetParent(horizontalLayout.transform);
            }
        }
    }
}
