/*
 * Recycles scroll label instances through a stack. GetScrollLabel pops a stored instance, or
 * clones Original when the stack is empty, then restarts and places it. ReturnInstance pushes an
 * instance and deactivates it for later reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public static class PoolManager
{
    public static Stack<ScrollLabelNGUI> Container = new Stack<ScrollLabelNGUI>();
 
    public static void ReturnInstance(ScrollLabelNGUI Instance)
    {
        Container.Push(Instance);
        Instance.SetActive(false);
    }
 
    public static ScrollLabelNGUI GetScrollLabel(ScrollLabelNGUI Original, Vector3 Position, Quaternion Rotation)
    {
        ScrollLabelNGUI Instance;
        
        if (Container.Count == 0)
        {
            Instance = Object.Instantiate(Original);
        }
        else
        {
            Instance = Container.Pop();
            Instance.SetActive(true);
        }
        
        // DontRequireReceiver means a label with no Restart handler is not reported as an error.
        Instance.SendMessage("Restart", null, SendMessageOptions.DontRequireReceiver);
        Instance.transform.position = Position;
        Instance.transform.rotation = Rotation;
        return Instance;
    }
}
