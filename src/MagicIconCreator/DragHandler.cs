/*
 * Lets a UI object be dragged with the pointer. At the start of a drag it is lifted to the canvas
 * root, and at the end it goes back to its original parent unless a drop target has marked the
 * drop as handled. The static GOBeingDragged shows drop targets which object is currently being
 * dragged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace MagicIconCreator {
    public class DragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {

        public static GameObject GOBeingDragged;
        [System.NonSerialized]
        public bool dropHandled = false;
        public bool snapOnStartDrag = true; 
        private Vector2 offset; 
        private Transform startParent;
        
        public void OnBeginDrag(PointerEventData eventData)
        {

            GOBeingDragged = gameObject;
            dropHandled = false;
            startParent = transform.parent;
            // While raycasts are off, targets underneath the object receive the drop. The object
            // needs a CanvasGroup.
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            
            // When snapping, offset is left as it is (zero unless an earlier drag set it), so the
            // object's position jumps to the pointer.
            if (!snapOnStartDrag){
                offset = (Vector2)transform.position - eventData.position;
            }
            transform.SetParent(GetComponentInParent<Canvas>().transform);
        }
        
        public void OnDrag(PointerEventData eventData)
        {
            transform.position = eventData.position + offset;
        }
        
        public void OnEndDrag(PointerEventData eventData)
        {
            GOBeingDragged = null;
            
            // Only an unhandled drop turns raycasts back on and puts the object back, and only if
            // it is still at the canvas root.
            if (dropHandled == false) {
                GetComponent<CanvasGroup>().blocksRaycasts = true;
                if (transform.parent == GetComponentInParent<Canvas>().transform){
                    transform.SetParent(startParent);
                }
            }
        }
        
        
    }
    
}
