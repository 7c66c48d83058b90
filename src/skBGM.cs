using UnityEngine;

public class skBGM : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
		if(GlobalDefines.Instance.MUTEMUSIK==0)
		this.transform.position = new Vector3(0, 0, 0);
		
		else
		this.transform.position = new Vector3(0, 0, 1000);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
