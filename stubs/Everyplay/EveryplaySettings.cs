// Everyplay SDK's settings asset (plain stand-in): the game id.
using UnityEngine;

public class EveryplaySettings : ScriptableObject
{
    public string gameId;
}
