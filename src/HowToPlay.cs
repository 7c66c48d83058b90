/*
 * Shows a paged tutorial for the current game, loading slide textures by index from a resource
 * folder named after CURRENTGAME. Start points the UI manager at the dialog camera, loads slide 0
 * and sets maxSlide, the last slide index. klikTombol handles every button, moving noSlide and
 * swapping which buttons show. A page turn shrinks the slide, and udahIlang, called when the
 * shrink ends, loads the new texture and grows it back. Skipping or playing hands the UI back to
 * the main camera and destroys the object.
 */
using UnityEngine;

public class HowToPlay : MonoBehaviour {
	//Instance
	protected UIManager uim;
	
	public exSprite spSlide;
	public UIButton[] spTombol;
	
	protected int noSlide;
	protected int maxSlide;
	
	protected Camera Kamera;
	protected Camera KameraGame;
	
	protected Texture2D Texture;
	
	// Use this for initialization
	void Start () {
		name = "HowToPlay";

		Kamera = GameObject.Find("KameraDialog").GetComponent<Camera>();
		KameraGame = GameObject.Find("KameraUtama").GetComponent<Camera>();
		
		// USERAKTIF scales a 180-degree turn, so a value of 1 flips both the camera and the slide
		// upside down and 0 leaves them upright.
		Kamera.transform.localEulerAngles = new Vector3(0, 0, 180 * GlobalDefines.Instance.USERAKTIF);
		spSlide.transform.localEulerAngles = new Vector3(0, 0, 180 * GlobalDefines.Instance.USERAKTIF);

		uim = GameObject.Find("UIManager").GetComponent<UIManager>();
		uim.uiCameras[0].camera = Kamera;
		
		Texture = new Texture2D(810, 610);
		
		int jumlah = spTombol.Length;
		// The last button starts hidden. klikTombol reveals spTombol[3] on the final slide, so
		// with four buttons this is the one shown there.
		spTombol[jumlah - 1].Hide(true);
		
		for(int i=0; i<jumlah; i++)
		{
			spTombol[i].AddValueChangedDelegate(klikTombol);
		}

		noSlide = 0;

		Destroy(Texture);
		Texture = Resources.Load("BELVAVIA_FlipCardBattle/Games/HowToPlay/" + GlobalDefines.Instance.CURRENTGAME + "/" + noSlide)
			as Texture2D;
		
		spSlide.renderer.material.mainTexture = Texture;
		Texture = null;
		
		AnimateScale.Do(spSlide.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(0,0,0), new Vector3(1,1,1),
			EZAnimation.linear, 0.1f, 0f, null, null);
		
		// Button 2 starts half-faded because slide 0 comes first; its alpha under 1 is what
		// klikTombol checks to ignore clicks on it.
		FadeSprite.Do(spTombol[2], EZAnimation.ANIM_MODE.To, new Color(0.5f,0.5f,0.5f,0.5f), EZAnimation.linear, 0, 0f, null, null);
		
		if(GlobalDefines.Instance.CURRENTGAME == "GMonsterBattle")
		{
			// maxSlide is the index of the last slide, so 5 means six textures, 0 through 5, while
			// 1 means two.
			maxSlide = 5;
		}
		else if(GlobalDefines.Instance.CURRENTGAME == "GClassic")
		{
			maxSlide = 1;
		}
		else if(GlobalDefines.Instance.CURRENTGAME == "GMatch3")
		{
			maxSlide = 1;
		}
		else
		{
			maxSlide = 2;
		}

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void klikTombol(IUIObject obj)
	{
		Color BW = obj.transform.GetComponent<UIButton>().color;
		
		// A faded button counts as disabled: any alpha under 1 drops the click before the click
		// sound is spawned.
		if(BW.a < 1)
		{
			return;
		}

		AudioSource klik = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/klik"
			, typeof(AudioSource)), new Vector3(0, 0, -10 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		
		if(obj.name == "tblSkip" || obj.name == "tblPlay")
		{
			// Destruction is deferred by 0.2 s through Invoke, so MusnahkanSaya runs on this
			// component after that delay rather than immediately.
			Invoke("MusnahkanSaya", 0.2f);
		}
		
		if(obj.name == "tblNext" || obj.name == "tblPrev")
		{
			if(obj.name == "tblNext")
			{
				if(noSlide >= maxSlide)
				{
					return;
				}
				else
				{
					if(noSlide == 0)
					{
						FadeSprite.Do(spTombol[2], EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 1f),
								EZAnimation.linear, 0, 0f, null, null);
						spTombol[2].controlIsEnabled = true;
					}
				}
				noSlide++;
				// Reaching the last slide swaps button 1 out for button 3; with maxSlide 1, a
				// single Next from slide 0 does this at once.
				if(noSlide == maxSlide)
				{
					spTombol[1].Hide(true);
					spTombol[3].Hide(false);
				}
			}
			if(obj.name == "tblPrev")
			{
				if(noSlide <= 0)
				{
					return;
				}
				else
				{
					if(noSlide == maxSlide)
					{
						spTombol[3].Hide(true);
						spTombol[1].Hide(false);
					}
				}
				noSlide--;
				if(noSlide == 0)
				{
					FadeSprite.Do(spTombol[2], EZAnimation.ANIM_MODE.To, new Color(0.5f,0.5f,0.5f,0.5f),
							EZAnimation.linear, 0, 0f, null, null);
					spTombol[2].controlIsEnabled = false;
				}
			}
			
			// The new slide is not loaded here. The shrink's completion callback udahIlang loads
			// it, so noSlide must already hold the new index.
			AnimateScale.Do(spSlide.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(1,1,1),new Vector3(0,0,0), EZAnimation.linear, 0.1f,
					0f, null, udahIlang);
			
		}
	}

	private void udahIlang(EZAnimation anim)
	{
		Texture = Resources.Load("BELVAVIA_FlipCardBattle/Games/HowToPlay/" + GlobalDefines.Instance.CURRENTGAME + "/" + noSlide)
			as Texture2D;
		
		spSlide.renderer.material.mainTexture = Texture;
		Texture = null;
		
		// Grows back over 0.1 s after a 0.1 s delay, so together with the shrink a page turn takes
		// about 0.3 s.
		AnimateScale.Do(spSlide.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(0,0,0), new Vector3(1,1,1),
			EZAnimation.linear, 0.1f, 0.1f, null, null);
	}
	
	private void MusnahkanSaya()
	{
		uim.uiCameras[0].camera = KameraGame;
		// On leaving, only games other than GMonsterBattle get blockInput set; GMonsterBattle
		// leaves it as it was.
		if(GlobalDefines.Instance.CURRENTGAME != "GMonsterBattle")
		{
			uim.blockInput = true;
		}

		Destroy(gameObject);
	}
}
