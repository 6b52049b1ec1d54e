/*
 * Configures the attached legacy Animation to loop without autoplay, and records the object's
 * screen position each frame.
 */
using System.Collections;
using UnityEngine;

public class AnimationPlayer : MonoBehaviour{
	
	private ArrayList animations = new ArrayList();
	private int currentAnim = 0;

	void Start()
	{
		animation.playAutomatically = false;
		animation.wrapMode = WrapMode.Loop;			
	}
	
	private Vector3 screenpos;
	void Update()
	{
		screenpos = Camera.mainCamera.WorldToScreenPoint(gameObject.transform.position);
	}
}
