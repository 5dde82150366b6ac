namespace ItemLogic.Implementation.Items.Weapons.Base
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using CharacterLogic.Interface.Args;
    using ItemLogic.Interface.Controls.Weapons;
    using Items.Base;
    using PrefabCache;
    using ProjectileLogic.Implementation.Projectiles.Base;
    using UnityEngine;
    using Utilities.Implementation;
    using ZeroTypes.EventArguments;
    using Inventory.ItemTypes;
    using ItemLogic.Interface.EventArguments;
    using ZeroTypes.Enums;

    /// <summary>
    /// Base implementation for the weapon item type
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public abstract class Weapon :
        Item,
        IWeapon
    {
        /// <summary>
        /// A sound that is played when the player tries to fire the weapon with insufficient ammo.
        /// </summary>
        [SerializeField]
        protected AudioClip CfgAmmoDepletedSound;

        /// <summary>
        /// The amount of time in seconds between the firing of two consecutive projectiles
        /// </summary>
        [SerializeField]
        protected float CfgDelayBetweenShots;

        /// <summary>
        /// The sound that is played when the weapon is getting fired.
        /// </summary>
        [SerializeField]
        protected AudioClip CfgFireSound;

        /// <summary>
        /// The fireing modes that are supported by this weapon
        /// </summary>
        [SerializeField]
        protected WeaponFireingMode[] CfgFireingModes;

        /// <summary>
        /// The amount of initial ammuntion this weapon has.
        /// </summary>
        [SerializeField]
        protected int CfgInitialAmmunition;

        /// <summary>
        /// Muzzle flash prefab
        /// </summary>
        [SerializeField]
        protected ReusablePrefab CfgMuzzleFlash;

        /// <summary>
        /// The transfrom that determines the muzzle flash position.
        /// </summary>
        [SerializeField]
        protected Transform CfgMuzzleFlashPosition;

        /// <summary>
        /// Determines the position offset for the optical weapon position.
        /// </summary>
        [SerializeField]
        protected Vector3 CfgOpticalRecoil;

        /// <summary>
        /// The amout of time the optical recoil lasts in seconds.
        /// </summary>
        [SerializeField]
        protected float CfgOpticalRecoilTime;

        /// <summary>
        /// Defines a force that pushes the player backwards with the fire action.
        /// </summary>
        [SerializeField]
        protected float CfgRecoil;

        /// <summary>
        /// Specifies whether the weapon requires ammo
        /// </summary>
        [SerializeField]
        protected bool CfgRequiresAmmo;

        /// <summary>
        /// Pooled audio source that plays the fire and depleted sounds, so overlapping shots are
        /// not cut off. Without it both sounds are skipped.
        /// </summary>
        [SerializeField]
        protected ReusableAudioSource CfgReusableAudioSourcePrefab;

        /// <summary>
        /// <c>true</c> if this weapon is able to fire.
        /// </summary>
        protected bool WeaponReadyToFire
        {
            // Becomes false while the recovery timer runs and true again in SetWeaponReady.
            get;
            private set;
        }

        /// <summary>
        /// Specifies all weapons graphics objects. The reference will be use to modify the objects transform for the optical recoil.
        /// </summary>
        [SerializeField]
        protected GameObject CfgWeaponGraphics;

        /// <summary>
        /// Fills with projectiles which are currently active
        /// </summary>
        protected List<Projectile> CurrentlyActiveProjectiles;

        /// <summary>
        /// Used to store the current generator for the iTween.
        /// </summary>
        private Hashtable _ht_iTweenOpticalRecoil;

        /// <summary>
        /// /Used to reset the optical recoil.
        /// </summary>
        private Hashtable _ht_iTweenOpticalRecoilReset;

        /// <summary>
        /// Stores the currently active fire mode, for easy overwriting.
        /// </summary>
        private WeaponFireingMode _currentFireMode;

        /// <summary>
        /// Stores the index within the list of available fire modes.
        /// </summary>
        private int _currentFireModeIndex;

        /// <summary>
        /// Stops any running auto fire so a dead character does not keep shooting.
        /// </summary>
        protected virtual void OnCharacterKilled(CharacterKilledEventArgs args)
        {
            this.CancelInvoke("FireProjectile");
        }

        /// <summary>
        /// Raised when the player spawned, used to equip the weapon.
        /// </summary>
        /// <param name='args'>
        /// Provides information about the new position and rotation of the player.
        /// </param>
        protected virtual void OnCharacterRespawned(CharacterRespawnedEventArgs args)
        {
        }

        /// <summary>
        /// Hook for subclasses; the base version does nothing on teleport.
        /// </summary>
        protected virtual void OnPlayerTeleport(TeleportObjectEventArgs args)
        {
        }

        /// <summary>
        /// Fire implementation specific functionality. The method is supposed to create implementation specific projectiles and add them to the list of currently active projectiles.
        /// </summary>
        protected abstract void FireProjectile();

        /// <summary>
        /// Cancels current auto fire.
        /// </summary>
        protected void CancelAutoFire()
        {
            // Cancelled whatever the current mode, as the mode may have been cycled while auto
            // fire was running.
            this.CancelInvoke("FireProjectile");
        }

        /// <summary>
        /// When a muzzle transform is set its position takes the place of the passed position; the
        /// rotation argument is used either way.
        /// </summary>
        protected void FireingEffect(Vector3 position, Quaternion rotation)
        {
            if (this.CfgMuzzleFlash)
            {
                if (!this.CfgMuzzleFlashPosition)
                {
                    PrefabCache.Instance.Instantiate(this.CfgMuzzleFlash, position, rotation);
                }
                else
                {
                    PrefabCache.Instance.Instantiate(
                        this.CfgMuzzleFlash,
                        this.CfgMuzzleFlashPosition.position,
                        rotation);
                }
            }

            // Listeners are notified even when no muzzle flash prefab is configured.
            if (this.WeaponEffectsExecuted != null)
            {
                this.WeaponEffectsExecuted(this, new WeaponEffectsEventHandlerArgs());
            }
        }

        /// <summary>
        /// Plays a sound when the weapon is out of ammo
        /// </summary>
        protected void PlayDepletedSound()
        {
            // Both the clip and the pooled source are needed; if either is missing nothing plays.
            if (this.CfgAmmoDepletedSound && this.CfgReusableAudioSourcePrefab)
            {
                // Retrieve a an ReusableAudioSource prefab at the position of this object.
                var reusableAudioSourcePrefab =
                    PrefabCache.Instance.Instantiate(this.CfgReusableAudioSourcePrefab, this.transform.position);

                // Pitch randomisation is left to the pooled source, using this item's base and
                // random pitch.
                reusableAudioSourcePrefab.GetComponent<ReusableAudioSource>()
                                         .PlayAudioClip(this.CfgAmmoDepletedSound, this.CfgAudioBasePitch, this.CfgAudioRandomPitch);
            }
        }

        /// <summary>
        /// Plays the fire sound
        /// </summary>
        protected void PlayFireSound()
        {
            // Same requirements as the depleted sound: a clip and a pooled source.
            if (this.CfgFireSound && this.CfgReusableAudioSourcePrefab)
            {
                // Retrieve a an ReusableAudioSource prefab at the position of this object.
                var reusableAudioSourcePrefab =
                    PrefabCache.Instance.Instantiate(this.CfgReusableAudioSourcePrefab, this.transform.position);

                // Each shot uses its own pooled source, so rapid fire sounds overlap.
                reusableAudioSourcePrefab.GetComponent<ReusableAudioSource>()
                                         .PlayAudioClip(this.CfgFireSound, this.CfgAudioBasePitch, this.CfgAudioRandomPitch);
            }
        }

        /// <summary>
        /// Is called when a projectile's lifetime is over.
        /// </summary>
        protected virtual void ProjectileOnDeath(
            object sender,
            Projectile.OnDeathEventArgs args)
        {
            // Unsubscribing here leaves no handler on pooled projectiles once they are reused.
            this.CurrentlyActiveProjectiles.Remove(sender as Projectile);

            (sender as Projectile).Death -= this.ProjectileOnDeath;
        }

        /// <summary>
        /// Effect to simulate the weapon recoil. The effect adds impluse to the rigidbody and positions the model slightly backwards.
        /// </summary>
        protected void RecoilEffect()
        {
            // Moves the graphics to the recoil offset; when that finishes, ResetOpticalRecoil
            // moves them back.
            iTween.MoveTo(this.CfgWeaponGraphics, this._ht_iTweenOpticalRecoil);

            // The push follows local +forward, while raycast shots go along -forward, so it acts
            // against the fire direction. Its strength is Recoil as an impulse.
            ItemLogicUseCase.CommunicationComponent.BroadcastEvent(
                "AddForceToPlayerCharacter",
                new AddForceEventArgs(this.transform.TransformDirection(Vector3.forward) * this.Recoil, ForceMode.Impulse));

            // Shake magnitude grows with recoil and is capped at 0.2. A recoil of 10 gives (0.025,
            // 0.025, 0), and about 57 reaches the cap.
            ItemLogicUseCase.CommunicationComponent.BroadcastEvent(
                "ShakeCamera",
                new ShakeCameraEventArgs(
                    0.1f,
                    Vector3.ClampMagnitude(new Vector3(0.0025f, 0.0025f) * this.Recoil, 0.2f)));
        }

        /// <summary>
        /// Starts the internal weapon recovery timer. The timer separates the weapon in two states ready for fire/not ready for fire.
        /// </summary>
        protected void StartWeaponRecoveryTimer()
        {
            // Start raises the delay to at least 0.01, so in practice this branch always runs.
            if (this.CfgDelayBetweenShots > 0f)
            {
                this.WeaponReadyToFire = false;

                // Called by name through Invoke, so renaming SetWeaponReady silently breaks the
                // timer.
                this.Invoke("SetWeaponReady", this.CfgDelayBetweenShots);
            }
        }

        /// <summary>
        /// Handles the activation of a weapon.
        /// </summary>
        /// <param name='args'>
        /// The arguments that are propagated by the event.
        /// </param>
        protected void WeaponActivatedEventHandler(WeaponActivatedEventArgs args)
        {
            // Every weapon in the inventory hears this event: the chosen one turns on and all the
            // others turn off.
            if (args.ActivatedWeapon == this)
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                // Each weapon switched off announces itself, so its WeaponDeactivatedEventHandler
                // also runs.
                this.gameObject.SetActive(false);
                ItemLogicUseCase.CommunicationComponent.BroadcastEvent(
                    "WeaponDeActivated",
                    new WeaponDeactivatedEventArgs(this));

                this.CancelAutoFire();
            }
        }

        /// <summary>
        /// Handles the weapon deactivation event.
        /// </summary>
        protected void WeaponDeactivatedEventHandler(WeaponDeactivatedEventArgs args)
        {
            // Every listener cancels auto fire whether or not it is the weapon being deactivated.
            if (args.DeactivatedWeapon == this)
            {
                this.gameObject.SetActive(false);
            }

            this.CancelAutoFire();
        }

        #region Events

        /// <summary>
        /// Raised by FireingEffect once the shot's visual effects have been spawned.
        /// </summary>
        public delegate void WeaponEffectsEventHandler(object sender, WeaponEffectsEventHandlerArgs args);

        /// <summary>
        /// Event that is raised when the weapons effects are executed.
        /// </summary>
        public event WeaponEffectsEventHandler WeaponEffectsExecuted;

        /// <summary>
        /// Carries no data; only the sender matters.
        /// </summary>
        public class WeaponEffectsEventHandlerArgs
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers the weapon with the communication.
        /// </summary>
        protected void Start()
        {
            // Weapons are always usable, whatever the inventory flag was set to.
            this.CfgUseAble = true;

            // Subscribed in Start, so an item added to the inventory before Start runs misses the
            // handler.
            this.ItemAddedToInventory += this.ItemAddedToInventoryHandler;
            this.ItemRemovedFromInventory += this.ItemRemovedFromInventoryHandler;

            // Sets a 0.01 s floor, so the InvokeRepeating period is never zero and the recovery
            // timer always runs.
            if (this.CfgDelayBetweenShots < 0.01f)
            {
                this.CfgDelayBetweenShots = 0.01f;
            }

            // Weapons with two  modes, automatic and single fire, are configured to start with the single fire mode
            this._currentFireMode = this.CfgFireingModes[0];
            // CfgFireingModes must hold at least one entry, or the line above throws.
            this._currentFireModeIndex = 0;

            this.WeaponReadyToFire = true;

            // These subscriptions are never removed.
            ItemLogicUseCase.CommunicationComponent.SubscribeToEvent<CharacterRespawnedEventArgs>("PlayerCharacterRespawned", this.OnCharacterRespawned);
            ItemLogicUseCase.CommunicationComponent.SubscribeToEvent<CharacterKilledEventArgs>("PlayerCharacterKilled", this.OnCharacterKilled);

            ItemLogicUseCase.CommunicationComponent.SubscribeToEvent<TeleportObjectEventArgs>("PlayerBeginTeleport", this.OnPlayerTeleport);

            // Built in Start, so firing before Start would use a null list.
            this.CurrentlyActiveProjectiles = new List<Projectile>();

            // Each half of the recoil takes half of CfgOpticalRecoilTime. With 0.2 s, the graphics
            // move out in 0.1 s and return in 0.1 s.
            this._ht_iTweenOpticalRecoil = iTween.Hash(
                "position",
                this.CfgOpticalRecoil,
                "time",
                this.CfgOpticalRecoilTime / 2,
                "islocal",
                true,
                "easetype",
                iTween.EaseType.easeInExpo,
                "oncompletetarget",
                this.gameObject,
                "oncomplete",
                "ResetOpticalRecoil");

            // Returns the graphics to their local origin, so the graphics object has to rest at
            // local zero.
            this._ht_iTweenOpticalRecoilReset = iTween.Hash(
                "position",
                Vector3.zero,
                "time",
                this.CfgOpticalRecoilTime / 2,
                "islocal",
                true,
                "easetype",
                iTween.EaseType.easeInExpo);
        }

        /// <summary>
        /// Resets the optical recoil iTween.
        /// </summary>
        private void ResetOpticalRecoil()
        {
            // Called by iTween by name through oncomplete.
            iTween.MoveTo(this.CfgWeaponGraphics, this._ht_iTweenOpticalRecoilReset);
        }

        /// <summary>
        /// Callback for Invoke. Sets the WeaponReadyToFire property back to <c>true</c>.
        /// </summary>
        private void SetWeaponReady()
        {
            // Called by Invoke after the recovery delay.
            this.WeaponReadyToFire = true;
        }

        #endregion

        #region Implementation of IWeapon

        /// <summary>
        /// Provides access to the list of currently active projectiles.
        /// </summary>
        public ReadOnlyCollection<Projectile> ActiveProjectiles
        {
            get
            {
                // A read-only view over the live list, so it changes as projectiles are added or
                // die.
                return this.CurrentlyActiveProjectiles.AsReadOnly();
            }
        }

        /// <summary>
        /// Specifies the current amount of ammuniton
        /// </summary>
        public int Ammo
        {
            // Starts at 0; the initial ammunition is only added when the weapon joins the
            // inventory.
            get;
            private set;
        }

        /// <summary>
        /// Add ammo to the current weapon.
        /// </summary>
        /// <param name="amount">
        /// The amout of ammunition that is being added to the weapon.
        /// </param>
        public void AddAmmo(int amount)
        {
            // Not clamped or checked here; a negative amount lowers the count below what
            // RemoveAmmo would allow.
            this.Ammo += amount;
        }

        /// <summary>
        /// Gets or sets the current fire mode.
        /// </summary>
        public WeaponFireingMode Mode
        {
            get
            {
                return this._currentFireMode;
            }

            set
            {
                // A mode missing from CfgFireingModes gives index -1, and the next cycle then
                // moves to index 0.
                this._currentFireModeIndex = System.Array.IndexOf(this.CfgFireingModes, value);
                this._currentFireMode = value;
            }
        }

        /// <summary>
        /// Cycles the fireing mode.
        /// </summary>
        public void CycleFireingMode()
        {
            // Loop index back to first element
            this._currentFireModeIndex = (this._currentFireModeIndex + 1) % this.CfgFireingModes.Length;

            // Assign new fire mode
            this._currentFireMode = this.CfgFireingModes[this._currentFireModeIndex];
        }

        /// <summary>
        /// Removes ammo from the current ammo count.
        /// </summary>
        /// <param name="amount">
        /// The amount of ammuntion that is being removed.
        /// </param>
        public void RemoveAmmo(int amount)
        {
            // Clamped at zero, so removing more than is left empties the weapon without going
            // negative.
            this.Ammo -= amount;

            if (this.Ammo < 0)
            {
                this.Ammo = 0;
            }
        }

        /// <summary>
        /// Specifies the weapons recoil
        /// </summary>
        public float Recoil
        {
            get
            {
                return this.CfgRecoil;
            }
        }

        /// <summary>
        /// <c>true</c> if the weapon uses ammuntion.
        /// </summary>
        public bool RequiresAmmo
        {
            get
            {
                return this.CfgRequiresAmmo;
            }
        }

        /// <summary>
        /// Used to select the current weapon.
        /// </summary>
        public void SelectWeapon()
        {
            ItemLogicUseCase.CommunicationComponent.BroadcastEvent(
                "WeaponActivated",
                new WeaponActivatedEventArgs(this));
        }

        /// <summary>
        /// Specifies the weapons ability to fire
        /// </summary>
        public override void UseItem(Inventory.Args.IItemUsageArgs args)
        {
            // Only weapon usage arguments are accepted; anything else, null included, throws.
            if (!(args is IWeaponUsageArgs))
            {
                throw new System.ArgumentException("The provided IItemUsageArgs are not of type IWeaponUsageArgs!");
            }

            var weaponArgs = args as IWeaponUsageArgs;

            // The empty sound plays only on the press. Firing is still tried afterwards, and
            // FireProjectile returns early when there is no ammo.
            if (this.RequiresAmmo && this.Ammo <= 0 && weaponArgs.State == FireingState.BeginFire)
            {
                // Play a sound to indicate that the gun is out of ammo
                this.PlayDepletedSound();
            }

            // ==> Single fire weapon or semi auto fire weapon
            if (this.Mode == WeaponFireingMode.SingleFire && weaponArgs.State == FireingState.BeginFire)
            {
                // A press while the recovery timer runs is dropped, not queued.
                if (this.WeaponReadyToFire)
                {
                    this.FireProjectile();
                }
            }
            else if (this.Mode == WeaponFireingMode.AutoFire && weaponArgs.State == FireingState.BeginFire)
            {
                // The first shot fires on press when ready. The repeats begin one delay later, so
                // shots stay evenly spaced.
                if (this.WeaponReadyToFire)
                {
                    this.FireProjectile();

                    // Initialize the a auto fire by invoking repeating with a timespan as configured.
                    this.InvokeRepeating("FireProjectile", this.CfgDelayBetweenShots, this.CfgDelayBetweenShots);
                }
                else
                {
                    // Initialize the a delayed auto fire.
                    this.InvokeRepeating("FireProjectile", this.CfgDelayBetweenShots, this.CfgDelayBetweenShots);
                }
            }
            else if (weaponArgs.State == FireingState.EndFire)
            {
                // Releasing the trigger stops the repeats, also when the mode was cycled to
                // single fire meanwhile.
                this.CancelAutoFire();
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Event handler for the item added event ==> player add item event.
        /// </summary>
        private void ItemAddedToInventoryHandler(
            object sender,
            Item.ItemAddedToInventoryEventArgs e)
        {
            // Weapons only react to switching once they are owned, so weapons lying in the level
            // stay unaffected.
            ItemLogicUseCase.CommunicationComponent.SubscribeToEvent<WeaponActivatedEventArgs>(
                "WeaponActivated",
                this.WeaponActivatedEventHandler);

            ItemLogicUseCase.CommunicationComponent.SubscribeToEvent<WeaponDeactivatedEventArgs>(
                "WeaponDeActivated",
                this.WeaponDeactivatedEventHandler);

            // The initial ammunition is given on every pickup through the controls, not written
            // straight to Ammo.
            if (this.RequiresAmmo)
            {
                (ItemLogicUseCase.Instance as IWeaponControls).AddAmmoToWeapon(this, this.CfgInitialAmmunition);
            }
        }

        /// <summary>
        /// Event handler for the item removed event ==> player remove item event.
        /// </summary>
        private void ItemRemovedFromInventoryHandler(
            object sender,
            Item.ItemRemovedFromInventoryEventArgs e)
        {
            // Mirrors the subscriptions made on pickup so a dropped weapon no longer reacts to
            // switching.
            ItemLogicUseCase.CommunicationComponent.UnSubscribeFromEvent<WeaponActivatedEventArgs>(
                "WeaponActivated",
                this.WeaponActivatedEventHandler);

            ItemLogicUseCase.CommunicationComponent.UnSubscribeFromEvent<WeaponDeactivatedEventArgs>(
                "WeaponDeActivated",
                this.WeaponDeactivatedEventHandler);
        }

        #endregion
    }
}
