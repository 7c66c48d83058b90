/*
 * Fetches the product catalogue and loads product icons for the catalogue screens. connectToSQL
 * posts the language and store to the update endpoint, and DownloadProductFile saves the reply
 * file under persistentDataPath and stores the hash in PlayerPrefs. loadDataProducts then parses
 * that file through Katalog_GameSaveLoad, and removeAllUnidentifiedData prunes the icon cache.
 * Icons load one at a time: CekGambarDlu sends dataProducts[currentLoadPic] to the disk path or
 * the web path, each path ends in FinishLoadOneFile, and that moves to the next slot.
 * dataProducts, products and judulGambar are parallel lists sharing one slot index, and Start must
 * run before any file path is built.
 */
using System.Collections;
using UnityEngine;

public class Katalog_Base : MonoBehaviour
{
    [HideInInspector]
    public string _Product_Name;
    [HideInInspector]
    public bool brokenImage;

    [HideInInspector]
    public static bool newsUpdate;

    /// <summary>
    /// Both paths are null until Start runs, so every download, load and cache call depends on
    /// Start having run first.
    /// </summary>
    private string _FileLocation;
    private string _FileName;

    [HideInInspector]
    public WWW wwwReturnSQL;
    [HideInInspector]
    public bool isRequestTimeOut;
    [HideInInspector]
    public static SpriteText conProblem;

    /// <summary>
    /// Slot in dataProducts, products and judulGambar whose icon is loading; FinishLoadOneFile
    /// advances it.
    /// </summary>
    [HideInInspector]
    public int currentLoadPic;
    private Texture2D texDownload;

    [HideInInspector]
    public bool isEnableLink = true;

    [HideInInspector]
    public System.Collections.Generic.List<Katalog_SaveStructure.StoreApp.product> dataProducts = new System.Collections.Generic.List<Katalog_SaveStructure.StoreApp.product>();
    [HideInInspector]
    public System.Collections.Generic.List<exSprite> products = new System.Collections.Generic.List<exSprite>();
    /// <summary>
    /// Per slot, holds "none" until a texture is assigned and then an icon link;
    /// DownloadImageFromMemori compares it with the slot's iconLink to skip a reload.
    /// </summary>
    [HideInInspector]
    public System.Collections.Generic.List<string> judulGambar = new System.Collections.Generic.List<string>();

    [HideInInspector]
    public static bool showTipsDialog = true;
    [HideInInspector]
    public static bool doUpdateNews = true;
    /// <summary>
    /// True at start and again after each download; TipsDialog clears it after parsing, so later
    /// dialogs reuse the cached file without a network request.
    /// </summary>
    [HideInInspector]
    public static bool buildSaveStructure = true;

    public virtual IEnumerator connectToSQL()
    {
        WWWForm wwwSQL = new WWWForm();
        wwwSQL.AddField("unityScript_hash", "hashcode");
        wwwSQL.AddField("Request", "checkUpdate");

        //Ind @atau @Eng
        wwwSQL.AddField("Lang", Katalog_GlobalDefines.Instance.PRODUCT_LANG);
        //App @atau @Play
        wwwSQL.AddField("Store", Katalog_GlobalDefines.Instance.STORE_NAME);

        wwwReturnSQL = new WWW(Katalog_GlobalDefines.Instance.SQL_URL, wwwSQL);

        // Time.time is scaled game time, so the 15 second limit below counts game seconds and
        // stops advancing while the time scale is zero.
        float now = Time.time;
        isRequestTimeOut = false;
        while (!wwwReturnSQL.isDone)
        {
            if ((Time.time - now) >= 15F)
            {
                isRequestTimeOut = true;
                break;
            }
            yield return null;
        }

        // On timeout the request is dropped, and callers read a null wwwReturnSQL as "no reply".
        if (isRequestTimeOut)
        {
            wwwReturnSQL.Dispose();
            wwwReturnSQL = null;
            yield return null;
        }

        yield return wwwReturnSQL; 
    }

    public static void hideConProblem(bool value)
    {
        // The Unity object bool conversion is false for both null and destroyed labels, so a label
        // that has already been destroyed is skipped.
        if (conProblem)
        {
            conProblem.Hide(value);
        }
    }

    //CODE error (1 = gagal menampilkan list produk, 2 = no internet connection)
    public static string getErrorStatus(int index)
    {
        // An index other than 1 or 2, or a language other than "Ind" or "Eng", leaves the text
        // empty; only KatalogScene gets the single-line form.
        string text = string.Empty;
        if (index == 1)
        {
            if (Katalog_GlobalDefines.Instance.PRODUCT_LANG == "Ind")
            {
                if (Application.loadedLevelName == "KatalogScene")
                {
                    text = "Gagal menampilkan konten. Coba ulangi kembali.";
                }
                else
                {
                    text = "Gagal menampilkan konten.\nCoba ulangi kembali.";
                }
            }
            else if (Katalog_GlobalDefines.Instance.PRODUCT_LANG == "Eng")
            {
                if (Application.loadedLevelName == "KatalogScene")
                {
                    text = "Failed to load content. Please try it again.";
                }
                else
                {
                    text = "Failed to load content.\nPlease try it again.";
                }
            }
        }
        else if (index == 2)
        {
            if (Katalog_GlobalDefines.Instance.PRODUCT_LANG == "Ind")
            {
                text = "Tidak ada koneksi internet.";
            }
            else if (Katalog_GlobalDefines.Instance.PRODUCT_LANG == "Eng")
            {
                text = "No Internet Connection.";
            }
        }
        return text;
    }

    public virtual IEnumerator DownloadProductFile(string newHashCode)
    {
        WWW www = new WWW(Katalog_GlobalDefines.Instance.DOWNLOAD_URL + _FileName);
        yield return www;
        if (www.error != null) yield break;

        // The reply is written unchanged over any earlier file of the same name, which is the file
        // loadDataProducts reads next. A failed download leaves that file and its hash as they were.
        System.IO.StreamWriter swriter = new System.IO.StreamWriter(_FileLocation + "/" + _FileName);
        swriter.Write(www.text);
        swriter.Close();

        //simpan hashcode pada file local
        PlayerPrefs.SetString("_ProductFile_HashCode", newHashCode);

        // Raising this flag sends the next TipsDialog through parsing and cache cleanup again.
        buildSaveStructure = true;
    }

    public static System.Boolean isAnyNewsUpdate()
    {
        // Example: with news entries A (date d1) and B (date d2) followed by a plain entry, two
        // saved dates are checked, ProductDate[0] and ProductDate[1]. If d1 matches one of them
        // but d2 matches neither, B counts as new, newsUpdate is set and true is returned.
        bool newsValue = false;
        if (Katalog_GameSaveLoad._StoreAppData == null)
        {
            return false;
        }

        // Counts only the leading run of news entries, and that count sets how many saved
        // ProductDate keys the second loop compares against.
        int tempMaxNewsProduk = 0;
        for (int i = 0; i < Katalog_GameSaveLoad._StoreAppData.productList.Length; i++)
        {
            if (Katalog_GameSaveLoad._StoreAppData.productList[i].productNews == true)
            {
                ++tempMaxNewsProduk;
            }
            else
            {
                //kalo nrmnya di awal maka hentikan pengecekn berikutnya, kalo disini tidak effort, karena mendownload dengan urutan dari velue product news == true di awal(di tool terdapat filter), cek di tool
                break;
            }
        }

        for (int i = 0; i < Katalog_GameSaveLoad._StoreAppData.productList.Length; i++)
        {
            if (Katalog_GameSaveLoad._StoreAppData.productList[i].productNews == true)
            {
                newsValue = true;
                for (int j = 0; j < tempMaxNewsProduk; j++)
                {
                    if (Katalog_GameSaveLoad._StoreAppData.productList[i].productDate == PlayerPrefs.GetString("ProductDate[" + j + "]", "NULL"))
                    {
                        newsValue = false;
                        break;
                    }
                }
                if (newsValue == true)
                {
                    newsUpdate = true;
                    break;
                }
            }
        }

        // With no catalogue loaded, or no news in it, the result is false; otherwise it is the
        // verdict for the last news entry checked.
        return newsValue;
    }

    public void loadDataProducts()
    {
        Katalog_GameSaveLoad.Load(_FileName);
    }

    public bool isLoadDone()
    {
        return !Katalog_GameSaveLoad.isLoading;
    }

    public void removeAllUnidentifiedData()
    {
        // Deletes every cached icon whose file name matches no iconId in the current catalogue,
        // and also every icon smaller than 500 bytes, so that a bad icon is downloaded again. The
        // code needs _StoreAppData to be loaded first.
        string dir = _FileLocation + "/images/";
        if (System.IO.Directory.Exists(dir))
        {
            string[] files = System.IO.Directory.GetFiles(dir);
            for (int i = 0; i < files.Length; i++)
            {
                bool isNeedToRemove = true;
                for (int j = 0; j < Katalog_GameSaveLoad._StoreAppData.productList.Length; j++)
                {
                    // Strips the persistentDataPath + "/images/" prefix to get the bare file name;
                    // this matches _FileLocation because Start sets both to the same path.
                    if (files[i].Substring((Application.persistentDataPath + "/images/").Length) == Katalog_GameSaveLoad._StoreAppData.productList[j].iconId)
                    {
                        isNeedToRemove = false;
                        break;
                    }
                }

                //kalo file image ada tapi di server kosong (fix remove semua, maksudname jgn di download)
                //kalo imagenya kosong bbrp(bukan 500 bit/4KB)   ini cuma urusan jumlah bit saja(karena pas kelebihan bandwidth biasaname jadi kosong)
                if (System.IO.File.ReadAllBytes(files[i]).Length < 500)
                    isNeedToRemove = true;

                if (isNeedToRemove)
                {
                    System.IO.File.Delete(files[i]);
                } 
            }
        }
    }

    public void CekGambarDlu()
    {
        string dir = _FileLocation + "/images/";
        if (!System.IO.Directory.Exists(dir))
        {
            System.IO.Directory.CreateDirectory(dir);
        }

        // getImagePath returns null for an iconId that resolves outside the images folder, and
        // such a slot is then treated like one with no icon.
        string imgPath = getImagePath(dataProducts[currentLoadPic].iconId);

        // A slot with no icon link, or with a rejected path, goes straight to FinishLoadOneFile,
        // so the chain still advances.
        if (dataProducts[currentLoadPic].iconLink != string.Empty && imgPath != null)
        {
            if (System.IO.File.Exists(imgPath))
            {
                StartCoroutine(DownloadImageFromMemori());
            }
            else
            {
                StartCoroutine(DownloadImageFromWeb());
            }
        }
        else
            StartCoroutine(FinishLoadOneFile());
    } 

    /// <summary>
    /// Resolves the icon path and returns it only when it lies strictly inside the images folder;
    /// an empty id, an id that climbs out of the folder, or a path that throws all give null.
    /// </summary>
    private string getImagePath(string iconId)
    {
        try
        {
            string dir = System.IO.Path.GetFullPath(_FileLocation + "/images/");
            string path = System.IO.Path.GetFullPath(dir + iconId);
            if (path.Length > dir.Length && path.StartsWith(dir, System.StringComparison.Ordinal))
            {
                return path;
            }
        }
        catch (System.Exception) { }
        return null;
    }

    IEnumerator DownloadImageFromMemori()
    {
        // Loads from disk only when the slot's judulGambar differs from its link;
        // FinishLoadOneFile runs in both cases.
        if (judulGambar[currentLoadPic] != dataProducts[currentLoadPic].iconLink)
        {
            string imageURL = "file:///" + _FileLocation + "/images/" + dataProducts[currentLoadPic].iconId;
            WWW www = new WWW(imageURL);
            yield return www;
            texDownload = www.texture;
            // Compression runs only on the disk path; web downloads are stored uncompressed so
            // that EncodeToPNG can read them later.
            texDownload.Compress(true);

            StartCoroutine(AssignDownloadPicToListItem());
            www.Dispose();
            www = null;
        }

        StartCoroutine(FinishLoadOneFile());
    }

    IEnumerator DownloadImageFromWeb()
    {
        WWW www = new WWW(Katalog_GlobalDefines.Instance.IMAGE_URL + dataProducts[currentLoadPic].iconLink);
        yield return www;

        // A failed download marks the image as broken, and that flag stops the base chain at
        // FinishLoadOneFile.
        if (www.error != null)
        {
            brokenImage = true;
            StartCoroutine(FinishLoadOneFile());
        }
        else
        {
            texDownload = www.texture;
            StartCoroutine(AssignDownloadPicToListItem());
            www.Dispose();
            www = null;

            StartCoroutine(ScreenshotEncodeToPNG());
        }
    }

    IEnumerator AssignDownloadPicToListItem()
    {
        // The texture is assigned a frame later, after the caller has already moved on, which is
        // why the bounds checks and the try block guard stale indexes and missing sprites.
        yield return new WaitForEndOfFrame();

        if (Katalog_GameSaveLoad._StoreAppData.productList.Length > 0 && products != null && currentLoadPic < Katalog_GameSaveLoad._StoreAppData.productList.Length)
        {
            try
            {
                products[currentLoadPic].renderer.material.mainTexture = texDownload;
                judulGambar[currentLoadPic] = Katalog_GameSaveLoad._StoreAppData.productList[currentLoadPic].iconLink;
            }
            catch { }
        }
    }

    IEnumerator ScreenshotEncodeToPNG()
    {
        yield return new WaitForEndOfFrame();
        // Re-encodes the downloaded texture as PNG and writes it to the cache, so the next run
        // takes the disk path in CekGambarDlu.
        byte[] pngBytes = texDownload.EncodeToPNG();

        yield return new WaitForEndOfFrame();
        string imgPath = getImagePath(dataProducts[currentLoadPic].iconId);
        if (imgPath != null)
        {
            System.IO.File.WriteAllBytes(imgPath, pngBytes);
        }

        StartCoroutine(FinishLoadOneFile());
    }

    public virtual IEnumerator FinishLoadOneFile()
    {
        yield return new WaitForEndOfFrame();
        // In KatalogScene each loaded slot gets its link button wired before the index moves; a
        // broken image skips that and also ends the chain.
        if (dataProducts.Count > 0)
        {
            if (Application.loadedLevelName == "KatalogScene" && !brokenImage)
            {
                GetComponentInChildren<KatalogScene>().setKlikTombolLink(currentLoadPic);
            }

            currentLoadPic++;
            // The chain stops after the last slot; a new pass has to reset currentLoadPic and call
            // CekGambarDlu again.
            if (currentLoadPic < dataProducts.Count)
            {
                if (!brokenImage)
                    CekGambarDlu();
            }
        }
    }

    /// <summary>
    /// Example with the shown defaults: the free build gives _Product_Name "FLIP_CARD_BATTLE_FREE"
    /// and _FileName "productsEngPlayStore.txt".
    /// </summary>
    void Start()
    {
        if (Katalog_GlobalDefines.Instance.IS_FREE_VERSION)
        {
            _Product_Name = Katalog_GlobalDefines.Instance.PRODUCT_NAME + "_FREE";
        }
        else
        {
            _Product_Name = Katalog_GlobalDefines.Instance.PRODUCT_INDEX + Katalog_GlobalDefines.Instance.PRODUCT_NAME + "_FULL";
        }

        _FileLocation = Application.persistentDataPath;
        _FileName = "products" + Katalog_GlobalDefines.Instance.PRODUCT_LANG + Katalog_GlobalDefines.Instance.STORE_NAME + ".txt";
    }

    public void doKlikTombolLink(IUIObject obj)
    {
        int urutan = -1;
        // The slot index comes from the button name; "product_3" parses to 3 and opens
        // dataProducts[3].productLink.
        int.TryParse(obj.gameObject.name.Substring("product_".Length), out urutan);

        Application.OpenURL(dataProducts[urutan].productLink);

        //delay
        isEnableLink = false;
        // isEnableLink stays false for one second after the end of the frame, so repeated taps in
        // that window open no second link.
        StartCoroutine(Timer(1F));
    }

    IEnumerator Timer(float seconds)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(seconds);

        isEnableLink = true;
    }
}
