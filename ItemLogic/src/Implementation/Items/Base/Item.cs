namespace ItemLogic.Implementation.Items.Base
{
    using System.Linq;
    using PrefabCache;
    using UnityEngine;
    using Object = UnityEngine.Object;

    /// <summary>
    /// Base implementation for the item type
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public abstract class Item :
        MonoBehaviour,
        Inventory.ItemTypes.IItem
    {
        /// <summary>
        /// Rnadomisation of the pitch of the audiosource
        /// </summary>
        [SerializeField]
        protected float CfgAudioRandomPitch;

        /// <summary>
        /// The base pitch of the audiosource
        /// </summary>
        [SerializeField]
        protected float CfgAudioBasePitch = 1;

        /// <summary>
        /// Specifieds whether the item is removed from the inventory on usage
        /// </summary>
        [SerializeField]
        protected bool CfgConsumable;

        /// <summary>
        /// Specifieds whether the item is visible in the inventory
        /// </summary>
        [SerializeField]
        protected bool CfgShowInInventory;

        /// <summary>
        /// Specifies whether the item can be stacked in the inventory
        /// </summary>
        [SerializeField]
        protected bool CfgStackAble;

        /// <summary>
        /// Specifies whether the item is usable by the player
        /// </summary>
        [SerializeField]
        protected bool CfgUseAble;

        /// <summary>
        /// Optional effect spawned from the prefab cache at the item's position when it joins the
        /// inventory; left empty, no effect is spawned.
        /// </summary>
        [SerializeField]
        protected ReusablePrefab CfgAddedToInventoryEffect;

        /// <summary>
        /// Acts as the lookup key in PrefabReference, so each prefab under Prefabs/Items needs a
        /// distinct name and this value must match one of them.
        /// </summary>
        [SerializeField]
        protected string CfgItemName;

        /// <summary>
        /// Called when the item is successfully added to the players inventory
        /// </summary>
        public virtual void OnItemAddedToInventory()
        {
            // Raised before the effect is spawned; an event with no subscribers is null, so it
            // must be checked before invoking.
            if (this.ItemAddedToInventory != null)
            {
                this.ItemAddedToInventory(this, new ItemAddedToInventoryEventArgs());
            }

            // The spawned effect keeps the prefab's own rotation, not the item's.
            if (this.CfgAddedToInventoryEffect)
            {
                PrefabCache.Instance.Instantiate(this.CfgAddedToInventoryEffect, this.transform.position, this.CfgAddedToInventoryEffect.transform.rotation);
            }
        }

        /// <summary>
        /// Called when the item is successfully removed from the players inventory
        /// </summary>
        public virtual void OnItemRemovedFromInventory()
        {
            if (this.ItemRemovedFromInventory != null)
            {
                this.ItemRemovedFromInventory(this, new ItemRemovedFromInventoryEventArgs());
            }
        }

        /// <summary>
        /// Used to use the item
        /// </summary>
        /// <param name="args">
        /// Provides the means to use an item. Every implementation should cast the IItemUsageArgs into the custom implementation.
        /// </param>
        public virtual void UseItem(Inventory.Args.IItemUsageArgs args)
        {
            // Items are not usable unless a subclass overrides this, and calling it on a plain
            // item throws.
            throw new Inventory.Exceptions.ItemIsNotUsableException(
                this,
                "This item does not override UseItem. Per default items are not usable.");
        }

        /// <summary>
        /// Randomises the pitch of the audio source around the base pitch.
        /// </summary>
        protected void ModifyAudioSourceWithRandomPitch()
        {
            // The result lies in [base - random, base + random]; with base 1 and random 0.1 the
            // pitch falls between 0.9 and 1.1. A negative random value just swaps the bounds.
            this.GetComponent<AudioSource>().pitch = this.CfgAudioBasePitch +
                                                     UnityEngine.Random.Range(
                                                         -this.CfgAudioRandomPitch,
                                                         this.CfgAudioRandomPitch);
        }

        /// <summary>
        /// Undoes ModifyAudioSourceWithRandomPitch by restoring the base pitch.
        /// </summary>
        protected void ResetAudioSourcePitchToDefault()
        {
            this.GetComponent<AudioSource>().pitch = this.CfgAudioBasePitch;
        }

        /// <summary>
        /// Handles OnCollisionEnter event => If player collides switch to proper state
        /// </summary>
        /// <param name='col'>
        /// The collision event which is raised by unity.
        /// </param>
        private void OnCollisionEnter(Collision col)
        {
            // Only objects tagged as the player pick the item up; anything else that collides
            // leaves it in place.
            if (col.collider.tag == ItemLogicUseCase.PlayerTag)
            {
                // The object is deactivated before the broadcast so it stops colliding and cannot
                // be picked up twice. It is kept, not destroyed, because the inventory holds on to
                // it.
                this.gameObject.SetActive(false);
                ItemLogicUseCase.CommunicationComponent.BroadcastEvent(
                    "AddItem",
                    new Inventory.Args.AddItemEventArgs(this));
            }
        }

        /// <summary>
        /// Handles the OnTriggerEnter event => If player collides switch to proper state
        /// </summary>
        /// <param name='col'>
        /// The collider object which is associated with this event.
        /// </param>
        private void OnTriggerEnter(Collider col)
        {
            // Same pickup rule as OnCollisionEnter, used when the item's collider is a trigger.
            if (col.tag == ItemLogicUseCase.PlayerTag)
            {
                this.gameObject.SetActive(false);
                ItemLogicUseCase.CommunicationComponent.BroadcastEvent(
                    "AddItem",
                    new Inventory.Args.AddItemEventArgs(this));
            }
        }

        #region Events

        public delegate void ItemAddedToInventoryEventHandler(object sender, ItemAddedToInventoryEventArgs e);

        /// <summary>
        /// Event that is raised when the item is added to the players inventory.
        /// </summary>
        public event ItemAddedToInventoryEventHandler ItemAddedToInventory;

        public delegate void ItemRemovedFromInventoryEventHandler(object sender, ItemRemovedFromInventoryEventArgs e);

        /// <summary>
        /// Event that is raised when the item is removed from the players inventory.
        /// </summary>
        public event ItemRemovedFromInventoryEventHandler ItemRemovedFromInventory;

        /// <summary>
        /// Helper class used by the ItemAddedToInventory Eventhandler
        /// </summary>
        public class ItemAddedToInventoryEventArgs
        {
        }

        /// <summary>
        /// Helper class used by the ItemRemovedFromInventory Eventhandler
        /// </summary>
        public class ItemRemovedFromInventoryEventArgs
        {
        }

        #endregion

        #region Implementation of IItem

        /// <summary>
        /// Reference to the scene object.
        /// </summary>
        public GameObject GameObjectReference
        {
            get
            {
                return this.gameObject;
            }
        }

        /// <summary>
        /// Short string that represents this item.
        /// </summary>
        public string ItemName
        {
            get
            {
                return this.CfgItemName;
            }
        }

        public Inventory.ItemTypes.IItem PrefabReference
        {
            get
            {
                // Loads every item prefab and builds a dictionary keyed by ItemName on each read.
                // Two prefabs sharing a name make ToDictionary throw, and a name with no prefab
                // makes the indexer throw KeyNotFoundException.
                return PrefabRegister.Instance.LoadPrefabs("Prefabs/Items").Select(x => x.Value.GetComponent<Item>())
                                     .ToDictionary(x => x.ItemName)[this.ItemName];
            }
        }

        /// <summary>
        /// <c>true</c> to make the item visible in the inventory.
        /// </summary>
        public bool ShowInInventory
        {
            get
            {
                return this.CfgShowInInventory;
            }
        }

        /// <summary>
        /// <c>true</c> to stack the item within the inventory.
        /// </summary>
        public bool StackAble
        {
            get
            {
                return this.CfgStackAble;
            }
        }

        /// <summary>
        /// <c>true</c> to remove item on usage.
        /// </summary>
        public bool Consumable
        {
            get
            {
                return this.CfgConsumable;
            }
        }

        /// <summary>
        /// Weapon.Start forces this to true whatever the serialized value is.
        /// </summary>
        public bool UseAble
        {
            get
            {
                return this.CfgUseAble;
            }
        }

        #endregion
    }
}
