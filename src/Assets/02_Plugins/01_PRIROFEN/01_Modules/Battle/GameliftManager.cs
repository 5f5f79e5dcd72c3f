/*
 * Declares a MonoBase subclass for Gamelift with no members of its own.
 */
using UnityEngine;


namespace GA.Battle
{
    public class GameliftManager : MonoBase
    {
    }
}
