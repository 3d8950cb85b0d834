/*
 * Boots the game: on Start it counts launches, creates a stored install date and user id,
 * downloads an XML settings document whose config props are copied into PlayerPrefs, preloads a
 * promo image and an AdMob interstitial, then keeps itself across scene loads and opens the start
 * scene. The static methods (ads, side banner, quit, config lookup) read static fields that Start
 * copies from the inspector, along with the static instance, so Start must run first. The side
 * banner slides in from the left in Update once StartPromo has set its texture.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml.Linq;

public class SimpleAPI : MonoBehaviour {

	private const string C_BOOTCOUNT = "sf.bootcnt";
	private const string C_INSTALLDATE = "sf.installdate";
	private const string C_UID = "sf.uid";
	
	
	public string teldanexId = "test";
	
	public string startScene = "Mainmenu";
	
	/** If this is set we will init admob on launch. Show and Cache ad will work same as teldanex default */
	public string admobPublisher = "YOUR_ADMOB_PUBLISHER_ID";
	
	/** The AD unit ID android */
	public string androidAdmobAd;
	
	/** The AD unit ID android */
	public string androidotherAdmobAd;
	
	/** The AD unit ID iphone */
	public string iphoneAdmobAd;
	
	/** The AD unit ID win phone */
	public string wpAdmobAd;
	
	/** If true, we will prefetch ad on launch if available */
	public bool cacheOnStart = true;
	
	/** how many sec. between ads */
	public float adTimeOut = 0f;
	
	// intern stuff
	
	private static float showNextAdTm = 0f;
	/// <summary>
	/// Copy of adTimeOut so static ShowAd can read it; showNextAdTm is the realtime second before
	/// which ShowAd does nothing.
	/// </summary>
	private static float adTimeOutConfig = 0f;
	
	private static string _androidAdmobAd = null;
	private static string _androidotherAdmobAd = null;
	private static string _iphoneAdmobAd = null;
	private static string _wpAdmobAd = null;
	
	private static bool haveAd = false;
	private static bool _isQuiting = false;
	
	private string userUID = null;

	/// <summary>
	/// Chooses which Android ad unit id and which store value are used; the iPhone unit id is
	/// passed in both cases.
	/// </summary>
	public static bool AndroidOther = true;
	

	/// <summary>
	/// Requests only when no interstitial is ready, so repeated calls keep an ad that is already
	/// loaded.
	/// </summary>
	private static void CacheAdIntegrations() {
		
		if (AdMob.isInterstitalReady()){
			return;
		}
		
		if (!AndroidOther) {
			AdMob.requestInterstital(_androidAdmobAd,_iphoneAdmobAd);
		} else {
			AdMob.requestInterstital(_androidotherAdmobAd,_iphoneAdmobAd);
		}
	}

	/// <summary>
	/// Returns true only when an ad was displayed; otherwise it starts a request so a later call
	/// may find one ready.
	/// </summary>
	private static bool ShowAdIntegrations() {
		
		if (AdMob.isInterstitalReady()){
			AdMob.displayInterstital();
			return true;
		} else {
			if (!AndroidOther) {
				AdMob.requestInterstital(_androidAdmobAd,_iphoneAdmobAd);
			} else {
				AdMob.requestInterstital(_androidotherAdmobAd,_iphoneAdmobAd);
			}
		}
		
		return false;
	}
	
	// Use this for initialization
	IEnumerator Start () {
		
		// WaitForSeconds below runs on scaled time, so a time scale of 0 would stall the ad wait
		// loop.
		Time.timeScale = 1.0f;
		
		_androidAdmobAd = androidAdmobAd;
		_androidotherAdmobAd = androidotherAdmobAd;
		_iphoneAdmobAd = iphoneAdmobAd;
		_wpAdmobAd = wpAdmobAd;
		adTimeOutConfig = adTimeOut;
		// Must be set before QuitGame, StartPromo, ClosePromo or Update use instance.
		instance = this;
		
		// Stored count starts at 1 on the first launch.
		int bc = PlayerPrefs.GetInt(C_BOOTCOUNT,0);
		bc++;
		PlayerPrefs.SetInt(C_BOOTCOUNT,bc);
		
		// Must run before the URL is built, since the URL carries userUID and the install date.
		initUidAndInstallSettings();
		
		string url = getOnlineSettingsUrl();
		string onlineData = null;
		
		if (url != null) {
			WWW www = new WWW(url);
			yield return www;
			if(www.isDone){
				onlineData = www.text;
			}else{
				onlineData = null;
			}
		}
		// A null result makes initOnlineSettings fall back to the cached copy.
		initOnlineSettings(onlineData);
		
		// Runs after the settings step so promo keys just written from the online config are seen.
		PreloadPromo();
		
		if (!String.IsNullOrEmpty(admobPublisher)){
			AdMob.init(admobPublisher,admobPublisher);
			Debug.Log("admob initialised");
			if (!AndroidOther) {
				AdMob.requestInterstital(_androidAdmobAd,_iphoneAdmobAd);
			} else {
				AdMob.requestInterstital(_androidotherAdmobAd,_iphoneAdmobAd);
			}
			Debug.Log("interstitial requested");
			
			bool adReady = false;
			int t = 0;
			// Polls once a second for up to five seconds and leaves early when the ad is ready;
			// the scene loads either way.
			while (t < 5) {
				yield return new WaitForSeconds(1f);
				adReady = AdMob.isInterstitalReady();
				if (adReady) {
					break;
				}
				t++;
			}
		} 
		
		
		
		Debug.Log("not destroying");
		// Keeps this object, and so instance, alive after the scene change.
		DontDestroyOnLoad(this);
		Debug.Log("loading startScene");
		Application.LoadLevel(startScene);
	}
	
	public static void CacheAd(){
		CacheAdIntegrations();
	}
	
	public static void ShowAd() {
		// While in cooldown, ShowAdIntegrations is not called, so no request is made. Example:
		// adTimeOut 30 and an ad shown at 10 s gives the next chance after 40 s; a failed show
		// leaves the timer unchanged.
		if (showNextAdTm < Time.realtimeSinceStartup && ShowAdIntegrations()) {
			showNextAdTm = Time.realtimeSinceStartup  + adTimeOutConfig;
		}
	}
	
	public static void EnableSideBanner() {
		StartPromo();
	}
	
	public static void DisableSideBanner() {
		ClosePromo();
	}
	
	/// <summary>
	/// _isQuiting makes ClosePromo ignore calls during the two-second wait before Application.Quit.
	/// </summary>
	public static void QuitGame(){
		_isQuiting = true;
		instance.DelaydQuit();
	}
	
	private void DelaydQuit(){
		StartCoroutine(DelaydQuitImpl());
	}
	
	private IEnumerator DelaydQuitImpl(){
		yield return new WaitForSeconds(2.0f);
		Application.Quit();
	}
	
	public static void ShowGetMoreGames(){
		
		String link = String.Empty;
		
		link = GetConfig("sf-gmg-link","https://play.google.com/store/apps/developer?id=Example+Studio+Games");
		Application.OpenURL(link);
		
	}

	
	/// <summary>
	/// Values come from PlayerPrefs, filled from the online settings props.
	/// </summary>
	public static string GetConfig(string name, string def){
		
		return PlayerPrefs.GetString(name,def);
	}
	
	/// <summary>
	/// The default of 1 applies only before Start has stored a count.
	/// </summary>
	public static int GetBootCount(){
		return PlayerPrefs.GetInt(C_BOOTCOUNT,1);
	}
	
	
	private void initUidAndInstallSettings() {
		string time = PlayerPrefs.GetString(C_INSTALLDATE, String.Empty);
		userUID = PlayerPrefs.GetString(C_UID, String.Empty);
		
		// An empty install date marks a first run. The id is the install seconds plus two random
		// draws, e.g. time 1234 with draws 5000 and 42 gives "1234x5000x42".
		if( time.Length == 0 ){
			// new install
			time = String.Empty + (GetTimeMillis() / 1000);
			PlayerPrefs.SetString( C_INSTALLDATE, time );
			
			userUID = time+"x"+UnityEngine.Random.Range(1000,1000000)+"x"+UnityEngine.Random.Range(0,10000);
			PlayerPrefs.SetString( C_UID, userUID );
		}
	}
	
	private long GetTimeMillis()
	{
		long milliseconds = 0;
		DateTime Jan1st1970 = new DateTime(1970,1,1);
		TimeSpan span = DateTime.Now.ToUniversalTime() - Jan1st1970;
		// Adds 0.5 before the cast so the result rounds to the nearest millisecond instead of
		// truncating.
		milliseconds = (long)(span.TotalMilliseconds + 0.5);
		return milliseconds;
	}
	
	/// <summary>
	/// Returns null when no id is set, which makes Start skip the download.
	/// </summary>
	private string getOnlineSettingsUrl(){
		
		if (teldanexId == null || teldanexId.Length == 0) {
			return null;
		}
		
		string url = "https://adserver.example/ads/?a=200&app=" + teldanexId;
		
		url += "&bld=android";
		
		// the store
		if (!AndroidOther) {
			url += "&store=google";
		} else {
			url += "&store=androidother";
		}

		
		// user stuff
		url += "&uid=" + userUID + "&ad=" + PlayerPrefs.GetString( C_INSTALLDATE, String.Empty );
		
		// state prefs
		url += "&v=1";
		url += "&w=" + Screen.width + "&h=" + Screen.height;
		url += "&bc=" + GetBootCount();
		
		// device info
		url += "&dui=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier);
		url += "&dm=" + WWW.EscapeURL(SystemInfo.deviceModel);
		url += "&dn=" + WWW.EscapeURL(SystemInfo.deviceName);
		
		url += "&ref=" + WWW.EscapeURL(AppLift.ReferrerReceiver.GetInstallReferrer());
		
		return url;
	}
	
	private void initOnlineSettings(String dataIfOnline){
		
		XDocument xdoc = null;
		
		string data = dataIfOnline;
		// A missing or empty download falls back to the last document that was cached as valid.
		if( data == null || data.Length == 0 ){
			Debug.LogWarning("Online settings not available or time-out on request!");
			
			data = PlayerPrefs.GetString( "sf.onlinesettings", String.Empty );
			if( data != null && data.Length > 0 ){
				xdoc = XDocument.Parse( data );
			}else{
				xdoc = null;
			}
		}else{
			bool validData = false;
			try{
				xdoc = XDocument.Parse( data );
				// Only a root named settings counts as valid and gets cached; a parse exception
				// counts as invalid.
				validData = xdoc.Root.Name.ToString().Equals( "settings" );
			}catch( Exception ){
				validData = false;
			}
			
			if( validData ){
				PlayerPrefs.SetString( "sf.onlinesettings", data );
			}else{
				Debug.LogWarning("Online settings file was invalid!");
				
				data = PlayerPrefs.GetString( "sf.onlinesettings", String.Empty );
				if( data != null && data.Length > 0 ){
					xdoc = XDocument.Parse( data );
				}else{
					xdoc = null;
				}
			}
		}
		
		// Copies each prop under sparrow/config that has both name and value attributes into
		// PlayerPrefs, overwriting any earlier value under the same name.
		if( xdoc != null ){
			
			XElement el = xdoc.Root.Element( "sparrow" );
			if( el != null ){
				el = el.Element( "config" );
			}
			
			if( el != null ){
				var props = el.Elements( "prop" );
				if( props != null ){
					foreach( XElement prop in props ) {
						if ( prop.Attributes() != null ){
							XAttribute attName = prop.Attribute( "name" );
							XAttribute attVal = prop.Attribute( "value" );
							if ( attName != null && attVal != null ){
								PlayerPrefs.SetString( attName.Value ,attVal.Value );
								Debug.Log(attName.Value);
							}
						}
					}
				}
			}
		}
	}
		
	// Update is called once per frame
	void Update () {
		if (_activePromo) {
			// Moves the banner 4 pixels per frame from -width until x reaches 1, clamped there,
			// and keeps it vertically centered with -height/2.
			if (instance.guiTexture.pixelInset.x < 1f) {
				float nx = instance.guiTexture.pixelInset.x;
				nx += 4f;
				if (nx>1f) {
					nx = 1f;
				}
				instance.guiTexture.pixelInset = new Rect(nx,-_heightPromo/2,_widthPromo,_heightPromo);
			}
		}
	}
	
	private void PreloadPromo(){
		_havePromo = false;
		String pimg = PlayerPrefs.GetString("sf-promo-img");
		String plink = PlayerPrefs.GetString("sf-promo-link");
		// Both keys are needed, since a click on the banner opens the link.
		if (!String.IsNullOrEmpty(pimg) && !String.IsNullOrEmpty(plink)) {
			StartCoroutine(loadPromoAsync());
		}
	}
	
	private static void StartPromo(){
		if( _havePromo ){
			// Starts fully off screen to the left so Update can slide it in; nothing happens until
			// the image has loaded.
			instance.guiTexture.pixelInset = new Rect(-_widthPromo,-_heightPromo/2,_widthPromo,_heightPromo);
			instance.guiTexture.texture = _texturePromo;
			_activePromo = true;
		}
	}
	
	private static void ClosePromo(){
		if (_isQuiting) {
			return;
		}
		instance.guiTexture.texture = null;
		_activePromo = false;
	}
	
	private void OnMouseDown(){
		// Opens the promo link only while a loaded banner is showing.
		if( _havePromo && _activePromo ){
			Application.OpenURL(PlayerPrefs.GetString("sf-promo-link"));
		}
	}
	
	private IEnumerator loadPromoAsync(){
		string url = PlayerPrefs.GetString("sf-promo-img");
		string data = String.Empty;
		
		// poor man's block
		bool doOneLoopForBreak = true;
		WWW wwwT = null;
		// The loop body runs at most once; break exits on failure with _havePromo left false.
		while (doOneLoopForBreak) {
			wwwT = new WWW(url);
			yield return wwwT;
			if(!wwwT.isDone){
				_havePromo = false;
				break;
			}
			Texture2D tx = wwwT.texture;
			if (tx == null) {
				_havePromo = false;
				break;
			}
			_texturePromo = tx;
			_widthPromo = tx.width;
			_heightPromo = tx.height;
			_havePromo = true;
			doOneLoopForBreak = false;
		}
	}
	
	#region SideBanner Stuff
	
	private static SimpleAPI instance = null; 
	
	private static bool _havePromo = false;
	public static bool _activePromo = false;
	private static Texture2D _texturePromo = null;
	private static int _widthPromo = 0;
	private static int _heightPromo = 0;
	private static int _hscroll = 0;
	
	#endregion
}
