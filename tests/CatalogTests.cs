/*
 * Checks the catalogue features of the game: downloading and caching the product file, the
 * blinking news button and its panel, the more-games list with cached icons, the tips dialog, and
 * the screens shown offline. Each test starts a scene through Play, drives it with scripted
 * commands, and matches the text that show prints. Serve and FirstOnly set up the network side
 * before a Play is created and hand it a proxy address. Some tests skip the download instead: they
 * turn off Katalog_Base.buildSaveStructure and assign a catalogue built with Entry and Catalogue
 * straight to Katalog_GameSaveLoad._StoreAppData.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Product = Katalog_SaveStructure.StoreApp.product;

public class CatalogTests
{
    /// <summary>
    /// Regex.Escape makes the text literal, so dots and brackets match only themselves, and
    /// non-overlapping hits are counted; for example, Count("a.a.a", ".") is 2.
    /// </summary>
    static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

    /// <summary>The catalogue stand-in on a free port, and the proxy setting that reaches it; its
    /// certificates are trusted.</summary>
    static (TcpListener, string) Serve()
    {
        // Port 0 lets the operating system choose a free port, and the port actually bound is read
        // back from LocalEndpoint below.
        TcpListener server = CatalogServer.Start(0);
        // This is a process-wide setting, so it stays in force for later code in the same process
        // until something clears it, as the first test does before its untrusted run.
        Environment.SetEnvironmentVariable("SSL_CERT_FILE", CatalogServer.CertificateFile);
        return (server, "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
    }

    /// <summary>A proxy on a free port that passes its first connection on to the given one and
    /// drops the others: the update check is answered and the download after it fails.</summary>
    static (TcpListener, string) FirstOnly(string proxy)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The relay runs in the background and the method returns at once, so the listener is
        // ready before Play makes its first connection.
        Task.Run(async () =>
        {
            using TcpClient first = await listener.AcceptTcpClientAsync(), next = new TcpClient();
            await next.ConnectAsync(new Uri(proxy).Host, new Uri(proxy).Port);
            // Every later connection is accepted and disposed at once. The loop ends only when
            // AcceptTcpClientAsync fails after the listener is stopped.
            _ = Task.Run(async () => { while (true) (await listener.AcceptTcpClientAsync()).Dispose(); });
            // WhenAny ends the relay as soon as either copy finishes, for example when the
            // catalogue side closes after answering.
            await Task.WhenAny(first.GetStream().CopyToAsync(next.GetStream()), next.GetStream().CopyToAsync(first.GetStream()));
        });
        return (listener, "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
    }

    /// <summary>
    /// Each product gets the same iconLink, memory.png, while the iconId comes from the caller.
    /// News flag and date default to false and an empty string, so such an entry counts as an
    /// ordinary product.
    /// </summary>
    static Product Entry(string iconId, bool news = false, string date = "") =>
        new Product { textField01 = "R|" + iconId, textField02 = "R|", textField03 = "R|", productNews = news, productDate = date, iconId = iconId, iconLink = "memory.png" };

    static Katalog_SaveStructure.StoreApp Catalogue(params Product[] list) => new Katalog_SaveStructure.StoreApp { productList = list };

    [Fact]
    public void TheLogoSavesAndParsesTheProductFileAndStoresTheBuyLink()
    {
        var (server, proxy) = Serve();
        new Play("Logo", proxy: proxy).Run("wait 1");
        server.Stop();
        // The cached file must match, byte for byte, the v.2.1 copy that the server holds.
        byte[] file = File.ReadAllBytes(Path.Combine(Play.Folder, "productsEngPlayStore.txt"));
        Assert.Equal(File.ReadAllBytes(Path.Combine(CatalogServer.DataFolder, "v.2.1", "productsEngPlayStore.txt")), file);
        // The stored hash is the MD5 of the saved bytes, written as lowercase hexadecimal.
        Assert.Equal(Convert.ToHexString(MD5.HashData(file)).ToLowerInvariant(), PlayerPrefs.GetString("_ProductFile_HashCode"));
        Assert.Equal("WORD_HUNT", Katalog_GameSaveLoad._StoreAppData.productList[4].textField01);
        Assert.Equal("http://catalog.example/buy/this-game-full", Katalog_GlobalDefines.Instance.LINK_BUY_FULL);

        // A failed download keeps the cached file.
        (server, proxy) = Serve();
        var (relay, failing) = FirstOnly(proxy);
        // keepFiles keeps the file saved by the first run, and the relay lets only the update
        // check through, so the download fails.
        new Play("Logo", keepFiles: true, proxy: failing).Run("wait 1");
        relay.Stop();
        server.Stop();
        Assert.Equal(file, File.ReadAllBytes(Path.Combine(Play.Folder, "productsEngPlayStore.txt")));

        // A service whose certificate is not trusted is not read.
        (server, proxy) = Serve();
        // With the variable cleared, the server's certificate is no longer trusted for this run.
        Environment.SetEnvironmentVariable("SSL_CERT_FILE", null);
        new Play("Logo", proxy: proxy).Run("wait 1");
        server.Stop();
        // The run before this one left the file in place, so its absence here relies on a Play
        // without keepFiles starting without the earlier cached files.
        Assert.False(File.Exists(Path.Combine(Play.Folder, "productsEngPlayStore.txt")));
    }

    [Fact]
    public void NewNewsBlinkTheButtonUntilItOpensThePanelOfNewsWithTheirLinks()
    {
        var (server, proxy) = Serve();
        var play = new Play("Logo", proxy: proxy);
        // The 7-second wait brings up the tips dialog, which Close dismisses before the menu is
        // checked.
        play.Run("wait 7", "tap Close", "wait 1.1");
        // The button is sampled three times, 0.2 seconds apart, so that both blink frames are
        // caught.
        string blink = play.Run("show tblNews", "wait 0.2", "show tblNews", "wait 0.2", "show tblNews");
        Assert.Contains("tblNews frame=1", blink);
        Assert.Contains("tblNews frame=0", blink);
        string open = play.Run("tap tblNews", "wait 1", "show tblNews");
        Assert.Contains("Maximize_Katalog pos=(0,322,0)", open);
        Assert.Contains("_TextField01 text=\"Monster Battle is here\" font=Bold", open);
        Assert.Contains("_TextField01 text=\"Winter sale\" pos", open);
        Assert.Contains("_TextField02 text=\"Half price this week\" font=Bold", open);
        // Only the two news entries are listed, each with an image.
        Assert.Equal(2, Count(open, "_ProductImage texture="));
        // product_1 is the second news entry, whose link is opened by printing its URL.
        Assert.Contains("url: http://catalog.example/news/winter-sale", play.Run("tap product_1"));
        string shut = play.Run("tap tblNews", "wait 1", "show tblNews");
        // Once closed, the button rests on frame 0 at full alpha and the scroll list is gone.
        Assert.Contains("tblNews frame=0 alpha=1 pos=(0,455,0)", shut);
        Assert.DoesNotContain("ScrollManager", shut);

        play = new Play("Logo", keepFiles: true, proxy: proxy);
        // Opening the panel stored the news dates, so the next start with the same files finds
        // nothing new and the button does not blink.
        Assert.DoesNotContain("tblNews frame=1", play.Run("wait 7", "show tblNews", "wait 0.2", "show tblNews", "wait 0.2", "show tblNews"));
        server.Stop();
    }

    [Fact]
    public void MoreGamesListsTheOtherProductsWithIconsCachedForTheNextVisit()
    {
        var (server, proxy) = Serve();
        var play = new Play("Logo", proxy: proxy);
        play.Run("wait 7", "tap Close", "wait 1.1");
        Assert.Contains("scene KatalogScene", play.Run("tap tblMoreGames", "wait 1"));
        string shown = play.Run("show Maximize_Katalog");
        // Three products appear with icons, and no fourth product_ entry is listed.
        Assert.Equal(3, Count(shown, "_ProductImage texture="));
        Assert.DoesNotContain("product_3", shown);
        string urls = play.Run("tap product_0", "wait 1.1", "tap product_1", "wait 1.1", "tap product_2");
        // The regular expression takes the last path segment of each printed URL, in tap order, so
        // the order of the list is checked too.
        Assert.Equal("memory-match word-hunt tower-stack", string.Join(" ", Regex.Matches(urls, @"url: \S+/(\S+)").Select(m => m.Groups[1].Value)));
        Assert.Contains("scene MenuUtama", play.Run("wait 1.1", "tap Back", "wait 0.5"));
        server.Stop();
        // The server is already stopped, so the three icons on this second visit come from the
        // cache.
        Assert.Equal(3, Count(play.Run("tap tblMoreGames", "wait 1", "show Maximize_Katalog"), "_ProductImage texture="));
    }

    [Fact]
    public void TheTipsDialogShowsATipAndAnotherProductOnlyOnTheFirstVisit()
    {
        var (server, proxy) = Serve();
        var play = new Play("Logo", proxy: proxy);
        string tips = play.Run("wait 7", "show Maximize_Tips");
        Assert.Matches("Content text=\"(Find the pairs|Play against)", tips);
        Match product = Regex.Match(tips, @"(product_\d) .*\n *_ProductImage texture=");
        // The last digit of the product name indexes the expected link; for example, product_2
        // gives tower-stack.
        string link = new[] { "memory-match", "word-hunt", "tower-stack" }[product.Groups[1].Value[^1] - '0'];
        Assert.Contains("url: http://catalog.example/apps/" + link, play.Run("tap Maximize_Tips/Background/" + product.Groups[1].Value));
        Assert.Contains("nothing at", play.Run("tap Close", "wait 1.1", "show Maximize_Tips"));
        play.Run("tap tblMoreGames", "wait 1", "tap Back", "wait 0.5");
        Assert.Contains("nothing at", play.Run("show Maximize_Tips"));
        server.Stop();

        // With this build the only product besides the news, the tip shows alone.
        play = new Play("MenuUtama");
        // With buildSaveStructure off, the catalogue assigned below is used in place of a
        // downloaded one.
        Katalog_Base.buildSaveStructure = false;
        Product own = Entry("own.png");
        own.textField01 = "FLIP_CARD_BATTLE_FREE";
        Katalog_GameSaveLoad._StoreAppData = Catalogue(Entry("news.png", true), own);
        // The run happens on another task, so the test fails instead of blocking if it does not
        // finish within 30 seconds.
        Assert.True(Task.Run(() => tips = play.Run("wait 1", "show Maximize_Tips")).Wait(TimeSpan.FromSeconds(30)));
        Assert.Contains("Content text=", tips);
        Assert.DoesNotContain("product_", tips);
    }

    [Fact]
    public void WithoutTheServiceEachScreenSaysSoAndTheMenuWorks()
    {
        // No Serve is called, so the game has no proxy and no catalogue to reach.
        var play = new Play("Logo");
        Assert.Contains("ConnectionProblem text=\"No Internet Connection.\" pos", play.Run("wait 7", "show Maximize_Tips"));
        play.Run("tap Close", "wait 1.1");
        Assert.Contains("ConnectionProblem text=\"No Internet Connection.\" pos", play.Run("tap tblNews", "wait 1", "show tblNews"));
        // A second tap on tblNews closes the panel, and the message goes hidden with it.
        Assert.Contains("ConnectionProblem text=\"No Internet Connection.\" hidden", play.Run("tap tblNews", "wait 1", "show tblNews"));
        Assert.Contains("ConnectionProblem text=\"No Internet Connection.\" pos", play.Run("tap tblMoreGames", "wait 1", "show Maximize_Katalog"));
        Assert.Contains("scene MenuUtama", play.Run("tap Back", "wait 0.5"));
        Assert.Contains("tblClassic", play.Run("tap User0/Tombol/sfTblPlay", "wait 1", "show SelectMatch"));
        // Play.All holds every line printed during the run, so no screen may have logged an
        // exception.
        Assert.DoesNotContain("exception", play.All);
    }

    [Fact]
    public void NewsAreNewUntilEachDateIsStored()
    {
        new Play("Logo");
        Assert.False(Katalog_Base.isAnyNewsUpdate());
        Katalog_GameSaveLoad._StoreAppData = Catalogue(Entry("c"));
        Assert.False(Katalog_Base.isAnyNewsUpdate());
        Katalog_GameSaveLoad._StoreAppData = Catalogue(Entry("a", true, "d1"), Entry("b", true, "d2"), Entry("c"));
        PlayerPrefs.SetString("ProductDate[0]", "d2");
        // Only d2 is stored, so the news dated d1 is still new.
        Assert.True(Katalog_Base.isAnyNewsUpdate());
        Assert.True(Katalog_Base.newsUpdate);
        Katalog_Base.newsUpdate = false;
        PlayerPrefs.SetString("ProductDate[1]", "d1");
        // d1 and d2 are stored under the swapped indexes of their entries and still count as seen,
        // so the indexes need not line up.
        Assert.False(Katalog_Base.isAnyNewsUpdate());
        Assert.False(Katalog_Base.newsUpdate);
    }

    [Fact]
    public void TheUpdateDropsCachedIconsTheCatalogueDoesNotNameOrThatAreShort()
    {
        var (server, proxy) = Serve();
        var play = new Play("Logo", proxy: proxy);
        string images = Directory.CreateDirectory(Path.Combine(Play.Folder, "images")).FullName;
        File.WriteAllBytes(Path.Combine(images, "memory.png"), new byte[500]);
        // words.png is one byte shorter than memory.png's 500, and gone.png is 600 bytes; only
        // memory.png survives the update.
        File.WriteAllBytes(Path.Combine(images, "words.png"), new byte[499]);
        File.WriteAllBytes(Path.Combine(images, "gone.png"), new byte[600]);
        play.Run("wait 1");
        server.Stop();
        Assert.Equal(new[] { "memory.png" }, Directory.GetFiles(images).Select(Path.GetFileName));
    }

    [Fact]
    public void AnIconIdOutsideTheImagesFolderIsNeitherFetchedNorWritten()
    {
        var (server, proxy) = Serve();
        var play = new Play("KatalogScene", proxy: proxy);
        Katalog_Base.buildSaveStructure = false;
        // The first iconId climbs out of the images folder; the second is an ordinary icon name.
        Katalog_GameSaveLoad._StoreAppData = Catalogue(Entry("../escape.png"), Entry("memory.png"));
        string shown = play.Run("wait 1", "show Maximize_Katalog");
        server.Stop();
        // Only one product shows a texture, and no file is written one level above images.
        Assert.Equal(1, Count(shown, "texture="));
        Assert.False(File.Exists(Path.Combine(Play.Folder, "escape.png")));
        Assert.True(File.Exists(Path.Combine(Play.Folder, "images", "memory.png")));
    }
}
