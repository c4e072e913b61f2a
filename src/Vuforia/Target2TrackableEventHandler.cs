/*
 * Handles one target: while it is found, this shows the target, the spell button and aim_found in
 * place of aim, plays soldier_motion's Animation and runs one pass of a smoke flipbook. Losing the
 * target hides the renderers, reactivates the target's children and restores aim. Start loads the
 * flipbook from Resources "SmokePNG", and Update pushes the current frame each frame to six plane
 * materials found in Awake. doSmokeEffect gates the Play coroutine, which advances frameCounter.
 */
using System.Collections;
using UnityEngine;
namespace Vuforia
{
    public class Target2TrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {

        public GameObject spell;
        private TrackableBehaviour mTrackableBehaviour;
		public UnityEngine.UI.RawImage countImage;
		public GameObject aim;
		public GameObject aim_found;
		private UnityEngine.Events.UnityAction spell_action;
		Object[] objects;
		Texture[] textures;
		Animation soldier_anim;

		Material mat1;
		Material mat2;
		Material mat3;
		Material mat4;
		Material mat5;
		Material mat6;
		
		int frameCounter = 0;
		bool doSmokeEffect;

		void Awake(){
			// GameObject.Find returns only active objects, so these must be active during Awake;
			// renderer.material gives each renderer its own material instance.
			mat1 = GameObject.Find ("pPlane10").renderer.material;
			mat2 = GameObject.Find ("pPlane11").renderer.material;
			mat3 = GameObject.Find ("pPlane10 1").renderer.material;
			mat4 = GameObject.Find ("pPlane11 1").renderer.material;
			mat5 = GameObject.Find ("pPlane10 2").renderer.material;
			mat6 = GameObject.Find ("pPlane11 2").renderer.material;
			soldier_anim = GameObject.Find ("soldier_motion").GetComponent<Animation>();
		}

		// Use this for initialization
		void Start ()
		{
			spell_action = delegate() {
				spellClick();
			};

			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			if (mTrackableBehaviour)
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}
			
			// Update indexes textures[frameCounter], so this folder must hold at least one
			// texture.
			objects = Resources.LoadAll("SmokePNG", typeof(Texture));
			textures = new Texture[objects.Length];
			
			for (var i = 0; i < objects.Length; i++){
				textures[i] = objects[i] as Texture;
			}

			aim_found.SetActive(false);
		}
		
		void Update(){
			
			if (doSmokeEffect){
				// While doSmokeEffect is set, a new Play starts every frame, and each one waits
				// delay seconds before acting.
				StartCoroutine("Play", 0.04f);
			}
			
			// This assignment runs even when the effect is off, so the planes show frame 0 after a
			// pass ends.
			mat1.mainTexture = textures[frameCounter];
			mat2.mainTexture = textures[frameCounter];
			mat3.mainTexture = textures[frameCounter];
			mat4.mainTexture = textures[frameCounter];
			mat5.mainTexture = textures[frameCounter];
			mat6.mainTexture = textures[frameCounter];
			
		}
		
		public void OnTrackableStateChanged(
			TrackableBehaviour.Status previousStatus,
			TrackableBehaviour.Status newStatus)
		{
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
			aim.SetActive(false);
			aim_found.SetActive(true);
			doSmokeEffect = true;
			soldier_anim.Play();
			print("play");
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
			for (int i = 0; i < mTrackableBehaviour.transform.GetChildCount(); i++) {
				Transform childtransform = mTrackableBehaviour.transform.GetChild(i);
				// This undoes spellClick's deactivation, so the children return when the target is
				// found again.
				childtransform.gameObject.active = true;
			}
			aim.SetActive(true);
			aim_found.SetActive(false);
        }

		private void spellClick(){
			for (int i = 0; i < mTrackableBehaviour.transform.GetChildCount(); i++) {
				Transform childtransform = mTrackableBehaviour.transform.GetChild(i);
				childtransform.gameObject.active = false;
			}
			PlayerPrefs.SetInt ("ghost2", 1);
			Util.updateCountImage (countImage);
		}
		
		//for smoke effect
		private IEnumerator PlayLoop(float delay){
			yield return new WaitForSeconds(delay);
			print("start loop");
			frameCounter = (frameCounter + 1) % textures.Length;
			print("end loop");
			StopCoroutine("PlayLoop");
		}
		
		private IEnumerator Play(float delay){
			yield return new WaitForSeconds(delay);
			
			print("start");
			
			// For example, with 10 textures the counter steps 0 to 9, and the Play that sees 9
			// resets it to 0 and clears doSmokeEffect, ending the pass.
			if (frameCounter < textures.Length-1){
				frameCounter++;
			} else {
				frameCounter = 0;
				doSmokeEffect = false;
			}
			
			print("end");
			// Stopping by name stops every Play started by string on this behaviour, so the first
			// Play to finish cancels the others still waiting, and the counter advances about once
			// per delay.
			StopCoroutine("Play");
		}
    }
}
