using System.Collections;
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Game.Tests;

/// <summary>
/// The request core, the platform layer and the packaged tables; settings, ads,
/// sharing, background sync.
/// </summary>
[Collection("game")]
public class CoreTests
{
    readonly GameFixture game;

    public CoreTests(GameFixture game)
    {
        this.game = game;
    }

    static UserData Me => DataFactory.MyUserData;

    static JSONObject Sent(string m, string cmd)
    {
        JSONObject json = new JSONObject();
        json.Add("m", m);
        json.Add("cmd", cmd);
        return json;
    }

    /// <summary>Closes the alerts before it (the start leaves the licence alert up), then it.</summary>
    static void WaitAndCloseAlert(string msgId, int seconds = 30)
    {
        GameFixture.Until(() => { if (MsgConfirmUI.i.IsAct && !GameFixture.Alerting(msgId)) Player.Program.Run("tap btnTopClose"); return GameFixture.Alerting(msgId); }, "alert " + msgId, seconds);
        Player.Program.Run("tap btnTopClose");
        GameFixture.Until(() => !GameFixture.Alerting(msgId), "alert " + msgId + " closed");
    }

    static void CloseAlerts()
    {
        while (MsgConfirmUI.i.IsAct)
            Player.Program.Run("tap btnTopClose");
    }

    // The reply's rm picks the action's branch; 99 is dropped before any action.
    [Fact]
    public void ReplyCodeChoosesSuccessFailOrDrop()
    {
        int gm = Me.gameMoney, rmb = Me.rmbMoney;
        try
        {
            HTTPClientManager.i.ParseResp("{\"rm\":\"1\",\"gm\":\"7\",\"rmb\":\"7\"}", Sent("c", "2"), false);
            Assert.Equal(gm, Me.gameMoney);
            HTTPClientManager.i.ParseResp("{\"rm\":\"99\",\"gm\":\"7\",\"rmb\":\"7\"}", Sent("c", "2"), false);
            Assert.Equal(gm, Me.gameMoney);
            HTTPClientManager.i.ParseResp("{\"rm\":\"0\",\"gm\":\"7\",\"rmb\":\"8\"}", Sent("c", "2"), false);
            Assert.Equal(7, Me.gameMoney);
            Assert.Equal(8, Me.rmbMoney);
        }
        finally
        {
            Me.gameMoney = gm;
            Me.rmbMoney = rmb;
        }
    }

    // The local files are DES text that reads back into the same tables.
    [Fact]
    public void DesFilesReadBack()
    {
        FileOpt a = new FileOpt();
        a.Init("core_test");
        a.SaveVal("v1", "k", "sub");
        a.GC();
        Assert.DoesNotContain("v1", ReadShared(Native.i.rwPath + "data/core_test"));
        FileOpt b = new FileOpt();
        b.Init("core_test");
        Assert.Equal("v1", ((Hashtable)b.dataTable["k"])["sub"]);
        b.GC();
        File.Delete(Native.i.rwPath + "data/core_test");

        CacheMng.i.SaveVal("x1", "core_test");
        string cache = Directory.GetFiles(Native.i.rwPath + "data", "cache_" + DataFactory.MyUserId + "_*")[0];
        Hashtable back = JSONObject.Parse(CommonUtils.DecryptDES(ReadShared(cache))).RecdData;
        Assert.Equal("x1", back["core_test"]);
        CacheMng.i.DelVal("core_test");
    }

    // A dog's exp, kept under its id's text (GameData.allExp), and its needs, kept whole under its int id
    // (the dog's update, UserDataAction), are one entry of the cache: its upload names the dog once.
    [Fact]
    public void CacheKeepsADogUnderOneKey()
    {
        GameData dog = Me.mainDogData;
        dog.allExp = dog.allExp;
        CacheMng.i.SaveVal(dog.cacheTable, "dd", dog.dogId);
        Assert.Single(CacheMng.i.GetVal<Hashtable>("dd").Keys.Cast<object>(), k => k.ToString() == dog.dogId.ToString());
    }

    static string ReadShared(string path)
    {
        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        using (StreamReader sr = new StreamReader(fs))
            return sr.ReadToEnd();
    }

    // On the editor the game is its own default platform.
    [Fact]
    public void EditorPlatformAnswers()
    {
        Assert.Equal(MyPlat.EDITOR, Native.i.myPlat);
        Assert.Equal("3", SwithPlat.HandShake());
        Assert.False(SwithPlat.isIPhone || SwithPlat.isAndroid);
        Assert.False(SwithPlat.NeedPlatLogin());
        Assert.False(SwithPlat.AutoLogin());
        Assert.False(SwithPlat.CanGetFreeBone());
        Assert.False(SwithPlat.IsShare());
        Assert.IsType<DftWebPlat>(IPlatform.IPlat);
    }

    // The licence check asked again refuses again; the game alerts and the player stays as they were.
    [Fact]
    public void SecondLicenceRefusalAlertsAgain()
    {
        CloseAlerts();
        NativeToolkitBinding.ChkBusi();
        WaitAndCloseAlert("10154");
        Assert.Equal("10001", DataFactory.MyUserId);
        Assert.True(House.i != null && Global.i.isEnterGame);
    }

    // The packaged tables, parsed by the game's own parsers at the start (PostParseXml) and again here
    // (PreParseXml, and the anim table), hold what the game uses; their decimals read the same where a comma is the
    // decimal point.
    [Fact]
    public void TablesHoldWhatTheJobsUse()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            LoadMgr.i.PreParseXml();
            AnimBase.xml = Store.i.GetRes<string>("xml/anim_base");
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal((0.8f, 1.1f, 0.8f), (Constants.renewPer, Constants.noticeScaleF22, Constants.noticeScaleF16));
        Assert.Equal(1.5f, Constants.DOG_SUB_VAL_PER_MIN[3]);
        Assert.Equal(0.6f, AnimBase.GetAnimBaseData("sad_walk").Speed);
        Assert.False(string.IsNullOrEmpty(LocalLang.UITxtConst.BTNMUSIC));
        Assert.StartsWith("http://127.0.0.1:", UrlMgr.server);
        Assert.NotNull(ResInfoMgr.i.GetPic("Scene/UiRes/Opt/faq"));
        foreach (string id in new[] { "10154", "10170", "10033", "10038", "10052", "10184", "10256", "11003", "10029", "10037" })
            Assert.False(string.IsNullOrEmpty(MsgManager.GetMsgContent(id)), id);
        foreach (string id in new[] { "30110001", "30210001", "30310001", "20100001", "20200001", "20410001", "20510002", "10110001", "50410001", "40200001" })
            Assert.NotNull(ItemMgr.i[id]);
        Assert.NotEmpty(AchieveManager.propDict);
        Assert.NotEmpty(CmdBase.startInitDict);
        Assert.NotEmpty(InterMng.opts);
        Assert.NotNull(ShopMgr.i["30110001"]);
    }

    // Music and effects switches are kept in PlayerPrefs.
    [Fact]
    public void SettingsKeepMusicAndEffects()
    {
        GameFixture.AtHome();
        Player.Program.Run("tap optTt");
        GameFixture.Until(() => OptUI.i != null && Player.Program.Show().Contains(LocalLang.UITxtConst.BTNMUSIC), "the settings");
        bool music = Constants.isMusicOn, effect = Constants.isEffectOn;
        Player.Program.Run("tap m_btnMusucText");
        Player.Program.Run("tap m_btnSoundText");
        Assert.Equal(!music, Constants.isMusicOn);
        Assert.Equal(music ? "0" : "1", PlayerPrefs.GetString("music"));
        Assert.Equal(effect ? "0" : "1", PlayerPrefs.GetString("soundEffect"));
        Player.Program.Run("tap m_btnMusucText");
        Player.Program.Run("tap m_btnSoundText");
        Assert.Equal(music, Constants.isMusicOn);
        Assert.Equal(effect, Constants.isEffectOn);
        Player.Program.Run("tap OptUI/picClose");
    }

    // The handshake offers the game's own ad; the banner shows once its picture is in.
    [Fact]
    public void AdShownAsTheHandshakeSays()
    {
        // The seed's rules give an ad picture: the handshake offers it, and the game showed it on entering the house
        // (the fixture closed it as a user does).
        Assert.True(GameFixture.AdsClosed > 0);
        Assert.Null(AdUi.i);
    }

    // With no social site, feeds go nowhere; the camera button's shot shared on Weibo asks for an account it
    // cannot sign in.
    [Fact]
    public void SharingWithoutASiteSendsNothing()
    {
        IPlatform.IPlat.PublishFeed(IPlatform.FEED_ID_GETDOG, "1");
        // The camera button's shot, shared: Weibo asks to sign in first, and the sign-in is refused.
        GameFixture.AtHome();
        GameFixture.Tap("picCamera");
        GameFixture.Until(() => ScreenShot.InScreenShot() && GameFixture.Showing("b_share"), "the screen shot");
        GameFixture.Tap("b_share");
        GameFixture.Until(() => WeiboUI.i != null && GameFixture.Showing("txt_btnLogin"), "the Weibo sign-in");
        Player.Program.Run("type m_userName someone");
        Player.Program.Run("type m_passworld secret");
        GameFixture.Tap("txt_btnLogin");
        GameFixture.Frames(3);
        Assert.False(Weibo.i.m_bHasLogin);
        Assert.False(PlayerPrefs.HasKey("WEIBO_PASSWORD"));
        GameFixture.Tap("txt_btnCancel");
        GameFixture.Until(() => WeiboUI.i == null, "the sign-in closed");
        GameFixture.Tap("screenShot");
        Assert.False(ScreenShot.InScreenShot());
    }

    // The minute poll sees a new day; the offline cache goes up and is cleared; a kept receipt is resent
    // and, refused, dropped from its DES file.
    [Fact]
    public void BackgroundSync()
    {
        DateTime login = Me.LoginTime;
        Me.LoginTime = DateTime.Now.AddDays(-1);
        PayFileOpt.i.Save("core-receipt", PayFileOpt.PAY_PLAT_IPHONE);
        string payFile = Native.i.rwPath + "data/" + PayFileOpt.PAY_FILE_PREFIX + DataFactory.MyUserId;
        Assert.Contains("core-receipt", CommonUtils.DecryptDES(ReadShared(payFile)));
        CacheMng.i.SaveVal("1", "bd_pos", "core");
        CacheMng.i.SyncData(false);
        GameFixture.Until(() => !CacheMng.i.HasKey("bd_pos"), "the cache sent", 90);
        WaitAndCloseAlert("10029", 90);
        Assert.DoesNotContain("core-receipt", CommonUtils.DecryptDES(ReadShared(payFile)));
        GameFixture.Until(() => Me.LoginTime.Date == DateTime.Today, "the new day", 90);
        Me.LoginTime = login;
    }
}
