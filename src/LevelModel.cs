using UnityEngine;

/// <summary>
/// A level's objective text and its customer: "spy", "cop" or "criminal".
/// </summary>
public class LevelModel : MonoBehaviour
{
    public string levelText;
    public string customerType;
}
