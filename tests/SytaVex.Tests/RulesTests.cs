/*
 * Checks the rules those features rest on: park purchase gates, visitor limits, affordable
 * characters, ranking suffixes, level-driven platform, beam and opponent settings, turn angles,
 * JSON wrappers and saved counters. The helpers start a seeded game, enter the park, find a tile
 * by coordinates and read and dismiss an alert, so each test can call game methods directly and
 * assert on the resulting message or saved value.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SytaVex.Tests
{
    /// <summary>
    /// The rules and branches those features rest on.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Finds the alert text while the popup is still present, then dismisses it with the left
        /// button so the next purchase can raise its own alert.
        /// </summary>
        private static string Alert()
        {
            Text text = Play.Find<Text>("popUpAlert(Clone)/content/mainText");
            Play.Run("click popUpAlert(Clone)/content/buttonLeft\nwait 0.1");
            return text.text;
        }

        /// <summary>
        /// Seeds level, diamonds and challenge count before the first frame, then opens the park.
        /// </summary>
        private static Park EnterPark(int level, int diamonds, int challenge = 0)
        {
            Game game = Play.Start(() => {
                DataManager.SetInt("LEVEL", level);
                DataManager.AddDiamonds(diamonds);
                DataManager.SetNumChallenge(challenge);
            });
            Play.Run("click bPark\nwait 1");
            return game.park;
        }

        private static ParkMapElement Tile(Park park, int x, int z)
        {
            // Single fails the test if no tile, or more than one, sits at those coordinates.
            return park.GetParkMapElements().Single(e => e.info.x == x && e.info.z == z);
        }

        [Fact]
        public void ActivityPurchaseChecksLevelChallengeThenDiamonds()
        {
            // At level 1 the tree fails its level-5 gate, and the turnstile fails its challenge-10
            // gate.
            Park park = EnterPark(1, 1000);
            ParkMapElement home = Tile(park, 0, 0);
            park.parkItemManager.BuyTree(home, () => { });
            Assert.Equal("You need to be at\nlevel 5\nminimum to buy it", Alert());
            park.parkItemManager.BuyTurnstile(home, () => { });
            Assert.Equal("You need to be at\nchallenge 10\nminimum to buy it", Alert());
            // A config giving the tree both a level and a challenge minimum replaces the default
            // gate and produces the combined message.
            DataManager.SetConfig("{\"data\":{\"tree\":{\"price\":50,\"min_level\":5,\"min_challenge\":3}}}");
            park.parkItemManager.BuyTree(home, () => { });
            Assert.Equal("You need to be at\nlevel 5 and challenge 3\n minimum to buy it", Alert());

            // At level 20 with 60 diamonds the 100-diamond toboggan is refused. The 50-diamond
            // tree is allowed: cancelling leaves 60, confirming leaves 10.
            park = EnterPark(20, 60);
            home = Tile(park, 0, 0);
            park.parkItemManager.BuyToboggan(home, () => { });
            Assert.Equal("You don't have enough diamonds.\nPrice: 100 diamonds.", Alert());
            park.parkItemManager.BuyTree(home, () => { });
            Play.Run("click buttonLeft\nwait 0.1");
            Assert.Empty(park.GetParkTrees());
            Assert.Equal(60, DataManager.GetDiamonds());
            park.parkItemManager.BuyTree(home, () => { });
            Play.Run("click buttonRight\nwait 0.1");
            Assert.Single(park.GetParkTrees());
            Assert.Equal(10, DataManager.GetDiamonds());
        }

        [Fact]
        public void TilePurchaseIsLimitedByLevelAndDiamonds()
        {
            // Tile (1,0) needs level 10, so level 9 is refused.
            Park park = EnterPark(9, 1000);
            Tile(park, 1, 0).Buy();
            Assert.Equal("Your level is to low.\nYou need to reach level 10", Alert());

            // At level 10 with 150 diamonds the tile is bought, leaving 50, and tile (2,0) then
            // asks for level 20.
            park = EnterPark(10, 150);
            Tile(park, 1, 0).Buy();
            Play.Run("click buttonRight\nwait 1");
            Assert.Equal(2, park.GetActiveParkMapElements().Length);
            Tile(park, 2, 0).Buy();
            Assert.Equal("Your level is to low.\nYou need to reach level 20", Alert());

            // At level 20 the level gate passes. After the first tile leaves 50 diamonds, tile
            // (0,1) is refused for its 100-diamond price.
            park = EnterPark(20, 150);
            Tile(park, 1, 0).Buy();
            Play.Run("click buttonRight\nwait 1");
            Tile(park, 0, 1).Buy();
            Assert.Equal("You don't have enough diamonds.\nPrice: 100 diamonds.", Alert());
        }

        [Fact]
        public void VisitorsAreLimitedByParkSizeAndDiamonds()
        {
            // Seventy diamonds buy three 20-diamond visitors, leaving 10. The fourth is refused
            // for park size, not diamonds, so the size check comes first.
            Park park = EnterPark(1, 70);
            for (int i = 0; i < 3; i++)
            {
                Play.Run("click bCharacterAdd\nclick buttonRight\nwait 0.2");
            }
            Assert.Equal(3, park.GetParkCharacters().Length);
            Play.Run("click bCharacterAdd");
            Assert.Equal("You must increase the size of your park, before you can do character.", Alert());

            // A full ride turns a fourth visitor away and leaves it free.
            ParkActivity tree = park.parkItemManager.AddTree(Tile(park, 0, 0));
            // AddCharacter adds a fourth visitor without the purchase checks.
            park.AddCharacter();
            Play.Run("wait 0.1");
            ParkCharacter[] visitors = park.GetParkCharacters();
            foreach (ParkCharacter visitor in visitors)
            {
                // All four visitors try the same tree; three are on it and the fourth stays free.
                visitor.DoActivity(tree);
            }
            Assert.Equal(3, visitors.Count(v => v.onGoingActivity == tree));
            Assert.Null(visitors[3].onGoingActivity);

            // With 10 diamonds the first 20-diamond visitor is refused and none is added.
            park = EnterPark(1, 10);
            Play.Run("click bCharacterAdd");
            Assert.Equal("You don't have enough diamonds.\nPrice: 20 diamonds.", Alert());
            Assert.Empty(park.GetParkCharacters());
        }

        [Fact]
        public void CharactersUnlockableFromTheirPriceLightTheAlert()
        {
            Game game = Play.Start();
            Assert.False(game.menu.iAlert.gameObject.activeSelf);
            Assert.Empty(game.GetNumCharactersUnlockable());
            Play.Run("click ButtonMoreDiamonds\nwait 1");
            // A fresh game has no affordable characters and no menu alert. After the 50-diamond
            // reward, characters 9, 12 and 18 become unlockable and light the alert; unlocking 9
            // removes it from the list.
            Assert.Equal(new[] { 9, 12, 18 }, game.GetNumCharactersUnlockable());
            Assert.True(game.menu.iAlert.gameObject.activeSelf);
            DataManager.UnlockNumCharacter(9);
            Assert.Equal(new[] { 12, 18 }, game.GetNumCharactersUnlockable());
        }

        [Fact]
        public void RankingWords()
        {
            // Eleven to thirteen take "th", while 21 to 23 take "st", "nd" and "rd" like 1 to 3.
            Assert.Equal(new[] { "1st", "2nd", "3rd", "4th", "11th", "12th", "13th", "21st", "22nd", "23rd" },
                new[] { 1, 2, 3, 4, 11, 12, 13, 21, 22, 23 }.Select(Utils.DisplayRanking));
        }

        [Fact]
        public void PlatformAndBeamFollowTheLevel()
        {
            Play.Start();
            for (int i = 2; i <= 3; i++)
            {
                // Placeholder objects registered in Resources let ResourcesManager load platform
                // and beam variants 2 and 3 by path.
                Resources.Add("Platforms/platform" + i, new GameObject("platform" + i));
                Resources.Add("Beams/beam" + i, new GameObject("beam" + i));
            }
            ResourcesManager rm = new GameObject("rm").AddComponent<ResourcesManager>();
            int[] levels = { 1, 4, 5, 7, 12, 14, 15, 20 };
            // Each selector sets LEVEL before asking, so each name reflects that level; the
            // expected arrays pair with levels by position.
            string[] platforms = levels.Select(l => { DataManager.SetInt("LEVEL", l); return rm.GetPlatform().name; }).ToArray();
            string[] beams = levels.Select(l => { DataManager.SetInt("LEVEL", l); return rm.GetBeam().name; }).ToArray();
            Assert.Equal(new[] { "platform1", "platform1", "platform2", "platform2", "platform1", "platform3", "platform1", "platform1" }, platforms);
            Assert.Equal(new[] { "beam1", "beam1", "beam1", "beam2", "beam1", "beam3", "beam1", "beam3" }, beams);
        }

        [Fact]
        public void OpponentJumpBudgetFollowsTheLevelBracket()
        {
            Play.Start();
            foreach ((int level, int max) in new[] { (1, 8), (3, 10), (42, 14), (150, 17), (250, 18) })
            {
                DataManager.SetInt("LEVEL", level);
                // Three hundred new IA components per level show the jump budget spread from 0 up
                // to that level's bracket maximum, for example 0 to 8 at level 1.
                float[] budgets = Enumerable.Range(0, 300).Select(i => new GameObject("ia").AddComponent<IA>()._nbJump).ToArray();
                Assert.Equal(max, budgets.Max());
                Assert.Equal(0, budgets.Min());
            }
        }

        [Fact]
        public void RoundsTurnFurtherOnWholeSlots()
        {
            Game game = Play.Start();
            // Rounds 1 and 2 turn 360 degrees, and each later round adds 72, one fifth of a turn,
            // as in round 3 at 432 and round 4 at 504.
            float[] degrees = Enumerable.Range(1, 4).Select(r => { game.center.round = r; return game.center.GetDegree(); }).ToArray();
            Assert.Equal(new[] { 360f, 360f, 432f, 504f }, degrees);
        }

        [Fact]
        public void JsonWrappersAndSavedParkRoundTrip()
        {
            Play.Start();
            Assert.Equal(new[] { 3, 5 }, Utils.JsonToArray<int>("[3,5]"));
            // JsonToObjectWithData reads the object under "data". Fields it leaves out keep their
            // defaults, for example park true, ia.level3 10 and tree price 50.
            ConfigJson config = Utils.JsonToObjectWithData<ConfigJson>("{\"data\":{\"revive\":false,\"ia\":{\"level0\":2}}}");
            Assert.False(config.revive);
            Assert.True(config.park);
            Assert.Equal(2, config.ia.level0);
            Assert.Equal(10, config.ia.level3);
            Assert.Equal(50, config.tree.price);
            Assert.Equal(50, DataManager.GetConfig().diamonds_by_reward);

            // The default saved park is one home tile at x 0 with no activity. Changes written
            // with SetPark are read back unchanged.
            ParkJson park = DataManager.GetPark();
            Assert.Equal(0, park.map.Single().x);
            Assert.Equal(ParkMapElement.Activity.None, park.map.Single().hasActivity);
            park.map[0].hasActivity = ParkMapElement.Activity.Swing;
            park.map[0].rotationActivity = 90;
            park.nbCharacters = 4;
            DataManager.SetPark(park);
            ParkJson loaded = DataManager.GetPark();
            Assert.Equal(ParkMapElement.Activity.Swing, loaded.map[0].hasActivity);
            Assert.Equal(90f, loaded.map[0].rotationActivity);
            Assert.Equal(4, loaded.nbCharacters);
        }

        [Fact]
        public void SavedCountersOnlyMoveForward()
        {
            Play.Start();
            DataManager.SetNumChallenge(5);
            // A lower challenge number does not overwrite the saved 5.
            DataManager.SetNumChallenge(3);
            Assert.Equal(5, DataManager.GetNumChallenge());
            // From level 1 NextLevel returns 2, and only character 0 starts unlocked.
            Assert.Equal(2, DataManager.NextLevel());
            Assert.True(DataManager.IsUnlockNumCharacter(0));
            Assert.False(DataManager.IsUnlockNumCharacter(1));
        }
    }
}
