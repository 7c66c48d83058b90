/*
 * Runs the options panel. On start it applies the stored mute flags to the sound-effect anchor and
 * to both toggle buttons, makes sure a persistent background music object exists, and, when opened
 * from the main menu, slides two menu panels away. Every button routes through tombolKlik, which
 * plays a click and then branches on the button's name. Back either slides the panels back in and
 * reloads the main menu scene, or resumes the match whose object name is kept in CURRENTGAME and
 * then destroys this panel. bAktif is a one-shot guard that keeps Back and Credits from running
 * twice.
 */
using System.Collections;
using UnityEngine;

public class skOptions : MonoBehaviour
{
	//SOUND
	GameObject spSFX;
	
	public UIButton tblBack;
	public UIButton tblCredits;
	public UIButtonMaxi tblSound;
	public UIButtonMaxi tblMusik;
	
	//INTERSTIAL SCROLLBAR
	protected GameObject menuAtas;
	protected GameObject menuBawah;
	
	/// <summary>
	/// Set at the end of Start and cleared by the first Back or Credits press, so any later press
	/// of either returns early; the sound toggles ignore it.
	/// </summary>
	protected bool bAktif;
	
	void Start()
	{
		name = "Options";
		
		Camera.main.transform.localEulerAngles = new Vector3(0,0,0);

		
		// With USERAKHIR 0 the panel is unrotated; with 1 it is turned 180 degrees about z.
		// Credits copies this rotation.
		transform.localEulerAngles = new Vector3(0,0,GlobalDefines.Instance.USERAKHIR * 180);
		
		//SETTINGSFX
		spSFX = GameObject.Find("SFX").gameObject;
		// With MUTESFX 0 the anchor sits at z -1, and with 1 at z 999; the click, open and close
		// sounds are all spawned at this anchor's position, so they follow the same offset.
		spSFX.transform.position = new Vector3(0, 0, -1 + (1000 * GlobalDefines.Instance.MUTESFX));
		
		// The button frame index mirrors the stored flag, 0 or 1, which is what the toggle in
		// tombolKlik reads back.
		tblSound.gotoAndStop(GlobalDefines.Instance.MUTESFX);
		tblMusik.gotoAndStop(GlobalDefines.Instance.MUTEMUSIK);
		
		tblBack.AddValueChangedDelegate(tombolKlik);
		tblSound.AddValueChangedDelegate(tombolKlik);
		tblMusik.AddValueChangedDelegate(tombolKlik);
		tblCredits.AddValueChangedDelegate(tombolKlik);
		
		// The music object is created only if none exists and is kept across scene loads; Back
		// from a match destroys it.
		if (GameObject.Find("BGMUmum") == null)
		{
			GameObject snd;
			snd = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/BGMUmum", typeof(GameObject)), new Vector3(0, 0, 1000 * GlobalDefines.Instance.MUTEMUSIK), Quaternion.identity) as GameObject;
			snd.name = "BGMUmum";
			DontDestroyOnLoad(snd);
		}
		
		// CURRENTGAME equals MenuUtama only when the panel is opened from the main menu; during a
		// match it holds the name of the match's root object, which Back looks up.
		if (GlobalDefines.Instance.CURRENTGAME == "MenuUtama")
		{
			menuAtas = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User1", typeof(GameObject)), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			menuBawah = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User0", typeof(GameObject)), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			
			// The call is delayed so the new panels exist before bukaMenu animates them; bukaMenu
			// also sets CURRENTGAME to Options, the value Back checks later.
			Invoke("bukaMenu", 0.1f);
		}
		
		bAktif = true;
	}
	
	void Update()
	{
		
	}
	
	void scrollAtas(EZAnimation anim)
	{
		Destroy(menuAtas.gameObject);
	}
	
	void scrollBawah(EZAnimation anim)
	{
		Destroy(menuBawah.gameObject);
	}
	
	void bukaMenu()
	{
		// Both panels slide 576 units off-screen in opposite directions, and each is destroyed
		// from its completion callback.
		AnimatePosition.Do(menuBawah.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0, 0 , 0), new Vector3(0, -576, 0), new EZAnimation.Interpolator(EZAnimation.linear), 1, 0.1f, null, new EZAnimation.CompletionDelegate(scrollBawah) );
		AnimatePosition.Do(menuAtas.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0, 0 , 0), new Vector3(0, 576, 0), new EZAnimation.Interpolator(EZAnimation.linear), 1, 0.1f, null, new EZAnimation.CompletionDelegate(scrollAtas));
		
		//MUSIK
		GlobalDefines.Instance.CURRENTGAME = "Options";
		
		AudioSource sfBuka = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/sfxBuka", typeof(AudioSource)), spSFX.transform.position, Quaternion.identity) as AudioSource;
	}
	
	void tutupMenu()
	{
		// This reverses bukaMenu: the panels start at ±576 and slide back to 0. Only the lower
		// panel's completion fires tutupBawah, which loads the main menu scene.
		AnimatePosition.Do(menuBawah.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0, -576 , 0), new Vector3(0, 0, 0), new EZAnimation.Interpolator(EZAnimation.linear), 1, 0.1f, null, new EZAnimation.CompletionDelegate(tutupBawah) );
		AnimatePosition.Do(menuAtas.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0, 576 , 0), new Vector3(0, 0, 0), new EZAnimation.Interpolator(EZAnimation.linear), 1, 0.1f, null, null);
		
		AudioSource sfTutup = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/sfxTutup", typeof(AudioSource)), spSFX.transform.position, Quaternion.identity) as AudioSource;
	}
	
	void tombolKlik(IUIObject obj)
	{
		AudioSource click = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/klik", typeof(AudioSource)), spSFX.transform.position, Quaternion.identity) as AudioSource;
		
		if (obj.name == "tblBack")
		{
			// The lock is cleared before the bAktif guard, so every Back press clears it, repeated
			// ones included.
			if (GlobalDefines.lockGame)
			{
				GlobalDefines.lockGame = false;
			}
			
			if (bAktif == false)
			{
				return;
			}
			
			bAktif = false;
						
			// Options was written by bukaMenu, so this turns the opened-from-menu case back into
			// MenuUtama and lets the next check take the return-to-menu path. Any match name falls
			// through to the else branch.
			if (GlobalDefines.Instance.CURRENTGAME == "Options")
			{
				GlobalDefines.Instance.CURRENTGAME = "MenuUtama";
			}
			
			if (GlobalDefines.Instance.CURRENTGAME == "MenuUtama")
			{
				menuAtas = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User1", typeof(GameObject)), new Vector3(0, 576, 0), Quaternion.identity) as GameObject;
				menuBawah = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User0", typeof(GameObject)), new Vector3(0, -576, 0), Quaternion.identity) as GameObject;
				
				Invoke("tutupMenu", 0.1f);
			}
			else
			{
				//HAPUS BGM KOTAK BICARA
				Destroy(GameObject.Find("BGMUmum").gameObject);
				
				// The match object was shifted on y while options showed. This panel takes the
				// match's current position, and the match is put back at y 0 with x and z kept.
				GameObject curgame = GameObject.Find(GlobalDefines.Instance.CURRENTGAME).gameObject;
				Vector3 tmpVec3 = curgame.transform.position;
				transform.position = tmpVec3;
				tmpVec3.y = 0;
				curgame.transform.position = tmpVec3;
				
				// A BGMGame object with an AudioSource must be in the scene here, since the Find
				// result is used directly.
				GameObject.Find("BGMGame").GetComponent<AudioSource>().Play();
				
				//BALIKIN KAMERA
				if (GameObject.Find("sfBabak") != null || GameObject.Find("sfEnding") != null)
				{
					// While a round or ending screen is present, both UI cameras and the UI ray
					// camera are pointed back at KameraDialog.
					UIManager ma = GameObject.Find("UIManager").GetComponent<UIManager>();
					Camera myCamera = GameObject.Find("KameraDialog").GetComponent<Camera>();
					
					ma.uiCameras[0].camera = myCamera;
					ma.uiCameras[1].camera = myCamera;
					ma.rayCamera = myCamera;

					// The black backdrop, and then the round or ending sprite, are returned to y 0
					// in the same way as the match object.
					GameObject latar = GameObject.Find("sfLatarItam").gameObject;
					tmpVec3 = latar.transform.position;
					tmpVec3.y = 0;
					latar.transform.position = tmpVec3;
					
					GameObject latarBabak;
					if (GameObject.Find("sfBabak") != null)
					{
						latarBabak = GameObject.Find("sfBabak").gameObject;
					}
					else
					{
						latarBabak = GameObject.Find("sfEnding").gameObject;
					}
				
					tmpVec3 = latarBabak.transform.position;
					tmpVec3.y = 0;
					latarBabak.transform.position = tmpVec3;
				}
				
				// When JENISPLAYER is 0, KomputerNgeTap is restarted on the component chosen by
				// CURRENTGAME, with a random value from 0.1 to 1 passed in. Any name not listed is
				// treated as GMonsterBattle.
				if (GlobalDefines.Instance.JENISPLAYER == 0)
				{
					if (GlobalDefines.Instance.CURRENTGAME == "GAlphabetic")
					{
						StartCoroutine(curgame.GetComponent<GAlphabetic>().KomputerNgeTap(Random.Range(0.1f, 1)));
					}	
					else if (GlobalDefines.Instance.CURRENTGAME == "GClassic")
					{
						StartCoroutine(curgame.GetComponent<GClassic>().KomputerNgeTap(Random.Range(0.1f, 1)));
					}
					else if (GlobalDefines.Instance.CURRENTGAME == "GBlackCard")
					{
						StartCoroutine(curgame.GetComponent<GBlackCard>().KomputerNgeTap(Random.Range(0.1f, 1)));
					}
					else if (GlobalDefines.Instance.CURRENTGAME == "GMatch3")
					{
						StartCoroutine(curgame.GetComponent<GMatch3>().KomputerNgeTap(Random.Range(0.1f, 1)));
					}
					else
					{
						StartCoroutine(curgame.GetComponent<GMonsterBattle>().KomputerNgeTap(Random.Range(0.1f, 1)));
					}
				}
				
				// Destruction is deferred by one second; meanwhile bAktif already blocks further
				// Back presses.
				Invoke("musnahkanSaya", 1.0f);
			}
		}
		else if (obj.name == "tblSound" || obj.name == "tblMusik")
		{
			UIButtonMaxi muteButton = obj.transform.GetComponent<UIButtonMaxi>();
			int iMute = muteButton.GetCurrentFrame();
			
			// The two frames alternate: 0 becomes 1, and 1 wraps to 0 through modulo 2.
			iMute++;
			iMute = iMute%2;
			
			muteButton.gotoAndStop(iMute);
			
			if (obj.name == "tblSound")
			{
				GlobalDefines.Instance.MUTESFX = iMute;
				// This uses the same anchor offset as Start: 1 gives z 999, and 0 gives z -1.
				spSFX.transform.position = new Vector3(0, 0, -1 + (1000 * iMute));
			}
			else
			{
				GlobalDefines.Instance.MUTEMUSIK = iMute;			
				// BGMUmum must exist, which Start ensures, while BGMGame exists only during a
				// match, hence the null check.
				GameObject.Find("BGMUmum").transform.position = new Vector3(0, 0, -1 + (1000 * iMute));
			
				if (GameObject.Find("BGMGame") != null)
				{
					GameObject.Find("BGMGame").transform.position = new Vector3(0, 0, -1 + (1000 * iMute));
				}
			}
			

		}
		else if (obj.name == "tblCredits")
		{
			if (bAktif == false)
			{
				return;
			}
			
			bAktif = false;
			
			GameObject gmCrd = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/CREDITS", typeof(GameObject)), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			// Credits get the panel's rotation, and this panel then destroys itself without
			// returning to a menu.
			gmCrd.transform.localEulerAngles = transform.localEulerAngles;
			
			Destroy(gameObject);
		}
	}
	
	IEnumerator PindahScene(string namaScene)
	{
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel(namaScene);
	}
	
	void musnahkanSaya()
	{
		Destroy(gameObject);
	}
	
	void tutupBawah(EZAnimation anim)
	{
		GlobalDefines.Instance.CURRENTGAME = "MenuUtama";
		Application.LoadLevel("MenuUtama");
	}
}
