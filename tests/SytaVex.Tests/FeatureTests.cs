/*
 * Plays the example game end to end through the Play helper, one test per feature. Each test
 * starts a fresh game on its own prefs file and may seed saved values before the first second of
 * frames. It then feeds text commands such as click, wait, tap, hold, drag, type, show and grid,
 * and asserts on scene objects, game status and DataManager values. Long rounds run either through
 * Play.Dodge, which taps to survive beams, or through Engine.Frame loops capped at a frame count,
 * so a stuck state fails an assertion instead of hanging.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SytaVex.Tests
{
    /// <summary>
    /// One test for each thing the game does, through the example's scene and input.
    /// </summary>
    public class FeatureTests
    {
        [Fact]
        public void StartShowsTheMainMenuWithLevelDiamondsAndPlayer()
        {
            // The setup callback runs before Start's one-second wait, so the seeded 7 diamonds
            // must already show on the counter when the menu appears.
            Game game = Play.Start(() => DataManager.AddDiamonds(7));
            // "show" returns a text dump of the screen, one "kind path: value" line per element,
            // which the Contains checks below match against.
            string screen = Play.Run("show");
            Assert.Contains("text sceneGame/canvas/LevelCounter/tNumLevel: 1", screen);
            Assert.Contains("text sceneGame/canvas/DiamondsCounter/tDiamons: 7", screen);
            Assert.Contains("button sceneGame/canvas/menu/buttons/bPlay", screen);
            Assert.Equal(Game.Status.Menu, game.status);
            Assert.True(game.player.gameObject.activeInHierarchy);
            Assert.Equal(5, game.center.GetPlayerSlot().Length);
        }

        [Fact]
        public void StandardRoundCountsDownJumpsSpeedsUpAndDrops()
        {
            // Level 30 is seeded so that the round opens with five players and two beams.
            Game game = Play.Start(() => DataManager.SetInt("LEVEL", 30));
            // After 0.3 s the countdown still reads "3"; after 1.3 s more the round is playing.
            Play.Run("click bPlay\nwait 0.3");
            Assert.Equal("3", Play.Find<Text>("menuGame/textSpeed").text);
            Play.Run("wait 1.3");
            Assert.Equal(Game.Status.Playing, game.status);
            Assert.Equal(5, game.GetPlayer().Length);
            Assert.Equal(2, game.center.GetBeams().Length);

            // One tap starts a jump. A second tap in the air makes a double jump, which rotates
            // the character model, taken as the player's last child transform.
            Play.Run("tap 600 1100");
            Assert.Equal(Player.Status.Jumping, game.player.status);
            Transform character = game.player.transform.Cast<Transform>().Last();
            Play.Run("tap 600 1100\nwait 0.2");
            Assert.NotEqual(Quaternion.identity.w, character.localRotation.w);
            Play.Run("wait 1");
            // After landing the player is resting again, and the double-jump impact effect has
            // been instantiated under its slot.
            Assert.Equal(Player.Status.Resting, game.player.status);
            Assert.Contains(game.player.playerSlot.transform.Cast<Transform>(), t => t.name == "FXImpactDouble(Clone)");

            bool opponentJumped = false;
            // Dodges for up to 20 s until round 3. Along the way it records whether any player
            // other than the human one jumped on its own.
            Play.Dodge(game, 20, () => {
                opponentJumped |= game.GetPlayer().Any(p => !p.isThePlayer && p.status == Player.Status.Jumping);
                return game.center.round >= 3;
            });
            Assert.True(opponentJumped);
            Assert.Equal(Game.Status.Playing, game.status);
            // By round 3 the label shows the speed-up text, the turn angle exceeds Center.DEGREE,
            // and the jump is shorter than the base duration ROUND_TIME_DEFAULT / NB_PLAYERS *
            // JUMP_COEF_DURATION.
            Assert.Equal("加速", Play.Find<Text>("menuGame/textSpeed").text);
            Assert.True(game.center.GetDegree() > Center.DEGREE);
            Assert.True(game.player.JumpDuration() < Center.ROUND_TIME_DEFAULT / Center.NB_PLAYERS * Player.JUMP_COEF_DURATION);

            // With no more taps a beam eventually hits the player. The 600-frame cap keeps the
            // loop finite if it never does.
            for (int i = 0; i < 600 && game.status == Game.Status.Playing; i++)
            {
                Engine.Frame();
            }
            Assert.Equal(Game.Status.Losing, game.status);
            Assert.Equal(Player.Status.Dead, game.player.status);
        }

        [Fact]
        public void LoseShowsRankingAndLevelThenTheMenu()
        {
            // Two taps as the beam arrives: the player falls during a double jump.
            Game game = Play.Start();
            Play.Run("click bPlay\nwait 5.02\ntap 600 1100\ntap 600 1100\nwait 1");
            Assert.Equal(Game.Status.Losing, game.status);
            // The ranking label must match Utils.DisplayRanking for the stored rank, and the rank
            // is above 1 because opponents are still standing.
            Assert.Equal(Utils.DisplayRanking(game.playerRanking), Play.Find<Text>("menuWin/rankingText").text);
            Assert.True(game.playerRanking > 1);
            // A loss leaves the level at 1 both on screen and in saved data, and 2.5 s later the
            // main menu is back.
            Assert.Equal("关卡 1", Play.Find<Text>("menuWin/levelText").text);
            Play.Run("wait 2.5");
            Assert.Equal(Game.Status.Menu, game.status);
            Assert.Equal(1, DataManager.GetLevel());

            // The next round's second tap still spins the player.
            Play.Run("click bPlay\nwait 1.6\ntap 600 1100\ntap 600 1100\nwait 0.2");
            Assert.NotEqual(Quaternion.identity.w, game.player.transform.Cast<Transform>().Last().localRotation.w);

            // With revive turned off in the config, the game is left to lose on its own for up to
            // 900 frames. The same 2.5 s wait must still lead back to the menu.
            DataManager.SetConfig("{\"data\":{\"revive\":false}}");
            for (int i = 0; i < 900 && game.status != Game.Status.Losing; i++)
            {
                Engine.Frame();
            }
            Play.Run("wait 2.5");
            Assert.Equal(Game.Status.Menu, game.status);
        }

        [Fact]
        public void WinRunsTheLapLevelsUpAndShowsUnlocks()
        {
            // Console output is captured so the RateBox line written after a win can be checked.
            // The finally block restores the real console for later tests.
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                // Level 4 with 40 diamonds is seeded; the win must raise it to level 5 and 52
                // diamonds.
                Game game = Play.Start(() => {
                    DataManager.SetInt("LEVEL", 4);
                    DataManager.AddDiamonds(40);
                });
                Play.Run("click bPlay\nwait 2");
                // Dodges for up to 120 s until the round is won and the game waits on the diamond
                // reward.
                Play.Dodge(game, 120, () => game.status == Game.Status.WillDiamonds);
                Assert.Equal(Game.Status.WillDiamonds, game.status);
                // One second of waiting and a 3 s hold lead to the win screen with the saved level
                // and diamonds already updated.
                Play.Run("wait 1\nhold 3");
                Assert.Equal(Game.Status.Winning, game.status);
                Assert.Equal(5, DataManager.GetLevel());
                Assert.Equal(52, DataManager.GetDiamonds());
                Assert.Equal("1st", Play.Find<Text>("menuWin/rankingText").text);

                // Four seconds later the menu returns with the character popup showing three
                // entries.
                Play.Run("wait 4");
                Assert.Equal(Game.Status.Menu, game.status);
                Assert.Contains("RateBox", log.ToString());
                Assert.Equal(3, Play.Find<PopupCharacters>("popUpCharacters(Clone)").characters.transform.childCount);
                // Dismissing that popup with bLater opens the unlockable-item popup. It shows the
                // tree content and hides its park map element.
                Play.Run("click bLater\nwait 1");
                PopupUnlackableParkItem unlocks = Play.Find<PopupUnlackableParkItem>("popUpUnlockableItem(Clone)");
                Assert.True(unlocks.contents[(int)ParkMapElement.Activity.Tree].gameObject.activeSelf);
                Assert.False(unlocks.parkMapElement.gameObject.activeSelf);
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void ChallengesMenuShowsLockedAndDoneCells()
        {
            // One challenge is marked done, so the grid should show the first cell done, the
            // second playable and the third locked.
            Game game = Play.Start(() => DataManager.SetNumChallenge(1));
            Play.Run("click bChallenges\nwait 1");
            Assert.Equal(Game.Status.MenuChallenges, game.status);
            Challenge[] cells = game.menuChallenges.contentScroll.GetComponentsInChildren<Challenge>();
            // The challenges menu builds exactly one cell per entry in infos.
            Assert.Equal(game.menuChallenges.infos.Count, cells.Length);
            Assert.Equal("1", cells[0].tNum.text);
            Assert.True(cells[0].iDone.gameObject.activeSelf);
            Assert.True(cells[1].button.interactable);
            Assert.False(cells[1].iDone.gameObject.activeSelf);
            Assert.False(cells[2].button.interactable);
            // Keeps challenges where exactly three of the four goal counts are positive, for
            // example 10 jumps, 0 double jumps, 5 points and 30 seconds. It turns each into a
            // tuple with its beam count, groups the tuples in fours and joins each group into one
            // string.
            string[] threeGoalSets = game.menuChallenges.infos
                .Where(i => new[] { i.nbJump, i.nbDoubleJumps, i.nbPoints, i.nbSeconds }.Count(n => n > 0) == 3)
                .Select(i => (i.nbBeams, i.nbJump, i.nbDoubleJumps, i.nbPoints, i.nbSeconds)).Chunk(4)
                .Select(set => string.Join(" ", set)).ToArray();
            // Thirty-two distinct strings mean no two of those groups of four carry the same goal
            // sets.
            Assert.Equal(32, threeGoalSets.Distinct().Count());
            Play.Run("click menuChallenges/bBack\nwait 1");
            Assert.Equal(Game.Status.Menu, game.status);
        }

        [Fact]
        public void ChallengeRoundWinsAndSavesOrLoses()
        {
            Game game = Play.Start();
            // Opens the first challenge; its jump counter starts at the 10 jumps it asks for.
            Play.Run("click bChallenges\nwait 1\nclick Challenge(Clone) 1\nwait 0.5");
            Assert.Equal(Game.Status.WillChallenge, game.status);
            Assert.Equal("10", game.menuChallenge.jump.tCounter.text);
            Play.Run("click bStart\nwait 2");
            Assert.Equal(2, game.center.GetBeams().Length);
            // Dodges until the round leaves Playing; the jump counter has reached 0 and the game
            // moves to the reward step.
            Play.Dodge(game, 120, () => game.status != Game.Status.Playing);
            Assert.Equal(Game.Status.WillDiamonds, game.status);
            Assert.Equal("0", game.menuChallenge.jump.tCounter.text);
            Play.Run("wait 1\nhold 3");
            Assert.Equal(Game.Status.Winning, game.status);
            // Winning the first challenge saves a challenge count of 1, and the game returns to
            // the challenges menu rather than the main menu.
            Assert.Equal(1, DataManager.GetNumChallenge());
            Play.Run("wait 4");
            Assert.Equal(Game.Status.MenuChallenges, game.status);

            // The second challenge is started by invoking its cell directly, then left untouched
            // for up to 900 frames until it is lost.
            game.menuChallenges.contentScroll.GetComponentsInChildren<Challenge>()[1].button.onClick.Invoke();
            Play.Run("wait 0.5\nclick bStart");
            for (int i = 0; i < 900 && game.status != Game.Status.Losing; i++)
            {
                Engine.Frame();
            }
            Assert.Equal(Game.Status.Losing, game.status);
            // A lost challenge shows the failure label instead of a rank and leaves the saved
            // challenge count at 1.
            Assert.Equal("失败", Play.Find<Text>("menuWin/rankingText").text);
            Assert.Equal(1, DataManager.GetNumChallenge());

            // Marking two challenges done opens the third, whose points counter starts at 10.
            DataManager.SetNumChallenge(2);
            Play.Run("wait 2.5\nclick Challenge(Clone) 3\nwait 0.5\nclick bStart\nwait 2");
            Assert.Equal(10, game.menuChallenge.points.GetVal());
            // Dodges until the slot has seen four beam turns and the player has landed; the points
            // counter has dropped from 10 to 6 by then.
            Play.Dodge(game, 60, () => game.player.playerSlot.beamNbTurn >= 4 && game.player.status == Player.Status.Resting);
            Assert.Equal(4, game.player.playerSlot.beamNbTurn);
            Assert.Equal(6, game.menuChallenge.points.GetVal());
        }

        [Fact]
        public void CustomiseSelectsUnlocksAndBrowsesThemes()
        {
            Game game = Play.Start();
            Play.Run("click bCustom\nwait 1");
            Assert.Equal(Game.Status.MenuCustom, game.status);
            // There is one character cell per Scene.NB_CHARACTERS, and no two share a local
            // position, so the grid layout places each cell apart.
            Character[] cells = game.menuCustom.characters.contentScroll.GetComponentsInChildren<Character>();
            Assert.Equal(Scene.NB_CHARACTERS, cells.Length);
            Assert.Equal(cells.Length, cells.Select(c => c.transform.localPosition).Distinct().Count());

            // Selecting the first cell saves character 0 and shows its selected marker.
            cells[0].button.onClick.Invoke();
            Play.Run("wait 0.2");
            Assert.Equal(0, DataManager.GetNumCharacter());
            Assert.True(cells[0].iSelected.gameObject.activeSelf);

            // Clicking the third character clone asks to unlock it for 200 diamonds. Confirming
            // with buttonRight unlocks and selects character number 2, and the player's model
            // becomes the character3 prefab.
            Play.Run("click MCCharacter(Clone) 3\nwait 0.2");
            Assert.Equal("Unlock this character for 200 diamonds ?", Play.Find<Text>("popUpConfirm(Clone)/content/mainText").text);
            Play.Run("click buttonRight\nwait 0.2");
            Assert.True(DataManager.IsUnlockNumCharacter(2));
            Assert.Equal(2, DataManager.GetNumCharacter());
            Assert.NotNull(Driver.Find("player/character3(Clone)"));

            // On the themes tab its own button is disabled and the characters button enabled, with
            // one Theme cell per Scene.NB_SKIES.
            Play.Run("click bThemes\nwait 1");
            Assert.False(game.menuCustom.bThemes.interactable);
            Assert.True(game.menuCustom.bCharacters.interactable);
            Assert.Equal(Scene.NB_SKIES, game.menuCustom.themes.contentScroll.GetComponentsInChildren<Theme>().Length);
            Play.Run("click menuCustom/bBack\nwait 1");
            Assert.Equal(Game.Status.Menu, game.status);
        }

        [Fact]
        public void PlayerNameIsShownSavedAndFallsBack()
        {
            // A named prefs file is created so the second Start below reads the same saved data.
            string prefs = Play.NewPrefs();
            Game game = Play.Start(null, prefs);
            // Typing a name updates the menu label, the saved pseudo and the label above the
            // player together.
            Play.Run("type inputField Zoe");
            Assert.Equal("Zoe", Play.Find<Text>("TextPlayerName").text);
            Assert.Equal("Zoe", DataManager.GetPseudo(""));
            Assert.Equal("Zoe", game.player.playerPseudo.pseudoText.text);
            // Typing an empty name keeps the previous one.
            Play.Run("type inputField");
            Assert.Equal("Zoe", Play.Find<Text>("TextPlayerName").text);

            // Save writes the prefs to the file before the restart. Without it the new game on the
            // same path would not see the name.
            PlayerPrefs.Save();
            game = Play.Start(null, prefs);
            Assert.Equal("Zoe", Play.Find<Text>("TextPlayerName").text);
            Assert.Equal("Zoe", game.player.playerPseudo.pseudoText.text);
        }

        [Fact]
        public void SettingsPopupTogglesSoundAndCloses()
        {
            Play.Start();
            Play.Run("click bSetting\nwait 0.5");
            Assert.NotNull(Driver.Find("popupSetting(Clone)"));
            // The sound-effect button mutes the audio manager's source.
            Play.Run("click buttonSoundEffect");
            Assert.True(MasterAudioManager.Instance.m_audioSource.mute);
            Play.Run("click buttonClose\nwait 0.1");
            // After closing, the screen dump no longer lists the settings popup.
            Assert.DoesNotContain("popupSetting", Play.Run("show"));
        }

        [Fact]
        public void MoreDiamondsAddsTheRewardAndRaisesTheNext()
        {
            Play.Start();
            Play.Run("click ButtonMoreDiamonds\nwait 1");
            // The first reward gives 50 diamonds and the button then offers +100; the second
            // reward brings the total to 150.
            Assert.Equal(50, DataManager.GetDiamonds());
            Assert.Equal("+100", Play.Find<Text>("ButtonMoreDiamonds/text").text);
            Play.Run("click ButtonMoreDiamonds\nwait 2");
            Assert.Equal(150, DataManager.GetDiamonds());
        }

        [Fact]
        public void ParkBuildsRidesEarnsAndReloads()
        {
            // The park is later reloaded from this prefs file by a new game.
            string prefs = Play.NewPrefs();
            Game game = Play.Start(() => {
                // Level 10 is the minimum for tile (1,0), and 1000 diamonds cover every purchase
                // below.
                DataManager.SetInt("LEVEL", 10);
                DataManager.AddDiamonds(1000);
            }, prefs);
            Park park = game.park;
            Play.Run("click bPark\nwait 1");
            Assert.Single(park.GetActiveParkMapElements());

            // In edit mode, tapping the tile's unlock object and confirming adds a second active
            // tile for 100 diamonds, from 1000 to 900.
            Play.Run("click bEdit\nwait 0.5");
            ParkMapElement right = park.GetParkMapElements().Single(e => e.info.x == 1 && e.info.z == 0);
            Play.TapAt(right.unlock);
            Play.Run("click buttonRight\nwait 1");
            Assert.Equal(2, park.GetActiveParkMapElements().Length);
            Assert.Equal(900, DataManager.GetDiamonds());

            Assert.True(right.buttonsAddActivities.activeSelf);
            // The new tile offers activity buttons; adding a tree and confirming records Tree as
            // the tile's activity.
            Play.TapAt(right.buttonsAddActivities);
            Play.Run("click bAddTree\nclick buttonRight\nwait 1");
            ParkTree tree = park.GetParkTrees().Single();
            Assert.Equal(ParkMapElement.Activity.Tree, right.info.hasActivity);
            // Two rotation clicks leave the tree at 90 degrees, 45 degrees per click.
            Play.Run("click bRotation\nclick bRotation");
            Assert.Equal(90f, tree.transform.localEulerAngles.y, 3);
            // Leaving edit mode and adding a visitor takes the balance to 830, so the tree and the
            // visitor together cost 70.
            Play.Run("click bEdit\nclick bCharacterAdd\nclick buttonRight\nwait 1");
            ParkCharacter visitor = park.GetParkCharacters().Single();
            Assert.Equal(830, DataManager.GetDiamonds());

            // Tapping the visitor focuses it, and tapping the tree then sends it on that ride.
            Play.TapAt(visitor.gameObject);
            Assert.Same(visitor, park.characterController.characterFocus);
            Play.TapAt(tree.gameObject);
            Assert.Same(tree, visitor.onGoingActivity);
            // The ride is over after 20 s. Tapping the visitor again collects 1 diamond, from 830
            // to 831.
            Play.Run("wait 20");
            Assert.Null(visitor.onGoingActivity);
            Play.TapAt(visitor.gameObject);
            Play.Run("wait 1");
            Assert.Equal(831, DataManager.GetDiamonds());

            // A ground tap sends the focused visitor walking.
            Play.Run("tap 300 1300\nwait 0.2");
            Assert.Equal(ParkCharacter.State.Move, visitor.state);
            Vector3 camera = park.cam.transform.position;
            // A drag pans the camera and bZoomPlus sets the saved zoom to 1, with the park menu no
            // longer in focus.
            Play.Run("drag 600 1100 800 1300 0.5\nclick bZoomPlus");
            Assert.NotEqual(camera, park.cam.transform.position);
            Assert.False(park.parkMenu.IsFocus());
            Assert.Equal(1, park.infos.zoom);
            // Leaving the park reactivates the game scene and destroys every map element,
            // including inactive ones.
            Play.Run("wait 1.5\nclick bBack\nwait 0.5");
            Assert.True(game.sceneGame.activeSelf);
            Assert.Empty(park.GetComponentsInChildren<ParkMapElement>(true));

            // The saved park lists the home tile with no activity and the new tile with the tree,
            // plus one visitor and zoom 1.
            ParkJson saved = DataManager.GetPark();
            Assert.Equal(new[] { ParkMapElement.Activity.None, ParkMapElement.Activity.Tree }, saved.map.Select(e => e.hasActivity));
            Assert.Equal(1, saved.nbCharacters);
            Assert.Equal(1, saved.zoom);
            // After one more visit and Save, a new game on the same prefs rebuilds both tiles, the
            // rotated tree, its single activity and the visitor.
            Play.Run("click bPark\nwait 1\nclick bBack\nwait 0.5");
            PlayerPrefs.Save();
            park = Play.Start(null, prefs).park;
            Play.Run("click bPark\nwait 1");
            Assert.Equal(2, park.GetActiveParkMapElements().Length);
            Assert.Equal(90f, park.GetParkTrees().Single().transform.localEulerAngles.y, 3);
            Assert.Single(park.GetComponentsInChildren<ParkActivity>());
            Assert.Single(park.GetParkCharacters());
        }

        [Fact]
        public void ProgressSurvivesARestart()
        {
            string prefs = Play.NewPrefs();
            TextWriter console = Console.Out;
            TextReader input = Console.In;
            try
            {
                // The first run's script takes the 50-diamond reward and buys one visitor in the
                // park for 20, leaving 30 diamonds.
                Console.SetIn(new StringReader("wait 1\nclick ButtonMoreDiamonds\nwait 1\nclick bPark\nwait 2\nclick bCharacterAdd\nclick buttonRight\nwait 2\n"));
                Console.SetOut(new StringWriter());
                // The cached config is cleared, as Play.Start does, so the run loads its config
                // afresh.
                DataManager._configJson = null;
                Program.Main(new[] { "--prefs", prefs });
                Console.SetIn(new StringReader("wait 1\nshow\n"));
                StringWriter output = new StringWriter();
                Console.SetOut(output);
                // The second run only waits and dumps the screen. The saved 30 diamonds and one
                // visitor must come back from the prefs file.
                Program.Main(new[] { "--prefs", prefs });
                Assert.Contains("tDiamons: 30", output.ToString());
                Assert.Equal(1, DataManager.GetPark().nbCharacters);
            }
            finally
            {
                // Restores both console streams and removes the prefs file even when an assertion
                // fails.
                Console.SetIn(input);
                Console.SetOut(console);
                File.Delete(prefs);
            }
        }

        [Fact]
        public void DynamicGridSizesCellsFromRectRowsColumnsAndSpacing()
        {
            // A 300 by 200 rect with 2 rows and 2 columns gives 145 by 95 cells. Two cells use 290
            // of 300 and 190 of 200, leaving 10 units of spacing each way.
            Assert.Equal("cell size 145 x 95\n", Play.Run("grid 300 200 2 2").Replace("\r", ""));
        }
    }
}
