/*
 * Keeps at most one animated panel open. OpenPanel activates the target, brings it to the front,
 * closes the current panel by clearing its "Open" bool, then focuses the panel's first active,
 * interactable control. A coroutine deactivates a closed panel only once its animator reaches the
 * "Closed" state. In scenes with index above 1, it finds the pause, failed and completed menus by
 * name for the game-event methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class ScreenManager : MonoBehaviour
{
	
	private const string k_OpenTransitionName = "Open";
	private const string k_ClosedStateName = "Closed";
	public Animator initiallyOpen;	
	public Animator m_Open;
	
	private Animator pauseAnim;
	private Animator failAnim;
	private Animator successAnim;
	public Animator backPanel;
	
	
	private int m_OpenParameterId;
	private GameObject m_PreviouslySelected;
	
	public void OnEnable ()
	{
		// Restores normal time flow each time this component is enabled.
		Time.timeScale = 1f;
		// Outside scenes above index 1, these fields stay null, so the game-event methods have no
		// panel to open.
		if(Application.loadedLevel > 1){
			pauseAnim = GameObject.Find("PauseMenu").GetComponent<Animator>();
			failAnim = GameObject.Find("FailedMenu").GetComponent<Animator>();
			successAnim = GameObject.Find("CompletedMenu").GetComponent<Animator>();
		}	
		// The hash must exist before the first OpenPanel, which passes it to SetBool.
		m_OpenParameterId = Animator.StringToHash (k_OpenTransitionName);
		
		if (initiallyOpen == null )
			return;
		
		OpenPanel(initiallyOpen);
	}
	

	public void GamePaused(){
		OpenPanel(pauseAnim);	
	}
	public void GameOver(){
		// StartAdTimer is called on the PauseMenu found on this panel or its parents before the
		// panel opens.
		failAnim.GetComponentInParent<PauseMenu>().StartAdTimer();
		OpenPanel(failAnim);	
	}
	public void LevelCompleted(){
		//Open Next Level for play
		int op = PlayerPrefs.GetInt("openlevel");
		int cr = PlayerPrefs.GetInt("currentlevel");
		// Both counters grow by one unconditionally; for example, replaying level 2 with openlevel
		// 5 sets openlevel 6 and currentlevel 3.
		PlayerPrefs.SetInt("openlevel",op + 1);
		PlayerPrefs.SetInt("currentlevel",cr + 1);
		successAnim.GetComponentInParent<PauseMenu>().StartAdTimer();
		OpenPanel(successAnim);	
	}

	public void SetBackPanel(Animator back){
		backPanel=back;
	}
	public void OpenPanel(Animator anim)
	{
		// Asking for the panel that is already open does nothing, so its animation is not
		// restarted.
		if (m_Open == anim)
			return;
		
		anim.gameObject.SetActive (true);
		anim.transform.SetAsLastSibling ();
	
		// The old panel is closed after the new one is moved last, so it animates out behind it.
		CloseCurrent ();
		
		m_Open = anim;
		m_Open.SetBool (m_OpenParameterId, true);
		
		GameObject go = FindFirstEnabledSelectable (anim.gameObject);
		
		// When no control qualifies, go is null and the selection is cleared.
		SetSelected(go);
	}
	
	static GameObject FindFirstEnabledSelectable (GameObject gameObject)
	{
		GameObject go =null;
		// Inactive children are included, but IsActive filters them out; the first match in
		// hierarchy order wins.
		var selectables = gameObject.GetComponentsInChildren<Selectable>(true);
		foreach(var selectable in selectables){
			if (selectable.IsActive ()&&selectable.IsInteractable ()) {
				go=selectable.gameObject;
				break;
			}
		}
		return go;
	}
	
	public void CloseCurrent()
	{
		if (m_Open == null)
			return;
		
		m_Open.SetBool (m_OpenParameterId, false);
		SetSelected(m_PreviouslySelected);
		StartCoroutine (DisablePanelDeleyed (m_Open));
		m_Open = null;
	}
	
	IEnumerator DisablePanelDeleyed (Animator anim)
	{
		bool closedStateReached = false;
		bool wantToClose = true;
		// Ends when the Closed state is reached or the bool was set true again by a reopen; only
		// the first case deactivates the panel.
		while (!closedStateReached && wantToClose)
		{
			// The state is checked only outside transitions, so a blend toward "Closed" does not
			// count yet.
			if (!anim.IsInTransition (0))
				closedStateReached = anim.GetCurrentAnimatorStateInfo (0).IsName (k_ClosedStateName);

			wantToClose = !anim.GetBool (m_OpenParameterId);
			
			yield return new WaitForEndOfFrame ();
		}
			
		if (wantToClose)
			anim.gameObject.SetActive (false);
	}
	
	private void SetSelected(GameObject go){
		EventSystem.current.SetSelectedGameObject(go);
	}
}
