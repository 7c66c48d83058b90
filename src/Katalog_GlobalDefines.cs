/// <summary>
/// Holds this build's fixed identity (free flag, product index, name, language and store) together
/// with the service endpoints, all behind one lazily created instance. Katalog_Base combines these
/// to name the cache file and the product, to build the update request, and to form the file and
/// icon URLs. LINK_BUY_FULL and UD_UPDATE_LINK_BUY are the only values that can be set, and they
/// live in memory only.
/// </summary>
public class Katalog_GlobalDefines
{
    protected bool updateLinkBuy = false;
    protected bool isFreeVersion = true;
    protected string productIndex = "012.";
    protected string productName = "FLIP_CARD_BATTLE";
    protected string productLang = "Eng"; // Ind, Eng
    protected string storeName = "PlayStore"; // App | Play
    protected string sqlURL = "https://www.almera.com/pageDbMobile/createXML.php";
    protected string downloadURL = "https://www.almera.com/pageDbMobile/v.2.1/";
    protected string imageURL = "https://www.almera.com/pageDbMobile/Images/";
    protected string getLinkURL = "https://www.almera.com/pageDbMobile/getLink.php";

    protected string linkBuyFull = string.Empty;

    protected static Katalog_GlobalDefines instance = null;

    public static Katalog_GlobalDefines Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Katalog_GlobalDefines();
            }
            return instance;
        }
    }

    public bool IS_FREE_VERSION
    {
        get { return isFreeVersion; }
    }

    public string PRODUCT_INDEX
    {
        get { return productIndex; }
    }

    public string PRODUCT_NAME
    {
        get { return productName; }
    }

    public string PRODUCT_LANG
    {
        get { return productLang; }
    }

    public string STORE_NAME
    {
        get { return storeName; }
    }

    public string SQL_URL
    {
        get { return sqlURL; }
    }

    public string DOWNLOAD_URL
    {
        get { return downloadURL; }
    }

    public string IMAGE_URL
    {
        get { return imageURL; }
    }

    public string GET_LINK_URL
    {
        get { return getLinkURL; }
    }

    public string LINK_BUY_FULL
    {
        get { return linkBuyFull; }
        set { linkBuyFull = value; }
    }

    public bool UD_UPDATE_LINK_BUY
    {
        get { return updateLinkBuy; }
        set { updateLinkBuy = value; }
    }
}
