/*
 * Plays a looping credits panel with its own music, and on Escape or a mouse click returns to the
 * options screen. Start swaps the persistent general music for the credits track and brings the
 * panel in. Repeat and Update then restart the transition each time it finishes. Exiting restores
 * the general music if none exists, then destroys this object.
 */
using UnityEngine;

public class Credit_script : MonoBehaviour {
	
	//Instance
	public UIPanel panel;
	private int urut;
	protected AudioSource BGMCredits;
	// Use this for initialization
	void Start () {
		name = "Credits";
		
		if (GameObject.Find("BGMUmum") != null) {
			Destroy(GameObject.Find("BGMUmum").gameObject);
		}
		
		BGMCredits = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/BGMCredits", typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTEMUSIK), Quaternion.identity) as AudioSource;
		BGMCredits.name = "BGMCredits";
		BGMCredits.Play();

		urut = 0;
		// Repeat only sets urut to 1 when the transition ends. Update sees that on its next frame
		// and registers the delegate again before bringing the panel in, which keeps the credits
		// cycling.
		panel.AddTempTransitionDelegate(Repeat);
		panel.BringIn();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0))
		{
			Destroy(BGMCredits.gameObject);
			StopAllCoroutines();
			GameObject options = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/Options", typeof(GameObject)), new Vector3(0, 0, 2), Quaternion.identity) as GameObject;
			Vector3 pos = transform.position;
			pos.y = 1000;
			transform.position = pos;
			if (GameObject.Find("BGMUmum") == null) {
				GameObject BGMUmum = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/BGMUmum", typeof(GameObject)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTEMUSIK), Quaternion.identity) as GameObject;
				BGMUmum.name = "BGMUmum";
				DontDestroyOnLoad(BGMUmum);
			}
			Destroy(gameObject);
		}
		switch(urut)
		{
		case 0:
			break;
		case 1:
			urut = 0;
			panel.AddTempTransitionDelegate(Repeat);
			panel.BringIn();
			break;
		}
	}
	
	private void Repeat (UIPanelBase panel, EZTransition transition)
	{
		urut = 1;
	}
}
