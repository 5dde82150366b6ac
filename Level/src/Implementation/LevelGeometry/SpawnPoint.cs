/*
 * Acts as a checkpoint. When the player enters its trigger, it becomes the active spawn point,
 * lights up, plays sound and particles, and broadcasts SpawnActivated so the other spawn points
 * switch themselves off. When the player character is killed, only an active point schedules a
 * respawn after the configured delay. The respawn places the character above the point, spawns an
 * optional effect and points the camera at the character.
 */
using System;
using Communication.Implementation.Communication;
using ControlsLogic.Implementation.Controls.Camera;
using PrefabCache;
using UnityEngine;

namespace Level.Implementation.LevelGeometry
{
    [RequireComponent(typeof (Collider))]
    [RequireComponent(typeof (AudioSource))]
    public class SpawnPoint : MonoBehaviour
    {
        private class SpawnActivatedEventArgs : EventArgs
        {
            public SpawnActivatedEventArgs(SpawnPoint activatedSpawnPoint)
            {
                ActivatedSpawnPoint = activatedSpawnPoint;
            }

            public SpawnPoint ActivatedSpawnPoint { get; private set; }
        }

        [SerializeField] protected UnityEngine.Light CfgLight;
        /// <summary>
        /// Offset added to the spawn point's position when placing the respawned character, two
        /// units up by default.
        /// </summary>
        [SerializeField] private readonly Vector3 CfgCharacterSpawnOffset = new Vector3(0f, 2f, 0f);
        [SerializeField] protected ParticleSystem    CfgParticleSystem;
        [SerializeField] protected ReusablePrefab    CfgRespawnEffect;
        private bool                                 _spawnActive;

        private void ActivateSpawn()
        {
            // The handler below does nothing when the message names this point, so if a point
            // receives its own broadcast it stays on.
            LevelUseCase.Instance.CommunicationComponent.
                BroadcastEvent<SpawnActivatedEventArgs>("SpawnActivated", new SpawnActivatedEventArgs(this));

            _spawnActive = true;
            GetComponent<AudioSource>().Play();
            if (CfgParticleSystem)
            {
                CfgParticleSystem.Play();
            }
            if (CfgLight)
            {
                CfgLight.enabled = true;
            }
        }

        private void AnotherSpawnActivatedEventHandler(SpawnActivatedEventArgs args)
        {
            if (args.ActivatedSpawnPoint != this)
            {
                DeActivateSpawn();
            }
        }

        private void DeActivateSpawn()
        {
            _spawnActive = false;
            GetComponent<AudioSource>().Stop();

            if (CfgParticleSystem)
            {
                CfgParticleSystem.Stop();
            }
            if (CfgLight)
            {
                CfgLight.enabled = false;
            }
        }

        private void InstanceOnCharacterKilled(object sender, CharacterLogic.Interface.Args.CharacterKilledEventArgs args)
        {
            // Every spawn point hears the kill, but only an active one acts, so inactive points
            // schedule nothing.
            if (_spawnActive)
            {
                Invoke("RespawnCharacter", LevelUseCase.Instance.PlayerCharacterRespawnDelay);
            }
        }

        private void OnTriggerEnter(Collider col)
        {
            if (!_spawnActive && (col.gameObject.layer == LevelUseCase.Instance.PlayerLayer))
            {
                ActivateSpawn();
            }
        }

        private void RespawnCharacter()
        {
            LevelUseCase.Instance.CharacterLogicComponent.RespawnPlayerCharacter(transform.position + CfgCharacterSpawnOffset);
            if (CfgRespawnEffect)
            {
                PrefabCache.PrefabCache.Instance.Instantiate(CfgRespawnEffect, transform.position);
            }
            ((ICameraControl) LevelUseCase.Instance.ControlsComponent).CameraFollowTarget(LevelUseCase.Instance.CharacterLogicComponent.
                                                                          PlayerCharacterInstance.CharacterTransform);
        }

        private void Start()
        {
            // The player character must already exist when Start runs, since this subscribes to
            // that instance's kill event.
            LevelUseCase.Instance.CharacterLogicComponent.PlayerCharacterInstance.CharacterKilled += InstanceOnCharacterKilled;

            LevelUseCase.Instance.CommunicationComponent.
                SubscribeToEvent<SpawnActivatedEventArgs>("SpawnActivated", AnotherSpawnActivatedEventHandler);
        }
    }
}
