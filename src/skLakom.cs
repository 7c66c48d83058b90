/*
 * Keeps one object alive across scenes and swings it back and forth along a fixed direction from
 * the point (0, 0, 19).
 */
using UnityEngine;

public class skLakom : MonoBehaviour {
	protected int urut;
	protected float jarak;
	// Use this for initialization
	void Start () {
		name = "sfLakom";
		// Selalu abadi
		DontDestroyOnLoad(this.gameObject);
		
		urut	= 0;
		jarak	= 0;
		
		MaxiAds.RequestInterstitialAds();	

	}
	
	// Update is called once per frame
	void Update () {
		// State 0 only enters 100. State 100 raises jarak to 12 and 200 lowers it to -12, both at
		// 50 units per second, so one 24-unit sweep takes about 0.48 s.
		switch ( urut) {
			case 0 : urut	= 100; break;
			case 100 : jarak += 50 * Time.deltaTime;
					   if( jarak >= 12) {
					   jarak	= 12;
					   urut = 200;
					   }
					   Vector3 wps	= new Vector3( 0, 0, 19);
					   wps.x	+= jarak * Mathf.Cos(1.2217305f);
					   wps.y	+= jarak * Mathf.Sin(1.2217305f);
					   transform.position	= wps;break;
			case 200 : jarak -= 50 * Time.deltaTime;
					   if( jarak <= -12) {
						jarak	= -12;
						urut = 100;
					   }
					   Vector3 wps1	= new Vector3( 0, 0, 19);
					   wps1.x	+= jarak * Mathf.Cos(1.2217305f);
					   wps1.y	+= jarak * Mathf.Sin(1.2217305f);
					   transform.position	= wps1;break;
		}
	}
}
