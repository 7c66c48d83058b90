/*
 * Shows a chosen monster on an avatar: Start registers four 40-frame sequences, Update hides the
 * mesh on the second frame, and setMonster jumps to the monster's first frame and shows it.
 */
using UnityEngine;

public class skAvatarMonster : MonoBehaviour {
	protected SpriteFrameAnimation saya;
	protected Module mdl;
	protected int urut;
	
// Use this for initialization
	void Start () {
		saya = GetComponent<SpriteFrameAnimation>();
		mdl = GameObject.Find("Modul").GetComponent<Module>();
		for (int i=0; i<4;i++){
        	mdl.setAnimasi(saya, mdl.CreateSequensialNumber(40*i+1,40*(i+1)),true);
		}
		urut=0;
	}	
	
// Update is called once per frame
	void Update () {
		switch(urut){
		case 0:
			urut=100;
			break;
		case 100:
   		    saya.GetComponent<MeshRenderer>().enabled = false;
 		    urut=200;
			break;
	    }
	}
	
	public void setMonster(int noMonster){
		switch(noMonster){
		// Monster n starts at frame 40n+1; any other number skips the jump but still plays code n.
		case 0: saya.gotoAndStop(1);break;
		case 1: saya.gotoAndStop(41);break;
		case 2: saya.gotoAndStop(81);break;
		case 3: saya.gotoAndStop(121);break;
		}
		saya.PlayAnimCode(noMonster);
		saya.GetComponent<MeshRenderer>().enabled = true;
	}
	
}
