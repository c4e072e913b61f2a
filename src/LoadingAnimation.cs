/*
 * Plays a loading sequence of textures on a RawImage, then opens the page named in Util.page.
 * Other pages start it by setting Util.page and Util.showLoadingMovie; while that flag is set,
 * Update keeps starting Play coroutines, each of which advances one frame after its delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingAnimation : MonoBehaviour {

	public RawImage movie;
	private int frameCounter = 0;
	
	private Object[] objects;
	private Texture[] textures;
	private bool blingFlag = true;
	
	void Start () {
		Util.showLoadingMovie = false;
		StartCoroutine (Util.FadeOut (movie, 0f, 0));

		objects = Resources.LoadAll("SequenceImages/loading", typeof(Texture));
		textures = new Texture[objects.Length];
		
		print ("length: "+objects.Length);
		for(int i=0; i<objects.Length; i++){
			textures[i] = (Texture)objects[i];
		}
	}
		

	// Update is called once per frame
	void Update () {
		
		if (Util.showLoadingMovie == true){
			print ("showLoadingMovie activate");
			StartCoroutine("Play", 0.01f);
		}
		
		
		movie.texture = textures[frameCounter];
		
	}
	
	
	IEnumerator PlayLoop(float delay){
		yield return new WaitForSeconds(delay);
		
		frameCounter = ++frameCounter % textures.Length;
		StopCoroutine("PlayLoop");
	}
	
	IEnumerator Play(float delay){
		yield return new WaitForSeconds(delay);
		
		if (frameCounter == 0)
		{
			StartCoroutine(Util.FadeIn(movie, 0f, 0.025f));
		}
		
		// With 20 textures, index 19 is the last: it resets to 0, clears the flag so Update stops
		// starting Play, and navigates to Util.page.
		if (frameCounter < textures.Length-1) {
			frameCounter++;
		} else {
			frameCounter = 0;
			Util.showLoadingMovie = false;
			StartCoroutine (Util.FadeOut (movie, 0f, 0));
			Util.goToPage(Util.page);
		}
		StopCoroutine("Play");
	}
}
