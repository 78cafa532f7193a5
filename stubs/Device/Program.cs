// Stand-in for the phone and its user (PLAN section 4): starts the app's MainLauncher activity in the
// Android host stand-in and reads commands, one a line, from standard input; after each one the UI
// queue runs until idle. The app does its own work; this only presses, types and looks.
using System;
using System.Globalization;
using System.Reflection;
using Android.App;
using Android.Graphics;
using Android.Views;

namespace Device
{
    public static class Program
    {
        public static void Main()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The app assembly is loaded from the folder this program runs in.
            Host.Init(Assembly.LoadFrom(System.IO.Path.Combine(dir, "ZalreDor.dll")), dir);
            Report(() => "started " + Host.StartMainLauncher()?.GetType().Name);
            string line;
            // Reading ends at the end of input or at a "quit" line.
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                {
                    Report(() => Execute(line.Trim()));
                }
            }
        }

        /// <summary>Prints the command's answer or error, then runs the queue, printing what the app throws there.</summary>
        private static void Report(Func<string> command)
        {
            try
            {
                Console.WriteLine(command());
            }
            catch (Exception e)
            {
                Print(e);
            }
            // After an exception the queue runs again, so one failing item does not leave the rest
            // unrun; this returns only once the queue reaches idle without throwing.
            while (true)
            {
                try
                {
                    Host.RunUntilIdle();
                    return;
                }
                catch (Exception e)
                {
                    Print(e);
                }
            }
        }

        private static void Print(Exception e)
        {
            // Calls made through reflection wrap the app's exception, so the innermost one is
            // printed.
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }

        private static string Execute(string line)
        {
            int space = line.IndexOf(' ');
            // The first word is the command and the rest is trimmed: "tap @ok" gives "tap" and
            // "@ok".
            string name = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A missing argument throws, and Report prints it as an error.
            Func<int, string> word = i => i < words.Length ? words[i] : throw new FormatException("missing argument " + (i + 1) + " of " + name);
            switch (name)
            {
                case "screen":
                    return Host.DescribeScreen().TrimEnd();
                case "tap":
                    return OnView(rest, (v, _) => Host.Tap(v));
                case "longtap":
                    return OnView(rest, (v, _) => Host.LongTap(v));
                case "type":
                    return OnView(rest, Host.Type);
                case "select":
                    return OnView(rest, (v, p) => Host.Select(v, int.Parse(p)));
                case "tab":
                    Host.SelectTab(rest);
                    return "ok";
                case "menu":
                    Host.ClickMenu(rest);
                    return "ok";
                case "popup":
                    if (Host.Popup == null)
                    {
                        return "no popup shown";
                    }
                    Host.Popup.Click(rest);
                    return "ok";
                case "dialog":
                    if (Host.Dialog == null)
                    {
                        return "no dialog shown";
                    }
                    Host.Dialog.Press(rest);
                    return "ok";
                case "color":
                    if (Host.ColorChooser == null)
                    {
                        return "no colour picker shown";
                    }
                    Host.ColorChooser(Color.ParseColor(rest).ToArgb());
                    return "ok";
                case "back":
                    Host.Back();
                    return "ok";
                case "gps":
                    // The third number is optional and defaults to 5.
                    Host.SetLocation(Number(word(0)), Number(word(1)), words.Length > 2 ? (float)Number(words[2]) : 5);
                    return "ok";
                case "battery":
                    Host.BatteryLevel = int.Parse(rest);
                    return "ok";
                case "network":
                    Host.NetworkOn = rest == "on" ? true : rest == "off" ? false : throw new FormatException("network on|off");
                    return "ok";
                case "shot":
                    // A size is used only when both numbers are given; "shot a.png 100" passes 0
                    // and 0.
                    bool shot = Host.Shot(word(0), words.Length > 2 ? int.Parse(words[1]) : 0, words.Length > 2 ? int.Parse(words[2]) : 0);
                    return shot ? "saved " + words[0] : "no custom view";
                case "wait":
                    // Seconds to milliseconds: "wait 1.5" runs the queue for 1500.
                    int ms = (int)(Number(rest) * 1000);
                    Host.RunUntilIdle(ms, ms);
                    return "ok";
                default:
                    return "unknown command " + name;
            }
        }

        private static double Number(string s)
        {
            // The invariant culture makes "." the decimal point whatever the machine's locale.
            return double.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>The view named by the first word ("@id", "#index", or quoted text), with the rest of the line.</summary>
        private static string OnView(string rest, Action<View, string> act)
        {
            // A quoted spec ends after its closing quote. Without one, IndexOf gives -1 and the
            // whole rest is the spec, as it is when an unquoted spec has no space.
            int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) + 1 : rest.IndexOf(' ');
            if (end <= 0)
            {
                end = rest.Length;
            }
            string spec = rest.Substring(0, end);
            var view = Host.FindView(spec);
            if (view == null)
            {
                return "no view " + spec;
            }
            // What follows the spec, such as the text to type or the position to select, goes to
            // the action.
            act(view, rest.Substring(end).Trim());
            return "ok";
        }
    }
}
