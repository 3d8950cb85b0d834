/*
 * Main menu that shows an ad at start, downloads an image from the url field and draws it above
 * three centred buttons. The buttons load the Classic level, open more games and toggle global
 * audio pause, and Escape quits. On screens wider than 800 px, mp doubles the button sizes and
 * offsets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class Mainmeu: MonoBehaviour
{
		public GUISkin skin;
		public Texture2D Logo;
		public Texture2D playbutton;
		public Texture2D moregamesbutton;
		private int mp=1;
		public Texture video;
		IEnumerator Start ()
		{
				Time.timeScale=1;
				if(Screen.width>800)
				{
						mp=2;
				}
				SimpleAPI.ShowAd();//这个是用来显示广告
				// Start runs as a coroutine and waits for the download, so video stays unset until
				// it completes.
				WWW www=new WWW(url);
				yield return www;
				video=www.texture;
		}
		public string url = "http://images.earthcam.com/ec_metros/ourcams/fridays.jpg";
		
		void Update ()
		{
		}
		public void OnGUI(){
				if(Input.GetKeyUp(KeyCode.Escape))//这一点是接收手机的输入
				{
						Application.Quit();
				}
				if (skin){
						GUI.skin=skin;
				}
				if(GUI.Button (new Rect (Screen.width / 2 - 150 * mp, Screen.height / 2, 300 * mp, 30 * mp), "Play Now")) {
						Application.LoadLevel("Classic");
				}
				if(GUI.Button(new Rect(Screen.width/2-150*mp,Screen.height/2+40*mp,300*mp ,30*mp),"More Games"))
						SimpleAPI.ShowGetMoreGames();//这一步是用来点击显示更多游戏的
				// The label names the action a click performs: when audio is paused, the button
				// reads "Sound On".
				if(GUI.Button(new Rect(Screen.width/2-150*mp,Screen.height/2+80*mp,300*mp,30*mp),AudioListener.pause?"Sound On":"Sound Off"))
						AudioListener.pause=!AudioListener.pause;
				// The downloaded image rect is not scaled by mp.
				GUI.DrawTexture(new Rect(Screen.width/2-150,Screen.height/2-170,300,150),video);
		}
}	
