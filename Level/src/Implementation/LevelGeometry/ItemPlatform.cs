/*
 * Shows an item that hovers up and down and spins above a platform until it is picked up. Two
 * iTween tables are built once in Start, and each calls the other by message name when it
 * completes, so the item moves endlessly between a top and a bottom point. Update spins it
 * meanwhile. When the item reports being added to the inventory, the tween stops, spinning ends,
 * the handler is removed and the reference is cleared.
 */
using System.Collections;
using ItemLogic.Implementation.Items.Base;
using UnityEngine;

namespace Level.Implementation.LevelGeometry
{
    public class ItemPlatform : MonoBehaviour
    {
        [SerializeField] protected float              CfgItemHoverBottomPosition;
        [SerializeField] protected float              CfgItemHoverSpeed;
        [SerializeField] protected float              CfgItemHoverTopPosition;
        [SerializeField] protected Item               CfgItemOnPlatform;
        [SerializeField] protected float              CfgItemSpinningSpeed;
        private bool                                  _spinItem = true;

        private Hashtable _ht_iTween_HoverDown;
        private Hashtable _ht_iTween_HoverUp;

        private void CfgItemOnPlatformOnItemAddedToInventory(object                                sender,
                                                             Item.ItemAddedToInventoryEventArgs itemAddedToInventoryEventArgs)
        {
            // Stopping all tweens on the item ends the hover chain, since the next leg is only
            // ever started from a completion callback.
            StopItemHovering();
            StopItemSpinning();
            CfgItemOnPlatform.ItemAddedToInventory -= CfgItemOnPlatformOnItemAddedToInventory;
            CfgItemOnPlatform                      =  null;
        }

        private void ItemHoverDown()
        {
            iTween.MoveTo(CfgItemOnPlatform.gameObject, _ht_iTween_HoverDown);
        }

        private void ItemHoverUp()
        {
            iTween.MoveTo(CfgItemOnPlatform.gameObject, _ht_iTween_HoverUp);
        }

        private void Start()
        {
            // The heights become world points once here, relative to where the platform is at
            // Start, so moving the platform later does not move these targets.
            _ht_iTween_HoverUp = iTween.Hash("position", transform.TransformPoint(0f, CfgItemHoverTopPosition, 0f),
                                             "speed",    CfgItemHoverSpeed,
                                             "easetype", iTween.EaseType.easeInOutSine,
                                             "oncompletetarget",
                                             gameObject,
                                             "oncomplete",
                                             "ItemHoverDown");
            _ht_iTween_HoverDown = iTween.Hash("position", transform.TransformPoint(0f, CfgItemHoverBottomPosition, 0f),
                                               "speed",    CfgItemHoverSpeed,
                                               "easetype", iTween.EaseType.easeInOutSine,
                                               "oncompletetarget",
                                               gameObject,
                                               "oncomplete",
                                               "ItemHoverUp");

            CfgItemOnPlatform.ItemAddedToInventory += CfgItemOnPlatformOnItemAddedToInventory;
            StartItemHovering();
        }

        private void StartItemHovering()
        {
            ItemHoverUp();
        }

        private void StartItemSpinning()
        {
            _spinItem = true;
        }

        private void StopItemHovering()
        {
            iTween.Stop(CfgItemOnPlatform.gameObject);
        }

        private void StopItemSpinning()
        {
            _spinItem = false;
        }

        private void Update()
        {
            if (_spinItem)
            {
                // Degrees per second times the frame time, so the spin rate does not depend on the
                // frame rate; for example a speed of 90 turns the item a quarter turn each second.
                CfgItemOnPlatform.transform.Rotate(transform.TransformDirection(Vector3.up) * CfgItemSpinningSpeed *
                                                   Time.deltaTime);
            }
        }
    }
}
