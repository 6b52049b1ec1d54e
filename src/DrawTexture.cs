using UnityEngine;

/// <summary>
/// Only holds a reference texture set in the inspector.
/// </summary>
public class DrawTexture : MonoBehaviour 
{
	public Texture refImage;//the target image to be matched
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
