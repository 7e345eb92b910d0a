using System;
using System.IO;
using System.Linq;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Boots the game as stubs/Player does, in a data folder of its own, and drives it with the
    /// Player's commands; no test may leave an exception printed.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string m_data = Path.Combine(Path.GetTempPath(), "lrc-" + Guid.NewGuid().ToString("N"));
        private readonly StringWriter m_out = new StringWriter();
        private readonly TextWriter m_console = Console.Out;

        protected GameTest()
        {
            Console.SetOut(m_out);
        }

        /// <summary>
        /// Starts with the saved prefs and red-packet data given (JSON), and runs the first second.
        /// </summary>
        protected void Boot(string prefs = null, string data = null, bool firstSecond = true)
        {
            Directory.CreateDirectory(m_data);
            if (prefs != null)
            {
                File.WriteAllText(Path.Combine(m_data, "prefs.json"), prefs);
            }
            if (data != null)
            {
                File.WriteAllText(Path.Combine(m_data, "HB_JsonData.json"), data);
            }
            Game.Boot(m_data);
            if (firstSecond)
            {
                Run("wait 1");
            }
        }

        /// <summary>
        /// Runs the commands and returns what they printed.
        /// </summary>
        protected string Run(params string[] commands)
        {
            int start = m_out.GetStringBuilder().Length;
            foreach (var command in commands)
            {
                Game.Command(command);
            }
            return m_out.ToString().Substring(start);
        }

        /// <summary>
        /// What the action printed.
        /// </summary>
        protected string Printed(Action action)
        {
            int start = m_out.GetStringBuilder().Length;
            action();
            return m_out.ToString().Substring(start);
        }

        /// <summary>
        /// What the screen shows on the first active object whose path ends with the path; null
        /// when it is not shown.
        /// </summary>
        protected string Shown(string path)
        {
            var line = Run("screen").Split('\n').FirstOrDefault(l => l.Contains(path + ": "));
            return line?.Substring(line.IndexOf(path + ": ") + path.Length + 2).TrimEnd('\r');
        }

        protected string Saved(string file = "HB_JsonData.json")
        {
            return File.ReadAllText(Path.Combine(m_data, file)).Replace(" ", "").Replace("\n", "").Replace("\r", "");
        }

        public void Dispose()
        {
            Console.SetOut(m_console);
            lygame.LyAds.m_unavailable = false;
            Directory.Delete(m_data, true);
            Assert.DoesNotContain("exception:", m_out.ToString());
        }
    }
}
