/*
 * Base for tappable scene objects. Subclasses override OnClick, and Update calls it with the world
 * hit point when the ray from the mouse hits this object.
 */
#region Using
using UnityEngine;

#endregion

public class ClickObject : MonoBehaviour {
    [System.NonSerialized]
    public eActiveState State;

    public virtual void OnClick(Vector3 pos) { }

    public virtual void Update() {
        if (GameManager.Instance.GetPlayerInputted() && !UICamera.isOverUI) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Matches the hit by collider name rather than by reference, so every object with this
            // name fires on one hit.
            if (Physics.Raycast(ray, out hit) && hit.collider.CompareTag(C.TAG_ClickObject) && hit.collider.name == name) {
                OnClick(hit.point);
            }
        }
    }
}
