/*
 * Requires the player's components, caches its Indicator and PlayerController in Awake, and in
 * Start registers each non-null cockpit camera with the scene's FlightView.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(Indicator))]
[RequireComponent(typeof(RadarSystem))]
[RequireComponent(typeof(EnemyDead))]
[RequireComponent(typeof(PlayerDead))]

public class PlayerManager : MonoBehaviour {
		[HideInInspector]
		public PlayerController PlayerControl;
		[HideInInspector]
		public Indicator Indicate;
		/// <summary>
		/// Awake runs before Start, so Indicate is set when Start reads CockpitCamera.
		/// </summary>
		void Awake(){
				Indicate=GetComponent<Indicator>();
				PlayerControl=GetComponent<PlayerController>();
		}
		void  Start (){
				FlightView fv=(FlightView) FindObjectOfType(typeof(FlightView));
				if (Indicate.CockpitCamera.Length>0){
						for(int i=0;i<Indicate.CockpitCamera.Length;i++){
								// Null entries in CockpitCamera are skipped.
								if (Indicate.CockpitCamera[i]!=null)fv.AddCamera(
								Indicate.CockpitCamera[i].gameObject);
						}
				}
		}
		
		void Update (){
		
		}
}
