/*
 * Data classes shaped like a video record: VideoModel nests a game, a user, and the video and
 * thumbnail file sets. A name-matching reader such as JsonUtility fills each field from the JSON
 * key with the same name and leaves fields with no matching key at their defaults. Nothing here
 * fetches or parses data; the classes only define the shape.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;


namespace GA.Systems.Video
{
    [Serializable]
    public class GameModel
    {
        /// <summary>
        /// A flat game description in which every field is a plain string, int or bool.
        /// </summary>
        public string id;
        public string name;
        public int profile_id;
        public int user_id;
        public string external_id;
        public bool has_external_url;
        public string external_url;
        public bool show_appstore_button;
        public string play_id;
        public bool requires_moderation;
        public bool force_private;
        public int content_rating;
        public int sdk_version;
        public int sandbox_sdk_version;
        public string kind;
    }

    [Serializable]
    public class UserModel
    {
        /// <summary>
        /// The url fields are plain strings; nothing in these classes parses them.
        /// </summary>
        public int id;
        public bool admin;
        public string username;
        public string permalink;
        public string cover_url;
        public string cover_url_small;
        public string avatar_url;
        public string avatar_url_small;
    }
    [Serializable]
    public class VideoFilesModel
    {
        /// <summary>
        /// One string per quality level, plus hls, which ThumbnailFilesModel does not have.
        /// </summary>
        public string high;
        public string medium;
        public string low;
        public string hls;
    }
    [Serializable]
    public class ThumbnailFilesModel
    {
        public string high;
        public string medium;
        public string low;
    }
    [Serializable]
    public class VideoModel
    {
        /// <summary>
        /// Date values such as updated_at and created_at stay strings; nothing here converts them
        /// to DateTime.
        /// </summary>
        public string updated_at;
        public string session_id;
        public string preview_thumbnail;
        public string camera_corner;
        public string locale;
        public string legend;
        public int copied_from_user_id;
        public int copied_from_video_id;
        public int copied_to;
        public string encoding_job_id;
        public int comment_count;
        public bool not_listed;
        public bool hidden;
        public string tag_list;
        public int share_count;
        public int width;
        public int height;
        public int duration;
        public int user_id;
        public string moderation_flag;
        public string title;
        public string status;
        public string permalink;
        public string thumbnail_url;
        public string video_url;
        public string base_url;
        public int views;
        public int content_rating;
        public int likes_count;
        public int game_id;
        public string created_at;
        public int id;
        public bool camera_crop;
        public string device_type;
        public int shared_to_count;
        public string kind;
        /// <summary>
        /// JsonUtility does not serialize Dictionary fields, so metadata stays null when a
        /// VideoModel is read with it.
        /// </summary>
        public Dictionary<string,object> metadata;
        /// <summary>
        /// game, user, video_files and thumbnail_files are nested Serializable classes, read from
        /// nested JSON objects with their own fields.
        /// </summary>
        public GameModel game;
        public UserModel user;
        public VideoFilesModel video_files;
        public ThumbnailFilesModel thumbnail_files;
    }
}
