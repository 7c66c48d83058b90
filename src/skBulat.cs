/*
 * Renames its object to spBulat and shows a fixed PackedSprite frame chosen by the loaded scene's
 * name.
 */
using UnityEngine;

public class skBulat : MonoBehaviour {
	
	protected PackedSprite saya;
	
	// Use this for initialization
	void Start () {
		name = "spBulat";
		
		saya = GetComponent<PackedSprite>();	
		saya.PlayAnim(0);
				
		// Scene names map to frames 0 to 3, and any other scene to frame 4.
		if(Application.loadedLevelName ==  "GAlphabetic")
		{
				saya.SetCurFrame(0);	
		}else if(Application.loadedLevelName == "GClassic")
		{
			saya.SetCurFrame(1);
		}else if(Application.loadedLevelName == "GMonsterBattle")
		{
			saya.SetCurFrame(2);
		}else if(Application.loadedLevelName == "GBlackCard")
		{
			saya.SetCurFrame(3);
		}else
		{
			saya.SetCurFrame(4);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	}	
}
