// PlayMaker (working replacement): the standard action PlayerPrefsSetInt: sets each key to its int value.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class PlayerPrefsSetInt : FsmStateAction
    {
        public string[] keys = new string[0];
        public int[] values = new int[0];

        public override void OnEnter()
        {
            for (var i = 0; i < keys.Length; i++) PlayerPrefs.SetInt(keys[i], values[i]);
            Finish();
        }
    }
}
