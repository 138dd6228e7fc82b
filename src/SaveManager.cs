using UnityEngine;

/// <summary>
/// Sits on the optional "SaveManager" object that LevelManager looks up.
/// </summary>
public class SaveManager : MonoBehaviour
{
}
