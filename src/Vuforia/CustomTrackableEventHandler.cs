/*
 * Handles a Vuforia image target: when the target is found it shows the child models and the spell
 * button, swaps the aim indicator, plays the ghost animation for that target and logs the event,
 * and when it is lost it reverses all of this. Util.found_trackable carries the target name to
 * spellClick, which records that ghost as caught in PlayerPrefs and Util.last_caught_ghost and
 * sets the flags for the caught movie and the box highlight. Util.showingPopup stays true while a
 * target is in view, and Focus reads it to ignore taps.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections; 
using System.Collections.Generic;        

namespace Vuforia
{
    public class CustomTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        public GameObject spell, aim, aim_found;
        private TrackableBehaviour mTrackableBehaviour;
        public RawImage countImage;

        /// <summary>
        /// Stored so that OnTrackingLost removes the same delegate OnTrackingFound added.
        /// </summary>
        private UnityEngine.Events.UnityAction spell_action;

        private Animation animation;

        public Texture2D unsealedText, unsealedTextEng, sealedText, sealedTextEng;

        public GoogleAnalyticsV3 googleAnalytics;
        
        void Start()
        {
            spell_action = () => { spellClick(); };

            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }

            print("mTrackableBehaviour.TrackableName: " + mTrackableBehaviour.TrackableName);
            // Target names AR-01 to AR-04 each map to one animated scene object; any other name
            // leaves animation null, which the found and lost handlers check for.
            if (mTrackableBehaviour.TrackableName.Equals("AR-01"))
            {
                animation = GameObject.Find("ghost_Shadow").GetComponent<Animation>();
            }
            else if (mTrackableBehaviour.TrackableName.Equals("AR-02"))
            {
                animation = GameObject.Find("soldier_0514").GetComponent<Animation>();
            }
            else if (mTrackableBehaviour.TrackableName.Equals("AR-03"))
            {
                animation = GameObject.Find("school_worker14").GetComponent<Animation>();
            }
            else if (mTrackableBehaviour.TrackableName.Equals("AR-04"))
            {
                animation = GameObject.Find("Girl_Ghost").GetComponent<Animation>();
            }

            aim_found.SetActive(false);
        }

        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Only DETECTED, TRACKED and EXTENDED_TRACKED count as found; every other status runs
            // the lost path, including ones reported before the first detection.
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
            Util.showingPopup = true;

            // Passing true also collects components on inactive children.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Enable rendering:
            foreach (var component in rendererComponents)
                component.enabled = true;

            // Enable colliders:
            foreach (var component in colliderComponents)
                component.enabled = true;

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");

            // spellClick reads this name later to decide which ghost was caught.
            Util.found_trackable = mTrackableBehaviour.TrackableName;

            if (!spell.active)
            {
                spell.active = true;
            }
            spell.GetComponent<Button>().onClick.AddListener(spell_action);

            aim.SetActive(false);
            aim_found.SetActive(true);

            if (animation != null)
            {
                animation.Play();
            }
            StartCoroutine(WWWHandler.postLog("PacimGHost AR", "User found ghost " + mTrackableBehaviour.TrackableName));
            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Ghost AR").SetEventAction("User found ghost").SetEventLabel(mTrackableBehaviour.TrackableName));
        }

        private void OnTrackingLost()
        {
            Util.showingPopup = false;

            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            // Disable rendering:
            foreach (var component in rendererComponents)
                component.enabled = false;

            // Disable colliders:
            foreach (var component in colliderComponents)
                component.enabled = false;

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");

            if (spell.active)
            {
                spell.active = false;
            }
            spell.GetComponent<Button>().onClick.RemoveListener(spell_action);

            // Reactivates the children that delaySpellDismiss deactivated, so the model shows
            // again the next time the target is found.
            for (int i = 0; i < mTrackableBehaviour.transform.GetChildCount(); i++)
            {
                Transform child = mTrackableBehaviour.transform.GetChild(i);
                child.gameObject.active = true;
            }

            aim.SetActive(true);
            aim_found.SetActive(false);

            if (animation != null)
            {
                animation.Stop();
            }

        if (Util.isChinese)
        {
            GameObject.Find("CatchText").GetComponent<RawImage>().texture = unsealedText;
        }
        // if do not reset image, recondition will using old image
        else
        {
            GameObject.Find("CatchTextEng").GetComponent<RawImage>().texture = unsealedTextEng;
        }
    }

    /// <summary>
    /// For example, with found_trackable "AR-03", this sets ghost3 to 1 and last_caught_ghost to 3,
    /// and the box page then opens box 3; an unknown name leaves both unchanged but still sets the
    /// movie and box flags.
    /// </summary>
    void spellClick()
        {
            print("spellclick");
            StartCoroutine(delaySpellDismiss());

            if (Util.found_trackable.Equals("AR-01"))
            {
                PlayerPrefs.SetInt("ghost1", 1);
                Util.last_caught_ghost = 1;
            }
            else if (Util.found_trackable.Equals("AR-02"))
            {
                PlayerPrefs.SetInt("ghost2", 1);
                Util.last_caught_ghost = 2;
            }
            else if (Util.found_trackable.Equals("AR-03"))
            {
                PlayerPrefs.SetInt("ghost3", 1);
                Util.last_caught_ghost = 3;
            }
            else if (Util.found_trackable.Equals("AR-04"))
            {
                PlayerPrefs.SetInt("ghost4", 1);
                Util.last_caught_ghost = 4;
            }

            Util.showBlingBox = true;
            Util.showCaughtMovie = true;

            // Called after the ghost flag is written, so the refreshed count can include this
            // catch.
            Util.updateCountImage(countImage);

            spell.SetActive(false);
            
            if (Util.isChinese)
            {
                GameObject.Find("CatchText").GetComponent<RawImage>().texture = sealedText;
            }
            else
            {
                GameObject.Find("CatchTextEng").GetComponent<RawImage>().texture = sealedTextEng;
            }
        }

        IEnumerator delaySpellDismiss()
        {
            // The 0.8 s wait leaves the model visible briefly before all children of the target
            // are deactivated.
            yield return new WaitForSeconds(0.8f);

            for (int i = 0; i < mTrackableBehaviour.transform.GetChildCount(); i++)
            {
                Transform child = mTrackableBehaviour.transform.GetChild(i);
                child.gameObject.active = false;
            }
        }
    }
}
