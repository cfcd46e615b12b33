/*
 * When something is dropped on this area while an item is being dragged, that item is thrown into
 * the world.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace MagicIconCreator
{
    public class DropToWorldArea : MonoBehaviour, IDropHandler
    {
        public void OnDrop(PointerEventData eventData)
        {
            if (MICItem.itemBeingDragged != null) {

                MICItem.itemBeingDragged.ThrowToWorld();
            }
                    
        }
        
    }

}
