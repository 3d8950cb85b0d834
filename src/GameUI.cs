/*
 * Draws the in-flight HUD with immediate-mode GUI and switches between playing and paused states
 * on the Escape key. Start caches the GameManager, the PlayerController with its WeaponController,
 * and the "Fighter" object. Each OnGUI call then looks up the TouchController and acts on Mode. In
 * Mode 0 it shows the touch zones, activates the player and draws score, kills, health and ammo.
 * In other modes it hides the zones, deactivates the player and unlocks the cursor. A cooldown
 * counted in unscaled time limits how often Escape can toggle, which still works while
 * Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameUI : MonoBehaviour {
		private GameObject player;
		private GameManager game;
		private PlayerController play;
		private WeaponController weapon;
		public GUISkin skin;
		public Texture2D Logo;
		public Texture2D large_counter;
		public Texture2D health;
		public Texture2D health_red;

		/// <summary>
		/// Zone ids passed to TouchController.GetZone; STICK_STICK below is the id for GetStick.
		/// </summary>
		public const int ZONE_FIRE=0;
		public const int ZONE_PAUSE=1;
		public const int ZONE_ARMSELECT=2;
		public const int ZONE_CAMERA=3;
		
		public const int STICK_STICK=0;
		private TouchZone armZone;
		private TouchZone fireZone;
		private TouchZone pauseZone;
		private TouchZone cameraZone;
		private TouchStick stick;
		private Rect armRect;

		public int Mode;
		private int mp=1;

		/// <summary>
		/// Cooldown length in seconds applied after each accepted Escape press.
		/// </summary>
		private float backsecs=2.0f;//时间
		/// <summary>
		/// Remaining cooldown; it is reduced with unscaledDeltaTime because pausing sets timeScale
		/// to 0, which would freeze scaled time.
		/// </summary>
		private float backsecsdelta;//计时器
		void Start(){
				SimpleAPI.CacheAd();
				game=(GameManager)FindObjectOfType(typeof(GameManager));
				play=(PlayerController)FindObjectOfType(typeof(PlayerController));
				weapon=play.GetComponent<WeaponController>();
				player=GameObject.Find("Fighter");
				if (Screen.width>800){
						mp=2;
				}
				Mode=0;
				// Resets the time scale so the scene starts unpaused, since Time.timeScale keeps
				// its value across scene loads.
				Time.timeScale=1;
		}

		public void OnGUI(){
				// When no TouchController exists, only armRect gets a fallback and the zone fields
				// keep their old values; every Show/Hide below is guarded by the same tc null
				// check.
				TouchController tc= (TouchController)FindObjectOfType(typeof(TouchController));
				if (tc!=null){
						armZone=tc.GetZone(ZONE_ARMSELECT);
						fireZone=tc.GetZone(ZONE_FIRE);
						pauseZone=tc.GetZone(ZONE_PAUSE);
						stick=tc.GetStick(STICK_STICK);
						cameraZone=tc.GetZone(ZONE_CAMERA);
						
						armRect=armZone.GetDisplayRect();
				} else {
						armRect=new Rect(Screen.width-120,Screen.height-220,100,100);
				}
		
				if (skin){
						GUI.skin=skin;
				}
				// Mode 0 is playing; modes 1 and 2 share the paused branch.
				switch(Mode)
				{
				case 0:
						// Escape is accepted only after the cooldown reaches 0; otherwise the
						// cooldown counts down.
						if(backsecsdelta<=0)
						{
								if(Input.GetKeyDown (KeyCode.Escape))
								{
										GameObject.Find("ScreenManager").GetComponent<ScreenManager>().GamePaused();
										Time.timeScale=0;
										Mode=2;
										backsecsdelta=backsecs;
								}
						}
						else
						{
								backsecsdelta-=Time.unscaledDeltaTime;
						}
						if (play){
								play.Active=true;
								if (tc!=null){
										armZone.Show(true);
										fireZone.Show(true);
										// The on-screen stick appears only when the Fighter's
										// PlanePilot is not using tilt steering.
										if (!player.GetComponent<PlanePilot>().usetilt){
												stick.Show(true);
										} else {	
												stick.Hide(true);
										}
										pauseZone.Show(true);
										cameraZone.Show(true);
								}
								GUI.skin.label.alignment=TextAnchor.LowerLeft;
								GUI.skin.label.fontSize=20;
								// Fraction of health lost, on an HP scale of 0 to 100; for
								// example, HP 75 gives 0.25.
								float hp=(1-play.GetComponent<DamageManager>().HP/100.0f);
								GUI.DrawTexture(new Rect(20,20,150,90),large_counter);
								GUI.Label(new Rect(120,31,150,30),""+game.Score.ToString());
								GUI.Label(new Rect(120,81,150,30),""+game.Killed.ToString());
								GUI.BeginGroup(new Rect(180,30,75,75));
								GUI.DrawTexture(new Rect(0,0,75,75),health);
								GUI.EndGroup();
								// The group clips the red icon to 75*hp pixels from the top, so
								// with hp 0.25 the top 18.75 pixels turn red over the normal icon.
								GUI.BeginGroup(new Rect(180,30,75,75*hp));
								GUI.DrawTexture(new Rect(0,0,75,75),health_red);
								GUI.EndGroup();
								GUI.skin.label.alignment=TextAnchor.UpperRight;
								// With an empty magazine and a reload in progress, the label shows
								// (1-ReloadingProcess)*100 floored; for example, 0.3 shows
								// "Reloading 70%". Weapons with InfinityAmmo get no label at all.
								if (weapon.WeaponLists[weapon.CurrentWeapon].Ammo<=0&&weapon.WeaponLists[weapon.CurrentWeapon].ReloadingProcess>0){
										if (!weapon.WeaponLists[weapon.CurrentWeapon].InfinityAmmo){
												GUI.Label(new Rect(Screen.width-120,Screen.height-40,100,30),"Reloading "+Mathf.Floor((1-weapon.WeaponLists[weapon.CurrentWeapon].ReloadingProcess)*100)+"%");
										}
								} else {
										if (!weapon.WeaponLists[weapon.CurrentWeapon].InfinityAmmo){
												GUI.Label(new Rect(Screen.width-90,Screen.height-40,50,30),weapon.WeaponLists[weapon.CurrentWeapon].Ammo.ToString());
										}
								}

						} else {
								// When the player controller is gone, the lookup repeats each call
								// and the weapon reference is refreshed once a new one is found.
								play=(PlayerController)FindObjectOfType(typeof(PlayerController));
								if (play){
										weapon=play.GetComponent<WeaponController>();
								}
						}
						break;
				case 1:
				case 2:
						if(backsecsdelta<=0)
						{
								if(Input.GetKeyDown (KeyCode.Escape))
								{
										// Returns early after resuming, so the paused-state code
										// below does not run in this call.
										GameObject.Find ("ScreenManager").GetComponent<ScreenManager>().CloseCurrent();
										Time.timeScale=1;
										Mode=0;
										backsecsdelta=backsecs;
										return;
								}
						}
						else
						{
								backsecsdelta-=Time.unscaledDeltaTime;
						}
						if (play){
								play.Active=false;
						}
						// The cursor is released so the paused menus can be clicked.
						Screen.lockCursor=false;
						if (tc!=null){
								armZone.Hide(true);
								fireZone.Hide(true);
								stick.Hide(true);
								pauseZone.Hide(true);
								cameraZone.Hide(true);
						}
						break;
				}
		}
}
