/*
 * Drives the map select scene with scripted controller input and checks what it shows and loads.
 * The D-pad steps one map at a time, A writes the shown map's planet info and loads that map, B
 * returns to the hub, and input during the opening fade is ignored.
 */
using Xunit;

namespace PowerlessHeroes.Tests
{
    public class MapSelectTests
    {
        [Fact]
        public void DpadUpShowsTheNextMapAndAWritesItsPlanetAndLoadsIt()
        {
            using var game = new Game("map_mapSelect");
            // The 1.5 s wait lets the fade-in finish. The D-pad is held for 0.2 s and then
            // released, so this moves one map up from the first.
            string shown = game.Run("wait 1.5", "axis Dpad Vertical 1 1", "wait 0.2", "axis Dpad Vertical 1 0", "show");
            Assert.Contains("Map Name: Toxic Outpost", shown);
            Assert.Contains("Map Description: An abandoned outpost", shown);

            // The 2 s wait covers the fade out before the scene changes.
            game.Run("press A 1", "wait 2");
            Assert.Equal("map_toxicOutpost", game.Scene);
            Assert.Contains("\"planetID\":1", game.ReadData("launchSequence_planetInfo"));
        }

        [Fact]
        public void TheDpadMovesOneMapAPressAndAPressedWhileFadingIsIgnored()
        {
            using var game = new Game("map_mapSelect");
            game.Run("wait 0.1", "press A 1", "wait 2"); // during the fade-in
            Assert.Equal("map_mapSelect", game.Scene);
            Assert.Equal(0f, UnityEngine.GameObject.Find("Fade To Black").GetComponent<UnityEngine.UI.Image>().color.a);

            game.Run("axis Dpad Vertical 1 1", "wait 0.016", "axis Dpad Vertical 1 0", "wait 0.1"); // released on the next frame
            // Up and then down lands back on the first map, which shows the one-frame press moved
            // exactly one map.
            game.Run("axis Dpad Vertical 1 -1", "wait 0.2", "axis Dpad Vertical 1 0");
            Assert.Contains("Map Name: Shooting Range", game.Run("show"));
        }

        [Fact]
        public void BGoesBackToTheHub()
        {
            using var game = new Game("map_mapSelect");
            game.Run("wait 1.5", "press B 1", "wait 2");
            Assert.Equal("map_hub", game.Scene);
        }
    }
}
