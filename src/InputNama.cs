/*
 * Shows a name-entry dialog after a match and saves one player's shown score into the saved player
 * list, under the game mode of the loaded scene. Start picks the mode index from the scene name
 * and bounces the dialog in. When that animation ends, the touch keyboard opens and Update copies
 * its text into the field every frame. The first tap on either button saves the score, may spawn a
 * second dialog for the other player, then shrinks this one, closes the keyboard and destroys it.
 * setUser must run before a button is pressed, since it fixes which score label is read.
 */
using UnityEngine;
using System.Xml.Serialization;

public class InputNama : MonoBehaviour {
	public PackedSprite spLatarInput;
	public UITextField txtInput;
	public UIButton tblOK;
	public UIButton tblClose;
	protected UIManager uim;
	public Camera Kamera;
	protected Camera KameraDialog;
	protected int noGame;
	protected int jlhInput;
	protected int userInput;
	protected TouchScreenKeyboard kibot;
	protected int urut;
	
	// Use this for initialization
	void Start () {
		Vector3 euler = transform.localEulerAngles;
		// Adds 180 degrees of z rotation per unit of USERAKTIF, so a value of 1 turns the dialog
		// upside down. This adds to any rotation the spawner already set.
		euler.z += GlobalDefines.Instance.USERAKTIF * 180;
		transform.localEulerAngles = euler;
		
		this.name = "InputNama";
		uim = GameObject.Find("UIManager").GetComponent<UIManager>();
		KameraDialog = GameObject.Find("KameraDialog").GetComponent<Camera>();

		Kamera.transform.localEulerAngles = transform.localEulerAngles;
		// The first UI camera takes input from this dialog's camera until udahIlang hands it back
		// to KameraDialog.
		uim.uiCameras[0].camera = Kamera;
		
		spLatarInput.PlayAnim(0);
		if (Application.loadedLevelName == "GMonsterBattle")
		{
			spLatarInput.SetCurFrame(0);
			// noGame indexes gameState in the same order as the leaderboard tabs: GClassic 0, any
			// other scene 1, GMonsterBattle 2, GBlackCard 3, GMatch3 4.
			noGame = 2;
		}
		else if (Application.loadedLevelName == "GMatch3")
		{
			spLatarInput.SetCurFrame(1);
			noGame = 4;
		}
		else if (Application.loadedLevelName == "GClassic")
		{
			spLatarInput.SetCurFrame(2);
			noGame = 0;
		}
		else if (Application.loadedLevelName == "GBlackCard")
		{
			spLatarInput.SetCurFrame(3);
			noGame = 3;
		}
		else
		{
			spLatarInput.SetCurFrame(4);
			noGame = 1;
		}
		
		tblOK.AddValueChangedDelegate(klikTombol);
		tblClose.AddValueChangedDelegate(klikTombol);
		
		// Grows to full size with a bounce over 0.5 s after a 1.5 s delay, then calls udahMuncul.
		AnimateScale.Do( this.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1, 1, 1),
			       EZAnimation.bounceOut, 0.5f,1.5f,null, udahMuncul);
		
		urut = 0;
	}
	
	// Update is called once per frame
	void Update () {
		switch (urut)
		{
		case 0:
			break;
		case 100:
			// State 100 is set only after the keyboard opens, so kibot is never read before it
			// exists.
			txtInput.Text = kibot.text;
			break;
		}
	}
	
	private void klikTombol(IUIObject obj){
		if (urut == 200) return;
		AudioSource aSound = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/Pencet", 
			typeof(AudioSource)), new Vector3(0,0,-10 + (1000 * GlobalDefines.Instance.MUTESFX)), 
			Quaternion.identity) as AudioSource;

		// Both branches reload the save and read the score from txtPlayer1 or txtPlayer2, where
		// text that does not parse gives 0. They overwrite the score in the first record whose
		// name matches, or append a new record. OK uses the typed name and Close uses "Player N".
		if (obj.name == "tblOK")
		{
			_GameSaveLoad.Load();
			int i = _GameSaveLoad._GameData.Count;
			int noIndex = -1;
			
			SpriteText txtSkor = GameObject.Find("txtPlayer" + (userInput + 1)).GetComponent<SpriteText>();
			int skor;
			int.TryParse(txtSkor.Text, out skor);
			
			for (int n = 0; n < i; n++) 
			{
				if (txtInput.Text == _GameSaveLoad._GameData[n].namaUser) 
				{
					noIndex = n;
					n = i;
				}
			}
			if (noIndex >= 0) 
			{
				_GameSaveLoad._GameData[noIndex].gameState[noGame].skor = skor;
			}
			else 
			{
				SimpanStruktur.GameItems sGame = new SimpanStruktur.GameItems();
				sGame.namaUser = txtInput.Text;
				sGame.gameState[noGame].skor = skor;
				_GameSaveLoad._GameData.Add(sGame);
			}
			_GameSaveLoad.Save();
		
		}
		else
		{
			_GameSaveLoad.Load();
			int i = _GameSaveLoad._GameData.Count;
			int noIndex = -1;
			
			SpriteText txtSkor = GameObject.Find("txtPlayer" + (userInput + 1)).GetComponent<SpriteText>();
			int skor;
			int.TryParse(txtSkor.Text, out skor);
			
			for (int n = 0; n < i; n++) 
			{
				if ("Player " + (userInput + 1) == _GameSaveLoad._GameData[n].namaUser) 
				{
					noIndex = n;
					n = i;
				}
			}
			if (noIndex >= 0) 
			{
				_GameSaveLoad._GameData[noIndex].gameState[noGame].skor = skor;
			}
			else 
			{
				SimpanStruktur.GameItems sGame = new SimpanStruktur.GameItems();
				sGame.namaUser = "Player " + (userInput + 1);
				sGame.gameState[noGame].skor = skor;
				_GameSaveLoad._GameData.Add(sGame);
			}
			_GameSaveLoad.Save();
		}
		
		// In two-player mode the first dialog (jlhInput 1) spawns one for the other player. For
		// example, userInput 0 gives user 1, rotated 180 degrees, with count 2, and that dialog
		// does not spawn again.
		if ((jlhInput <= 1) && (GlobalDefines.Instance.JENISPLAYER == 1)) {
			InputNama sInput = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Dialog/INPUTNAMA", 
				typeof(InputNama)), new Vector3(-2000, 0, 0), 
				Quaternion.identity) as InputNama;
			sInput.transform.localEulerAngles = new Vector3(0f, 0f, 180 * ((userInput + 1) % 2));
			
			sInput.setUser((userInput + 1) % 2, jlhInput + 1);
		}
		urut = 200;
		AnimateScale.Do( this.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0, 0, 0), 
			       EZAnimation.bounceOut, 0.5f, 0f, null, udahIlang);
		
		
	}
	
	private void udahMuncul(EZAnimation anim){
		kibot = TouchScreenKeyboard.Open(txtInput.Text, TouchScreenKeyboardType.Default, false, false, false, false, 
			txtInput.Text);
		urut = 100;
	}
	
	private void udahIlang(EZAnimation anim){
		// Only the last dialog restores KameraDialog and fades in the ending buttons. That is the
		// second dialog in two-player mode, or the only one when JENISPLAYER is 0.
		if (((jlhInput > 1) && (GlobalDefines.Instance.JENISPLAYER == 1)) || (GlobalDefines.Instance.JENISPLAYER == 0)) {
			uim.uiCameras[0].camera = KameraDialog;
		}
		if ((jlhInput >= 2) || (GlobalDefines.Instance.JENISPLAYER == 0)) {
			skEnding sEnd = GameObject.Find("sfEnding").GetComponent<skEnding>();
			for (int i = 0; i < 2; i++) {
				FadeSprite.Do(sEnd.tblSelectMatch[i], EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), 
					EZAnimation.linear, 0f, 0f, null, null);

				FadeSprite.Do(sEnd.tblMenu[i], EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), 
					EZAnimation.linear, 0f, 0f, null, null);

				FadeSprite.Do(sEnd.tblReplay[i], EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), 
					EZAnimation.linear, 0f, 0f, null, null);
			}
		}
		if (kibot != null) kibot.active = false;
		Destroy(this.gameObject);
	}

	public void setUser(int userIn, int jumlahInput) {
		jlhInput = jumlahInput;
		userInput = userIn;
	}
}
