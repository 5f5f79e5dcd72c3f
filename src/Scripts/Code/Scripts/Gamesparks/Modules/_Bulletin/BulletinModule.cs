/*
 * Holds bulletin posts in a static list shared by all instances. On the bulletin update event it
 * replaces that list with posts parsed by JsonUtility from the event's JSON string, then calls
 * updateCallback if one is set. AddPost appends a post unless one with the same postId is already
 * present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prirofen.Core;

namespace Prirofen.Gamesparks.Modules.Bulletin
{
    public class BulletinModule : MonoBase
    {
        public const string EventIDBoardUpdate = "event_bulletin_update";

        public static Action updateCallback;

        static List<BulletinPost> _posts;
        /// <summary>
        /// Created lazily, so readers get an empty list before any update arrives.
        /// </summary>
        public static List<BulletinPost> Posts
        {
            get
            {
                if(_posts == null)
                {
                    _posts = new List<BulletinPost>();
                }
                return _posts;
            }
        }

        [Serializable]
        class BoardUpdateModel
        {
            [SerializeField]
            public List<BulletinPost> posts;
        }

        void Start()
        {
            AddListener(EventIDBoardUpdate, BoardUpdate);
            base.Start();
        }

        void BoardUpdate(EventInfo info)
        {
            var js = info.Get<string>(0);

            var model = JsonUtility.FromJson<BoardUpdateModel>(js);
            // The whole list is replaced, so posts added earlier through AddPost are dropped.
            _posts = model.posts;

            if (updateCallback != null)
            {
                updateCallback();
            }
        }

        public static void AddPost(BulletinPost post)
        {
            // Reading Posts here ensures _posts exists before the Add below.
            var found = Posts.FindIndex((BulletinPost p) => { return p.postId == post.postId; });
            if (found >= 0)
            {
                return;
            }
            _posts.Add(post);
        }
    }
}
