/*
 * Declares shared data types: serializable structs that group score-screen UI references, one
 * effect object per hit judgement and lerp timing values, plus enums for hit judgements and swipe
 * directions.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct ScoreComponents
{
    public Image grade;
    public Text score;
    public Text combo;
    public Text perfect;
    public Text good;
    public Text bad;
    public Text miss;
}

public enum ScoreType
{
    Perfect,
    Good,
    Bad,
    Miss
}

[System.Serializable]
public struct ScoreTypeEffect
{
    public GameObject perfect;
    public GameObject good;
    public GameObject bad;
    public GameObject miss;
}

public enum SwipeDirection
{
    None,
    Up,
    Down,
    Left,
    Right
}

[System.Serializable]
public struct SmoothLerpVars
{
    public float currentLerpTime;
    public float totalLerpTime;
}
