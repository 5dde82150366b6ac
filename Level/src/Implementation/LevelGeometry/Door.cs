/*
 * Opens a double door once a player-layer collider enters its trigger while the inventory holds
 * the configured item. The lock object is hidden, particles and an optional sound play, and iTween
 * swings the two halves open. Only the first such entry opens the door, because the closed flag is
 * cleared and never set again.
 */
using System.Collections;
using UnityEngine;

namespace Level.Implementation.LevelGeometry
{
    [RequireComponent(typeof (AudioSource))]
    public class Door : MonoBehaviour
    {
        [SerializeField] protected GameObject      CfgDoorLock;
        [SerializeField] protected GameObject      CfgDoubleDoorPart1;
        [SerializeField] protected GameObject      CfgDoubleDoorPart2;
        [SerializeField] protected string          CfgNeededItemName;
        [SerializeField] protected float           CfgOpenDoorAnimationTime;
        [SerializeField] protected AudioClip       CfgOpenDoorSound;
        [SerializeField] protected ParticleSystem  CfgUnlockParticles;
        private bool _doorClosed = true;

        private Hashtable _ht_iTween_OpenDoor;

        public void OpenDoor()
        {
            _doorClosed = false;

            CfgDoorLock.SetActive(false);
            CfgUnlockParticles.Play();
            if (CfgOpenDoorSound)
            {
                GetComponent<AudioSource>().PlayOneShot(CfgOpenDoorSound);
            }

            // One settings table serves both halves, and only its rotation is rewritten between
            // the calls, so the halves turn opposite ways, -90 and +90 degrees about local Z, over
            // the same time.
            _ht_iTween_OpenDoor["rotation"] = new Vector3(0.0f, 0.0f, -90.0f);
            iTween.RotateTo(CfgDoubleDoorPart1, _ht_iTween_OpenDoor);
            _ht_iTween_OpenDoor["rotation"] = new Vector3(0.0f, 0.0f, 90.0f);
            iTween.RotateTo(CfgDoubleDoorPart2, _ht_iTween_OpenDoor);
        }

        private void OnTriggerEnter(Collider col)
        {
            if (_doorClosed && col.gameObject.layer == LevelUseCase.Instance.PlayerLayer &&
                LevelUseCase.Instance.InventoryComponent.GetItem(CfgNeededItemName) != null)
            {
                OpenDoor();
            }
        }

        private void Start()
        {
            _ht_iTween_OpenDoor = iTween.Hash("rotation", null,
                                              "time",     CfgOpenDoorAnimationTime,
                                              "islocal",  true);
        }
    }
}
