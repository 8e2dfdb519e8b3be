/*
 * Checks the main-menu scene a new Play opens in: panels switched by MenuManager and
 * LevelSelection clicks, saved prefs, time scale, and the [android], [url], [scene] and [quit]
 * lines the host prints. Each test uses a fresh temp folder; the last passes its folder to a
 * second Play to see what a new run reads back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main-menu jobs, through the MainMenu scene as the host builds it.</summary>
public class MenuTests
{
    [Fact]
    public void StartShowsMenuMusicSavedCashAndSwitchesOn()
    {
        var g = Play.With("TotalCash=750");
        // By 0.1 s the menu plays its music, shows the saved 750 in both cash labels, saves music
        // and sound as on, and sets 60 fps with vsync off.
        g.Do("wait 0.1");
        Assert.True(g.Active("MenuPanel"));
        Assert.True(g.Get<AudioSource>("BackgroundMusic").isPlaying);
        Assert.Equal("750", g.Text("TotalCash1"));
        Assert.Equal("750", g.Text("TotalCash2"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsMusicAuio"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsSoundAuio"));
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
    }

    [Fact]
    public void SettingsFlipMusicAndSoundBothWays()
    {
        var g = new Play();
        Assert.Contains("[android] settingGame", g.Do("click MenuManager.OnClickSetting"));
        Assert.True(g.Active("SettingPanel"));
        // Each click flips its pref between 1 and 0 and swaps its button's sprite, so two rounds
        // end with both back on.
        g.Do("click MenuManager.OnClickMusic", "click MenuManager.OnClickSound");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("IsMusicAuio"), PlayerPrefs.GetInt("IsSoundAuio")));
        Assert.Equal("music_off", g.Get<Image>("MusicButton").sprite.name);
        Assert.Equal("sound_off", g.Get<Image>("SoundButton").sprite.name);
        g.Do("click MenuManager.OnClickMusic", "click MenuManager.OnClickSound");
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("IsMusicAuio"), PlayerPrefs.GetInt("IsSoundAuio")));
        Assert.Equal("music_on", g.Get<Image>("MusicButton").sprite.name);
        Assert.Equal("sound_on", g.Get<Image>("SoundButton").sprite.name);
        g.Do("click MenuManager.ShowMenu");
        Assert.True(g.Active("MenuPanel"));
        Assert.False(g.Active("SettingPanel"));
    }

    [Fact]
    public void PlayShowsLoadingThenTheStoreWithItsDialogueHidden()
    {
        var g = new Play();
        Assert.Contains("[android] playGame", g.Do("click MenuManager.OnclickPlay"));
        Assert.True(g.Active("LoadingPanel"));
        // The store opens between 1.4 and 1.6 s after Play, with its dialogue hidden but set as
        // StoreElements' _DialoguePanel.
        g.Do("wait 1.4");
        Assert.False(g.Active("StorePanel"));
        g.Do("wait 0.2");
        Assert.True(g.Active("StorePanel"));
        Assert.True(g.Active("StoreElements"));
        Assert.False(g.Active("StoreDialogue"));
        Assert.Contains("_DialoguePanel=StoreDialogue", g.Do("state StoreElements"));
        Assert.False(g.Active("LoadingPanel"));
    }

    [Fact]
    public void CityChoiceNeedsACityThenLoadsGamePlayWithIt()
    {
        var g = new Play();
        g.Do("click MenuManager.ShowLevelSelection");
        Assert.True(g.Active("LevelSelectionPanel"));
        Assert.DoesNotContain(true, new[] { 1, 2, 3, 4 }.Select(i => g["City" + i].activeSelf));
        // No city is highlighted yet, so Next only shows a hint, which is gone by 3.1 s with no
        // scene loaded.
        g.Do("click LevelSelection.OnClickNext");
        Assert.Equal("请先选择出发城市", g.Text("DialogueText"));
        Assert.DoesNotContain("[scene]", g.Do("wait 3.1"));
        Assert.False(g.Active("Dialogue"));
        g.Do("click LevelSelection.onClickBack");
        Assert.True(g.Active("StorePanel"));
        g.Do("click MenuManager.ShowLevelSelection", "click LevelSelection.onClickLevel 2");
        Assert.Equal(new[] { false, true, false, false }, new[] { 1, 2, 3, 4 }.Select(i => g["City" + i].activeSelf));
        // With city 2 picked only City2 is highlighted; Next loads GamePlay between 3.9 and 4.1 s
        // and saves CurrentLevel 2.
        g.Do("click LevelSelection.OnClickNext");
        Assert.True(g.Active("LoadingPanel"));
        Assert.DoesNotContain("[scene]", g.Do("wait 3.9"));
        Assert.Contains("[scene] GamePlay", g.Do("wait 0.2"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void QuitAsksOnceStopsTimeAndEnds()
    {
        var g = new Play();
        // A second ShowQuit still leaves the quit panel up, the menu hidden and time stopped; NO
        // undoes all three, and after YES prints [quit] the host's Execute returns false for
        // further commands.
        g.Do("click MenuManager.ShowQuit", "click MenuManager.ShowQuit");
        Assert.True(g.Active("QuitPanel"));
        Assert.False(g.Active("MenuPanel"));
        Assert.Equal(0, Time.timeScale);
        g.Do("click MenuManager.OnClickNO");
        Assert.True(g.Active("MenuPanel"));
        Assert.False(g.Active("QuitPanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("[android] quitGame", g.Do("click MenuManager.quitGame"));
        Assert.Contains("[quit]", g.Do("click MenuManager.OnClickYES"));
        Assert.False(g.Host.Execute("wait 1"));
    }

    [Fact]
    public void LinksOpenTheStorePages()
    {
        var printed = new Play().Do("click MenuManager.OnClickRateUs", "click MenuManager.OnClickMoreGames");
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.example.busdrive", printed);
        Assert.Contains("[url] https://play.google.com/store/apps/developer?id=Example+Studio", printed);
    }

    [Fact]
    public void AddCashShowsAndCancelHidesTheVideoOffer()
    {
        var g = new Play();
        g.Do("click MenuManager.OnClickAddCash");
        Assert.True(g.Active("WatchVideo"));
        g.Do("click MenuManager.OnClickCancel");
        Assert.False(g.Active("WatchVideo"));
    }

    [Fact]
    public void ShareSendsThePlainTextIntent()
    {
        // Share prints one SEND intent with a subject and the store link as plain text.
        var printed = new Play().Do("click SocialMedia_Sharing.ShareOnAllAppsInstalled");
        Assert.Contains("[android] startActivity Intent { act=android.intent.action.SEND typ=text/plain extras={"
            + "android.intent.extra.SUBJECT=Coach driving game, "
            + "android.intent.extra.TEXT=https://play.google.com/store/apps/details?id=com.example.busdrive} }", printed);
    }

    [Fact]
    public void SavedCashAndSwitchesAreShownByTheNextRun()
    {
        var first = new Play();
        // Music off and cash put straight into PlayerPrefs are, after a 0.1 s wait, what a second
        // Play on the same folder shows, with sound still on.
        first.Do("click MenuManager.OnClickMusic");
        PlayerPrefs.SetInt("TotalCash", 640);
        first.Do("wait 0.1");
        var next = new Play(first.Folder);
        next.Do("wait 0.1");
        Assert.Equal("640", next.Text("TotalCash1"));
        Assert.Equal("music_off", next.Get<Image>("MusicButton").sprite.name);
        Assert.Equal("sound_on", next.Get<Image>("SoundButton").sprite.name);
    }
}
