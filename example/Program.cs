using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Loads "Logo" (or the scene named by the first argument) and runs frames at 30 a second of
    /// real time. Typed commands, one a line, run in order between frames; the end of input is
    /// "quit".
    /// </summary>
    public static class Program
    {
        private const float Fps = 30f;

        private static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();

        public static void Main(string[] args)
        {
            using (GameServer.Server server = Start.Prepare())
            {
                SceneManager.LoadScene(args.Length > 0 ? args[0] : "Logo");
                Thread reader = new Thread(ReadInput);
                // A background thread does not keep the process alive, so Main can return while
                // the reader is still blocked in ReadLine.
                reader.IsBackground = true;
                reader.Start();

                Stopwatch clock = Stopwatch.StartNew();
                long frames = 0;
                int waitFrames = 0;
                string scene = "";
                string line;
                while (true)
                {
                    if (SceneManager.GetActiveScene().name != scene)
                    {
                        scene = SceneManager.GetActiveScene().name;
                        Console.WriteLine("[scene " + scene + "]");
                    }
                    // No command is taken while a wait is pending, so "wait 2" holds the rest of
                    // the queue for 60 frames. Checking the quit flag stops later queued commands
                    // from running after "quit".
                    while (waitFrames == 0 && !Host.QuitRequested && commands.TryDequeue(out line))
                    {
                        waitFrames = Execute(line);
                    }
                    if (Host.QuitRequested)
                    {
                        break;
                    }
                    // The step is always a fixed 1/30 s, however long the frame really took.
                    Host.Frame(1f / Fps);
                    frames++;
                    if (waitFrames > 0)
                    {
                        waitFrames--;
                    }
                    // Frame n is due at n * 1000 / 30 ms: after 3 frames the target is 100 ms, so
                    // at 80 ms elapsed it sleeps 20. When behind, it does not sleep and runs
                    // frames back to back until it catches up.
                    int sleep = (int)(frames * 1000 / Fps - clock.ElapsedMilliseconds);
                    if (sleep > 0)
                    {
                        Thread.Sleep(sleep);
                    }
                }
            }
        }

        private static void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Enqueue(line);
            }
            // End of input becomes a quit, so the loop ends after the commands already queued.
            commands.Enqueue("quit");
        }

        /// <summary>
        /// Runs one command; returns the number of frames to run before the next one.
        /// </summary>
        private static int Execute(string line)
        {
            // The limit of 3 keeps the rest of the line, spaces included, as the third part. "Obj
            // Method a b" passes "a b" as the argument.
            string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return 0;
            }
            // Any failure, such as a missing argument, an unknown key or a bad number, is printed
            // and the next command runs without waiting.
            try
            {
                switch (parts[0])
                {
                    case "quit":
                        Host.Quit();
                        return 0;
                    case "key":
                        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
                        return 0;
                    case "wait":
                        // Seconds become frames at 30 a second, so "wait 1.5" gives 45. The
                        // invariant culture keeps "." as the decimal point in any locale.
                        return (int)Math.Round(float.Parse(parts[1], CultureInfo.InvariantCulture) * Fps);
                    case "show":
                        Show(parts[1]);
                        return 0;
                }
                // Anything that is not a built-in command is read as a GameObject name and a
                // method.
                if (parts.Length < 2)
                {
                    throw new ArgumentException("expected <GameObject> <Method> [arg], key <KeyCode>, wait <seconds>, show <GameObject> or quit");
                }
                Host.SendMessage(parts[0], parts[1], parts.Length > 2 ? parts[2] : null);
            }
            catch (Exception e)
            {
                Console.WriteLine("[" + line.Trim() + "] " + e.Message);
            }
            return 0;
        }

        private static void Show(string name)
        {
            // GameObject.Find only finds active objects.
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                throw new InvalidOperationException("No active GameObject named '" + name + "'.");
            }
            foreach (Text text in go.GetComponentsInChildren<Text>())
            {
                Console.WriteLine(text.gameObject.name + ": " + text.text);
            }
            // The cash counter draws no Text: each strip stands at local Y 50 + 100 * its digit.
            foreach (WildWestSaga.CashMachine.CashMachine cash in go.GetComponentsInChildren<WildWestSaga.CashMachine.CashMachine>())
            {
                Console.WriteLine(cash.gameObject.name + ": " + Counter(cash));
            }
        }

        /// <summary>
        /// What the cash counter shows, e.g. "012.34 k".
        /// </summary>
        public static string Counter(WildWestSaga.CashMachine.CashMachine cash)
        {
            // For example, int strips 0, 1, 2 and dec strips 3, 4 give "012.34" followed by the
            // suffix text.
            return Digits(cash.ints) + "." + Digits(cash.decs) + " " + cash.suffix.suffix.text;
        }

        private static string Digits(WildWestSaga.CashMachine.NumberLine[] strips)
        {
            string digits = "";
            foreach (WildWestSaga.CashMachine.NumberLine strip in strips)
            {
                // A strip at local Y 250 reads (250 - 50) / 100 = 2. Rounding reads a strip caught
                // between two digits as the nearer one.
                digits += (int)Math.Round((strip.transform.localPosition.y - 50f) / 100f);
            }
            return digits;
        }
    }
}
