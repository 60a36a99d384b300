/*
 * Shows and hides a tracked target's content in response to Vuforia tracking events. On Start it
 * registers itself with the TrackableBehaviour on the same GameObject, and Vuforia then calls
 * OnTrackableStateChanged. DETECTED, TRACKED and EXTENDED_TRACKED count as found, and every other
 * status counts as lost. Found turns on all renderers and colliders on this object and its
 * children and then raises OnFindObject. Lost turns them off and raises OnMissObject.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Vuforia
{
    public class TrackTeste : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES
 
        private TrackableBehaviour mTrackableBehaviour;
        
        #endregion // PRIVATE_MEMBER_VARIABLES

        #region NEW_UNITY_METHODS

        void Start()
        {
            // With no TrackableBehaviour on this GameObject, no handler is registered, so none of
            // the methods below are ever called by tracking.
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        #endregion // NEW_UNITY_METHODS

        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // previousStatus is ignored, so repeated found statuses re-run OnTrackingFound and its
            // event each time.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        #endregion // PUBLIC_METHODS

        #region PRIVATE_METHODS
        //Eventos de quando as imagens s√£o encontradas na camera
        public UnityEvent  OnFindObject ;
        /// <summary>
        /// Each event is invoked after the renderers and colliders have been switched, so its
        /// listeners see the new visibility.
        /// </summary>
        public UnityEvent  OnMissObject;

        private void OnTrackingFound()
        {
            // Passing true also collects components on inactive children.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }

            // Enable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;
            }
            OnFindObject.Invoke();

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }


        private void OnTrackingLost()
        {
            // Collects the same components as OnTrackingFound, so content that was shown on found
            // is hidden here.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }

            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }
            OnMissObject.Invoke();

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }

        #endregion // PRIVATE_METHODS
    }
}
