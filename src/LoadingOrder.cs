/*
 * Holds the LoadingType to load, on an object kept across scene loads; Instance finds the first
 * LoadingOrder in the scene lazily and caches it.
 */
using UnityEngine;

public class LoadingOrder : MonoBehaviour {
    	private static LoadingOrder _instance=null;
		public LoadingType TypeToLoad;
    public static LoadingOrder Instance
    {
        get {
            if( _instance == null){
                _instance = GameObject.FindObjectOfType(typeof(LoadingOrder)) as LoadingOrder;
            }
            return _instance;
        }
    }
	
	void Start () {
        DontDestroyOnLoad(this.gameObject);	
	}
	
	void Update () {
	
	}
}
