/*
 * Plays the ready-go overlay that starts each round, with UI input blocked. Two panels slide in
 * from y ±768 to ±192 while a "Ready" sound plays. One second later the "Go" sound starts and sfGo
 * grows, holds, then shrinks while the panels slide back out. Update steps through urut, and
 * munculSelesai, mainkanSuaraGo and udahGo advance it from timers. Once the Go sound object is
 * gone, the overlay unblocks input, points both UI cameras at the main camera and destroys itself.
 * GClassic waits for the object named sfReadyGo to disappear.
 */
using UnityEngine;
using System.Collections;

public class skReadyGo : MonoBehaviour {

	public GameObject sfLatarAtas;
	public GameObject sfLatarBawah;
	public GameObject sfGo;
	/// <summary>
	/// Set true once both panels are in place.
	/// </summary>
	public bool udahNutup;
	protected int urut;

	protected UIManager uim;

	void Start() {
		name = "sfReadyGo";
		uim = GameObject.Find("UIManager").GetComponent<UIManager>();
		uim.blockInput = true;
		// sfGo is turned 180 degrees per unit of USERAKTIF.
		sfGo.transform.localEulerAngles = new Vector3(0, 0, 180 * GlobalDefines.Instance.USERAKTIF);
		urut = 0;
		udahNutup = false;
	} // Start

	void Update() {
		switch (urut) {
			case 0:
				urut = 100;
				break;
			case 100:
				AudioSource swReady = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/Ready", typeof(AudioSource)), new Vector3(0f, 0f, -1f + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
				swReady.name = "swReady";
				sfLatarAtas.transform.position = new Vector3(0, 768, -0.1f);
				sfLatarBawah.transform.position = new Vector3(0, -768, -0.1f);
				urut = 200;
				break;
			case 200:
				Vector3 v = sfLatarAtas.transform.position;
				// At 1000 units per second each panel covers the 576 units to ±192 in about 0.58
				// seconds, and is clamped there.
				v.y -= 1000 * Time.deltaTime;
				if (v.y <= 192) {
					v.y = 192;
				} // if
				sfLatarAtas.transform.position = v;
				v = sfLatarBawah.transform.position;
				v.y += 1000 * Time.deltaTime;
				if (v.y >= -192 || urut == 250) {
					v.y = -192;
				} // if
				sfLatarBawah.transform.position = v;
				// The one-second timer starts only when both panels are in place. 250 then idles
				// until mainkanSuaraGo sets 260.
				if (sfLatarAtas.transform.position.y <= 192) {
					if (sfLatarBawah.transform.position.y >= -192) {
						munculSelesai();
						urut = 250;
					} // if
				} // if
				break;
			case 250:
				break;
			case 260:
				urut = 265;
				break;
			case 265:
				Vector3 w = sfGo.transform.localScale;
				// Grows by 5 per second until x reaches 1, then holds in 270 for the 0.2 seconds
				// of udahGo.
				w += new Vector3(1, 1, 1) * (5 * Time.deltaTime);
				if (w.x >= 1) {
					w = new Vector3(1, 1, 1);
					StartCoroutine(udahGo());
					urut = 270;
				} // if
				sfGo.transform.localScale = w;
				break;
			case 270:
				break;
			case 280:
				Vector3 z = sfGo.transform.localScale;
				z -= new Vector3(1, 1, 1) * (5 * Time.deltaTime);
				if (z.x <= 0) {
					z = new Vector3(0, 0, 0);
				} // if
				sfGo.transform.localScale = z;
				Vector3 y = sfLatarAtas.transform.position;
				y.y += 1000 * Time.deltaTime;
				if (y.y >= 768) {
					y.y = 768;
				} // if
				sfLatarAtas.transform.position = y;
				y = sfLatarBawah.transform.position;
				y.y -= 1000 * Time.deltaTime;
				if (y.y <= -768) {
					y.y = -768;
				} // if
				sfLatarBawah.transform.position = y;
				// Moves to 300 only when sfGo has shrunk to 0 and both panels are back at ±768.
				if (z.x <= 0) {
					if (sfLatarAtas.transform.position.y >= 768) {
						if (sfLatarBawah.transform.position.y <= -768) {
							urut = 300;
						} // if
					} // if
				} // if
				break;
			case 300:
				// Waits for the Go sound object to be gone before handing input back.
				if (GameObject.Find("swGo") == null) {
					uim.blockInput = false;
					uim.uiCameras[0].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();
					uim.uiCameras[1].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();
					Destroy(this.gameObject);
				} // if
				break;
			default:
				break;
		} // switch
	} // Update

	void munculSelesai() {
		Invoke("mainkanSuaraGo", 1f);
		udahNutup = true;
	} // munculSelesai

	void mainkanSuaraGo() {
		AudioSource swGo = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/Go", typeof(AudioSource)), new Vector3(0f, 0f, -1f + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		swGo.name = "swGo";
		urut = 260;
	} // mainkanSuaraGo

	IEnumerator udahGo() {
		yield return new WaitForSeconds(0.2f);
		urut = 280;
	} // udahGo

	/// <summary>
	/// Jumps straight to the final wait state.
	/// </summary>
	void udahSiap(EZAnimation anim) {
		urut = 300;
	} // udahSiap

} // skReadyGo
