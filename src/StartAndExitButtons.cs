/*
 * Runs an in-game pause menu. Escape or the Pause button calls PauseOnOff, which freezes or
 * unfreezes the player, every object tagged Moth and the camera depth of field, and swaps this
 * object's material between the vignette and the pause menu. While paused, Update treats
 * currentSelection as a small state machine. Vertical input moves the selection at most once per
 * 0.3 seconds, the arrow is placed at a fixed height for each option, and Fire1 carries out the
 * selected option. IsPaused starts false, so the first toggle pauses.
 */
using UnityEngine;

public class StartAndExitButtons : MonoBehaviour {

	public Material vignetteMat;
	public Material pauseMenuMat;
	public Material controlPage;
	/// <summary>
	/// Defaults to Resume, the first enum value, and PauseOnOff never resets it, so the menu
	/// reopens on whichever option was last selected.
	/// </summary>
	MenuOption currentSelection;
	GameObject player;
	GameObject arrow;
	bool IsPaused;
	/// <summary>
	/// Holds the Time.time of the last selection change. Holding the stick therefore steps through
	/// one option per 0.3 seconds instead of one per frame.
	/// </summary>
	float lastSwitchTime;
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player");
		// Needs a child named Arrow, because Find returns null when there is none and reading
		// .gameObject on null throws.
		arrow = gameObject.transform.Find("Arrow").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Pause")){
			// Toggling happens before the menu switch. On the frame that unpauses, the menu is
			// skipped, and on the frame that pauses, the menu handling runs at once.
			PauseOnOff();
		}
		if(IsPaused){ 
			switch(currentSelection){
			case MenuOption.Resume:
				if(Input.GetButtonDown("Fire1")){
					PauseOnOff();
				}
				arrow.transform.localPosition = new Vector3(arrow.transform.localPosition.x, 1.11f, arrow.transform.localPosition.z);
				// A held stick counts as well as a key press. For example, pushing down at t=5.0
				// after a switch at t=4.8 is ignored, because 5.0 is not past 5.1.
				if(Input.GetAxis("Vertical")< 0 || Input.GetKeyDown(KeyCode.DownArrow)){
					if(Time.time > lastSwitchTime + 0.3){
						currentSelection = MenuOption.Controls;
						lastSwitchTime = Time.time;
					}
				}
				break;
			case MenuOption.Controls:
				if(Input.GetButtonDown("Fire1")){
					gameObject.renderer.material =controlPage;
					currentSelection = MenuOption.ControlPage;
					arrow.renderer.enabled = false;
					// Leaving early skips moving the arrow and reading navigation on the frame the
					// control page opens.
					break;
				}
				arrow.transform.localPosition = new Vector3(arrow.transform.localPosition.x, 0.341f, arrow.transform.localPosition.z);
				if(Input.GetAxis("Vertical")< 0 || Input.GetKeyDown(KeyCode.DownArrow)){
					if(Time.time > lastSwitchTime + 0.3){
						currentSelection = MenuOption.Restart;
						lastSwitchTime = Time.time;
					}
				}
				if(Input.GetAxis("Vertical")> 0 || Input.GetKeyDown(KeyCode.UpArrow)){
					if(Time.time > lastSwitchTime + 0.3){
						currentSelection = MenuOption.Resume;
						lastSwitchTime = Time.time;
					}
				}
				break;
			case MenuOption.Restart:
				if(Input.GetButtonDown("Fire1")){
					// Restart loads the TitleScreen scene instead of reloading the current one.
					Application.LoadLevel("TitleScreen");
				}
				arrow.transform.localPosition = new Vector3(arrow.transform.localPosition.x, -0.401f, arrow.transform.localPosition.z);
				if(Input.GetAxis("Vertical")< 0 || Input.GetKeyDown(KeyCode.DownArrow)){
					if(Time.time > lastSwitchTime + 0.3){
						currentSelection = MenuOption.Quit;
						lastSwitchTime = Time.time;
					}
				}
				if(Input.GetAxis("Vertical")> 0 || Input.GetKeyDown(KeyCode.UpArrow)){
					if(Time.time > lastSwitchTime + 0.3){
						currentSelection = MenuOption.Controls;
						lastSwitchTime = Time.time;
					}
				}
				break;
			case MenuOption.Quit:
				if(Input.GetButtonDown("Fire1")){
					Application.Quit();
				}
				arrow.transform.localPosition = new Vector3(arrow.transform.localPosition.x, -1.102f, arrow.transform.localPosition.z);
				if(Input.GetAxis("Vertical")> 0 || Input.GetKeyDown(KeyCode.UpArrow)){
					if(Time.time > lastSwitchTime + 0.3){
						currentSelection = MenuOption.Restart;
						lastSwitchTime = Time.time;
					}
				}
				break;
			case MenuOption.ControlPage:
				// This check only runs on the frame after Fire1 opened the page. The same press
				// therefore can't close it again at once.
				if(Input.anyKeyDown){
					gameObject.renderer.material = pauseMenuMat;
					// Returning to Controls puts the arrow back on the option that opened the
					// page.
					currentSelection = MenuOption.Controls;
					arrow.renderer.enabled = true;
				}
				break;
			}
		}
	}
	void PauseOnOff(){
		// The old value of IsPaused is written before it flips. When not paused, false is written
		// and everything freezes; when paused, true is written and everything resumes.
		player.GetComponent<PlayerBehaviour>().enabled = IsPaused;
		player.transform.Find("main_moth").GetComponent<Animation>().enabled = IsPaused;
		player.transform.Find("main_moth").GetComponent<PlayerMeshOrientation>().enabled = IsPaused;
		// Only moths tagged at the moment of the call are switched. Each one needs a
		// RessurectedMoth child that carries both components.
		GameObject[] Moths = GameObject.FindGameObjectsWithTag("Moth");
		foreach(GameObject Moth in Moths){
			Moth.GetComponent<MortyMothBehaviour>().enabled = IsPaused;
			Moth.transform.Find("RessurectedMoth").GetComponent<Animation>().enabled = IsPaused;
			Moth.transform.Find("RessurectedMoth").GetComponent<MothMeshOrientation>().enabled = IsPaused;
		}
		arrow.renderer.enabled = !IsPaused;
		if(!IsPaused){
			gameObject.renderer.material = pauseMenuMat;
		}
		else{
			gameObject.renderer.material = vignetteMat;
		}
		GameObject.FindWithTag("MainCamera").GetComponent<DepthOfField>().enabled = IsPaused;
		IsPaused = !IsPaused;
	}
	/// <summary>
	/// ControlPage can't be reached by up or down navigation, only by pressing Fire1 on Controls.
	/// </summary>
	enum MenuOption{Resume, Controls, Restart, Quit, ControlPage};
}
