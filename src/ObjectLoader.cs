using UnityEngine;

public class ObjectLoader : MonoBehaviour {

	public Transform objToLoad;
	public GUISkin testingSkin;

	// Use this for initialization
	void Start () 
	{
		// Unity names instantiated copies with a "(Clone)" suffix. Checking for one here keeps a
		// second copy from being created when the scene loads again.
		GameObject loadedCopy = GameObject.Find("Testing(Clone)");
		if(loadedCopy == null)
		{
			Object.Instantiate(objToLoad);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
