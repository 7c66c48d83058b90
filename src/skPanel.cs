/*
 * Lays out the Item objects in a grid of jlhKolom columns centred on the panel's position taken at
 * Start, once at Start and again whenever refreshItem is called.
 */
using UnityEngine;

public class skPanel : MonoBehaviour {

    protected Vector3 pos;
    public GameObject[] Item;
    public int jlhBaris;
    public int jlhKolom;
    public float spasiHorizontal;
    public float spasiVertikal;
    public float lebarItem;
    public float tinggiItem;
	// Use this for initialization
	void Start () {
        pos = transform.position;
        refreshItem();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void refreshItem()
    {
        Vector3 rsPos = pos;
        // The offset is half the grid width minus half an item, so centres land symmetrically: 3
        // columns of width 100 with spacing 10 give 320/2 - 50 = 110, placing columns at -110, 0
        // and +110.
        rsPos.x -= (lebarItem * jlhKolom + spasiHorizontal * (jlhKolom - 1)) / 2 - (lebarItem / 2);
        rsPos.y -= (tinggiItem * jlhBaris + spasiVertikal * (jlhBaris - 1))/ 2 - (tinggiItem / 2);
        int jlhItem = Item.Length;
        for (int i = 0; i < jlhItem; i++)
        {
            // Item i goes to column i % jlhKolom and row i / jlhKolom, and rows step upward in y.
            int noKolom = i % jlhKolom;
            int noBaris = (i - (i % jlhKolom)) / jlhKolom;
            Vector3 posNan = rsPos;
            posNan.x += (lebarItem + spasiHorizontal) * noKolom;
            posNan.y += (tinggiItem + spasiVertikal) * noBaris;
            Item[i].transform.position = posNan;
        }
    }
}
