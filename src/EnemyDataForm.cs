/*
 * An empty ScriptableObject base for enemy data, plus an abstract matcher whose static Match logs
 * an error naming the enemy and returns false.
 */
using UnityEngine;

public class EnemyDataForm : ScriptableObject
{
}

public abstract class EnemyDataFormMatcher
{
    protected EnemyDataFormMatcher() { }

    public static bool Match(EnemyObject enemy, ScriptableObject data)
    {
        Debug.LogError("EnemyDataFormMatcher.Match is null : " + enemy.ToString());

        return false;
    }
}
