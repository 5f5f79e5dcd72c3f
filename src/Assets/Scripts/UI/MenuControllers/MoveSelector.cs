using UnityEngine;

/// <summary>
/// This is the one that controls the movements of the friends section in the arena card. 
/// </summary>
public class MoveSelector : MonoBehaviour
{
    /// <summary>
    /// A method to move the selector
    /// </summary>
    public void MoveFriendPanel(float value)
    {
        Vector3 newPos = transform.position;

        newPos.x += value;

        // The move applies only when the new x is above 2; otherwise the position stays put. From
        // x = 2.5 a value of -1 gives 1.5 and is ignored.
        if (newPos.x > 2f)
        {
            transform.position = newPos;
        }
    }
}
