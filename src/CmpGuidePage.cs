/*
 * Base for guide pages; Init and Exit are empty hooks that each page overrides as needed.
 */
using UnityEngine;

public class CmpGuidePage : MonoBehaviour
{
    public virtual void Init() { }
    public virtual void Exit() { }
}
