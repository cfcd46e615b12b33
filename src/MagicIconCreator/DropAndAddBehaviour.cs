/*
 * Holds named rule lists for what happens when an item is dropped on a slot or added to an
 * inventory, and animates items moving into their new slots. The preset enums pick arrays of
 * behaviour values, which the Get...Sequence methods pass to SolverSequence.AssembleFromEnumArray
 * along with this object. The rule methods each take a Data record describing the slot, the item
 * and the target inventory. One instance lives on across scene loads and can be reached through
 * me; its Update advances each running MovementAnimation, and each of those is driven by a
 * CmdSequence of setup, a one-frame wait, interpolation and cleanup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MagicIconCreator {
    public partial class DropAndAddBehaviour : MonoBehaviour {
        /// <summary>
        /// Input to the rule methods. isDrop decides whether a successful placement is animated,
        /// and internalDrop gates the exchange rule.
        /// </summary>
        public class Data {
            public Slot slot;
            public MICItem item;
            public bool internalDrop;
            public bool isDrop;
            public Inventory targetInventory;
        }
        

        private partial class MovementAnimation {
            // handle animation if some one was added to a different slot but not wanted to be added there

            private float animTime;
            public MICItem item;
            private Transform itemParent;

            private float curAnimTime;
            private float animTimeFactor;
            private bool useScrollRectAsParent = false;
            private CmdSequence cmdSeq;

            /// <summary>
            /// The sequence is Init, a one-frame wait, Tick repeated until done, then CleanUp. Init
            /// itself runs on the first UpdateAnimation call.
            /// </summary>
            public void StartMoveBackAnimation(MICItem theItem,float theAnimTimeFactor,bool theUseScrollRectAsParent) {

                this.item = theItem;
                this.animTimeFactor = theAnimTimeFactor;
                this.useScrollRectAsParent = theUseScrollRectAsParent;
                
                this.cmdSeq = new CmdSequence();
                this.cmdSeq.AddFunction(Init);
                this.cmdSeq.AddAFrameToWait();
                this.cmdSeq.AddFunction(Tick);
                this.cmdSeq.AddFunction(CleanUp);

                this.cmdSeq.StartSequence();
            }
            
            /// <summary>
            /// Returns false once CleanUp has run, which tells UpdateMovementAnimations to drop
            /// this animation.
            /// </summary>
            public bool UpdateAnimation() {
                return this.cmdSeq.UpdateSequence();
            }
            
            private bool Init() {


                // Marks the item's drop as handled before it is moved.
                this.item.dropHandled = true;

                this.itemParent = this.item.transform.parent;
                
                this.startPosition = this.item.transform.position;

                // The end point is the item's new parent, the slot it was just placed in.
                this.endPosition = this.item.transform.parent.position;
                
                float minTime = 0.1f;
                float maxTime = 0.6f;
                
                float distance = (this.startPosition - this.endPosition).magnitude;
                

                // Duration grows with distance relative to 1920 units: 960 units gives 0.1 + 0.5 *
                // 0.6 = 0.4 s. After the factor is applied it is clamped to 0.1 to 0.6 s, so 3000
                // units gives 1.04 s, cut to 0.6 s.
                this.animTime = minTime + distance/1920f * maxTime;
                this.animTime *= this.animTimeFactor;
                this.animTime = Mathf.Clamp( this.animTime,minTime,maxTime );
                Transform newParent = null;
				// During the flight the item is reparented to the inventory's scroll rect when
				// asked, or else to the canvas. The scroll-rect option needs an Inventory
				// ancestor.
				if (useScrollRectAsParent){
					UnityEngine.UI.ScrollRect scrollRect = this.item.GetComponentInParent<Inventory>().GetComponentInChildren<UnityEngine.UI.ScrollRect>();
					if (scrollRect){
						newParent = scrollRect.transform;
					}
				}
                if (!newParent){
                    newParent = this.item.GetComponentInParent<Canvas>().transform;
                }
                this.item.transform.SetParent( newParent );
                // Raycasts stay off while the item moves, so it can't be picked up mid-flight.
                this.item.GetComponent<CanvasGroup>().blocksRaycasts = false;


                this.curAnimTime = 0;

                return false;
            }

            private bool Tick() {

                this.curAnimTime += Time.deltaTime;

                float fact = this.curAnimTime / this.animTime;


                // update pos to where it could be right now.
                this.endPosition = this.itemParent.position;
                
                // Lerp clamps fact to 1. With animTime 0.4 s, the item is halfway after 0.2 s, and
                // Tick keeps returning true until fact reaches 1.
                Vector3 newPos = Vector3.Lerp( this.startPosition,this.endPosition,fact );
                this.item.transform.position = newPos;

                return fact < 1;
            }

            /// <summary>
            /// Snaps the item to the last tracked end point, puts it back under its slot and makes
            /// it clickable again.
            /// </summary>
            private bool CleanUp() {
                this.item.transform.position = this.endPosition;
                this.item.transform.SetParent(this.itemParent);
                this.item.GetComponent<CanvasGroup>().blocksRaycasts = true;
                return false;
            }
        }
        

        /// <summary>
        /// The single surviving instance, set in Awake.
        /// </summary>
        public static DropAndAddBehaviour me = null;
        
        public DropBehaviour[] customDropBehaviour;
        public AddBehaviour[] customAddBehaviour;
        public AfterDropOrAddAction[] customAfterDropOrAddAction;
        
        /// <summary>
        /// Indexed by the numeric value of the matching Preset enum; filled by Init.
        /// </summary>
        private DropBehaviour[][] dropPresets;
        private AddBehaviour[][] addPresets;
        private AfterDropOrAddAction[][] afterDropOrAddActionsPresets;


        
        public enum PresetDropBehaviour {
            Party
        }
        public enum PresetAddBehaviour {
            Party
        }
        public enum PresetAfterDropOrAddActions {
            none
        }

        /// <summary>
        /// The preset arrays exist only after this singleton's Awake has run Init.
        /// </summary>
        public SolverSequence<Data> GetDropSequence( PresetDropBehaviour whichOne ) {
            return SolverSequence<Data>.AssembleFromEnumArray<DropBehaviour>(this,dropPresets[ (int)whichOne ]);
        }
        public SolverSequence<Data> GetAddSequence( PresetAddBehaviour whichOne ) {
            return SolverSequence<Data>.AssembleFromEnumArray<AddBehaviour>(this,addPresets[ (int)whichOne ]);
        }
        public SolverSequence<Data> GetAfterDropOrAddActions( PresetAfterDropOrAddActions whichOne ) {
            return SolverSequence<Data>.AssembleFromEnumArray<AfterDropOrAddAction>(this,afterDropOrAddActionsPresets[ (int)whichOne ]);
        }




        private List<MovementAnimation> moveAnims = new List<MovementAnimation>();

        public enum DropBehaviour {
            TryToAddToEmptySlotBelow,
            TryToExchangeIfInternal
        }
        public enum AddBehaviour {
            TryToFindEmptySlotInInventory,
        }
        public enum AfterDropOrAddAction {
            None,
        }

        
        /// <summary>
        /// A duplicate is destroyed, and Destroy is deferred, so the return below keeps it from
        /// running Init as well.
        /// </summary>
        void Awake() {
            if (me == null) {
                me = this;
                DontDestroyOnLoad(gameObject);
            } else if (me != this) {
                Destroy(gameObject);
            }
            if (me != this) {
                return;
            }
            
            
            this.Init();
        }

        void Update() {
            this.UpdateMovementAnimations();
        }
        
        void Init() {
            
            // The arrays are sized by enum member count. Each preset enum has one member, so only
            // index 0 is filled.
            int dropPresetMemCount = System.Enum.GetNames(typeof(PresetDropBehaviour)).Length;
            this.dropPresets = new DropBehaviour[dropPresetMemCount][];

            this.dropPresets[0] = new DropBehaviour[]{
                DropBehaviour.TryToAddToEmptySlotBelow,
                DropBehaviour.TryToExchangeIfInternal
            };
            
            
            
            
            int addPresetMemCount = System.Enum.GetNames(typeof(PresetAddBehaviour)).Length;
            this.addPresets = new AddBehaviour[addPresetMemCount][];

            this.addPresets[0] = new AddBehaviour[]{
                AddBehaviour.TryToFindEmptySlotInInventory
            };
            
            
            
            int afterDropOrAddActionsPresetMemCount = System.Enum.GetNames(typeof(PresetAfterDropOrAddActions)).Length;
            this.afterDropOrAddActionsPresets = new AfterDropOrAddAction[afterDropOrAddActionsPresetMemCount][];

            this.afterDropOrAddActionsPresets[0] = new AfterDropOrAddAction[]{
                AfterDropOrAddAction.None
            };
        }
        
        bool None( Data data ) {
            return true;
        }

        /// <summary>
        /// Fails if there is no slot or the slot is taken; otherwise places the item and, for
        /// drops, animates it at normal speed.
        /// </summary>
        bool TryToAddToEmptySlotBelow( Data data ) {
            if (!data.slot) {
                return false;
            }
            if (data.slot.GetItem()) {
                return false;
            }
            data.slot.AddItem( data.item );
            if (data.isDrop) {
                this.StartMoveBackAnimation( data.item,1 );
            }

            return true;
        }

        /// <summary>
        /// Swaps items only when the drop came from inside (internalDrop set).
        /// </summary>
        bool TryToExchangeIfInternal( Data data ) {
            if (!data.internalDrop) {
                return false;
            }

            return this.TryExchange( data );
        }

		/// <summary>
		/// Needs an occupied target slot and a current slot for the dropped item. The target's item
		/// moves into the dropped item's old slot and the dropped item takes the target slot, and
		/// on a drop both are animated.
		/// </summary>
		bool TryExchange( Data data ) {
			if (!data.slot) {
				return false;
			}
			if (!data.slot.GetItem()) {
				return false;
			}
			if (!data.item.currentSlot) {
				return false;
			}
			Slot slot = data.item.currentSlot;
			MICItem itemOne = data.slot.GetItem();
			MICItem itemTwo = data.item;
			slot.AddItem( data.slot.GetItem() );
			data.slot.AddItem( data.item );
			if (data.isDrop) {
                this.StartMoveBackAnimation( itemOne,1 );
                this.StartMoveBackAnimation( itemTwo,1 );
			}

			return true;
		}

        /// <summary>
        /// Tries each child slot in hierarchy order, writing it into data.slot, and the first empty
        /// one wins. If none is empty and the inventory can grow, the single slot that Grow returns
        /// is tried.
        /// </summary>
        bool TryToFindEmptySlotInInventory( Data data ) {
            
            Slot[] slots = data.targetInventory.GetComponentsInChildren<Slot>();
            for (int i = 0; i < slots.Length; i++) {
                data.slot = slots[i];
                if (this.TryToAddToEmptySlotBelow( data )) {
                    return true;
                }
            }


            // if not, grow the inventory and try again
            if (data.targetInventory.addSlotsOnGrow > 0) {

                Slot nextSlot = data.targetInventory.Grow();
                if (nextSlot) {
                    
                    data.slot = nextSlot;
                    return this.TryToAddToEmptySlotBelow( data );
                }
            }

            return false;
        }
        
        private void StartMoveBackAnimation( MICItem item,float animTimeFactor = 1, bool useScrollRectAsParent = false) {

            MovementAnimation moveAnim = new MovementAnimation();
            this.moveAnims.Add( moveAnim );
            moveAnim.StartMoveBackAnimation( item,animTimeFactor,useScrollRectAsParent );
        }
        
        /// <summary>
        /// Finished animations are set to null inside the loop and removed afterwards, so the list
        /// isn't changed while it is being indexed.
        /// </summary>
        private void UpdateMovementAnimations() {

            if (this.moveAnims.Count == 0) {
                return;
            }
            
            

            for (int i = 0; i < this.moveAnims.Count; i++) {
                if (!this.moveAnims[i].UpdateAnimation()) {
                    this.moveAnims[i] = null;
                }
            }
            
            this.moveAnims.RemoveAll(anim => anim == null);
        }

        private static System.Predicate<MovementAnimation> nf;

        private void RemoveMovementAnimations( int which ) {
            this.moveAnims.RemoveAt( which );
        }
        
    }
    
}
