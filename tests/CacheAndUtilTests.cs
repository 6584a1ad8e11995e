/*
 * Exercises the catalog helpers end to end: the page cache in file and MySQL modes, the cache.conf
 * and parameter-file settings, attribute items and their blobs, string, URL, proxy and zip
 * utilities, text-file search, logging, a list-view column extender and file associations. Most
 * tests write into fresh folders from TempDir. Files beside the binaries, in the data folder or in
 * the registry are put back or deleted in finally blocks, while the MySQL tests drop their
 * databases before they start. ProjectHelperCommon.Parameters is global state that CacheIn
 * replaces, so each cache test sets it before building its CacheStorage; the tests run one at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using BrendanGrant.Helpers.FileAssociation;
using CatalogLoader;
using CyteBex;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests;

public class CacheAndUtilTests
{
    /// <summary>
    /// Server used by the MySQL cache tests; CLTEST_MYSQL overrides the local default, and since no
    /// database is named, queries qualify tables with their database, as
    /// clcache_cache_test_local.CacheData below.
    /// </summary>
    internal static readonly string MySqlCs = Environment.GetEnvironmentVariable("CLTEST_MYSQL")
        ?? "Server=127.0.0.1;Port=3306;Uid=cltest;Pwd=cltest;";

    /// <summary>
    /// A new empty folder under the system temp path, made unique by a GUID in N format (32 hex
    /// digits, no dashes).
    /// </summary>
    internal static string TempDir()
    {
        string d = Path.Combine(Path.GetTempPath(), "cltest_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(d);
        return d;
    }

    /// <summary>
    /// Replaces the global ProjectHelperCommon.Parameters before building the cache, so the new
    /// CacheStorage sees the given mode and the test server; the MySQL tests leave the folder at
    /// its default.
    /// </summary>
    static CacheStorage CacheIn(CacheMode mode, string folder = "")
    {
        ProjectHelperCommon.Parameters = new CLParameters { CacheMode = mode, MySQLCacheConnectionString = MySqlCs };
        return new CacheStorage { CacheFolder = folder };
    }

    /// <summary>
    /// Runs sql on the test server with values as the parameters @p0, @p1...
    /// </summary>
    internal static object MySqlScalar(string sql, params object[] values)
    {
        // A new connection per call, disposed when done; ExecuteScalar returns only the first
        // column of the first row.
        using (var c = new MySqlConnection(MySqlCs))
        {
            c.Open();
            var command = new MySqlCommand(sql, c);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i]);
            return command.ExecuteScalar();
        }
    }

    [Fact]
    public void Cache_FileMode_SavedPageLoadsBackAndDeleteRemovesIt()
    {
        string folder = TempDir(), url = "http://shop.test/catalog?page=2";
        var cache = CacheIn(CacheMode.File, folder);

        // Save returns true for stored non-empty content; the Cyrillic text checks that non-ASCII
        // characters survive the round trip.
        Assert.True(cache.Save(url, "<html>страница</html>"));
        string file = CacheStorage.GetCacheFileName(url, folder);
        // File mode keeps pages under folder/Cache/host/, here folder/Cache/shop.test/; only that
        // folder part is checked, not the file name taken from path and query.
        Assert.StartsWith(Path.Combine(folder, "Cache", "shop.test") + Path.DirectorySeparatorChar, file);
        Assert.True(File.Exists(file));

        Assert.True(cache.Load(url, out string content));
        Assert.Equal("<html>страница</html>", content);
        cache.Delete(url);
        // After Delete the same URL loads as a miss.
        Assert.False(cache.Load(url, out content));
    }

    [Fact]
    public void Cache_MySqlMode_SavedPageLoadsBackAndDeleteRemovesIt()
    {
        // Each host maps to its own database with dots and dashes turned into underscores, so
        // cache-test.local gives clcache_cache_test_local and relative URLs land in
        // clcache_unknowndomain_com; dropping both makes the run start empty.
        MySqlScalar("DROP DATABASE IF EXISTS clcache_cache_test_local; DROP DATABASE IF EXISTS clcache_unknowndomain_com");
        string url = "http://cache-test.local/item?id=7";
        var cache = CacheIn(CacheMode.MySQL);

        // the server can't be reached at first; the next call sets the cache up
        ProjectHelperCommon.Parameters.MySQLCacheConnectionString = new MySqlConnectionStringBuilder(MySqlCs) { Port = 1 }.ConnectionString;
        // With port 1 the connection fails, and Save lets the error escape as an exception rather
        // than returning false.
        Assert.ThrowsAny<Exception>(() => cache.Save(url, "x"));
        ProjectHelperCommon.Parameters.MySQLCacheConnectionString = MySqlCs;

        // Saving the same URL twice keeps a single good row holding the newer content.
        Assert.True(cache.Save(url, "<html>old</html>"));
        Assert.True(cache.Save(url, "<html>товар</html>"));
        // Empty content is accepted here only because it is marked bad; the bad entry is a second
        // row beside the good one, hence the count of 2 below.
        Assert.True(cache.Save(url, "", markedAsBad: true));
        Assert.True(cache.Load(url, out string content));
        Assert.Equal("<html>товар</html>", content);
        // Loading with markedAsBad reads the bad row, whose content is empty.
        Assert.True(cache.Load(url, out content, markedAsBad: true));
        Assert.Equal("", content);
        Assert.Equal(2L, Convert.ToInt64(MySqlScalar("SELECT COUNT(*) FROM clcache_cache_test_local.CacheData")));
        // Delete removes the good entry; only the good load is checked afterwards.
        cache.Delete(url);
        Assert.False(cache.Load(url, out content));

        // a relative URL is kept under the pseudo host, as in file mode
        Assert.True(cache.Save("catalog/page2", "rel"));
        Assert.True(cache.Load("catalog/page2", out content));
        Assert.Equal("rel", content);
    }

    [Fact]
    public void Cache_EmptyContentBadMarkerDisabledAndCopyFolder()
    {
        string folder = TempDir(), copy = TempDir(), url = "http://shop.test/p/1";
        var cache = CacheIn(CacheMode.File, folder);

        // empty content refused unless marked bad; good and bad entries coexist
        Assert.False(cache.Save(url, ""));
        Assert.True(cache.Save(url, "", markedAsBad: true));
        // Passing true to GetCacheFileName gives the bad entry's own file, separate from the good
        // one.
        Assert.True(File.Exists(CacheStorage.GetCacheFileName(url, folder, true)));
        // The good load still misses because only the bad entry exists so far.
        Assert.False(cache.Load(url, out string content));
        Assert.True(cache.Load(url, out content, markedAsBad: true));

        // a hit is copied into CopyCacheToFolder
        Assert.True(cache.Save(url, "page"));
        // Set after the save, so the copy is made on Load, at the path GetCacheFileName gives for
        // the copy folder.
        cache.CopyCacheToFolder = copy;
        Assert.True(cache.Load(url, out content));
        Assert.Equal("page", File.ReadAllText(CacheStorage.GetCacheFileName(url, copy)));

        // disabled: Save reports success without writing
        var off = CacheIn(CacheMode.File, folder);
        off.Enabled = false;
        Assert.True(off.Save("http://shop.test/p/2", "x"));
        Assert.False(File.Exists(CacheStorage.GetCacheFileName("http://shop.test/p/2", folder)));
        // A disabled cache misses even for the URL saved earlier in the same folder, and the out
        // content is an empty string rather than null.
        Assert.False(off.Load(url, out content));
        Assert.Equal("", content);
    }

    [Fact]
    public void Cache_MySqlMode_UrlsOver250CharsKeptApart()
    {
        MySqlScalar("DROP DATABASE IF EXISTS clcache_long_test_local");
        // The head is 32 + 240 = 272 characters, so the two URLs share their first 250 characters
        // and differ only in the last one; the cache must still keep them apart.
        string head = "http://long-test.local/search?q=" + new string('a', 240);
        var cache = CacheIn(CacheMode.MySQL);

        Assert.True(cache.Save(head + "1", "first"));
        Assert.True(cache.Save(head + "2", "second"));
        Assert.True(cache.Load(head + "1", out string c1));
        Assert.True(cache.Load(head + "2", out string c2));
        Assert.Equal(new[] { "first", "second" }, new[] { c1, c2 });
    }

    [Fact]
    public void CacheConf_DatabaseSelectsMySql_AnythingElseFile()
    {
        // cache.conf beside the binaries is read again on each call, so rewriting it changes the
        // result without a restart.
        string conf = Path.Combine(UtilSmall.ApplicationBinaryDirectory, "cache.conf");
        try
        {
            // Only the cache key counts; the ignored=file line does not switch the mode back.
            File.WriteAllText(conf, "cache=Database\nignored=file");
            Assert.Equal(CacheMode.MySQL, UtilSmall.CacheModeFromSettingsFileGet());
            // A new CLParameters takes its CacheMode default from this file.
            Assert.Equal(CacheMode.MySQL, new CLParameters().CacheMode);
            File.WriteAllText(conf, "cache=file");
            // The lower-case value file selects File mode.
            Assert.Equal(CacheMode.File, UtilSmall.CacheModeFromSettingsFileGet());
        }
        finally
        {
            File.Delete(conf);
        }
        // With the file deleted the default falls back to File.
        Assert.Equal(CacheMode.File, new CLParameters().CacheMode);
    }

    [Fact]
    public void CLParameters_SavedOnlyWhenChanged_LoadedBack()
    {
        // The config file in the shared data folder; its content is kept first and put back in
        // finally, because the test deletes and overwrites it.
        string cfg = UtilSmall.ApplicationDataDirectory + "\\" + CLParameters.CNT_strCfgFileName;
        string saved = File.Exists(cfg) ? File.ReadAllText(cfg) : null;
        try
        {
            File.Delete(cfg);
            var p = new CLParameters { CacheMode = CacheMode.MySQL, MySQLCacheConnectionString = "Server=127.0.0.1" };
            // The return value stays false whether or not a file is written, so the test checks
            // the file and Error instead.
            Assert.False(p.Save());
            Assert.False(File.Exists(cfg));   // plain properties do not mark it changed

            // Unlike CacheMode and MySQLCacheConnectionString, this setting marks the parameters
            // as changed.
            p.SQLConnectionString = "Data Source=shop.clp";
            Assert.False(p.Save());
            Assert.False(p.Error);
            Assert.True(File.Exists(cfg));

            var q = new CLParameters();
            Assert.True(q.Load());
            // Verbose shows CacheMode and MySQLCacheConnectionString came back from the file, so
            // they were written with the save even though setting them alone did not trigger one;
            // DatabaseProvider defaults to sqlite and BaseFolder to the data folder.
            Assert.Equal("CacheMode:MySQL, MySQLCacheConnectionString:Server=127.0.0.1, BaseFolder:" + UtilSmall.ApplicationDataDirectory
                + ", DatabaseProvider:sqlite", q.Verbose());
            Assert.Equal("Data Source=shop.clp", q.SQLConnectionString);
            Assert.False(q.Save());           // loading does not count as a change

            // RestoreDefaults brings back File mode and an empty connection string.
            q.RestoreDefaults();
            Assert.Equal(CacheMode.File, q.CacheMode);
            Assert.Equal("", q.SQLConnectionString);

            // A file that is not XML makes Load return false and set Error instead of throwing.
            File.WriteAllText(cfg, "<not xml");
            Assert.False(q.Load());
            Assert.True(q.Error);
        }
        finally
        {
            if (saved != null) File.WriteAllText(cfg, saved); else File.Delete(cfg);
        }
    }

    [Fact]
    public void AttributableItem_ValuesTemplatesSlugsAndNumbers()
    {
        var ai = new AttributableItem();
        ai.SetAttributeValue("SYS_PRODUCT_IMAGE", "a1.jpg");
        // When SYS_PRODUCT_IMAGE_SMALL is unset it is derived by putting _small before the
        // extension of SYS_PRODUCT_IMAGE (a1.jpg gives a1_small.jpg), and the derived value is not
        // stored.
        Assert.Equal("a1_small.jpg", ai.GetAttributeValue("SYS_PRODUCT_IMAGE_SMALL"));
        Assert.False(ai.Attributes.ContainsKey("SYS_PRODUCT_IMAGE_SMALL"));
        // An explicitly set small image wins over the derived one.
        ai.SetAttributeValue("SYS_PRODUCT_IMAGE_SMALL", "own.jpg");
        Assert.Equal("own.jpg", ai.GetAttributeValue("SYS_PRODUCT_IMAGE_SMALL"));
        ai.SetAttributeValue("SYS_PRODUCT_IMAGE2", "b2.jpg");
        // The numbered pair follows the same rule: SYS_PRODUCT_IMAGE2 feeds
        // SYS_PRODUCT_IMAGE_SMALL2.
        Assert.Equal("b2_small.jpg", ai.GetAttributeValue("SYS_PRODUCT_IMAGE_SMALL2"));

        ai.SetAttributeValue("PRICE", "12");
        // With addIfExists false the existing value stays, so PRICE remains 12.
        ai.SetAttributeValue("PRICE", "13", addIfExists: false);
        // Each [[[KEY]]] is replaced by the value of KEY; markers of unknown keys are left as
        // written.
        Assert.Equal("Price: 12 [[[NONE]]]", ai.FillTemplateWithData("Price: [[[PRICE]]] [[[NONE]]]"));

        // The name is trimmed, lower-cased and transliterated, punctuation and symbols such as €
        // are dropped, and the words are joined by single hyphens.
        Assert.Equal("smartfon-apple-iphone-15-128-gb-chyornyy-schuka",
            AttributableItem.UrlRewriteGet(" Смартфон Apple iPhone 15, 128 ГБ (чёрный) € Щука "));

        ai.SetAttributeArray("COLORS", new List<string> { "red", "green" });
        // An array is stored as one value joined by [next].
        Assert.Equal("red[next]green", ai.GetAttributeValue("COLORS"));
        Assert.Equal(new[] { "red", "green" }, ai.GetAttributeArray("COLORS"));
        ai.SetAttributeArray("COLORS", new List<string>());
        // An empty list reads back as an empty array, not as one empty element.
        Assert.Empty(ai.GetAttributeArray("COLORS"));

        // Spaces and the currency suffix are ignored and the comma is read as the decimal point,
        // so 7 610,000000 gives 7610.
        Assert.Equal(7610d, UtilSmall.ConvertToDouble(" 7 610,000000 р."));
        // The apostrophe thousands separator and trailing text are skipped, so 1'234.50 USD gives
        // 1234.5.
        Assert.True(AttributableItem.DoubleGetFromString("1'234.50 USD", out double d));
        Assert.Equal(1234.5, d);
        Assert.False(AttributableItem.DoubleGetFromString("n/a", out d));
        // D2M returns the number with a dot as decimal point: 12,5 kg gives 12.5.
        Assert.Equal("12.5", AttributableItem.D2M("12,5 kg"));
        // Spaces between digit groups are ignored, so 1 000 gives 1000.
        Assert.True(AttributableItem.IntGetFromString("1 000", out int i));
        Assert.Equal(1000, i);
    }

    [Fact]
    public void AttributableItem_JsonAndLegacyBinaryBlobsLoadBack()
    {
        var src = new AttributableItem();
        src.SetAttributeValue("NAME", "Чайник");
        src.SetAttributeValue("SKU", "A-1");
        var loaded = new AttributableItem();
        // Save produces a blob that Load fills into the given item; the count shows nothing beyond
        // the two keys is added.
        AttributableItem.Load(src.Save(), loaded);
        Assert.Equal("Чайник", loaded.GetAttributeValue("NAME"));
        Assert.Equal(2, loaded.Attributes.Count);

        var own = new AttributableItem();
        own.SetAttributeValue("OWN", "1");
        own.SetAttributeValue("SKU", "old");
        // With SkipDefined the target keeps its own OWN key, while SKU takes the loaded A-1 over
        // the old value.
        AttributableItem.Load(src.Save(), own, AttributableItem.LoadMode.SkipDefined);
        Assert.Equal("1", own.GetAttributeValue("OWN"));
        Assert.Equal("A-1", own.GetAttributeValue("SKU"));

        byte[] legacy;
        using (var ms = new MemoryStream())
        {
            // Load also accepts a BinaryFormatter-serialized Dictionary<string, string>.
            new BinaryFormatter().Serialize(ms, new Dictionary<string, string> { { "NAME", "Утюг" }, { "PRICE", "99" } });
            legacy = ms.ToArray();
        }
        var old = new AttributableItem();
        AttributableItem.Load(legacy, old);
        Assert.Equal("Утюг", old.GetAttributeValue("NAME"));
        Assert.Equal("99", old.GetAttributeValue("PRICE"));

        byte[] foreign;
        using (var ms = new MemoryStream())
        {
            new BinaryFormatter().Serialize(ms, new List<int> { 1 });
            foreign = ms.ToArray();
        }
        // A binary blob of any other type makes Load throw SerializationException.
        Assert.Throws<SerializationException>(() => AttributableItem.Load(foreign, new AttributableItem()));
    }

    [Fact]
    public void UtilSmall_StringAndUrlRules()
    {
        // Pairs split at [next] and each pair at its first =, so a=1=2 gives key a the value 1=2;
        // a bare key or one with nothing after = gets an empty value, and empty pairs are skipped.
        var kv = UtilSmall.KeyToValueFromStringGet("a=1=2[next]b[next][next]c=");
        Assert.Equal(new[] { "1=2", "", "" }, new[] { kv["a"], kv["b"], kv["c"] });
        // A repeated key throws ArgumentException.
        Assert.Throws<ArgumentException>(() => UtilSmall.KeyToValueFromStringGet("a=1[next]a=2"));

        var page = new Uri("http://shop.test/cat/sub/");
        // Relative links resolve against the page URL: ../img/a.jpg from /cat/sub/ gives
        // /cat/img/a.jpg.
        Assert.Equal("http://shop.test/cat/img/a.jpg", UtilSmall.GetAbsoluteLink("../img/a.jpg", page));
        // A link to another host gives an empty string.
        Assert.Equal("", UtilSmall.GetAbsoluteLink("http://other.test/p", page));

        // A backslash also counts as a path separator, and the space stays unescaped.
        Assert.Equal("photo 1.jpg", UtilSmall.GetFileNameFromUrl("http://shop.test/img\\photo 1.jpg"));
        Assert.Equal("a_b", UtilSmall.FileNameClearGet("a/b"));
        // A name that has an extension keeps it in any case; one without gets .jpg.
        Assert.Equal("x/photo.PNG", UtilSmall.ImageExtentionFill("x/photo.PNG"));
        Assert.Equal("photo.jpg", UtilSmall.ImageExtentionFill("photo"));

        // The string is host:port:user:password, and Address becomes an http URI.
        var proxy = UtilSmall.InitProxyFromString("127.0.0.1:3128:user:pw");
        Assert.Equal(new Uri("http://127.0.0.1:3128/"), proxy.Address);
        var cred = (System.Net.NetworkCredential)proxy.Credentials;
        Assert.Equal("user:pw", cred.UserName + ":" + cred.Password);
        // [next] works as the separator too.
        Assert.Equal(8080, UtilSmall.InitProxyFromString("proxy.local[next]8080").Address.Port);
        // A host without a port throws a plain Exception; Assert.Throws needs that exact type.
        Assert.Throws<Exception>(() => UtilSmall.InitProxyFromString("proxy.local"));

        Assert.Equal("ab", UtilSmall.FirstLineGet("ab\r\ncd"));
        // Leading spaces are trimmed before the text is cut at the first line break.
        Assert.Equal("ab", UtilSmall.FirstLineGet("  ab\r\ncd"));
    }

    [Fact]
    public void UtilSmall_ZipDataFolderAndParserSettings()
    {
        string dir = TempDir(), zipPath = Path.Combine(dir, "t.zip"), sub = Path.Combine(dir, "out", "sub");
        using (var zip = new Ionic.Zip.ZipFile())
        {
            zip.AddEntry("sub/a.txt", "новый");
            zip.Save(zipPath);
        }
        Directory.CreateDirectory(sub);
        File.WriteAllText(Path.Combine(sub, "a.txt"), "old");
        // UnZip overwrites files already there, so the old a.txt takes the entry's content.
        UtilSmall.UnZip(Path.Combine(dir, "out"), zipPath);
        Assert.Equal("новый", File.ReadAllText(Path.Combine(sub, "a.txt")));


        // CyteBexSettings.xml beside the binaries names the data folder
        string xml = Path.Combine(UtilSmall.ApplicationBinaryDirectory, "CyteBexSettings.xml");
        // The current value is kept to be put back through the field _applicationDataDirectory;
        // clearing that field makes the next read consult CyteBexSettings.xml again.
        string before = UtilSmall.ApplicationDataDirectory;
        try
        {
            CyteBexSettings.SaveToFile(new CyteBexSettings { ApplicationDataDirectory = dir }, xml);
            UtilSmall._applicationDataDirectory = "";
            Assert.Equal(dir, UtilSmall.ApplicationDataDirectory);
        }
        finally
        {
            UtilSmall._applicationDataDirectory = before;
            File.Delete(xml);
        }

        // The GUID in the parser name keeps the settings file unique; it lives in the data folder
        // as UserParameters_<name>.settings.
        string name = Guid.NewGuid().ToString("N") + ".shop.test", settings = Path.Combine(before, "UserParameters_" + name + ".settings");
        try
        {
            File.WriteAllLines(settings, new[] { " Delay = 5", "", "Proxy", "", "x=a=b" });
            var p = UtilSmall.UserParametersFromFileByParserNameGet("www." + name);
            // Keys and values are trimmed, blank lines skipped, a bare key gets an empty value and
            // only the first = splits.
            Assert.Equal(new[] { "Delay=5", "Proxy=", "x=a=b" }, System.Linq.Enumerable.Select(p, kv => kv.Key + "=" + kv.Value));
            // An empty parser name gives no parameters.
            Assert.Empty(UtilSmall.UserParametersFromFileByParserNameGet(""));
        }
        finally
        {
            File.Delete(settings);
        }
    }

    /// <summary>
    /// Target for StringArrayLoader, with public fields and properties of several types.
    /// </summary>
    class Cfg
    {
        public int Count;
        public double Rate;
        public string Name { get; set; }
        public bool On { get; set; }
        public int NameLength { get { return Name.Length; } }
    }

    [Fact]
    public void BigTextFile_FindsSubstringAcrossChunkAtByteOffset_AndKeyValueFiles()
    {
        string dir = TempDir(), file = Path.Combine(dir, "big.txt");
        // Each ж is two bytes in UTF-8, so NEEDLE starts at byte 995 × 2 = 1990 rather than at
        // character 995.
        File.WriteAllText(file, new string('ж', 995) + "NEEDLE" + new string('z', 2000), new UTF8Encoding(false));
        var h = new BigTextFileHelper { FileName = file };
        // The result is a byte offset, and middle ends with the text up to and including the
        // match.
        Assert.Equal(1990, h.FindSubString(0, "NEEDLE", out string middle));
        Assert.EndsWith("жNEEDLE", middle);
        // No match gives -1 and an empty middle.
        Assert.Equal(-1, h.FindSubString(0, "absent", out middle));
        Assert.Equal("", middle);
        // Terminate is called before the file is rewritten, so the next search reads the new
        // content.
        h.Terminate();
        File.WriteAllText(file, "abcNEEDLE", new UTF8Encoding(true));
        // The offset counts from the start of the file including the three BOM bytes: 3 + 3 = 6.
        Assert.Equal(6, h.FindSubString(0, "NEEDLE", out middle));
        h.Terminate();

        string cfgFile = Path.Combine(dir, "cfg.txt");
        // Object2File writes the fields and properties as key=value lines that LoadFromFile reads
        // back.
        StringArrayLoader.Object2File(new Cfg { Count = 3, Rate = 1.5, Name = "shop", On = true }, cfgFile);
        var c = new Cfg();
        StringArrayLoader.LoadFromFile(cfgFile, c);
        Assert.True(c.Count == 3 && c.Rate == 1.5 && c.Name == "shop" && c.On);
        // Keys match regardless of case (NAME, rate), the value splits only at the first =, 2,25
        // reads as 2.25 and an empty value turns the bool off.
        StringArrayLoader.LoadFromLines(new[] { "NAME=a=b", "rate=2,25", "On=" }, c);
        Assert.True(c.Name == "a=b" && c.Rate == 2.25 && !c.On);
    }

    /// <summary>
    /// Adds nothing to Runnable, so its process is logged under the class name LoggedJob.
    /// </summary>
    class LoggedJob : Runnable { }

    [Fact]
    public void Logging_TaskInfoMemoryAndFile_ActionsStack()
    {
        // The prefix appears in brackets on each log line.
        var mem = new TaskInfoInMemory { PrefixOfLogString = "job" };
        mem.AddLogInfo("hello");
        // Trace entries are left out of Log; the match below allows only two lines.
        mem.AddLogCustom("hidden", LogEntry.MessageCostEnum.Trace);
        Assert.False(mem.HasError);
        mem.AddLogError("boom");
        // Each line is a timestamp without spaces, " - ", the bracketed prefix, an [Error] mark
        // for errors, then the text and \r\n.
        Assert.Matches(@"^\S+ - \[job\] hello\r\n\S+ - \[job\] \[Error\] boom\r\n$", mem.Log);
        // HasError turns true only after an error entry.
        Assert.True(mem.HasError);

        string logFile = Path.Combine(TempDir(), "log.txt");
        var ti = new TaskInfo(logFile);
        ti.AddLogWarning("careful");
        // With TaskInfoEnabled off, later entries are not written to the file.
        ti.TaskInfoEnabled = false;
        ti.AddLogInfo("silent");
        string text = File.ReadAllText(logFile);
        Assert.Contains("[Warning] careful", text);
        Assert.DoesNotContain("silent", text);

        var job = new LoggedJob();
        // Registering the job makes its pause, stop and error events appear in the global
        // user-actions log.
        LoggingActionsStack.RunnableProcessForActionLoggingAdd(job);
        job.m_ti.PauseSet();
        job.m_ti.Stop();
        // A fresh marker tells this run's error apart from entries other tests left in the shared
        // log.
        string marker = Guid.NewGuid().ToString("N");
        job.m_ti.AddLogError(marker);
        string actions = LoggingActionsStack.UserActionsToString(10000);
        Assert.Contains("Process \"LoggedJob\" paused..", actions);
        Assert.Contains("Process \"LoggedJob\" stops..", actions);
        Assert.Contains("[Error] " + marker, actions);
        // After Stop the job can no longer continue.
        Assert.False(job.m_ti.CanContinue());
    }

    /// <summary>
    /// Counts Draw calls instead of painting.
    /// </summary>
    class MarkColumn : ListViewColumn
    {
        public int Drawn;
        public MarkColumn(int index) : base(index) { }
        public override void Draw(DrawListViewSubItemEventArgs e) { Drawn++; }
    }

    /// <summary>
    /// Exposes the protected OnDrawSubItem and OnMouseClick so the test can raise them without real
    /// painting or clicks.
    /// </summary>
    class TestList : ListView
    {
        public void DrawSub(DrawListViewSubItemEventArgs e) { OnDrawSubItem(e); }
        public void ClickAt(int x, int y) { OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
    }

    [Fact]
    public void ListViewExtender_AttachedColumnDrawsAndIsClicked()
    {
        using (var form = new Form())
        {
            var list = new TestList { View = View.Details, Dock = DockStyle.Fill };
            list.Columns.Add("Name", 100);
            list.Columns.Add("Action", 100);
            var item = list.Items.Add(new ListViewItem(new[] { "first", "go" }));
            form.Controls.Add(list);
            // The form is shown so the items get the real bounds used below.
            form.Show();

            // The extender hooks the list's drawing and clicks; the column attaches to index 1.
            var ext = new ListViewExtender(list);
            var col = new MarkColumn(1);
            ext.AddColumn(col);
            ListViewColumnMouseEventArgs clicked = null;
            col.Click += (s, e) => clicked = e;

            using (var g = list.CreateGraphics())
            {
                var other = new DrawListViewSubItemEventArgs(g, item.SubItems[0].Bounds, item, item.SubItems[0], 0, 0, list.Columns[0], ListViewItemStates.Default);
                list.DrawSub(other);
                // A subitem of a column with nothing attached is left to default drawing.
                Assert.True(other.DrawDefault);
                list.DrawSub(new DrawListViewSubItemEventArgs(g, item.SubItems[1].Bounds, item, item.SubItems[1], 0, 1, list.Columns[1], ListViewItemStates.Default));
            }
            // Only the attached column's subitem reached Draw.
            Assert.Equal(1, col.Drawn);

            Rectangle r = item.SubItems[0].Bounds;
            // Clicks are hit-tested by subitem bounds, 10 pixels in and at mid-height; a click in
            // the first column raises no Click.
            list.ClickAt(r.X + 10, r.Y + r.Height / 2);
            Assert.Null(clicked);
            r = item.SubItems[1].Bounds;
            list.ClickAt(r.X + 10, r.Y + r.Height / 2);
            Assert.NotNull(clicked);
            // The event carries the clicked subitem itself.
            Assert.Same(item.SubItems[1], clicked.SubItem);
        }
    }

    [Fact]
    public void FileAssociation_ExtensionAssociatedAndChecked()
    {
        // The 8-character id keeps the extension and ProgID unique to this run.
        string id = Guid.NewGuid().ToString("N").Substring(0, 8);
        string ext = ".cl" + id, progId = "CyteBexTest." + id;
        // AssociationManager is reached by reflection; the true argument lets Activator use a
        // non-public constructor.
        Type type = typeof(FileAssociationInfo).Assembly.GetType("BrendanGrant.Helpers.FileAssociation.AssociationManager");
        object manager = Activator.CreateInstance(type, true);
        // CheckAssociation returns the extensions not yet associated with progId.
        Func<string[]> check = () => (string[])type.GetMethod("CheckAssociation").Invoke(manager, new object[] { progId, new[] { ext } });
        try
        {
            Assert.Equal(new[] { ext }, check());
            // Associate registers the ProgID with an open verb running the given program and
            // points each extension at it.
            type.GetMethod("Associate", new[] { typeof(string), typeof(string), typeof(string[]) })
                .Invoke(manager, new object[] { progId, "/opt/app/ImportToCLP.exe", new[] { ext } });
            Assert.Empty(check());
            using (var cmd = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command"))
                Assert.Equal("/opt/app/ImportToCLP.exe", cmd.GetValue(""));

            // Pointing the extension at another ProgID makes it reported as unassociated again.
            new FileAssociationInfo(ext).ProgID = "Other.Prog";
            Assert.Equal(new[] { ext }, check());
        }
        finally
        {
            // With false, DeleteSubKeyTree does not throw for a missing key, so cleanup works even
            // if the test failed before associating.
            Registry.ClassesRoot.DeleteSubKeyTree(ext, false);
            Registry.ClassesRoot.DeleteSubKeyTree(progId, false);
        }
    }
}
