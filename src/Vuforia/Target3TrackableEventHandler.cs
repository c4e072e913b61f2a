/*
 * Shows the target's child renderers and colliders while Vuforia reports it detected or tracked,
 * and hides them otherwise. While the target is shown, it attaches a click handler to the spell
 * button. OnTrackableStateChanged sends each status to OnTrackingFound or OnTrackingLost, and
 * these add and remove the single spell_action delegate made in Start. A click deactivates the
 * target's children, stores "ghost3" as 1 in PlayerPrefs and refreshes countImage through
 * Util.updateCountImage.
 */
using UnityEngine;
namespace Vuforia
{
    public class Target3TrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {

        public GameObject spell;
        private TrackableBehaviour mTrackableBehaviour;
		public UnityEngine.UI.RawImage countImage;
		
		private UnityEngine.Events.UnityAction spell_action;

		// Use this for initialization
		void Start ()
		{
			// One delegate instance is kept so the later RemoveListener matches what AddListener
			// received.
			spell_action = delegate() {
				spellClick();
			};

			// Without a TrackableBehaviour on this object, no registration happens and this
			// handler gets no status changes.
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
			// Every status outside these three is treated as lost.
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
            // The true argument includes components on inactive children.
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
				// No code in this class reactivates these children, so they remain hidden even
				// after the target is found again.
				childtransform.gameObject.active = false;
			}
			PlayerPrefs.SetInt ("ghost3", 1);
			Util.updateCountImage (countImage);
		}
    }
}
