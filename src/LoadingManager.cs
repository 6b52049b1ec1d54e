/*
 * Runs the startup sequence and the loading of difficulty settings. StartLoading sets up ad flags
 * and ad states, starts the service plugins and initializes the menus. GetXml then fetches
 * settings from a saved URL: WaitWhileDownload applies them on success, and CheckXML falls back to
 * built-in defaults after 7.5 s. IsLoadingDone turns true when downloaded settings are applied or
 * when LoadDefaultValues runs, which happens at most once. The flags defaultsLoaded,
 * loadingTimedOut and isXmlDownloaded are shared by these paths so settings are not applied twice.
 */
using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour {
    private static LoadingManager _instance=null;
    
        public string xmlURL;
        /// <summary>
        /// Seconds after xmlStartTime during which GetXmlTimeComplete keeps rechecking an empty or
        /// non-XML answer before it falls back to defaults.
        /// </summary>
        public  float timeForDownloadXml;
        /// <summary>
        /// Delay in seconds used both for the CheckXML timeout and between GetXmlTimeComplete
        /// rechecks.
        /// </summary>
        private float xmlCheckInterval=7.5f;
        private  float xmlStartTime=0;
        private  WWW www;
        private bool isLoadingComplete = false;
        private bool defaultsLoaded=false;
        private bool loadingTimedOut=false;
        private bool isXmlDownloaded=false;
        private bool showLoadingScreen=false;


        public bool IsLoadingDone{
            get { return isLoadingComplete; }
        }

        /// <summary>
        /// Found lazily with FindObjectOfType and cached; returns null while no LoadingManager
        /// exists in the scene.
        /// </summary>
        public static LoadingManager instance
        {
            get {
                if( _instance == null){
                    _instance = GameObject.FindObjectOfType(typeof(LoadingManager)) as LoadingManager;
                }
                return _instance;
            }
        }
        void Awake()
        {
           Debug.Log("LoadingManager::Awake: "+Time.time);   
        }
        // The start cancels every local notification; the quit schedules them again.
        void OnApplicationQuit()
        {
                PluginsManager.ScheduleLocalNotifications();
        }
           public void StartLoading()
        {   
                showLoadingScreen=true;
		
                // A stored ENABLE_PRO_MOD of 1 turns ads off; a missing key or any other value
                // turns them back on.
                if(PlayerPrefs.HasKey("ENABLE_PRO_MOD")&&PlayerPrefs.GetInt("ENABLE_PRO_MOD") == 1)
                {
                        if(!DataManager.Instance.isAdDisabled)
                        {
                                DataManager.Instance.isAdDisabled = true;
                        }
                }else
                {
                        DataManager.Instance.isAdDisabled = false;
                }
                Debug.Log("PlayerPrefs.HasKey(ENABLE_PRO_MOD) "+PlayerPrefs.GetInt("ENABLE_PRO_MOD"));
		Debug.Log("DataManager.Instance.isAdDisabled:"+DataManager.Instance.isAdDisabled);
                // One slot for each name in AdsTypes, each reset to NA; calling StartLoading again
                // discards the earlier states.
                PluginsManager.AllAdsStates = new AdsStates[System.Enum.GetNames(typeof(AdsTypes)).Length];
                for(int i = 0; i < PluginsManager.AllAdsStates.Length; ++i)
                {
                        PluginsManager.AllAdsStates[i] = AdsStates.NA;
                }
		
                PluginsManager.CancelAllLocalNotifications();
		
                PluginsManager.InitializeGameCenter();
                PluginsManager.RequestPackage();
		
                PluginsManager.Chartboost_init();
                PluginsManager.Chartboost_CacheInterstitial("DeathHighScore");
                PluginsManager.Chartboost_CacheInterstitial(null);
                PluginsManager.Chartboost_CacheMoreApps();
		
                PluginsManager.Revmob_init();
                PluginsManager.Revmob_LoadInterstitial();
		
                PluginsManager.PlayHaven_StartSession();
                PluginsManager.NextPeer_Initialize();
		
		
                PluginsManager.PlayHaven_CacheAd(false);
                PluginsManager.PlayHaven_CacheAd(true);
		
                // Menus and the GameManager loading step run here, before GetXml has loaded any
                // settings.
                InitializeMenu();
                // The FirstRun key records that the first-open event was logged, so the event is
                // sent once per set of stored preferences.
                if(!PlayerPrefs.HasKey("FirstRun"))
                {
                        PlayerPrefs.SetInt("FirstRun",1);
                        PluginsManager.Flurry_LogEvent("FirstAppOpen");
                        Debug.Log("Flurry: Apsalar:FirstAppOpen");
                }

        }

	
        #region difficulty option download stuff
	
	/// <summary>
	/// Downloads from the saved SettingsUrl, or loads the defaults when none is saved; either way
	/// CheckXML runs 7.5 s later as a timeout.
	/// </summary>
	public void GetXml()
        {
                // After a download has been applied, later calls return here and arm no new
                // timeout.
                if(isXmlDownloaded)
                {
                        return;
                }
	
                if(PlayerPrefs.HasKey("SettingsUrl"))
                {
                        xmlURL=PlayerPrefs.GetString("SettingsUrl");
                        www=new WWW(xmlURL);
                        xmlStartTime = Time.realtimeSinceStartup;
                        StartCoroutine("WaitWhileDownload",www);
                }else
                {
                        LoadDefaultValues();
                }
                Debug.Log("XmlStartTime:"+xmlStartTime+":TimeOutAt:"+(Time.realtimeSinceStartup+xmlCheckInterval));
                // Armed in both branches; after a direct default load the timeout still fires, but
                // LoadDefaultValues does nothing the second time.
                Invoke("CheckXML",xmlCheckInterval);
        }
        void CheckXML()
        {
                // isXmlDownloaded is set only by a successful WaitWhileDownload, so any other
                // outcome within 7.5 s ends in the defaults.
                if(!isXmlDownloaded)
                {
                        Debug.Log("Going To apply default setting on time out");
                        loadingTimedOut=true;
                        LoadDefaultValues();
                }
        }
        /// <summary>
        /// Polls the WWW result. An error or an exception falls back to defaults, and a body
        /// containing "xml" in any case is applied. An empty or non-XML body is rechecked every
        /// xmlCheckInterval until timeForDownloadXml seconds have passed. Example: with
        /// xmlStartTime 10 and timeForDownloadXml 20, a check at 25 schedules another at 32.5,
        /// which falls back because 30 &lt;= 32.5.
        /// </summary>
        private  void GetXmlTimeComplete()
        {
                try{
                        if(www.error!=null)
                        {
                                LoadDefaultValues();
                                Debug.Log("Error Downloading settings from server: "+www.error);		
                        }
                        else if(www.text==string.Empty || !www.text.ToLower().Contains("xml"))
                        {
                        if(timeForDownloadXml+xmlStartTime <=Time.realtimeSinceStartup )
                                {
                                        LoadDefaultValues();
                                        Debug.Log("Error Downloading settings from server: "+www.error+ " String: "+www.text);
                                }
                        else
                                {
                                        Debug.Log("Re Invoking GetXmlTimeComplete ");
                                        Invoke("GetXmlTimeComplete",xmlCheckInterval);
                                }
                        }
                        else
                        {
                                LoadXmlValues();
                                Debug.Log("Settings Loaded from server without error!");
                        }	
			
                        }catch(System.Exception e)
                        {
                                Debug.Log("Exception Handled: "+e.Message);
                                LoadDefaultValues();
                        }

                // Runs after every branch, including a rescheduled check, so each recheck calls
                // InitializeGameCenter again and schedules another GameCenterIntialized call 2 s
                // later.
                PluginsManager.InitializeGameCenter();
                Invoke("GameCenterIntialized",2);

        }
        private  void LoadDefaultValues()
        {
                // defaultsLoaded lets this run only once; later calls from the timeout, from
                // errors or from rechecks are ignored.
                if(!defaultsLoaded)
                {
                        defaultsLoaded=true;
                        Debug.Log("LOADING DEFAULTS!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! :: "+defaultsLoaded);
                        DifficultyManager.Instance.LoadSettings(DifficultyManager.Instance.settingsXML.text,DifficultyManager.SettingsSourceType.Default);
                        LoadingCompleted();

                }
        }
        private  void LoadXmlValues()
        {
                DifficultyManager.Instance.LoadSettings(www.text,DifficultyManager.SettingsSourceType.WebServer);
        }
	
        #endregion
        /// <summary>
        /// GameManager.LoadingCompleted is called here, apart from this class's own
        /// LoadingCompleted, which alone sets IsLoadingDone.
        /// </summary>
        public void InitializeMenu()
        {
                MenuManager.Instance.Initialize();
                GameManager.Instance.LoadingCompleted();
        }
	
        void Update () {
	
        }
        private void LoadingCompleted()
        {
                showLoadingScreen=false;
                isLoadingComplete=true;
        }
        /// <summary>
        /// Yields on the WWW object so Unity resumes the coroutine when the request finishes. It
        /// then applies a non-empty, error-free body unless the timeout has already fired; each
        /// failure falls back to defaults.
        /// </summary>
        IEnumerator WaitWhileDownload(WWW www)
        {
                Debug.Log("Downloading...");
                // Checked before the first yield, so it catches only an error already present when
                // the coroutine starts.
                if(www.error!=null)
                {
                        Debug.Log("Error Downloading: "+www.error);
                        LoadDefaultValues();
                        StopCoroutine("WaitWhileDownload");
                }
                yield return www;
                Debug.Log("Download Complete!Time:"+Time.realtimeSinceStartup);
                if(www.error==null)
                {
                        if(www.text!=string.Empty)
                        {
                                try{
                                        // loadingTimedOut is set by the timeout and by this success
                                        // path, so a late answer or a second one is not applied.
                                        if(!loadingTimedOut){
                                                DifficultyManager.Instance.LoadSettings(www.text,DifficultyManager.SettingsSourceType.WebServer);
                                                PlayerPrefs.SetString ("SettingsUrl", xmlURL);
                                                isXmlDownloaded=true;
                                                loadingTimedOut=true ;
                                                LoadingCompleted();
                                        }
                                }catch(System.Exception e)
                                {
                                        Debug.Log("Error: "+e.Message);
                                        // An exception from LoadSettings leaves isXmlDownloaded
                                        // false, so CheckXML also calls LoadDefaultValues later;
                                        // the once-only guard makes that call do nothing.
                                        LoadDefaultValues();
                                }
                        }else
                        {
                                Debug.Log("Downloading failed!");
                                LoadDefaultValues();
                        }
                }else
                {
                        Debug.Log("Downloading failed! "+www.error);
                        LoadDefaultValues();
                }
        }

}
