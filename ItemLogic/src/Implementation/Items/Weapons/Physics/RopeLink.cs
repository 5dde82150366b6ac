using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrefabCache;

namespace ItemLogic.Implementation.Items.Weapons.Physics
{
	[RequireComponent(typeof(HingeJoint))]
	public class RopeLink : ReusablePrefab, IEnumerable<RopeLink>
	{
		#region Editor

		/// <summary>
		/// Position of the rigidbody attachment point
		/// </summary>
		[SerializeField] protected Vector3 CfgAttachedRigidbodyHingeJointPosition;
        
	    /// <summary>
	    /// Effect to be spawned at link instantiation
	    /// </summary>
	    [SerializeField]
	    protected ReusablePrefab CfgInstantationEffect;
        
	    /// <summary>
	    /// Length of one link
	    /// </summary>
	    [SerializeField]
	    protected float CfgLinkLength;

        /// <summary>
        /// This is currently necessary to create new links
        /// It should never be changed in the scene hierarchy of the prefab.
        /// </summary>
	    [SerializeField]
	    protected RopeLink CfgRopeLinkPrefab;

		#endregion

		#region Declarations

		private HingeJoint attachedRigidbodyHingeJoint;

		/// <summary>
		/// This hinge joint is used to connect to the previous link
		/// </summary>
		private HingeJoint linkConnectionHingeJoint;
        
        //### EVENTS ###//

        /// <summary>
        /// This event is triggered when this link is destroyed
        /// It is also triggered by all its successors
        /// </summary>
        public event LinkDestroyedEventHandler LinkDestroyed;

		#endregion

		#region Properties

	    /// <summary>
	    /// Rigidbody attached to this link - if this is NULL no rigidbody gets attached
	    /// </summary>
	    public Rigidbody AttachedRigidbody
	    {
	        get;
	        private set;
	    }

        /// <summary>
        /// This property is used to retrieve the last link in the connected chain
        /// </summary>
        public RopeLink LastLink
        {
            get
            {
                if(this.NextLink)
                {
                    return this.NextLink.LastLink;
                }
                else
                {
                    return this;
                }
            }
        }

		/// <summary>
		/// Loaded configuration value
		/// </summary>
        public float LinkLength => this.CfgLinkLength;

	    /// <summary>
	    /// Number of this link in the chain of links
	    /// </summary>
	    public int LinkNumber
	    {
	        get;
	        private set;
	    }

	    /// <summary>
	    /// Next link towards the attachment point
	    /// </summary>
	    public RopeLink NextLink
	    {
	        get;
	        private set;
	    }

	    /// <summary>
	    /// Link towards the start of the rope
	    /// </summary>
	    public RopeLink PreviousLink
	    {
	        get;
	        private set;
	    }

	    #endregion

		#region Methods

        /// <summary>
        /// This function can be called to create a new link.
        /// An already existing next link is destroyed first.
        /// </summary>
		public void AddNewLink()
		{

            //There is already a next link
            //Since we want to create a new link, the existing one
            //and all its successors are destroyed
            if (this.NextLink)
		    {
		        // The handler is removed first so that the old chain does not clear NextLink after
		        // the new link has been assigned.
		        this.NextLink.LinkDestroyed -= this.NextLinkOnLinkDestroyed;
		        this.NextLink.DestroyLink();
		    }

		    
            //Create a new link and forward all kind of information required.
			this.NextLink = PrefabCache.PrefabCache.Instance.Instantiate(
                this.CfgRopeLinkPrefab,
                this.transform.TransformPoint(-Vector3.up * this.CfgLinkLength),
			    this.transform.rotation) as RopeLink;
			// The subscription lets this link drop its NextLink when the next link is destroyed
			// from anywhere.
			this.NextLink.LinkDestroyed += this.NextLinkOnLinkDestroyed;
		    // Each new link hinges on this link's rigidbody and is numbered one higher, for
		    // example link 0, then 1, then 2.
		    this.NextLink.Initialize(this.GetComponent<Rigidbody>(), this.LinkNumber + 1, this);
		}

		/// <summary>
		/// This method attaches the specified rigidbody at the ropelink
		/// This enables extendability
		/// </summary>
		/// <param name="attachment"></param>
		public void AttachRigidbody(Rigidbody attachment)
		{
		    this.AttachedRigidbody = attachment;
			// A second HingeJoint is added for the carried body; it copies the link hinge's axis
			// and spring so the body swings like a link.
			this.attachedRigidbodyHingeJoint = this.gameObject.AddComponent<HingeJoint>();
		    this.attachedRigidbodyHingeJoint.axis = this.linkConnectionHingeJoint.axis;
			this.attachedRigidbodyHingeJoint.anchor = this.CfgAttachedRigidbodyHingeJointPosition;
		    this.attachedRigidbodyHingeJoint.useSpring = true;
            this.attachedRigidbodyHingeJoint.spring = this.linkConnectionHingeJoint.spring;
			this.attachedRigidbodyHingeJoint.connectedBody = attachment;
		}

        /// <summary>
        /// This method is used to destroy this link as well as all its descendants
        /// </summary>
	    public void DestroyLink()
	    {
            
            // Successors are destroyed first, so the last link deactivates first and each one
            // clears its predecessor's NextLink through the event.
            if(this.NextLink)
	        {
	            //Destroy the successors first
	            this.NextLink.DestroyLink();
	        }

            LinkDestroyed?.Invoke(this, new LinkDestroyedEventHandlerArgs());
            
            this.DeactivatePrefab();
	    }

        /// <summary>
        /// This method is used to destroy the joint used to attach the rigidbody at this link,
        /// thus detaching it from this link.
        /// Consequently this releases it.
        /// </summary>
	    public void DetachConnectedRigidbody()
	    {
		    // Both references must be set; calling this with nothing attached does nothing.
		    if (this.AttachedRigidbody && this.attachedRigidbodyHingeJoint)
		    {
                Destroy(this.attachedRigidbodyHingeJoint);
                this.AttachedRigidbody = null;
                this.attachedRigidbodyHingeJoint = null;
		    }
        }

		/// <summary>
		/// This method returns an enumerator over this link and all following links
		/// </summary>
		/// <returns> Enumerator </returns>
		public IEnumerator GetEnumerator()
		{
			RopeLink currentLink = this;
			while (currentLink != null)
			{
				yield return currentLink;
				currentLink = currentLink.NextLink;
			}
		}

	    /// <summary>
	    /// This method is used to initialize this Prefab given the connection, a linknumber and the previously connected link
	    /// </summary>
	    /// <param name="connectedRigidbody"> Connected rigidbody </param>
	    /// <param name="linkNumber"> Number of this link in the chain of links </param>
	    /// <param name="previousLink"> Previous link </param>
	    public void Initialize(Rigidbody connectedRigidbody, int linkNumber, RopeLink previousLink)
	    {
	        // Awake must have run before this, or linkConnectionHingeJoint is still null.
	        this.linkConnectionHingeJoint.connectedBody = connectedRigidbody;
	        this.LinkNumber = linkNumber;
	        this.PreviousLink = previousLink;
	        this.name = $"RopeLink {linkNumber}";
	    }

        /// <summary>
        /// This method is used to restart this link
        /// </summary>
	    public override void Restart()
	    {
	        this.gameObject.SetActive(true);
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            this.gameObject.SetActive(true);

	        // Cached links are reused, so velocities are reset and the effect is spawned on each
	        // reuse, not only on first creation.
	        if (this.CfgInstantationEffect)
	        {
	            PrefabCache.PrefabCache.Instance.Instantiate(
                    this.CfgInstantationEffect,
                    this.transform.position,
                    this.transform.rotation);
	        }
        }

	    #endregion

	    #region Overwritten Methods
        
        /// <summary>
        /// Returns this link and all following links
        /// </summary>
        /// <returns> Links </returns>
        IEnumerator<RopeLink> IEnumerable<RopeLink>.GetEnumerator()
        {
            RopeLink currentLink = this;
            // This uses Unity's truth test, so a destroyed link also ends the walk.
            while (currentLink)
            {
                yield return currentLink;
                currentLink = currentLink.NextLink;
            }
        }
        
        /// <summary>
        /// This method is used to deactivate this prefab
        /// </summary>
        protected override void DeactivatePrefab()
		{
            this.DetachConnectedRigidbody();
            // NextLink is cleared so a reused link starts without successors; its hinge is
            // disconnected for the same reason.
            this.NextLink = null;
            // ReSharper disable once RedundantNameQualifier
            this.GetComponent<HingeJoint>().connectedBody = null;
		    base.DeactivatePrefab();
		    this.gameObject.SetActive(false);
		}

        /// <summary>
        /// This method is called once at the beginning
        /// It is used to set up all members and retrieve components
        /// Events shouldn't be subscribed, since they might be referenced multiple times due to the usage of a reusable prefab
        /// </summary>
        private void Awake()
		{
		    // Only the component lookup happens here, because Awake runs once while a cached link
		    // can be reused many times.
		    this.linkConnectionHingeJoint = this.GetComponent<HingeJoint>();
		}

        /// <summary>
        /// This method acts as an eventhandler, it is called if the attached nextlink is destroyed
        /// It is used to delete the forward reference to that link
        /// </summary>
        /// <param name="sender"> Sender of the event </param>
        /// <param name="args"> Event arguments </param>
        private void NextLinkOnLinkDestroyed(object sender, LinkDestroyedEventHandlerArgs args)
	    {
	        // The destroyed link goes back to the cache, so this handler leaves it.
	        ((RopeLink)sender).LinkDestroyed -= this.NextLinkOnLinkDestroyed;
	        this.NextLink = null;
	    }

		#endregion
	}
}
