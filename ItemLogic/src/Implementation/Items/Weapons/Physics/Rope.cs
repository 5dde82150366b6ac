using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrefabCache;

namespace ItemLogic.Implementation.Items.Weapons.Physics
{
    /// <summary>
    /// This class represents a rope, using the scriptables as base class
    /// </summary>
    public class Rope : ReusablePrefab, IEnumerable<RopeLink>
    {

        #region Declarations

        [SerializeField]
        protected LineRenderer CfgRopeLineRenderer;

        /// <summary>
        /// Link prefab
        /// </summary>
        [SerializeField]
        protected RopeLink CfgRopeLinkPrefab;

        /// <summary>
        /// The endpoint of the rope
        /// </summary>
        private Vector3 endPoint;

        /// <summary>
        /// The start link of the rope
        /// </summary>
        private RopeLink firstLink;

        /// <summary>
        /// The startpoint of the rope
        /// </summary>
        private Vector3 startingPoint;

        #endregion

        #region Properties

        /// <summary>
        /// Endpoint getter
        /// </summary>
        public Vector3 EndPoint => this.endPoint;

        /// <summary>
        /// Linkprefab getter
        /// </summary>
        public RopeLink RopeLinkPrefab => this.CfgRopeLinkPrefab;

        /// <summary>
        /// Startingpoint getter
        /// </summary>
        public Vector3 StartingPoint => this.startingPoint;

        #endregion

        #region Methods

        /// <summary>
        /// This method attaches the end of the rope to the given rigidbody
        /// </summary>
        /// <param name="attachment"> Rigidbody to be attached </param>
        public void AttachRigidbody(Rigidbody attachment)
        {
            // Initialize must have run first; with no firstLink this throws.
            this.firstLink.LastLink.AttachRigidbody(attachment);
        }

        /// <summary>
        /// Destroys the whole rope
        /// </summary>
        public void DestroyRope()
        {
            if(this.firstLink != null)
            {
                // Links are returned to the prefab cache and firstLink is cleared before
                // deactivation, because DeactivatePrefab calls back into DestroyRope and the null
                // check stops the recursion.
                this.firstLink.DestroyLink();
                this.firstLink = null;
                this.DeactivatePrefab();
            }
        }

        /// <summary>
        /// This method detaches the rigidbody which is currently attached at the end of the rope
        /// </summary>
        public void DetachRigidbody()
        {
            if (this.firstLink)
            {
                this.firstLink.LastLink.DetachConnectedRigidbody();
            }
        }

        /// <summary>
        /// This method elongates the rope by adding another rope link at the top
        /// </summary>
        public void ElongateRope()
        {

            // The carried body is unhooked while the chain changes and then moved onto the new
            // last link before it is hooked again.
            Rigidbody attachedRigidbody = this.firstLink.LastLink.AttachedRigidbody;

            if(attachedRigidbody)
            {
                this.DetachRigidbody();
            }

            // The new link hangs one LinkLength below the current last link.
            this.firstLink.LastLink.AddNewLink();

            if(attachedRigidbody)
            {
                attachedRigidbody.transform.position = this.firstLink.LastLink.transform.position;
                this.AttachRigidbody(attachedRigidbody);
            }

        }

        /// <summary>
        /// Provides an enumerator for the rope
        /// </summary>
        /// <returns> Enumerator </returns>
        public IEnumerator<RopeLink> GetEnumerator()
        {
            // Go through all links of the chain, starting at the first link
            return ((IEnumerable<RopeLink>)this.firstLink).GetEnumerator();
        }

        /// <summary>
        /// This method is used to initialize the rope given the start and end point of the rope
        /// </summary>
        /// <param name="startingPoint"> The origin of the rope </param>
        /// <param name="endPoint"> The end of the rope </param>
        public void Initialize(Vector3 startingPoint, Vector3 endPoint)
        {
            this.startingPoint = startingPoint;
            this.endPoint = endPoint;
            this.RecalculateLinks(null);
        }

        /// <summary>
        /// This method is used to initialize the rope given the start and end point of the rope alongside with the link
        /// that is connected after initialization
        /// </summary>
        /// <param name="startingPoint"> The origin of the rope </param>
        /// <param name="endPoint"> The end of the rope </param>
        /// <param name="connectedRigidbodyUp"> The link connected following initialization </param>
        public void Initialize(Vector3 startingPoint, Vector3 endPoint, Rigidbody connectedRigidbodyUp)
        {
            this.startingPoint = startingPoint;
            this.endPoint = endPoint;
            this.RecalculateLinks(connectedRigidbodyUp);
        }

        /// <summary>
        /// Is called after the rope got cached and is loaded from the cache
        /// </summary>
        public override void Restart()
        {
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// This method  shortens the rope by destroying the top link
        /// If the rope is of unit length, nothing happens
        /// </summary>
        public void ShortenRope()
        {

            // A rope of one link is never shortened, so firstLink always survives; the method
            // throws if the rope was never initialized.
            if(this.firstLink == this.firstLink.LastLink)
            {
                return;
            }

            Rigidbody attachedRigidbody = this.firstLink.LastLink.AttachedRigidbody;

            if (attachedRigidbody)
            {
                this.DetachRigidbody();
            }

            // DestroyLink fires LinkDestroyed, which clears the previous link's NextLink, so
            // LastLink below is the new end.
            this.firstLink.LastLink.DestroyLink();

            if (attachedRigidbody)
            {
                attachedRigidbody.transform.position = this.firstLink.LastLink.GetComponent<Rigidbody>().position;
                this.AttachRigidbody(attachedRigidbody);
            }

        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Deactivates the prefab
        /// </summary>
        protected override void DeactivatePrefab()
        {
            // Detaching first releases the body's hinge before the links go back to the cache.
            this.DetachRigidbody();
            this.DestroyRope();
            base.DeactivatePrefab();
        }


        /// <summary>
        /// This method is used to redraw the links after movement
        /// Is called once per frame
        /// </summary>
        private void LateUpdate()
        {
            // One line vertex per link position, top to bottom, rebuilt every frame.
            List<Vector3> linkMeshPoints = new List<Vector3>();

            foreach (RopeLink ropeLink in this.firstLink)
            {
                linkMeshPoints.Add(ropeLink.transform.position);
            }

            this.CfgRopeLineRenderer.SetVertexCount(linkMeshPoints.Count);

            for (int i = 0; i < linkMeshPoints.Count; i++)
            {
                this.CfgRopeLineRenderer.SetPosition(i, linkMeshPoints[i]);
            }

        }

        /// <summary>
        /// This method recalculates the links to be placed between the given
        /// startpoint and the endpoint
        /// The rope has all links from startpoint downwards to the endpoint.
        /// Thus, the attached rigidbody is at the endpoint.
        /// </summary>
        /// <param name="initialConnectedRigidbody"> Rigidbody initially </param>
        private void RecalculateLinks(Rigidbody initialConnectedRigidbody)
        {
            // Truncated, for example a distance of 5.5 with LinkLength 2 gives 2 extra links, so
            // the rope can end short of EndPoint; the first link comes on top of this count.
            int numberOfLinks = (int)(Vector3.Distance(this.StartingPoint, this.EndPoint) / this.CfgRopeLinkPrefab.LinkLength);

            // Only the old links go back to the cache; the rope itself stays in use.
            if(this.firstLink)
            {
                this.firstLink.DestroyLink();
            }

            //We want to know the rotation towards the next point
            //There are 4 cases. We only have to handle the rotation along the z axis - so we do not have to use quaternions here:
            this.transform.position = this.StartingPoint;

            // Only the z rotation is set, so the rope is laid out in the XY plane; Vector3.Angle
            // is unsigned, and subtracting from 360 picks the side when the start lies right of
            // the end.
            if (this.StartingPoint.x > this.EndPoint.x)
            {
                this.transform.rotation = Quaternion.Euler(0.0f, 0.0f,
                    360.0f - Vector3.Angle(this.StartingPoint - this.EndPoint, Vector3.up));
            }
            else
            {
                this.transform.rotation = Quaternion.Euler(0.0f, 0.0f,
                    Vector3.Angle(this.StartingPoint - this.EndPoint, Vector3.up));
            }

            this.firstLink = PrefabCache.PrefabCache.Instance.Instantiate(
                this.CfgRopeLinkPrefab, this.transform.position, this.transform.rotation
                ) as RopeLink;
            // The first link hangs from initialConnectedRigidbody; null leaves its hinge connected
            // to the world.
            this.firstLink.Initialize(initialConnectedRigidbody, 0, null);
            

            for (int i = 0; i < numberOfLinks; i++)
            {
                this.firstLink.LastLink.AddNewLink();
            }
        }

        #endregion

    }
}
