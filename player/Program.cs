// The player program: plays the part of the Unity player for the game's scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityStandIn;
using GameSparksStandIn;

namespace Player
{
    public static class Program
    {
        const float UpperBound = 600f;

        public static int Main(string[] args)
        {
            float seconds = -1f;
            string scene = null;
            bool screen = false;
            var controls = new List<Tuple<float, string, Action>>();
            var prefs = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--seconds":
                        seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
                        break;
                    case "--scene":
                        scene = args[++i];
                        break;
                    case "--screen":
                        screen = true;
                        break;
                    case "--tap":
                        var tap = Timed(args[++i]);
                        controls.Add(Tuple.Create<float, string, Action>(tap.Key, "[Tap] " + tap.Value, () => { if (tap.Value.StartsWith("GUI/")) GuiLog.Press(tap.Value.Substring(4)); else Engine.Tap(tap.Value); }));
                        break;
                    case "--text":
                        var text = Timed(args[++i]);
                        var eq = text.Value.IndexOf('=');
                        controls.Add(Tuple.Create<float, string, Action>(text.Key, "[Text] " + text.Value, () => Engine.Type(text.Value.Substring(0, eq), text.Value.Substring(eq + 1))));
                        break;
                    case "--swipe":
                        var swipe = Timed(args[++i]);
                        controls.Add(Tuple.Create<float, string, Action>(swipe.Key, "[Swipe] " + swipe.Value, () =>
                        {
                            var target = Engine.Find(swipe.Value);
                            if (target == null) Debug.LogWarning("Swipe: no active object at " + swipe.Value);
                            else Engine.Swipe(target, new Vector2(300f, 0f), new Vector2(100f, 0f), 0.5f);
                        }));
                        break;
                    case "--offline":
                        var span = args[++i].Split('-').Select(t => float.Parse(t, CultureInfo.InvariantCulture)).ToArray();
                        controls.Add(Tuple.Create<float, string, Action>(span[0], "[Offline]", () => Backend.Offline = true));
                        controls.Add(Tuple.Create<float, string, Action>(span[1], "[Online]", () => Backend.Offline = false));
                        break;
                    case "--pref":
                        prefs.Add(args[++i]);
                        break;
                    case "--drop":
                        controls.Add(Tuple.Create<float, string, Action>(float.Parse(args[++i], CultureInfo.InvariantCulture), "[Drop]", PhotonStandIn.Server.Drop));
                        break;
                    case "--key":
                        var key = args[++i].Split('@');
                        var times = key[1].Split('-').Select(t => float.Parse(t, CultureInfo.InvariantCulture)).ToArray();
                        Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key[0], true), times[0], times.Length > 1 ? times[1] : times[0]);
                        break;
                    default:
                        Console.Error.WriteLine("usage: player [--seconds N] [--scene NAME] [--tap PATH@T]... [--text PATH=VALUE@T]... [--swipe PATH@T]... [--key KEY@T[-T2]]... [--offline T1-T2] [--drop T] [--pref KEY=VALUE]... [--screen]");
                        return 2;
                }
            }

            Scenes.Register();
            BackendData.Hand();
            foreach (var pref in prefs)
            {
                var eq = pref.IndexOf('=');
                if (int.TryParse(pref.Substring(eq + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)) PlayerPrefs.SetInt(pref.Substring(0, eq), number);
                else PlayerPrefs.SetString(pref.Substring(0, eq), pref.Substring(eq + 1));
            }
            Engine.LoadScene(Scenes.First);
            if (scene != null && scene != Scenes.First)
            {
                var login = Object.FindObjectOfType<LoginProcess>();
                Engine.RunUntil(() => login.done, UpperBound);
                Engine.LoadScene(scene);
            }
            var end = seconds < 0f ? UpperBound : seconds;
            controls = controls.OrderBy(c => c.Item1).ToList();
            while (Time.time < end - Engine.FrameTime / 2 && !Engine.QuitRequested)
            {
                Engine.Step();
                while (controls.Count > 0 && controls[0].Item1 <= Time.time)
                {
                    Console.WriteLine(controls[0].Item2 + " at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
                    controls[0].Item3();
                    controls.RemoveAt(0);
                    if (screen)
                    {
                        Engine.Step();
                        Console.Write(Engine.Screen());
                    }
                }
            }
            if (screen) Console.Write(Engine.Screen());
            return 0;
        }

        /// <summary>An option's VALUE@T as the time and the value.</summary>
        static KeyValuePair<float, string> Timed(string option)
        {
            var at = option.LastIndexOf('@');
            return new KeyValuePair<float, string>(float.Parse(option.Substring(at + 1), CultureInfo.InvariantCulture), option.Substring(0, at));
        }
    }
}
