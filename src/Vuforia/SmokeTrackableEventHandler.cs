/*
 * Reacts to a Vuforia image target. When it is detected or tracked, child renderers and colliders
 * are enabled, the spell object is activated, the soldier animation plays and a one-pass smoke
 * texture sequence starts. When tracking is lost, the renderers, colliders and spell are turned
 * off again. Smoke frames from the SmokePNG resource folder are written every frame onto six plane
 * materials cached in Awake, so all planes always show the same frame.
 */
using UnityEngine;
using System.Collections;
using Vuforia;

namespace Vuforia
{

public class SmokeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    public GameObject spell;

	#region PRIVATE_MEMBER_VARIABLES
    
    TrackableBehaviour mTrackableBehaviour;

	private Object[] objects;
	private Texture[] textures;
    private Animation soldier_anim;

    private Material mat1, mat2, mat3, mat4, mat5, mat6;
	private int frameCounter = 0;
    
    private bool doSmokeEffect;

	#endregion // PRIVATE_MEMBER_VARIABLES

	#region UNTIY_MONOBEHAVIOUR_METHODS
    
   
    /// <summary>
    /// Materials are looked up by scene object name, so all six planes and soldier_motion must be
    /// active in the scene when this component wakes.
    /// </summary>
    void Awake()
    {
        mat1 = GameObject.Find("pPlane10").renderer.material;
        mat2 = GameObject.Find("pPlane11").renderer.material;
        mat3 = GameObject.Find("pPlane10 1").renderer.material;
        mat4 = GameObject.Find("pPlane11 1").renderer.material;
        mat5 = GameObject.Find("pPlane10 2").renderer.material;
        mat6 = GameObject.Find("pPlane11 2").renderer.material;
        soldier_anim = GameObject.Find("soldier_motion").GetComponent<Animation>();
    }

	void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Without a TrackableBehaviour on the same object, no state changes arrive and the effect
        // never starts.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
		
		objects = Resources.LoadAll("SmokePNG", typeof(Texture));
		textures = new Texture[objects.Length];
		for(int i=0; i<objects.Length; i++){
			textures[i] = (Texture)objects[i];
		}

    }

	void Update(){

        if (doSmokeEffect == true)
        {
            StartCoroutine("Play", 0.04f);
        }

        // This runs every frame, even while tracking is lost, so SmokePNG needs at least one
        // texture.
        mat1.mainTexture = textures[frameCounter];
        mat2.mainTexture = textures[frameCounter];
        mat3.mainTexture = textures[frameCounter];
        mat4.mainTexture = textures[frameCounter];
        mat5.mainTexture = textures[frameCounter];
        mat6.mainTexture = textures[frameCounter];
	}
	#endregion // UNTIY_MONOBEHAVIOUR_METHODS
	
	#region PUBLIC_METHODS
	
	/// <summary>
	/// Implementation of the ITrackableEventHandler function called when the
	/// tracking state changes.
	/// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Only these three statuses count as found; every other status is handled as lost.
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
	

    private void OnTrackingFound()
    {
        // Passing true includes components on inactive children, so nothing under the target stays
        // hidden.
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

        Debug.Log("Smoke Trackable " + mTrackableBehaviour.TrackableName + " found");
        if (!spell.active)
        {
            spell.active = true;
        }

        // While this is set, Update keeps starting Play, which waits 0.04 s and advances one
        // frame; after the last frame Play resets to 0 and clears the flag, so each detection
        // plays the sequence once.
        doSmokeEffect = true;

        soldier_anim.Play();

    }

    private void OnTrackingLost()
    {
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

        Debug.Log("Smoke Trackable " + mTrackableBehaviour.TrackableName + " lost");
        // doSmokeEffect is not cleared here, so a sequence already running continues to its end
        // after loss.
        if (spell.active)
        {
            spell.active = false;
        }
        

    }
    #endregion // PRIVATE_METHODS


	IEnumerator PlayLoop(float delay){
		yield return new WaitForSeconds(delay);

        print("start loop");
		frameCounter = ++frameCounter % textures.Length;

        print("end loop");
		StopCoroutine("PlayLoop");
	}
	
	IEnumerator Play(float delay){
		yield return new WaitForSeconds(delay);

		print("start");
        // With 30 frames, counter 29 is the last: it wraps to 0 and stops Update from starting
        // further Play coroutines.
        if (frameCounter < textures.Length - 1)
        {
            frameCounter++;
        }
        else
        {
            frameCounter = 0;
            doSmokeEffect = false;
        }
		print("end");
		// Stopping by name cancels every Play coroutine still waiting on this behaviour, so the
		// ones Update started on earlier frames don't each add a step.
		StopCoroutine("Play");
	}

}
    
}
