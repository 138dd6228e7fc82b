/*
 * Data asset for one pest: the prefab to spawn and its infection radius.
 */
using UnityEngine;

namespace PestManager
{
    [CreateAssetMenu(menuName = "Pest")]
    public class Pest : ScriptableObject
    {
        public GameObject pestPrefab;
        public string pestName = "DefaultPest";
        public float radius = 4;
    }
}
