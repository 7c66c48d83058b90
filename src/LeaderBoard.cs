/*
 * Builds a five-tab leaderboard from the saved player list, with one name list and one score list
 * per game mode. The tab buttons bring one tab forward, and back returns to Options.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

public class LeaderBoard : MonoBehaviour
{
	public exSprite[] tabGame;
	public UIButton tblBack;
	public UIButtonMaxi[] tchTab;
	public UIScrollList[] scNama;
	public UIScrollList[] scSkor;
	
	// Use this for initialization
	void Start () {
		GameObject.Find("Main Camera").transform.localEulerAngles = new Vector3(0, 0, (GlobalDefines.Instance.USERAKTIF * 180));

		tblBack.SetValueChangedDelegate(tombolKlik);
		
		// Tab j lists, in save order, each record whose gameState[j] score is 0 or more, so
		// negative scores are left out. Names and scores go into parallel lists so their rows line
		// up.
		_GameSaveLoad.Load();
		int i = _GameSaveLoad._GameData.Count;
		GameObject[] gItem = new GameObject[5];
		GameObject[] gItem2 = new GameObject[5];
		
		for (int j = 0; j < 5; j++)
		{
			tchTab[j].SetValueChangedDelegate(tombolKlik);
			scNama[j].ClearList(true);
			scSkor[j].ClearList(true);

			// The template item is created only when saved data exists, which is the only case
			// where CreateItem uses it.
			if (i > 0)
			{
				gItem[j] = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/lstItem")) as GameObject;
				gItem2[j] = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/lstItem")) as GameObject;
				gItem[j].transform.parent = scNama[j].transform;
				gItem2[j].transform.parent = scSkor[j].transform;
			}
			
			UIManager uimani = GameObject.Find("UIManager").GetComponent<UIManager>();
			for (int n = 0; n < i; n++)
			{
				if (_GameSaveLoad._GameData[n].gameState[j].skor >= 0)
				{
					scNama[j].CreateItem(gItem[j], _GameSaveLoad._GameData[n].namaUser);
					scSkor[j].CreateItem(gItem2[j], _GameSaveLoad._GameData[n].gameState[j].skor.ToString());
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("Options");
		}
	}
	
	private void tombolKlik(IUIObject obj){
		AudioSource aSound = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/klik", 
			typeof(AudioSource)), new Vector3(0,0,-10 + (1000 * GlobalDefines.Instance.MUTESFX)), 
			Quaternion.identity) as AudioSource;

		if (obj.name == "tblBack") {
			// The 0.1 s wait in PindahScene lets the click sound start before the scene changes.
			StartCoroutine(PindahScene("Options"));
		} else if (obj.gameObject.name.Substring(0, 6) == "tchTab") {
			int noIndex;
			// Tab buttons are named tchTab plus one digit, so tchTab3 gives 3. The chosen tab
			// moves to z 300 and the others to z 500.
			int.TryParse(obj.gameObject.name.Substring(6, 1), out noIndex);
			for (int i = 0; i < 5; i++) {
				Vector3 posTab = tabGame[i].transform.position;
				if (i == noIndex) {
					posTab.z = 300f;
				} else {
					posTab.z = 500f;
				}
				tabGame[i].transform.position = posTab;
			}
		}
	}
	
	private IEnumerator PindahScene(string namaScene) {
		yield return new WaitForSeconds(.1f);
		Application.LoadLevel(namaScene);
	}
}
