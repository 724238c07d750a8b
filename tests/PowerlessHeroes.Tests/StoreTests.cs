using System.Linq;
using PowerlessHeroes.Example;
using UnityEngine;
using Xunit;

namespace PowerlessHeroes.Tests
{
    /// <summary>The store ship lands on "Player Spawn", where the players stand.</summary>
    public class StoreTests
    {
        static string[] Hold(string button, float seconds) => new[] { $"down {button}", $"wait {seconds}", $"up {button}", "wait 0.05" };
        static string[] Stick(string axis, int value) => new[] { $"axis {axis} {value}", "wait 0.05", $"axis {axis} 0", "wait 0.05" };

        [Fact]
        public void TheStoreAndItsPromptShowOnlyInTheIntermissionAndWithinReach()
        {
            using var game = new Game("map_shootingRange");
            game.Run(Map.Landed);
            var store = Game.Find<script_store>();
            var prompt = Game.Find<Globals>().store_openControls[0];
            Assert.True(store.storeObject.activeSelf && store.indicator.activeSelf);
            Assert.True(prompt.activeSelf);

            game.Run("axis Horizontal 1 1", "wait 0.5", "axis Horizontal 1 0", "wait 0.05");
            Assert.False(prompt.activeSelf);

            game.Run(Map.SkipIntermission, "wait 0.1");
            Assert.False(store.storeObject.activeSelf || store.indicator.activeSelf);
        }

        [Fact]
        public void AOpensTheWeaponStoreTheSticksBrowseItBClosesItAndANewWaveClosesIt()
        {
            using var game = new Game("map_shootingRange");
            game.Run(Map.Landed, "press A 1", "wait 0.1");
            var globals = Game.Find<Globals>();
            Assert.True(GameObject.Find("Store Controls") != null);
            Assert.True(((AudioSource)Build.Get(Game.Find<script_musicControl>(), "storeMusic")).isPlaying);
            string shown = game.Run("show");
            Assert.Contains("Store Category: Pistols", shown);
            Assert.Contains("Store Row 1 Selected: >", shown);
            Assert.Contains("Store Purchase Bar: Snub Nose    <color=#5EFF3D>$100.00", shown);

            game.Run(Stick("Horizontal 1", 1)); game.Run(Stick("Vertical 1", -1));
            shown = game.Run("show");
            Assert.Contains("Store Category: Shotguns", shown);
            Assert.Contains("Store Row 2 Selected: >", shown);
            Assert.Contains("Store Stats Left: Damage: 28 x 8 | Clip: 2", shown);
            Assert.Contains("Store Balance: Balance: $0.00", shown);

            game.Run("press B 1", "wait 0.1");
            Assert.False(globals.store_open[0]);
            Assert.DoesNotContain("Store Category", game.Run("show"));

            game.Run("press A 1", "wait 0.1", Map.SkipIntermission, "wait 0.1");
            Assert.False(globals.store_open[0]);
            Assert.DoesNotContain("Store Category", game.Run("show"));
        }

        [Fact]
        public void HoldingABuysTheWeaponIntoAnEmptySlotWhenThePlayerHasThePrice()
        {
            using var game = new Game("map_shootingRange", telemetry: true);
            var globals = Game.Find<Globals>();
            game.Run(Map.Landed, "press Y 1", "press A 1", "wait 0.1");
            Assert.Contains("Store Purchase Bar: Not Enough Money!", game.Run("down A 1", "wait 0.5", "show"));
            Assert.Contains("Store Purchase Bar: Slot Full! Sell Weapon First!", game.Run("up A 1", "press B 1", "press Y 1", "press Return", "press A 1", "wait 0.05", "down A 1", "wait 0.5", "show"));

            game.Run("up A 1", "press B 1", "press Y 1", "press A 1", "wait 0.05");
            Assert.Equal(1, globals.player_weaponInventorySelected[0]);
            game.Run(Hold("A 1", 2.1f));
            Assert.Equal("Snub Nose", globals.player_weaponInventory[0, 1].name);
            Assert.Equal(99999f - 100f, globals.player_cash[0]);
            Assert.True(globals.playerController[0].audioSource_purchaseWeapon.isPlaying);

            game.Run("press B 1", "wait 0.1");
            game.AwaitSession();
            globals.sceneManage_goToCharacterSelect(); // posts the purchases
            for (int i = 0; i < 100 && game.Telemetry.Received.Count < 2; i++) System.Threading.Thread.Sleep(20);
            Assert.Contains(game.Telemetry.Received, r => r.route == "/submit_purchases" && r.payload == "{\"weapons\":[{\"name\":\"Snub Nose\",\"wave_purchased\":1,\"cheated\":true}]}");
        }

        [Fact]
        public void HoldingXSellsTheSelectedSlotsWeaponForItsPriceOverTheCashBackMultiplier()
        {
            using var game = new Game("map_shootingRange");
            var globals = Game.Find<Globals>();
            game.Run(Map.Landed, "press Y 1", "press A 1", "wait 0.1");
            Assert.Contains("Store Purchase Bar: Slot Empty Nothing To Sell!", game.Run("down X 1", "wait 0.5", "show"));
            game.Run("up X 1", "press B 1", "press Y 1", "press A 1");

            globals.playerController[0].recieveWeapon(GameAssets.Weapons.First(w => w.name == "Revolver"));
            game.Run(Hold("X 1", 2.1f));
            Assert.Same(GameAssets.Weapons[0], globals.player_weaponInventory[0, 0]);
            Assert.Equal(200f / 2f, globals.player_cash[0]);
        }

        [Fact]
        public void TheRightBumperBuysAmmoAtDoubleThePriceInAWave()
        {
            using var game = new Game("map_shootingRange");
            var globals = Game.Find<Globals>();
            game.Run(Map.Landed, "press Return", "press Y 1", "press A 1", "axis Horizontal 1 1", "wait 0.05", "axis Horizontal 1 0");
            game.Run(Hold("A 1", 2.1f));
            game.Run("press B 1", "wait 0.1"); // a shotgun (Pump Action) in slot 2

            game.Run("press Right Bumper 1", "wait 0.05");
            Assert.Equal(12, globals.player_ammo[0, 0]);
            Assert.Equal(99999f - 350f - 50f, globals.player_cash[0]);

            var purchaseDuringWave = (GameObject)Build.Get(globals, "hud_purchaseAmmoDuringWave");
            Assert.False(purchaseDuringWave.activeSelf);
            game.Run(Map.SkipIntermission, "wait 0.1");
            Assert.True(purchaseDuringWave.activeSelf);
            game.Run("press Right Bumper 1", "wait 0.05");
            Assert.Equal(24, globals.player_ammo[0, 0]);
            Assert.Equal(99999f - 350f - 150f, globals.player_cash[0]);
        }

        [Fact]
        public void YNearTheStoreInTheIntermissionRestoresHealthForAHundred()
        {
            using var game = new Game("map_shootingRange");
            var globals = Game.Find<Globals>();
            game.Run(Map.Landed, "press Return");
            globals.player_health[0] = 30f;
            game.Run("press Y 1", "wait 0.05");
            Assert.Equal(100f, globals.player_health[0]);
            Assert.Equal(99999f - 100f, globals.player_cash[0]);
        }

        [Fact]
        public void XNearTheStoreOpensTheWeaponUpgradeMenuAndBClosesIt()
        {
            using var game = new Game("map_shootingRange");
            game.Run(Map.Landed, "press X 1", "wait 0.05");
            var menu = (GameObject[])Build.Get(Game.Find<Globals>(), "weaponUpgradeUI_object");
            Assert.True(menu[0].activeSelf);
            game.Run("press B 1", "wait 0.05");
            Assert.False(menu[0].activeSelf);
        }
    }
}
