/*
 * Shows the target's child renderers and colliders while Vuforia reports it detected or tracked,
 * hiding them for any other status. While the target is visible, the spell button is bound to a
 * click handler. OnTrackableStateChanged dispatches to OnTrackingFound or OnTrackingLost, which
 * add and remove the single spell_action delegate created in Start. A click deactivates every
 * child of the target, writes "ghost4" as 1 to PlayerPrefs and refreshes countImage via
 * Util.updateCountImage.
 */
using UnityEngine;
namespace Vuforia
{
    public class Target4TrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {

        public GameObject spell;
        private TrackableBehaviour mTrackableBehaviour;
		public UnityEngine.UI.RawImage countImage;
		private UnityEngine.Events.UnityAction spell_action;

		// Use this for initialization
		void Start ()
		{
			// A stored delegate lets RemoveListener receive the exact instance that AddListener
			// was given.
			spell_action = delegate() {
				spellClick();
			};

			// If this object has no TrackableBehaviour, nothing is registered and this handler
			// never receives status changes.
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			if (mTrackableBehaviour)
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}
		}


		public void OnTrackableStateChanged(
			TrackableBehaviour.Status previousStatus,
			TrackableBehaviour.Status newStatus)
		{
			// Any status besides these three goes to OnTrackingLost.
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

        private void OnTrackingFound()
        {
            // Passing true gathers components from inactive children too.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
                component.enabled = true;

            // Enable colliders:
            foreach (Collider component in colliderComponents)
                component.enabled = true;

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
			Util.found_trackable = mTrackableBehaviour.TrackableName;
			if (!spell.active) spell.active = true;
			spell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(spell_action);
        }


        private void OnTrackingLost()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
                component.enabled = false;

            // Disable colliders:
            foreach (Collider component in colliderComponents)
                component.enabled = false;

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
			if (spell.active) spell.active = false;
			spell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveListener(spell_action);
        }

		private void spellClick(){
			for (int i = 0; i < mTrackableBehaviour.transform.GetChildCount(); i++) {
				Transform childtransform = mTrackableBehaviour.transform.GetChild(i);
				// This class never sets these children active again, so they stay hidden on later
				// detections.
				childtransform.gameObject.active = false;
			}
			PlayerPrefs.SetInt ("ghost4", 1);
			Util.updateCountImage (countImage);
		}
    }
}
