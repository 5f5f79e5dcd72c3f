/*
 * Scene names as string constants, compared against the active scene's name elsewhere; each value
 * must exactly match a scene's name.
 */
using UnityEngine;

namespace GA
{
    public class Scenes
    {
        public const string TEMPLATE = "t";
        public const string OBB_DOWNLOADER = "ObbDownloader";
        public const string SPLASH = "Splash";
        public const string SPLASH_LOGIN = "SplashLogin";
        public const string SPLASH_DEV = "SplashDev";
        public const string SPLASH_GAMEMANAGER = "SplashGameManager";
        public const string MAIN_MENU = "MainMenu";
        public const string BATTLE = "BattleScene";
    }
}
