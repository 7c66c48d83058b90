/*
 * Shows the final result overlay for a game and handles its menu, replay and select-match buttons.
 * Start parents the overlay under DIALOG, hides both result labels, copies the game camera's
 * rotation onto the dialog camera and connects two copies of each button to klikTombol. setEnding
 * loads the game's ending texture and picks the label frames for the winner. udahMuncul saves
 * txtPlayer2's score under the entry named Com, and udahNgilang restores the UI camera, loads the
 * chosen scene and destroys the overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class skEnding : MonoBehaviour {
	public UIButtonMaxi[] spWonLose;
	public UIButton[] tblMenu;
	public UIButton[] tblSelectMatch;
	public UIButton[] tblReplay;

	protected exSprite spEnding;
	protected UIManager uim;
	public Camera Kamera;
	protected Camera KameraGame;
	protected int ygMenang;
	protected int pilihanTombol;

	void Start () {
		name = "sfEnding";
		transform.parent = GameObject.Find("DIALOG").transform;
		spEnding = gameObject.GetComponent<exSprite>();
		spWonLose[0].Hide(true);
		spWonLose[1].Hide(true);
		uim = GameObject.Find("UIManager").GetComponent<UIManager>();
		KameraGame = GameObject.Find("Main Camera").GetComponent<Camera>();
		Kamera.transform.localEulerAngles = KameraGame.transform.localEulerAngles;
		uim.uiCameras[0].camera = Kamera;
		// Each button array needs at least two entries.
		for (int a= 0; a < 2; a++){
			tblMenu[a].AddValueChangedDelegate(klikTombol);
			tblSelectMatch[a].AddValueChangedDelegate(klikTombol);
			tblReplay[a].AddValueChangedDelegate(klikTombol);
		}
		pilihanTombol = 0;
	}
	
	void Update () {
	}
	
	public void setEnding(string namaGame, int userMenang){
		Texture2D apaan = new Texture2D(650,550);
		apaan = Resources.Load("BELVAVIA_FlipCardBattle/Common/Dialog/Ending/" + namaGame) as Texture2D;
		spEnding.renderer.material.mainTexture = apaan;
		apaan = null;

		ygMenang = userMenang;
		// Label 0 gets frame 0 when user 0 wins, 1 when user 1 wins, and 2 on a draw. Label 1 uses
		// 4 or 3 when JENISPLAYER is 0, otherwise 1 or 0, and 2 on a draw.
		switch (userMenang){
			case 0:
				spWonLose[0].gotoAndStop(0);
				if (GlobalDefines.Instance.JENISPLAYER == 0){
					spWonLose[1].gotoAndStop(4);
				}else{
					spWonLose[1].gotoAndStop(1);
				}
			break;
			
			case 1:
				spWonLose[0].gotoAndStop(1);
				if (GlobalDefines.Instance.JENISPLAYER == 0){
					spWonLose[1].gotoAndStop(3);
				}else{
					spWonLose[1].gotoAndStop(0);
				}
			break;
			
			case 2:
				spWonLose[0].gotoAndStop(2);
				spWonLose[1].gotoAndStop(2);
			break;
            
		}
		spWonLose[0].Hide(false);
		spWonLose[1].Hide(false);
		
		transform.localScale = new Vector3(1,1,1);
	}

	void udahMuncul(EZAnimation anim){
		Time.timeScale = 1;
		if ((GlobalDefines.Instance.JENISPLAYER == 0)&(ygMenang == 1)){
			// The save slot depends on the scene: GClassic 0, GMonsterBattle 2, GBlackCard 3,
			// GMatch3 4, and any other scene 1.
			int game = 0;
			if (Application.loadedLevelName == "GMonsterBattle"){
				game= 2;
			}else if (Application.loadedLevelName == "GMatch3"){
				game = 4;
			}else if (Application.loadedLevelName == "GClassic"){
				game = 0;
			}else if (Application.loadedLevelName == "GBlackCard"){
				game = 3;
			}else{
				game = 1;
			}
			_GameSaveLoad.Load();
			int cnt = _GameSaveLoad._GameData.Count;
			int ada = -1;
			SpriteText txtPlayer2 = GameObject.Find("txtPlayer2").GetComponent<SpriteText>();
			int Skor; 
			// If the text is not a number, Skor is 0.
			int.TryParse(txtPlayer2.Text, out Skor);
			for (int b = 0; b < cnt; b++){
				if ("Com" == _GameSaveLoad._GameData[b].namaUser){
					ada = b;
					// Setting b to cnt ends the loop at the first Com entry.
					b = cnt;
				}
			}
			if (ada >= 0){
				_GameSaveLoad._GameData[ada].gameState[game].skor = Skor;
			}else{
				SimpanStruktur.GameItems newGame = new SimpanStruktur.GameItems();
				newGame.namaUser = "Com";
				newGame.gameState[game].skor = Skor;
				_GameSaveLoad._GameData.Add(newGame);
			}
			_GameSaveLoad.Save();
		}
	}


	IEnumerator durasiMuncul(){
		yield return new WaitForSeconds(2);
		udahNgilang();
	}
	
	void udahNgilang(){
		Time.timeScale = 1;
		uim.uiCameras[0].camera = KameraGame;
		// Choice 0, replay, loads no scene. Every choice then destroys the overlay.
		switch (pilihanTombol){
			case 1:
				Application.LoadLevel("MenuUtama");
            break;
            
            case 2:
				Application.LoadLevel("SelectMatch");
            break;
		}
		Destroy(gameObject);
	}
	
	void klikTombol(IUIObject obj){
		AudioSource pencet = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/Pencet",typeof(AudioSource)),new Vector3(0,0,-10+(1000*GlobalDefines.Instance.MUTESFX)),Quaternion.identity) as AudioSource;
		
		// Names are matched by prefix, so both copies of a button count. A name that matches none
		// keeps the earlier choice.
		if (obj.name.StartsWith("tblMenu")){
			pilihanTombol = 1;
		}
		if (obj.name.StartsWith("tblReplay")){
			pilihanTombol = 0;
		}
		if (obj.name.StartsWith("tblSelectMatch")){
			pilihanTombol = 2;
		}
		udahNgilang();
	}
}
