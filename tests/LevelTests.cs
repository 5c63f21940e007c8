/*
 * Walks the GamePlay level flow through LevelManager: starting paused behind the instruction
 * panel, the tutorial fallback, the countdown and loss at zero, winning and unlocking, pausing and
 * menus, revival by rewarded video, the leaderboard and the cinematic. Each test sets GameManager
 * fields or PlayerPrefs first, loads scene 4 with the load command or Play, then calls
 * LevelManager methods and lets time pass with waits. Ad and social lines are looked for in the
 * log text that Run returns.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelTests : GameTest
    {
        static LevelManager Manager => LevelManager.Instance;

        [Fact]
        public void LevelStartsPausedBehindItsInstruction()
        {
            PlayerPrefs.SetInt("Vehicle2", 1);
            GameManager.Instance.CurrentLevel = 2;
            GameManager.Instance.SessionStatus = 1;
            Run("load 4");
            Assert.Equal(2, Manager.Current);
            Assert.Equal("Mount2", Named("Body").GetComponent<SkinnedMeshRenderer>().materials[0].name);
            Assert.True(Named("InstructionPanel").activeSelf);
            // Levels is zero-based, so level 2's instruction and spawn point come from index 1.
            Assert.Equal(Manager.Levels[1].Instruction, Manager.Game_Elements.InstructionText.text);
            // At timeScale 0 the stub's deltaTime is 0, so game time stands still until
            // HideInstruction restores 1.
            Assert.Equal(0, Time.timeScale);
            Assert.True(AudioListener.pause);
            Assert.True(Named("Level2").activeSelf && !Named("Level1").activeSelf);
            Assert.Equal(1, Manager.Objectives);
            Assert.True(Named("Timer").activeSelf);
            Assert.False(Named("Tutorial").activeSelf);
            Assert.Equal(Manager.Levels[1].SpawnPoint.position, Manager.PlayerMain.transform.position);

            Run("call LevelManager.HideInstruction");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Named("InstructionPanel").activeSelf);
        }

        [Fact]
        public void WithoutAChosenLevelStartLevelPlaysWithItsTutorial()
        {
            // SessionStatus keeps the 0 set by GameTest, so no level counts as chosen and level 1
            // starts whatever CurrentLevel says.
            GameManager.Instance.CurrentLevel = 3;
            Run("load 4");
            Assert.Equal(1, Manager.Current);
            Assert.True(Named("Tutorial").activeSelf);
            Assert.False(Named("Timer").activeSelf);
            PlayerPrefs.SetInt("TutorialDone", 1);
            Run("load 4");
            Assert.False(Named("Tutorial").activeSelf);
        }

        [Fact]
        public void TimerCountsDownTurnsRedAndLosesAtZero()
        {
            Play(2);
            Run("wait 1");
            Assert.Equal("01:28", Manager.Game_Elements.Timer_txt.text);
            // Setting LevelTime to 16 skips ahead, so one more second reaches 00:15, where the
            // text is red and the countdown sound on.
            Manager.LevelTime = 16;
            Run("wait 1");
            Assert.Equal("00:15", Manager.Game_Elements.Timer_txt.text);
            Assert.Equal(Color.red, Manager.Game_Elements.Timer_txt.color);
            Assert.True(Named("CountDownSFX").activeSelf);

            Run("wait 15");
            Assert.Equal("00:00", Manager.Game_Elements.Timer_txt.text);
            Assert.Equal("Loose", GameManager.Instance.GameStatus);
            Assert.False(Named("CountDownSFX").activeSelf);
            Assert.Equal("LevelFailed", Manager.SFX_Elements.FXAudioSource.lastPlayed.name);
            Assert.False(Named("LevelFailed").activeSelf);
            // The failed panel waits two seconds after the loss, so the ad line shows up in the
            // text of this wait.
            string said = Run("wait 2");
            Assert.True(Named("LevelFailed").activeSelf);
            Assert.Contains("[ads] interstitial 3", said);
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void WinPaysOnceUnlocksTheNextLevelAndShowsTheResult()
        {
            Play(1);
            Assert.Equal(1, Preferences.Instance.Level);
            // level_Complete is called twice at once and again after the panel shows, yet Coins
            // reaches only 100 and Level 2, so the win pays once.
            Run("call LevelManager.level_Complete", "call LevelManager.level_Complete");
            Assert.Equal("LevelComplete", Manager.SFX_Elements.FXAudioSource.lastPlayed.name);
            Assert.False(Named("BackgroundSFX").activeSelf);
            string said = Run("wait 2", "call LevelManager.level_Complete", "wait 3");
            Assert.True(Named("LevelComplete").activeSelf);
            Assert.Equal(2, Preferences.Instance.Level);
            Assert.Equal(100, Preferences.Instance.Coins);
            Assert.Equal("100", Manager.coinsText.text);
            Assert.Contains("[ads] interstitial 4", said);
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void OnlyBeatingTheHighestLevelUnlocksAndTheLastLevelEndsTheGame()
        {
            // Level 3 is already unlocked, so winning level 2 leaves it at 3; RemoveAds is set,
            // and no interstitial line shows afterwards.
            PlayerPrefs.SetInt("Level", 3);
            PlayerPrefs.SetInt("RemoveAds", 1);
            Play(2);
            Run("call LevelManager.level_Complete", "wait 2");
            Assert.Equal(3, Preferences.Instance.Level);

            // NextLevel goes from the reloaded level 2 to level 3, and the 7-second wait lets that
            // scene change finish before the instruction is hidden.
            string said = Run("load 4", "call LevelManager.NextLevel", "wait 7", "call LevelManager.HideInstruction");
            Assert.Equal(3, Manager.Current);
            Assert.DoesNotContain("[ads] interstitial 7", said);
            said = Run("call LevelManager.level_Complete", "wait 2");
            Assert.True(Named("FinalComplete").activeSelf);
            Assert.False(Named("LevelComplete").activeSelf);
            Assert.Equal(3, Preferences.Instance.Level);
            Assert.DoesNotContain("interstitial", said);
            Run("call LevelManager.NextLevel", "wait 7");
            Assert.Equal(3, Manager.Current);
        }

        [Fact]
        public void PauseResumeRetryAndMenus()
        {
            Play(1);
            Assert.Contains("[ads] interstitial 2", Run("call LevelManager.PauseGame"));
            Assert.Equal(0, Time.timeScale);
            Assert.True(AudioListener.pause);
            Run("call LevelManager.ResumeGame");
            Assert.Equal(1, Time.timeScale);
            Assert.False(AudioListener.pause);
            Run("call LevelManager.ShowInstruction Hold");
            Assert.Equal("Hold", Manager.Game_Elements.InstructionText.text);

            // The loading screen is still up after 6.9 seconds and gone 0.2 seconds later, so
            // scene changes here take about 7 seconds.
            Run("call LevelManager.RetryLevel", "wait 6.9");
            Assert.True(Named("LoadingScreen").activeSelf);
            Run("wait 0.2");
            Assert.False(Named("LoadingScreen").activeSelf);
            Assert.Equal(4, Application.loadedLevel);

            // LevelManager's MainMenu lands in scene 2, while DilogsScript's lands in scene 1
            // further down.
            Run("call LevelManager.MainMenu", "wait 7.1");
            Assert.Equal(2, Application.loadedLevel);

            Play(1);
            // DilogsScript's buttons act within one 0.02-second frame; after NextLevel reached
            // level 2, RetryLevel replays level 2.
            Run("call DilogsScript.NextLevel", "wait 0.02");
            Assert.Equal(2, Manager.Current);
            Run("call DilogsScript.RetryLevel", "wait 0.02");
            Assert.Equal(2, Manager.Current);
            Run("call DilogsScript.MainMenu", "wait 0.02");
            Assert.Equal(1, Application.loadedLevel);
        }

        [Fact]
        public void RevivedLevelPlaysOnToItsEnd()
        {
            Play(2);
            // One second of LevelTime runs out quickly, and after the failed panel's two-second
            // delay the panel is up by the 4-second mark.
            Manager.LevelTime = 1;
            Run("wait 4");
            Assert.True(Named("LevelFailed").activeSelf);

            Run("call LevelManager.showRewardedVideo");
            Assert.False(Named("LevelFailed").activeSelf);
            // Precision 0 rounds LevelTime to a whole number before comparing with 120.
            Assert.Equal(120, Manager.LevelTime, 0);
            Assert.Equal(1, Time.timeScale);
            Run("wait 1.5");
            // 120 less 1.5 seconds is 118.5, which shows as 01:58, so the text drops the fraction.
            Assert.Equal("01:58", Manager.Game_Elements.Timer_txt.text);

            Run("call LevelManager.level_Complete", "wait 2");
            Assert.True(Named("LevelComplete").activeSelf);

            // Lost in robot form, with the creature's listener away, the level revives all the same.
            Play(1);
            // After ChangeToCarTransfomer 1 has had 1.1 seconds, the level is failed by a direct
            // call rather than by the timer, and the panel is given 2.1 seconds.
            Run("wait 3.1", "call Character.ChangeToCarTransfomer 1", "wait 1.1", "call LevelManager.level_Failed", "wait 2.1");
            Run("call LevelManager.showRewardedVideo");
            Assert.False(Named("LevelFailed").activeSelf);
        }

        [Fact]
        public void LeaderboardShowsTheSignInStandIn()
        {
            Play(1);
            Assert.Equal("", Run("call LevelManager.OnAddScoreToLeaderBorad"));
            Assert.Contains("[social] leaderboard: nobody is signed in", Run("call LevelManager.OnShowLeaderBoard"));
        }

        [Fact]
        public void CinematicStartsAtTheLevelsPointAndSkipEndsIt()
        {
            Play(2);
            Run("call LevelManager.StopGamePlay", "wait 0.1");
            Assert.True(Named("Cinematics").activeSelf);
            Assert.False(Find<Canvas>().enabled);
            Assert.False(Named("CameraRig").activeSelf);
            // The shared cinematic point is moved onto level 2's own point.
            Assert.Equal(Named("CinematicPoint2").transform.position, Named("CinematicPoint").transform.position);
            Assert.Equal("IntroScene", Named("CinematicCamera").GetComponent<Animator>().state);

            // Skip takes effect within a single frame.
            Run("call Cinematic.Skip", "wait 0.02");
            Assert.False(Named("Cinematics").activeSelf);
            Assert.True(Find<Canvas>().enabled);
            Assert.True(Named("CameraRig").activeSelf);
        }
    }
}
