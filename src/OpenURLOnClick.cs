/*
 * Opens the component's URL when its button method is called.
 */
using UnityEngine;

public class OpenURLOnClick : MonoBehaviour {

	public string URL;
	public string Extra1;
	
	public void OpenUrlButton()
	{
		
		Debug.LogError("fb mmmm");
		Application.OpenURL(URL);
	}
}
