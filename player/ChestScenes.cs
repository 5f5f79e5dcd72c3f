// The chest and reward objects of the main menu: the chest module, and the currency tokens that fly to the wallet's hot spots.
using GA.Modules.Chest;
using Prirofen.UI.Widgets;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The chest module (free-chest and chest-group updates from the backend), the wallet's token hot spots, the token layer and the burst played where a token lands.</summary>
        public static void Chests(Transform canvas)
        {
            new GameObject("Chests", typeof(ChestModule));

            var particles = Ui("UIParticles", canvas, typeof(UIParticleController)).GetComponent<UIParticleController>();
            var burst = Ui("GetCurrency", particles.transform, typeof(ParticleSystem), typeof(UIParticleSystem));
            particles.particleList.Add(new UIParticleController.ParticleItem { type = UIParticleController.ParticleTypes.GetCurrency, particle = burst.GetComponent<UIParticleSystem>() });

            var wallet = Ui("Wallet", canvas);
            var tokens = Ui("Tokens", canvas, typeof(TokenManager)).GetComponent<TokenManager>();
            tokens.tokenPrefab = TokenPrefab();
            var x = 200f;
            foreach (var type in new[] { CurrencyType.Gold, CurrencyType.Gems })
            {
                var spot = Ui(type.ToString(), wallet.transform, typeof(HotSpot)).GetComponent<HotSpot>();
                spot.id = type.ToString();
                spot.transform.position = new Vector3(x, 600f, 0f);
                spot.particlePosition = new Vector3(x, 600f, 0f);
                Label("Amount", spot.transform, "");
                tokens.tokenData.Add(new TokenManager.TokenData { type = type, myImage = Art("icon_" + type), hotSpotID = type.ToString() });
                x += 200f;
            }
        }

        static Token TokenPrefab()
        {
            return Engine.Prefab(() =>
            {
                var token = Ui("Token", null, typeof(Image), typeof(Token)).GetComponent<Token>();
                token.mySprite = token.GetComponent<Image>();
                token.amount = Label("Amount", token.transform, "");
                return token.gameObject;
            }).GetComponent<Token>();
        }
    }
}
