/*
 * Names the string keys used to broadcast attacks, unit deaths, game over and wave starts.
 */
using UnityEngine;

public class GameEvent 
{
    public static string UnitApplyAttack = "UnitApplyAttack";
    public static string UnitDestroyed = "UnitDestroyed";
    public static string GameOver = "GameOver";

    public static string StartSpawnWave = "StartSpawnWave";
}
