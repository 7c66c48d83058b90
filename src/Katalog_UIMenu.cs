/*
 * Handles the catalogue screen's back button through a small state machine in Update. State 0
 * wires the button and moves to idle (100). A click accepted while idle stores the button and
 * moves to 200, which waits one frame and moves to 250. State 250 destroys the scroll manager,
 * frees unused assets and loads MenuUtama when Back was pressed, then parks the state at -1.
 */
using UnityEngine;

public class Katalog_UIMenu : MonoBehaviour
{
    public UIButton background;
    public UIButton back;

    public bool isAnimating;

    private UIButton buttonSelected;

    private int urut;

    void Start()
    { 
        
    }

    void init()
    {
        back.SetValueChangedDelegate(klikEvent);
    }

    // Update is called once per frame
    void Update()
    {
        switch (urut)
        {
            case 0:
                init();
                urut = 100;
                break;
           case 200:
                urut = 250;
                break;

            case 250:
                if (buttonSelected.name == "Back")
                {
                    Destroy(GameObject.Find("Maximize_Katalog/ScrollManager"));

                    Resources.UnloadUnusedAssets();
                    Application.LoadLevel("MenuUtama");
                }

                urut = -1;
                break;
        }
    }

    void klikEvent(IUIObject obj)
    {
        // Clicks outside the idle state are ignored, so a double tap cannot queue a second scene
        // load.
        if (urut == 100)//IF STATE = IDLE
        {
            buttonSelected = obj.gameObject.GetComponent<UIButton>();
            urut = 200;
        }
    }
}
