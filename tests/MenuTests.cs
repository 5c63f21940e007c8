/*
 * Drives the menu scenes through GameTest command strings and checks the results: the consent
 * dialog and its stored answer, the exit dialog's ad link, level selection and the mount shop.
 * Each test passes commands to Run, which returns text that the asserts search for tagged lines
 * such as ads, url and store entries. The tests then inspect scene objects found by name or type.
 * Scene changes are checked through Application.loadedLevel after short waits, so those waits must
 * stay in the command lists.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void ConsentNoAsksAgainYesIsRemembered()
        {
            // On a fresh start the dialog shows, and answering No still initializes ads, with
            // consent false.
            Assert.True(Named("ConsentDialog").activeSelf);
            string said = Run("call ConsentScript.No");
            Assert.Contains("[ads] initialize, consent False", said);
            Assert.False(Named("ConsentDialog").activeSelf);

            // Reloading scene 0 shows the dialog again, so a No answer is not kept.
            Run("load 0");
            Assert.True(Named("ConsentDialog").activeSelf);
            Assert.Contains("[ads] initialize, consent True", Run("call ConsentScript.Yes"));
            // A Yes answer stores IsFirsttime as 1 and sets the banner's m_consent flag.
            Assert.Equal(1, PlayerPrefs.GetInt("IsFirsttime"));
            Assert.True(AdmobBigBannerAd.Instance.m_consent);

            // After a Yes, the next load skips the dialog and initializes ads with consent true at
            // once, and each policy call logs its own url line.
            said = Run("load 0", "call ConsentScript.openPrivacyPolicy", "call ConsentScript.openTermPolicy");
            Assert.False(Named("ConsentDialog").activeSelf);
            Assert.Contains("[ads] initialize, consent True", said);
            Assert.Contains("[url] open https://www.studio.example/privacy-policy.html", said);
            Assert.Contains("[url] open https://www.studio.example/terms.html", said);
        }

        [Fact]
        public void ExitDialogOpensTheAdItShows()
        {
            Run("load 1", "setactive ExitDialog 1");
            ExitDialog dialog = Find<ExitDialog>();
            // The dialog's image sprite picks out which entry of adsArray is on screen, and the
            // click must open that same entry's _url.
            Ads shown = System.Array.Find(dialog.adsArray, a => a._image == dialog._adsImage.sprite);
            Assert.NotNull(shown);
            Assert.Contains("[url] open " + shown._url, Run("call ExitDialog.OnAdsButtonClick"));
        }

        [Fact]
        public void LevelSelectionLocksPlaysBacksAndQuits()
        {
            // With Level at 2, the first two buttons are interactable and the third is locked; the
            // InApp call logs an interstitial and a failed purchase.
            PlayerPrefs.SetInt("Level", 2);
            string said = Run("load 2", "call LevelSelect.InApp 1");
            Assert.Contains("[ads] interstitial 1", said);
            Assert.Contains("[store] purchase 1 failed", said);
            Assert.Equal(new[] { true, true, false }, Find<LevelSelect>().LevelButtons.ConvertAll(b => b.interactable));

            // PlayLevel 2 loads scene 3 and stores 2 as CurrentLevel, and the wait comes before
            // the loadedLevel check.
            Run("call LevelSelect.PlayLevel 2", "wait 0.02");
            Assert.Equal(3, Application.loadedLevel);
            Assert.Equal(2, GameManager.Instance.CurrentLevel);

            Run("load 2", "call LevelSelect.BackBtn", "wait 0.02");
            Assert.Equal(1, Application.loadedLevel);
            Run("load 2", "call LevelSelect.GameQuit");
            Assert.True(Engine.quitRequested);
        }

        [Fact]
        public void MountShopWrapsRefusesAndSells()
        {
            // LeftFun from the first mount wraps round to index 2, a locked mount priced 1000
            // whose play button is disabled.
            Run("load 3", "call BusSelection.LeftFun");
            BusSelection shop = Find<BusSelection>();
            Assert.Equal(2, shop.activeObjectIdx);
            Assert.Equal("1000", shop.price.text);
            Assert.True(shop.lockImage.activeSelf);
            Assert.False(shop.playButton.GetComponent<Button>().interactable);

            // Buying without enough coins logs a refusal and leaves Vehicle3 at 0, and selecting a
            // locked mount is refused too.
            Assert.Contains("yOU DON HAVE ENOUGH  CASH", Run("call BusSelection.BuyButton"));
            Assert.Equal(0, PlayerPrefs.GetInt("Vehicle3"));
            Assert.Contains("Please Buy the Horse first", Run("call BusSelection.SelectVehicle"));

            // With 600 coins, two RightFun steps go 2 to 0 to 1, and buying mount 1 costs 500,
            // which leaves 100 and sets Vehicle2 to 1.
            Preferences.Instance.Coins = 600;
            Run("call BusSelection.RightFun", "call BusSelection.RightFun", "call BusSelection.BuyButton");
            Assert.Equal(1, shop.activeObjectIdx);
            Assert.Equal(100, Preferences.Instance.Coins);
            Assert.Equal(1, PlayerPrefs.GetInt("Vehicle2"));
            Assert.Equal("Owned", shop.price.text);
            Assert.True(shop.specs[1].activeSelf && !shop.specs[0].activeSelf);
            Assert.Contains("[store] purchase 4 failed", Run("call BusSelection.InApp 4"));

            // Two seconds later the camera has moved within 20 units of the bought mount.
            Run("wait 2");
            Assert.True(Vector3.Distance(Camera.main.transform.position, shop.buses[1].transform.position) < 20);

            // Selecting an owned mount loads scene 4, and BackButton from scene 3 returns to scene
            // 2.
            Run("call BusSelection.SelectVehicle", "wait 0.1");
            Assert.Equal(4, Application.loadedLevel);
            Run("load 3", "call BusSelection.BackButton", "wait 0.02");
            Assert.Equal(2, Application.loadedLevel);
        }
    }
}
