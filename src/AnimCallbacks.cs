using UnityEngine;

/// <summary>
/// Sits on the character's animator child and receives its animation events. Character.Init sets
/// the smith slot (0 = left, 1 = right) it belongs to.
/// </summary>
public class AnimCallbacks : MonoBehaviour
{
    public int slot;
}
