// The player program: plays the part of the Unity player for the game's scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityStandIn;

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
            float drop = -1f;
            var taps = new List<KeyValuePair<float, string>>();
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
                        var tap = args[++i];
                        var at = tap.LastIndexOf('@');
                        taps.Add(new KeyValuePair<float, string>(float.Parse(tap.Substring(at + 1), CultureInfo.InvariantCulture), tap.Substring(0, at)));
                        break;
                    case "--drop":
                        drop = float.Parse(args[++i], CultureInfo.InvariantCulture);
                        break;
                    case "--key":
                        var key = args[++i].Split('@');
                        var times = key[1].Split('-').Select(t => float.Parse(t, CultureInfo.InvariantCulture)).ToArray();
                        Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key[0], true), times[0], times.Length > 1 ? times[1] : times[0]);
                        break;
                    default:
                        Console.Error.WriteLine("usage: player [--seconds N] [--scene NAME] [--tap PATH@T]... [--key KEY@T[-T2]]... [--drop T] [--screen]");
                        return 2;
                }
            }

            Scenes.Register();
            BackendData.Hand();
            if (drop >= 0f) PhotonStandIn.Server.After(drop, PhotonStandIn.Server.Drop);
            Engine.LoadScene(Scenes.First);
            if (scene != null && scene != Scenes.First)
            {
                var login = Object.FindObjectOfType<LoginProcess>();
                Engine.RunUntil(() => login.done, UpperBound);
                Engine.LoadScene(scene);
            }
            var end = seconds < 0f ? UpperBound : seconds;
            taps.Sort((a, b) => a.Key.CompareTo(b.Key));
            while (Time.time < end - Engine.FrameTime / 2 && !Engine.QuitRequested)
            {
                Engine.Step();
                while (taps.Count > 0 && taps[0].Key <= Time.time)
                {
                    Console.WriteLine("[Tap] " + taps[0].Value + " at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
                    Engine.Tap(taps[0].Value);
                    taps.RemoveAt(0);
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
    }
}
