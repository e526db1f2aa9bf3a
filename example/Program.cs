// The example program does the engine's part: it registers the scenes and prefabs, loads "home", then runs the
// commands it is given, one per argument or, without arguments, one per line of standard input:
//   frames N | seconds S | click Type.Method [n] | key KeyCode | mouse down|up [button] | move X Y | show | pref KEY | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Cytania.ProjectAircraft.Example
{
    /// <summary>
    /// Holds the console session's state between commands: the scene last reported and, for each
    /// list that Show prints, how many entries it has already printed.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Starts null, so the first command after Main loads "home" always prints its scene line;
        /// Execute then updates it only on a change.
        /// </summary>
        static string s_Scene;
        /// <summary>
        /// s_Events, s_Sounds and s_Urls are the counts that Since has already printed from
        /// SentEvents, Played and OpenedUrls, so each show lists only what was added since the one
        /// before.
        /// </summary>
        static int s_Events;
        static int s_Sounds;
        static int s_Urls;

        // The grants that the host runs only after a payment: every success of an onPurchaseResponse, and the
        // successes of the paid offers whose starter is empty. `click` refuses them.
        static readonly HashSet<string> PaidGrants = new HashSet<string>
        {
            "HomeLevel.GetCoins10000", "HomeLevel.GetCoins25000", "HomeLevel.GetCoins55000", "HomeLevel.GetCoins100000",
            "HomeLevel.GetHaoHua", "HomeLevel.GetChaoZhi", "HomeLevel.GetXinYun",
            "GameGetGift1Panel.GetGiftSuc", "GameGetGift2Panel.GetGiftSuc", "GameGetGift3Panel.GetGiftSuc",
            "GameGetBonusPanel.GetGiftSuc", "GameBuyLifePanel.OneDollar", "GameSetWizardWnd.OnBuyWeaponSuc",
            "GameRevivePanel.UseBombByAdSuc",
            "GameSetWizardWnd.GetLifeOneDollarSuc", "GameMainRestorePanel.GetLifeOneDollarSuc",
            "GameRestorePanel.GetLifeOneDollar2Suc", "GameRevivePanel.UseBombSuc", "NWShop.RestoreLivesSuc",
            "NWShop.UnlockWeaponSuc", "NWShop.Get10kCoinsSuc", "NWShop.Get100kCoinsSuc", "NWShop.ItemUpSuc",
        };

        /// <summary>
        /// Commands run only after the first scene is loaded, so the first one already acts on
        /// "home".
        /// </summary>
        public static void Main(string[] args)
        {
            // The save lasts between runs, as on a device: prefs.txt here, or the file PREFS_FILE names.
            EngineHost.PrefsFile = Environment.GetEnvironmentVariable("PREFS_FILE") ?? "prefs.txt";
            Scenes.RegisterAll();
            EngineHost.LoadScene("home");
            // Arguments win over standard input: if any argument is given, input is never read,
            // and each argument is a whole command, so a command with a value must be passed
            // quoted as one argument, for example "frames 60".
            foreach (string line in args.Length > 0 ? args : ReadLines())
            {
                // After quit the remaining commands are neither read nor run.
                if (!Execute(line))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Yields lazily until the end of input, so each typed line runs before the next one is
        /// read.
        /// </summary>
        static IEnumerable<string> ReadLines()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                yield return line;
            }
        }

        // Runs one command and prints what it shows; false for quit.
        static bool Execute(string line)
        {
            // A null separator splits on any white space and RemoveEmptyEntries drops the gaps, so
            // "  frames   5 " gives two words and a blank line gives none.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped silently: no echo and no scene
            // check.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            Console.WriteLine("> " + line.Trim());
            // A missing word (IndexOutOfRangeException), a malformed number (FormatException) or
            // an exception from game code is printed below, and the session goes on.
            try
            {
                switch (words[0])
                {
                    case "frames":
                        // Each Step is one frame; a count of zero or less runs nothing.
                        for (int i = int.Parse(words[1]); i > 0; i--) EngineHost.Step();
                        break;
                    case "seconds":
                        // The invariant culture makes "0.5" parse the same way on any machine.
                        EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "click":
                        // The optional third word picks among several matching components; 0 is
                        // the first.
                        Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
                        break;
                    case "key":
                        // Key names match KeyCode members ignoring case; the key is held for
                        // exactly one Step and released after it, so it spans one frame.
                        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                        Input.SetKey(key, true);
                        EngineHost.Step();
                        Input.SetKey(key, false);
                        break;
                    case "mouse":
                        // Any word but "down" releases, and button 0 is the default. No frame
                        // runs, so the game sees the change on the next frames or seconds command.
                        Input.SetMouseButton(words.Length > 2 ? int.Parse(words[2]) : 0, words[1] == "down");
                        break;
                    case "move":
                        // Screen coordinates with y counted from the bottom; no frame runs here
                        // either.
                        Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                        break;
                    case "show":
                        Show();
                        break;
                    case "pref":
                        Console.WriteLine(words[1] + " = " + Pref(words[1]));
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine("unknown command; use frames, seconds, click, key, mouse, move, show, pref or quit");
                        break;
                }
            }
            catch (Exception e)
            {
                // MethodInfo.Invoke wraps the handler's exception in a TargetInvocationException;
                // unwrapping it prints what the handler actually threw.
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                // Only the top frame of the stack trace is kept, as the place of the throw; it is
                // empty when there is no trace.
                string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " " + at);
            }
            // This runs after failed commands too, so a scene change started by a click or a key
            // is reported even if the command then threw.
            if (EngineHost.CurrentScene != s_Scene)
            {
                s_Scene = EngineHost.CurrentScene;
                Console.WriteLine("scene: " + s_Scene);
            }
            return true;
        }

        // Calls the handler on the n-th live component of that type (active ones first), as a button would.
        static void Click(string target, int n)
        {
            // Paid grants are refused by name before any lookup, whichever instance n would
            // select.
            if (PaidGrants.Contains(target))
            {
                Console.WriteLine("refused: the host grants " + target + " after a payment");
                return;
            }
            // The split is at the last dot; a target with no dot gives -1, and Substring then
            // throws, which Execute prints as an error.
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot);
            string method = target.Substring(dot + 1);
            // OrderBy is stable, so active objects come first and each group keeps the world's
            // order. The match is on the exact runtime type name, so a subclass is found only by
            // its own name. Example: with two active matches and one inactive match, n = 2 selects
            // the inactive one.
            List<MonoBehaviour> found = EngineHost.AllObjects.OrderBy(g => g.activeInHierarchy ? 0 : 1)
                .SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(m => m.GetType().Name == typeName).ToList();
            if (n >= found.Count)
            {
                Console.WriteLine("no live " + typeName + (n > 0 ? " #" + n : ""));
                return;
            }
            // Only a parameterless instance method, public or not, is found; overloads that take
            // arguments are ignored.
            MethodInfo mi = found[n].GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (mi == null)
            {
                Console.WriteLine(typeName + " has no " + method + "()");
                return;
            }
            mi.Invoke(found[n], null);
        }

        static void Show()
        {
            // Inactive objects, and anything under an inactive parent, are left out of the whole
            // report.
            GameObject[] live = EngineHost.AllObjects.Where(g => g.activeInHierarchy).ToArray();
            Console.WriteLine("scene: " + EngineHost.CurrentScene + ", time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture));
            // Panels are listed by their full path from the root, in world order.
            Console.WriteLine("panels: " + string.Join(", ", live.Where(IsPanel).Select(Path)));
            // The texts shown, one line per object holding the labels.
            foreach (IGrouping<string, UILabel> g in live.SelectMany(g => g.GetComponents<UILabel>())
                .Where(l => l.enabled && !string.IsNullOrEmpty(l.text)).GroupBy(l => l.transform.parent != null ? l.transform.parent.name : ""))
            {
                // Labels with no parent share the group with the empty key; line breaks in a text
                // become spaces so that each object stays on one line.
                Console.WriteLine("  " + g.Key + ": " + string.Join(", ", g.Select(l => l.name + "=" + l.text.Replace("\n", " "))));
            }
            List<string> play = new List<string>();
            // Clones group together under the name without "(Clone)": three "Bullet(Clone)" roots
            // print as "Bullet x3 at (10,20) (30,40) (50,60)".
            foreach (IGrouping<string, GameObject> g in live.Where(InPlay).GroupBy(g => g.name.Replace("(Clone)", "")))
            {
                // Positions are rounded to whole units and formatted with the invariant culture.
                play.Add((g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key) + " at " + string.Join(" ", g.Select(o => string.Format(CultureInfo.InvariantCulture,
                    "({0:0},{1:0})", o.transform.position.x, o.transform.position.y))));
            }
            if (play.Count > 0) Console.WriteLine("in play: " + string.Join(", ", play));
            // Only entries added since the last show are printed, and each list keeps its own
            // counter.
            Since("events", MegaAPIBridge.SentEvents, ref s_Events);
            Since("sounds", AudioSource.Played, ref s_Sounds);
            Since("opened", EngineHost.OpenedUrls, ref s_Urls);
            if (EngineHost.QuitRequested) Console.WriteLine("quit requested");
        }

        static bool IsPanel(GameObject g)
        {
            // Panels are matched by name only; Panel_Parent is excluded even though it contains
            // "Panel".
            return (g.name.Contains("Panel") || g.name.Contains("Wnd") || g.name.Contains("Window")) && g.name != "Panel_Parent";
        }

        // A craft, a shot, a pickup, an item or an effect, at the root of the scene.
        static bool InPlay(GameObject g)
        {
            // Components on children count, so a root whose scripts sit on child parts is still
            // listed; children are never listed themselves, since they have a parent.
            return g.transform.parent == null && g.GetComponentsInChildren<MonoBehaviour>().Any(m => m is Aircraft || m is Missile
                || m is MBullet || m is MBulletMonster || m is Supply || m is ItemNew || m is BombLauncher || m is LeS);
        }

        static string Path(GameObject g)
        {
            // Builds the path root first, for example "UI/GamePanel" for a GamePanel under a root
            // named UI.
            return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
        }

        static void Since(string what, List<string> list, ref int seen)
        {
            // A list shorter than the count has been emptied since the last show, so the count
            // restarts and every current entry is printed. Example: with seen at 5 and the list
            // now 2 long, both entries print and seen becomes 2.
            if (list.Count < seen) seen = 0;
            if (list.Count > seen) Console.WriteLine(what + ": " + string.Join(", ", list.Skip(seen)));
            seen = list.Count;
        }

        // A saved string in quotes, else the saved number.
        static string Pref(string key)
        {
            // A missing key prints (none), not a default value.
            if (!PlayerPrefs.HasKey(key)) return "(none)";
            string s = PlayerPrefs.GetString(key);
            // A non-empty string prints in quotes; otherwise GetString gave an empty result, and
            // the key is read as an int.
            return s != "" ? "\"" + s + "\"" : PlayerPrefs.GetInt(key).ToString();
        }
    }
}
