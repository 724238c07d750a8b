/*
 * Tests the minigame mode: the lobby where controllers join and pick heroes, the random select
 * that shows and loads a minigame, and the gunslinger, hot potato and magic burger tree minigames.
 * A score manager carries points through these scenes until a winner is shown. Joined gives the
 * usual start by pressing A twice on each controller, once to join and once to ready, which loads
 * the random select. Player and Scores look objects up in whatever scene is current. Tests set
 * controller fields directly, or through Build.Get and Build.Set, to reach each case quickly.
 */
using System.Linq;
using PowerlessHeroes.Example;
using UnityEngine;
using Xunit;

namespace PowerlessHeroes.Tests
{
    public class MinigameTests
    {
        /// <summary>Controllers 1 to n join the lobby and ready up; the random select loads.</summary>
        static Game Joined(int players = 2)
        {
            var game = new Game("menu_characterSelect_minigame");
            var presses = Enumerable.Range(1, players).Select(n => $"press A {n}").ToArray();
            // The first presses join and the second ones ready up. The 0.1 s waits keep the two
            // sets of presses on separate frames.
            game.Run("wait 0.1"); game.Run(presses); game.Run("wait 0.1"); game.Run(presses); game.Run("wait 0.1");
            return game;
        }

        /// <summary>
        /// Single throws unless exactly one controller has that id.
        /// </summary>
        static script_playerController_minigame Player(int id) => Game.FindAll<script_playerController_minigame>().Single(p => p.playerID == id);
        static script_minigame_scoremanager Scores() => GameObject.Find("Score Manager").GetComponent<script_minigame_scoremanager>();

        [Fact]
        public void TheLobbyJoinsChangesHeroesAndWhenAllAreReadyHandsThemToAFreshScoreManager()
        {
            using var game = new Game("menu_characterSelect_minigame");
            // Controller 2 pushes the stick to change hero and then player 1 readies. Player 2 is
            // not ready yet, so the lobby stays.
            game.Run("wait 0.1", "press A 1", "press A 2", "wait 0.1", "axis Vertical 2 1", "wait 0.1", "axis Vertical 2 0", "press A 1", "wait 0.1");
            Assert.Contains("Ready 1: Ready!", game.Run("show"));
            Assert.Equal("Bipod", Game.FindAll<script_playerSelect_character_minigame>().Single(c => c.playerID == 2).heroSelected.name);
            Assert.Equal("menu_characterSelect_minigame", game.Scene);

            game.Run("press A 2", "wait 0.1");
            Assert.Equal("minigame_randomGameSelect", game.Scene);
            // playerActive is indexed by controller number with index 0 unused, so controllers 1
            // and 2 are the joined ones.
            Assert.Equal(new[] { false, true, true, false, false }, Scores().playerActive);
            Assert.Equal("Bipod", Scores().playerHeroes[2].name);
            Assert.Equal(2, GameAssets.Round.playerCount);
        }

        [Fact]
        public void TheRandomSelectShowsAMinigameTheHeadshotsAndScoresThenLoadsIt()
        {
            using var game = Joined();
            var card = Game.Find<script_minigame_randomSelect>().gameImage.sprite;
            // Matches the shown picture to its minigame so the scene loaded 3 s later can be
            // checked.
            var minigame = GameAssets.Minigames.Single(m => m.picture == card);
            string shown = game.Run("show");
            Assert.Contains("Player 1 Score: Score: 0", shown);
            Assert.Contains("Player 3 Score: " + System.Environment.NewLine, shown); // no score for who did not join
            // Neither player changed hero, so player 2's headshot is the first hero's.
            Assert.Same(GameAssets.Heroes[0].headshot, GameObject.Find("Player 2 Headshot").GetComponent<UnityEngine.UI.Image>().sprite);
            game.Run("wait 3");
            Assert.Equal(minigame.sceneName, game.Scene);
        }

        [Fact]
        public void OnlyJoinedPlayersStayTheyMoveDashShootMinigameBulletsThatFlashTheHitPlayerAndReload()
        {
            using var game = Joined();
            // Loads the gunslinger directly, skipping the random select.
            game.Run("load minigame_gunslinger", "wait 0.1");
            Assert.Equal(2, Game.FindAll<script_playerController_minigame>().Length);
            var one = Player(0);
            var two = Player(1);

            Vector3 start = one.transform.position;
            game.Run("axis Vertical 1 1", "wait 0.5", "axis Vertical 1 0");
            Assert.True(one.transform.position.z > start.z + 2f);
            // A left stick click while moving sets knockback above 5.
            game.Run("wait 0.5", "axis Horizontal 1 1", "wait 0.05", "down Left Stick 1", "wait 0.03", "up Left Stick 1", "axis Horizontal 1 0");
            Assert.True(one.knockback > 5f);
            game.Run("wait 1");

            one.transform.position = new Vector3(-3, 0.25f, 0);
            two.transform.position = new Vector3(3, 0.25f, 0);
            two.health = 300f; // survives the shot
            // Aims right for 0.8 s, then one pull fires the single gunslinger bullet.
            game.Run("axis RHorizontal 1 1", "wait 0.8", "axis Right Trigger 1 1", "wait 0.02", "axis Right Trigger 1 0");
            Assert.NotNull(Game.Find<script_minigame_bullet>());
            // Waits one frame at a time until the hit lands, then one more frame for the hit
            // material.
            for (int i = 0; i < 30 && two.health == 300f; i++) game.Run("wait 0.016");
            game.Run("wait 0.016");
            // 300 - 200 = 100 damage from the one bullet.
            Assert.Equal(200f, two.health);
            Assert.Same(two.heroSelected.hit, two.playerSprite.GetComponent<SpriteRenderer>().sharedMaterial);
            Assert.Equal(0, one.ammoInClip);

            one.ammo = 5;
            game.Run("press X 1", "wait 1.1");
            // With 5 in the pool, X leaves 1 in the clip.
            Assert.Equal(1, one.ammoInClip);

            one.usingController = false; // on the keyboard: the axis lock and knockback hold too
            Build.Set(one, "switch_lockX", true);
            start = one.transform.position;
            game.Run("down D", "wait 0.3", "up D");
            // With x locked, D holds x exactly where it was.
            Assert.Equal(start.x, one.transform.position.x);
            one.knockbackDirection = Vector3.forward;
            one.knockback = 10f;
            game.Run("wait 0.1");
            // The knockback still moves player one along z at 10 units a second for 0.1 s.
            Assert.True(one.transform.position.z > start.z + 0.3f);
        }

        [Fact]
        public void InGunslingerEveryoneGetsABulletAnotherWhenAllAreSpentAndTheLastStandingScores()
        {
            using var game = Joined();
            game.Run("load minigame_gunslinger", "wait 0.1");
            var one = Player(0);
            var two = Player(1);
            Assert.Equal(1, one.ammoInClip);
            Assert.Equal(1, two.ammoInClip);

            one.transform.position = new Vector3(-3, 0.25f, 0);
            two.transform.position = new Vector3(3, 0.25f, 5);
            // Player two stands 5 units off along z, so both shots miss.
            game.Run("axis RHorizontal 1 1", "axis RHorizontal 2 -1", "wait 0.3");
            game.Run("axis Right Trigger 1 1", "axis Right Trigger 2 1", "wait 0.02", "axis Right Trigger 1 0", "axis Right Trigger 2 0", "wait 0.1");
            Assert.Equal(1, one.ammoInClip); // both missed: a new bullet each

            two.transform.position = new Vector3(3, 0.25f, 0);
            game.Run("axis Right Trigger 1 1", "wait 0.02", "axis Right Trigger 1 0", "wait 0.3");
            Assert.True(two == null);
            // points is indexed by player id from 0, so player 0 scored.
            Assert.Equal(new[] { 1, 0, 0, 0 }, Scores().points);
            game.Run("wait 3");
            // Three seconds after the win, the random select loads again.
            Assert.Equal("minigame_randomGameSelect", game.Scene);
        }

        [Fact]
        public void InGunslingerTheSurvivorsGetABulletWhenTheyHaveSpentTheirsAfterOneIsOut()
        {
            using var game = Joined(3);
            game.Run("load minigame_gunslinger", "wait 0.1");
            var three = Player(2);
            three.ammoInClip = 0;
            three.health = 0; // out, with no bullet
            game.Run("wait 0.1");
            Assert.True(three == null);
            Player(0).ammoInClip = 0;
            Player(1).ammoInClip = 0;
            game.Run("wait 0.1");
            // Once both survivors have spent their bullets, each gets a new one, even though the
            // third player left with none.
            Assert.Equal(1, Player(0).ammoInClip);
        }

        [Fact]
        public void TheHotPotatoFollowsItsFasterHolderPassesOnABeepsDownAndTheLogicSpawnerStartsTheNextRound()
        {
            using var game = Joined(3);
            game.Run("load minigame_hotPotato", "wait 1.1");
            var bomb = Game.Find<script_minigame_hotpotato_bomb>();
            // Only the bomb's holder has a positive speed boost.
            var holder = Game.FindAll<script_playerController_minigame>().Single(p => p.access_speedBoost > 0);
            // The bomb sits at its holder's position plus bombOffset.
            Assert.Equal(holder.transform.position + bomb.bombOffset, bomb.transform.position);

            var other = Game.FindAll<script_playerController_minigame>().First(p => p != holder);
            other.transform.position = holder.transform.position + new Vector3(1, 0, 0);
            // The holder presses A with another player 1 unit away: the bomb and the boost of 3
            // pass to that player.
            game.Run($"press A {holder.playerID + 1}", "wait 0.05");
            Assert.Equal(3f, other.access_speedBoost);
            Assert.Equal(0f, holder.access_speedBoost);
            bomb.beepSound.Stop();
            // Waits a sixth of timeRemaining plus 0.05 s. With 6 s left, for example, that is 1.05
            // s.
            game.Run($"wait {bomb.timeRemaining / 6 + 0.05f}");
            Assert.True(bomb.beepSound.isPlaying); // beeps again within a sixth of the time left

            game.Run("wait 8.2");
            // The bomb goes off on its new holder, and that player and the bomb are removed. A new
            // bomb then starts a round for the 2 players left.
            Assert.True(other == null);
            Assert.True(bomb == null);
            Assert.NotNull(Game.Find<script_minigame_hotpotato_bomb>()); // the next round
            Assert.Equal(2, Game.FindAll<script_playerController_minigame>().Length);
        }

        [Fact]
        public void InMagicBurgerTreeMashingARaisesThePileAndTheFirstToTheWinningScoreScores()
        {
            using var game = Joined();
            game.Run("load minigame_magicBurgerTree", "wait 0.1");
            var pile = GameObject.Find("Cash Pile 1");
            for (int i = 0; i < 10; i++) game.Run("press A 1", "wait 0.02");
            // -1 + 3 * 10 / 20 = 0.5: ten of twenty presses lift the pile half of its 3 units from
            // -1.
            Assert.Equal(-1f + 3f * 10 / 20, pile.transform.position.y, 3);
            for (int i = 0; i < 10; i++) game.Run("press A 1", "wait 0.02");
            game.Run("wait 0.1");
            // Twenty presses reach the winning score and player 0 gets the point.
            Assert.Equal(new[] { 1, 0, 0, 0 }, Scores().points);
        }

        [Fact]
        public void InMagicBurgerTreeTheWinnerScoresWhateverOrderThePlayersAreFoundIn()
        {
            using var game = Joined(3);
            game.Run("load minigame_magicBurgerTree", "wait 0.1");
            var tree = Game.Find<script_minigame_magicBurgerTree>();
            var found = (script_playerController_minigame[])Build.Get(tree, "playerScriptList");
            Build.Set(tree, "playerScriptList", found.Skip(1).Append(found[0]).ToArray()); // the tag search's order is not the ids'
            // Player 1 still wins with its script moved to the end of the list.
            for (int i = 0; i < 20; i++) game.Run("press A 1", "wait 0.02");
            game.Run("wait 0.1");
            Assert.Equal(new[] { 1, 0, 0, 0 }, Scores().points);
        }

        [Fact]
        public void AtTheScoreLimitTheWinnerShowsWithTheHeroHeadshotThenTheLobbyLoads()
        {
            using var game = Joined();
            // Player id 1 starts with a point, so winning this round reaches the score limit.
            Scores().GivePlayerPoint(1);
            game.Run("load minigame_magicBurgerTree", "wait 0.1");
            for (int i = 0; i < 20; i++) game.Run("press A 2", "wait 0.02");
            game.Run("wait 3.1");
            Assert.Equal("minigame_displayWinner", game.Scene);
            Assert.Contains("Winner Name: Player 2 Wins!", game.Run("show"));
            // Player 2 kept the first hero, so that hero's headshot is shown.
            Assert.Same(GameAssets.Heroes[0].headshot, GameObject.Find("Winner Headshot").GetComponent<UnityEngine.UI.Image>().sprite);
            game.Run("wait 5");
            Assert.Equal("menu_characterSelect_minigame", game.Scene);
        }
    }
}
