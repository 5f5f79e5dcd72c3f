// The server's bulletin actions: a claimreward gives the post's reward once to the player's record (the "rewards" in the post's content in backend/messages/event_bulletin_update.json, or the rewards of its "chest" tier) and pushes the wallet; a claimed post gives nothing again; other actions are acknowledged.
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using GameSparksStandIn;

namespace Player
{
    public static class BulletinBackend
    {
        public static void Hand()
        {
            Backend.Handle("LogEventRequest", "bulletin_actionhandler", request =>
            {
                var id = request.GetString("post_id");
                if (request.GetString("action") == "claimreward" && ((HashSet<string>)PlayerRecord.Of(Backend.PlayerId)["claimed_posts"]).Add(id))
                {
                    var post = ((List<object>)PlayerRecord.Read("messages/event_bulletin_update")["posts"]).Cast<Dictionary<string, object>>().First(p => (string)p["postId"] == id);
                    var content = (Dictionary<string, object>)GSJson.From((string)post["content"]);
                    PlayerRecord.AddRewards(content.ContainsKey("chest") ? ChestBackend.Rewards((string)content["chest"]) : (List<object>)content["rewards"]);
                }
                return PlayerRecord.Answer(new Dictionary<string, object> { { "status", "SUCCESS" } });
            });
        }
    }
}
