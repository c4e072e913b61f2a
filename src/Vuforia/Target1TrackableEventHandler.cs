/*
 * Shows a target's child renderers and colliders while Vuforia reports it detected or tracked, and
 * hides them otherwise. While the target is shown, it wires the spell button to a click handler.
 * OnTrackableStateChanged routes each status to OnTrackingFound or OnTrackingLost, which add and
 * remove the one spell_action delegate built in Start. A click deactivates the target's children,
 * sets "ghost1" to 1 in PlayerPrefs and refreshes countImage via Util.updateCountImage.
 */
using UnityEngine;
namespace Vuforia
{
    public class Target1TrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {

        public GameObject spell;
        private TrackableBehaviour mTrackableBehaviour;
		public UnityEngine.UI.RawImage countImage;

		private UnityEngine.Events.UnityAction spell_action;

		// Use this for initialization
		void Start ()
		{
			// The delegate is kept in a field so RemoveListener receives the same instance that
			// AddListener was given; a new lambda would not match.
			spell_action = delegate() {
				spellClick();
			};

			// If no TrackableBehaviour is on this object, nothing is registered and status changes
			// never reach this handler.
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
			// Any other status is handled as lost.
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
            // Passing true also collects components on inactive children.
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
				// Nothing in this class reactivates these children, so they stay hidden afterwards
				// even when the target is found again.
				childtransform.gameObject.active = false;
			}
			PlayerPrefs.SetInt ("ghost1", 1);
			Util.updateCountImage (countImage);
		}
    }
}
