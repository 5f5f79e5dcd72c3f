/*
 * Helpers that turn loosely typed cloud data into typed objects. FindDict searches a string-keyed
 * object tree depth first for a named sub-dictionary. FindObject uses FindDict to locate that
 * sub-dictionary and hands it to GetObject, which copies matching keys onto a new T by reflection.
 * GetGSData wraps a parsed JSON string in a GSData.
 */
using GameSparks.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GA {
    /// <summary>
    /// General purpose tools useful within the Game/Metacloud dependent classes (but not so game specific that you couldn't put them
    /// in general tools).
    /// </summary>
    public class CloudTools : MonoBehaviour {
        /// <summary>
        /// Returns default(T) when no sub-dictionary named name exists anywhere in the tree, and
        /// also when dict is null.
        /// </summary>
        public static T FindObject<T>(string name, Dictionary<string, object> dict) {
            dict = FindDict(name, dict);
            if (dict != null) {
                return GetObject<T>(dict);
            }
            return default(T);
        }

        /// <summary>
        /// Checks the top level first, then recurses in enumeration order, so the first match found
        /// wins when the name occurs at several depths.
        /// </summary>
        public static Dictionary<string, object> FindDict(string name, Dictionary<string, object> dict) {
            if (dict == null) {
                return null;
            }

            // The direct match tests the value's type name for the text "Dictionary", then casts
            // it to Dictionary<string, object>.
            if (dict.ContainsKey(name) && dict[name].GetType().ToString().Contains("Dictionary")) {
                return (Dictionary<string, object>)dict[name];
            }

            // Recursion only descends into values whose exact type is Dictionary<string, object>.
            // Other containers and null values are passed over.
            foreach (KeyValuePair<string, object> pair in dict) {
                if (pair.Value == null) {
                    continue;
                }

                if (pair.Value.GetType() == typeof(Dictionary<string, object>)) {
                    Dictionary<string, object> found = FindDict(name, (Dictionary<string, object>)pair.Value);
                    if (found != null) {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// GSJson.From parses the string, and its result is cast to IDictionary&lt;string,
        /// object&gt; before being wrapped.
        /// </summary>
        public static GSData GetGSData(string json) {
            IDictionary<string, object> data = (IDictionary<string, object>)GSJson.From(json);
            GSData newData = new GSData(data);
            return newData;
        }

        /// <summary>
        /// T needs a public parameterless constructor for Activator.CreateInstance. Keys that match
        /// no public property or field, by case-sensitive name, are ignored.
        /// </summary>
        public static T GetObject<T>(Dictionary<string, object> dict) {
            if (dict == null) {
                return default(T);
            }

            Type type = typeof(T);
            object targetVideo = Activator.CreateInstance(type);

            foreach (KeyValuePair<string, object> pair in dict) {
                // Property values are assigned as they are, with no conversion, so a type mismatch
                // throws out of this method.
                if (type.GetProperty(pair.Key) != null) {
                    type.GetProperty(pair.Key).SetValue(targetVideo, pair.Value, null);
                } else if (type.GetField(pair.Key) != null) {
                    System.Reflection.FieldInfo fi = type.GetField(pair.Key);
                    // Int32 and Int64 fields go through Convert, so a long or double parsed from
                    // JSON can fill an int field; 42L becomes 42, for example.
                    switch (fi.FieldType.ToString()) {
                        case "System.Int32":
                            fi.SetValue(targetVideo, Convert.ToInt32(pair.Value));
                            break;
                        case "System.Int64":
                            fi.SetValue(targetVideo, Convert.ToInt64(pair.Value));
                            break;
                        // Every other field type is assigned raw, and a failed assignment is
                        // swallowed, so that field keeps its default value.
                        default:                            
                            try {
                                fi.SetValue(targetVideo, pair.Value);
                            } catch {
                            }
                            break;
                    }
                }
            }
            return (T)targetVideo;
        }
    }
}
