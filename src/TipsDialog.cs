/*
 * Shows a tip dialog that advertises one other catalogue product chosen at random, reusing the
 * Katalog_Base download and icon pipeline. Update steps through urut: set up the buttons, fetch
 * and parse the catalogue when buildSaveStructure asks for it, then build the product button and
 * load its single icon. The DownloadProductFile override resumes the state machine at 70 once the
 * file is saved. A close click plays the sound effect and destroys the dialog when it finishes.
 */
using System.Collections;
using UnityEngine;

public class TipsDialog : Katalog_Base
{
    public AudioSource audioSFX;

    public static string pathCommon = "Maximize_Katalog/TipsDialog/";

    public UIButtonMaxi background;
    public UIButtonMaxi buttonClose;

    public SpriteText TipsTitle;
    public SpriteText TipsContent;

    public string[] textDialog;

    public static bool showKatalog = false;
    public static bool isDestroy = false;

    private Katalog_UIMenu uiMenu;

    /// <summary>
    /// State of the Update machine: 0 setup, 60 fetch decision, -1 waiting for the network, 70 and
    /// 71 parse, 80 build, 100 idle, 200 closing.
    /// </summary>
    private int urut;
    private int maxProduk;
    private UIButtonMaxi bt_productLink;
    private int indexProduct = -1;

    public override IEnumerator connectToSQL()
    {
        yield return StartCoroutine(base.connectToSQL());

        int isConnectionProblem = 0; // 0 = no error, 1 = when difficulty to get produk list, 2 = when not connected to internet
        // A null reply means the request timed out (code 1), and a reply with an error gives code
        // 2; either one leaves urut at -1, so the dialog shows no product.
        if (wwwReturnSQL != null)
        {
            if (wwwReturnSQL.error == null)
            {
                StartCoroutine(DownloadProductFile(wwwReturnSQL.text));
            }
            else
            {
                isConnectionProblem = 2;
            }
        }
        else
        {
            isConnectionProblem = 1;
        }

        // The label is static, so it is created only once across dialogs and is parented under
        // Maximize_Tips.
        if(isConnectionProblem>0 && conProblem == null)
        {
            conProblem = Instantiate(Resources.Load("Maximize_Katalog/ConnectionProblem", typeof(SpriteText))) as SpriteText;
            conProblem.name = "ConnectionProblem";
            conProblem.Text = getErrorStatus(isConnectionProblem);

            conProblem.transform.localScale = new Vector3(0.8F, 0.8F, 1F);
            conProblem.transform.parent = GameObject.Find("Maximize_Tips").transform;
            conProblem.transform.localPosition = new Vector3(0, -60, -1);
            conProblem.Color = new Color(1F, 1F, 1F, 1F);
            conProblem.gameObject.layer = LayerMask.NameToLayer("Maximize_Tips");

            conProblem.Hide(false);
        }
    }

    /// <summary>
    /// Runs the base download and then resumes Update at the parse step.
    /// </summary>
    public override IEnumerator DownloadProductFile(string newHashCode)
    {
        yield return StartCoroutine(base.DownloadProductFile(wwwReturnSQL.text));

        urut = 70;
    }

    /// <summary>
    /// Only entries that are neither news nor this build's own product go into dataProducts, each
    /// with a parallel "none" title and an empty sprite slot; with none, no button or loading
    /// animation is created.
    /// </summary>
    void initTipsDialog()
    {
        for (int i = 0; i < Katalog_GameSaveLoad._StoreAppData.productList.Length; i++)
        {
            if (Katalog_GameSaveLoad._StoreAppData.productList[i].productNews == false && Katalog_GameSaveLoad._StoreAppData.productList[i].textField01 != _Product_Name)
            {
                dataProducts.Add(Katalog_GameSaveLoad._StoreAppData.productList[i]);

                ++maxProduk;
                judulGambar.Add("none");
                products.Add(null);
            }
        }

        if (maxProduk == 0)
        {
            return;
        }

        //pilih secara random
        while (true)
        {
            // Draws again until the chosen product's textField01 differs from this build's
            // _Product_Name, so the dialog never advertises itself.
            indexProduct = Random.Range(0, maxProduk);
            if (dataProducts[indexProduct].textField01 != _Product_Name)//karena ini roleplay maka pilih game yang bukan sedang aktif dimainkan
            {
                currentLoadPic = indexProduct;
                break;
            }
        }
        
        bt_productLink = Instantiate(Resources.Load(pathCommon + "Product", typeof(UIButtonMaxi))) as UIButtonMaxi;
        // The "product_" prefix and the index in this name are what doKlikTombolLink parses to
        // find the link.
        bt_productLink.name = "product_" + indexProduct;
        bt_productLink.transform.parent = GameObject.Find("Maximize_Tips/Background").transform;

        products[indexProduct] = GameObject.Find(bt_productLink.name + "/_ProductImage").GetComponent<exSprite>();
        GameObject.Find("Maximize_Tips/Background/Loading").GetComponent<UIButtonMaxi>().Hide(false);

        StartCoroutine(playLoading(GameObject.Find("Maximize_Tips/Background/Loading").GetComponent<UIButtonMaxi>()));

        // Only the chosen slot is loaded, because the override below does not continue the chain.
        CekGambarDlu();
    }

    public void setKlikTombolLink()
    {
        try
        {
            bt_productLink.SetValueChangedDelegate(klikTombolLink);
            bt_productLink.transform.localPosition = new Vector3(1F, -63.5F, -1.5F);
            // Sizes the collider to the icon sprite so that the clickable area matches the
            // picture.
            bt_productLink.GetComponent<BoxCollider>().size = new Vector3(products[indexProduct].width, products[indexProduct].height, 0F);
        }
        catch { }
    }

    IEnumerator playLoading(UIButtonMaxi loading)
    {
        yield return new WaitForEndOfFrame();
        if(loading)
            loading.playAnimCode("main");
    }

    public IEnumerator setAsBrokenImage()
    {
        yield return new WaitForEndOfFrame();
        try
        {
            UIButtonMaxi tempBrokenImage = GameObject.Find("Maximize_Tips/Background/Loading").GetComponent<UIButtonMaxi>();
            if (tempBrokenImage)
            {
                // Shows the last frame of the loading animation in place of the failed icon.
                tempBrokenImage.gotoAndStop(tempBrokenImage.getMaxFrame() - 1);
            }
        }
        catch { }
    }

    /// <summary>
    /// Replaces the base chain: it finishes the single icon, wiring the link on success or marking
    /// the image as broken.
    /// </summary>
    public override IEnumerator FinishLoadOneFile()
    {
        yield return new WaitForEndOfFrame();
        if (!brokenImage)
        {
            setKlikTombolLink();
        }
        else
        {
            StartCoroutine(setAsBrokenImage());
        }
    }

    void init()
    {
        isEnableLink = true;
        // Picks one tip text at random; textDialog must be non-empty.
        TipsContent.Text = textDialog[Random.Range(0, textDialog.Length)];

        background.SetValueChangedDelegate(klikButton);
        buttonClose.SetValueChangedDelegate(klikButton);

        isDestroy = false;
    }

    void Update()
    {
        switch (urut)
        {
            case 0:
                init();
                urut = 60;
                break;

            case 60:
                // Once a session has parsed the catalogue the flag is false, and later dialogs
                // jump straight to building.
                if (buildSaveStructure)
                {
                    StartCoroutine(connectToSQL());
                    urut = -1;
                }
                else
                {
                    urut = 80;
                }
                break;

            case 70:
                loadDataProducts();
                urut = 71;
                break;

            // Unused icons are pruned only after the parse has filled _StoreAppData, which the
            // cleanup needs.
            case 71:
                if (isLoadDone())
                {
                    removeAllUnidentifiedData();

                    buildSaveStructure = false;
                    urut = 80;
                }
                break;  

            case 80:
                initTipsDialog();
                urut = 100;
                break;

            case 200:
                // Waits for the click sound to finish before destroying the dialog, so the sound
                // is not cut off.
                if (!audioSFX.isPlaying)
                {  
                    isDestroy = true;
                    showTipsDialog = false;

                    Destroy(GameObject.Find("Maximize_Tips"));

                    //sebelum scene menu, kita hilangkan dulu gambar itemnya, supaya lebih ringan rendernya
                    bt_productLink = null;
                    Resources.UnloadUnusedAssets();

                    urut = -1;
                }
                break;
        }
    }

    void klikButton(IUIObject obj)
    {
        // Any click in states other than 200 starts closing, including while still loading; repeat
        // clicks are ignored.
        if (urut != 200)//IF STATE ANIM
        {
            audioSFX.Play();
            urut = 200;
        }
    }

    void klikTombolLink(IUIObject obj)
    {
        // Links work once setup has begun and no link was opened within the last second.
        if (urut >= 60 && isEnableLink)
        {
            audioSFX.Play();
            doKlikTombolLink(obj);
        }
    }
}
