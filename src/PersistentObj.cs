using UnityEngine;

public class PersistentObj : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
		Object.DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
