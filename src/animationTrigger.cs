/*
 * Plays an animation on another object once when a collider tagged "Bolt" or "Player" enters this
 * trigger, with a one-shot sound. Start freezes the animator at speed 0 and finds the main camera
 * controller and the player. startAction restarts the frozen state from time 0 and can shake the
 * camera and point it at the animated object. When the state's length has passed, it points the
 * camera back at the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent (typeof(AudioSource))]
public class animationTrigger : MonoBehaviour {
	private GameObject bolt;
	private GameObject tell;
	public bool RestartAllowed;
	public bool CameraFollowAllowed;
	
	public GameObject animatedObj;
	public AudioClip triggerAudioClip;
	public AudioSource audioSource;
	private bool isRestartAllowed;
	
	private Animator animator;
	private int animationNameHash;
	
	private CameraControllerPlatformer cameraControllerPlatformer;
	
	private bool cCP = true;
	private bool isAnimationPlaying;
	
	private Transform player;
	
	//Camera shake
	public bool cameraShake;
	public float shakeStart = 3.9f;
	public int shakeStrength = 2;
	
	// Use this for initialization
	void Start () {
		audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		animator = animatedObj.GetComponent(typeof(Animator)) as Animator;
		
		cameraControllerPlatformer = GameObject.FindWithTag("MainCamera").GetComponent(typeof(CameraControllerPlatformer)) as CameraControllerPlatformer;
		if(cameraControllerPlatformer == null) cCP = false;
		
		player = GameObject.FindWithTag("Player").transform;
		
		// Stores the hash of the layer-0 state at startup so that startAction can replay that same
		// state. Speed 0 holds it frozen until triggered.
		animationNameHash = animator.GetCurrentAnimatorStateInfo(0).nameHash;
		animator.speed = 0;
		isAnimationPlaying = false;
		
		isRestartAllowed = true;
	}
	
	public void OnTriggerEnter (Collider other) {
		if (other.tag == "Bolt"){
			// The sound plays on every entry while restarts are allowed, even while the animation
			// is already running. In that case startAction does nothing.
			if (isRestartAllowed) audio.PlayOneShot(triggerAudioClip);
			StartCoroutine(startAction());
		}
		
		if (other.tag == "Player"){
			if (isRestartAllowed) audio.PlayOneShot(triggerAudioClip);
			StartCoroutine(startAction());
		}
	}
	
	public IEnumerator startAction () {
		if(!isAnimationPlaying && isRestartAllowed){
			if(CameraFollowAllowed && cCP) cameraControllerPlatformer.ChangeTarget(animatedObj.transform);
			
			isAnimationPlaying = true;
			animator.speed = 1;//start the animation to play with normal speed!!
			animator.Play(animationNameHash, -1, 0);
			if(cameraShake){
				yield return new WaitForSeconds(shakeStart);
				if(cCP) cameraControllerPlatformer.Shake(shakeStrength);
			}
			
			// The wait starts after any shake delay. Clearing the flag afterwards lets a later
			// entry replay the animation.
			yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);//continue to reset the animation when it ends !!
			isAnimationPlaying = false;
			
			if(CameraFollowAllowed && cCP) cameraControllerPlatformer.ChangeTarget(player);
			// With RestartAllowed false, the first completed run blocks all later plays and
			// sounds.
			if(!RestartAllowed) isRestartAllowed = false;
		}
	}
}
