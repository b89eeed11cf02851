/*
 * Waits on the lobby screen for a click, touch or submit press and, unless a panel transition is
 * running or the audio panel is open, tells the main camera to move to level selection and play
 * the button sound.
 */
using UnityEngine;

public class LobbyScript : MonoBehaviour {

    PanelTransition panelTransition;

    public GameObject audioPanel;

	// Use this for initialization
	void Start () {
		panelTransition = Camera.main.GetComponent<PanelTransition>();
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.GetButtonDown("Fire1") || Input.GetButtonDown("Submit") ) {
			if( !panelTransition.anyAnimation ) {

                if(!audioPanel.activeSelf) {
                    Camera.main.SendMessage("goLobbyToLevel");
                    // play sound
                    Camera.main.SendMessage("playPressButtonSound");
                }
				
			}
		}
	}

    
}
