using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using SytaVex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SytaVex.Tests
{
    /// <summary>
    /// Drives the example's scene as the player would: commands, frames and a prefs file of the test's own.
    /// </summary>
    public static class Play
    {
        public static string NewPrefs()
        {
            return Path.Combine(Path.GetTempPath(), "sytavex-" + Guid.NewGuid().ToString("N") + ".json");
        }

        /// <summary>
        /// A new game on the example's scene; setup may put saved progress in place before the first frame.
        /// </summary>
        public static Game Start(Action setup = null, string prefs = null, int seed = 1)
        {
            DataManager._configJson = null;
            Game game = Driver.Start(prefs ?? NewPrefs(), seed);
            setup?.Invoke();
            Run("wait 1");
            return game;
        }

        public static T Find<T>(string path) where T : Component
        {
            return Driver.Find(path).GetComponent<T>();
        }

        public static void TapAt(GameObject target)
        {
            Vector2 p = Driver.ScreenPoint(target);
            Run("tap " + p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture));
        }

        public static string Run(string commands)
        {
            StringWriter output = new StringWriter();
            Driver.Out = output;
            foreach (string line in commands.Split('\n'))
            {
                Driver.Execute(line);
            }
            Driver.Out = Console.Out;
            Assert.Empty(Engine.Errors);
            return output.ToString();
        }

        /// <summary>
        /// Taps so that the player is at the top of its jump when a beam reaches its slot, for up to the given time.
        /// </summary>
        public static void Dodge(Game game, float seconds, Func<bool> until)
        {
            float end = Time.time + seconds;
            while (Time.time < end && !until())
            {
                if (game.status == Game.Status.Playing && game.player.status == Player.Status.Resting && game.center.GetBeams().Any(b => Ahead(game, b) < 33f))
                {
                    Run("tap 621 1104");
                }
                else
                {
                    Engine.Frame();
                }
            }
        }

        private static float Ahead(Game game, Beam beam)
        {
            float angle = beam.transform.eulerAngles.y;
            float slot = game.player.playerSlot.angle % 360;
            return ((beam.left ? angle - slot : slot - angle) + 720) % 360;
        }
    }
}
