/*
 * Holds a free-text note, shown in the Inspector as a box of 5 to 10 lines.
 */
using UnityEngine;

public class Readme : MonoBehaviour {

	[TextArea(5, 10)]
    public string _ = " Write something here ...";

}
