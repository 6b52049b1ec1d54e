using UnityEngine;

public class Rotate : MonoBehaviour {

	public int rotSpeed;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Spins about the local Y axis by rotSpeed degrees per second.
		transform.Rotate(new Vector3( 0, 1, 0), rotSpeed * Time.deltaTime);
	}
}
