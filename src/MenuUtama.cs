/*
 * Runs the two-player main menu: Start wires both players' play and options buttons to one handler
 * and starts shared music once. The first accepted click records the player, spawns a loading
 * screen plus match selection or settings under SPRITE, then slides the background halves apart
 * and destroys the menu.
 */
using UnityEngine;



public class MenuUtama : MonoBehaviour {



	public UIButton[] tblPlay ;
	public UIButton[] tblOptions ;
	public exSprite[] sfLatar ;

	protected GameObject SPRITE ;

	protected bool udahKlik ;
	protected bool bAktif ;



	void Start ()
	{
		// Only when the object is not already named MenuUtama are the halves parked at -768 and
		// 768 and the name set, so later lookups by that name find it.
		if ( name != "MenuUtama" )
		{
			sfLatar[0].transform.position = new Vector3( 0 , -768f , 0 ) ;
			sfLatar[1].transform.position = new Vector3( 0 , 768f , 0 ) ;
			name = "MenuUtama";
		}

	SPRITE = GameObject.Find ("SPRITE").gameObject;

	Screen.sleepTimeout = SleepTimeout.NeverSleep;

	    // Both arrays need at least two entries, one per player.
	    for ( int i = 0 ; i < 2 ; i++ )
	    {
		tblPlay[i].AddValueChangedDelegate( tombolKlik ) ;
		tblOptions[i].AddValueChangedDelegate( tombolKlik ) ;
	    }



	    udahKlik = false ;

		// DontDestroyOnLoad keeps the music across scenes, so this check prevents a second copy; z
		// is -1 + 1000 × MUTEMUSIK, e.g. 0 gives -1.
		if ( GameObject.Find("BGMUmum") == null)
		{
			GameObject SFBGMUmum = Instantiate( Resources.Load( "BELVAVIA_FlipCardBattle/Common/Suara/BGMUmum" , typeof( GameObject ) ) , new Vector3( 0, 0, -1 + 1000 * GlobalDefines.Instance.MUTEMUSIK ), Quaternion.identity) as GameObject;
	        SFBGMUmum.name = "BGMUmum";
			DontDestroyOnLoad(SFBGMUmum);
		}
		bAktif = true;
	}


	void Update()
	{

		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			Application.Quit();
		}

	}


	/**
	Desc : Fungsi yg akan dipanggil bila ada yg di klik
	@param obj
	**/
	private void tombolKlik(IUIObject obj)
	{
		skMenuUtama cSK = GameObject.Find("MenuUtama").GetComponent<skMenuUtama>() ;
		// This flag and bAktif both make every click after the first return early.
		if ( cSK.udahKlik )
			return ;

		cSK.udahKlik = true ;

		if (!bAktif)
			return ;

		bAktif = false ;


		udahKlik = true ;

		AudioSource SFKlik = Instantiate( Resources.Load( "BELVAVIA_FlipCardBattle/Common/Suara/klik" , typeof( AudioSource ) ) , new Vector3( 0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;


		int iUser = 0;

		// The fifth character of the button's grandparent name is the player, e.g. "User1" gives
		// 1; a non-digit leaves 0.
		int.TryParse( obj.transform.parent.transform.parent.name.Substring( 4 , 1 ) , out iUser );
		
		GlobalDefines.Instance.USERAKTIF = iUser ;
		GlobalDefines.Instance.USERAKHIR = iUser ;
		GlobalDefines.Instance.CURRENTGAME = "MenuUtama" ;

		if ( GameObject.Find("sfLakom") != null)
			DestroyImmediate(  GameObject.Find("sfLakom").gameObject );



		GameObject goLoading = Instantiate( Resources.Load( "BELVAVIA_FlipCardBattle/System/sfLakom" , typeof( GameObject ) ) , new Vector3( 0 , 0 , 10 ) , Quaternion.identity) as GameObject ;

		if ( obj.name == "sfTblPlay" )
		{
			GameObject sfUI = Instantiate( Resources.Load( "BELVAVIA_FlipCardBattle/System/SelectMatch" , typeof( GameObject ) ) , new Vector3( 0 , 0 , 2 ) , Quaternion.identity ) as GameObject ;
			sfUI.transform.parent = SPRITE.transform ;

		}
		else
		{
			GameObject sfUI = Instantiate( Resources.Load( "BELVAVIA_FlipCardBattle/System/Options" , typeof( GameObject ) ) , new Vector3( 0 , 0 , 2 ) , Quaternion.identity ) as GameObject ;
			sfUI.transform.parent = SPRITE.transform ;

		}

		// Only this animation has a callback, so the menu is destroyed once, after one second.
		AnimatePosition.Do( sfLatar[0].gameObject , EZAnimation.ANIM_MODE.To , new Vector3( 0 , -768 , 1) , EZAnimation.linear , 1f , 0f , null , udahScroll ) ;
		AnimatePosition.Do( sfLatar[1].gameObject , EZAnimation.ANIM_MODE.To , new Vector3( 0 , 768 , 1) , EZAnimation.linear , 1f , 0f , null , null ) ;
	}

	private void udahScroll( EZAnimation anim )
	{
		DestroyImmediate( gameObject );
	}



}
