/*
 * Loads the background texture named by namaGame from Resources onto this object's exSprite
 * material one frame after Start, then stays at step 200 so the load happens only once.
 */
using UnityEngine;

public class skLatar : MonoBehaviour {

    protected exSprite saya;
    public string namaGame;
    //Urutan
    protected int urut = 0;
	// Use this for initialization
	void Start () {
        saya = this.GetComponent<exSprite>();
        urut = 0;
	}
	
	// Update is called once per frame
	void Update () {
        switch(urut)
        {
            case 0://Belum mulai
                urut = 100;
                break;
            case 100:
                Texture2D t2d = new Texture2D(650, 550);
                t2d = Resources.Load("BELVAVIA_FlipCardBattle/Common/Latar/" + namaGame) as Texture2D;
                saya.renderer.material.mainTexture = t2d;
                t2d = null;
                urut = 200;
                break;
            default:
                break;
        }

	}
}
