/*
 * Holds display text for one key item and reads that item's status from the active player's save.
 */
using UnityEngine;


public class KeyItemDef {
	public int id;
	public string name;
	public string desc;
	public eKeyItems keyItem;
	public string unlockText;

	public KeyItemDef(eKeyItems _keyItem, string _name, string _desc, string _unlockText = "Not found yet.") {
		keyItem = _keyItem;
		name = _name;
		desc = _desc;
		unlockText = _unlockText;
		// The enum's integer value doubles as the index into keyItemStatus that GetStatus reads.
		id = (int)_keyItem;
	}

	public int GetStatus() { return SaveManager.ActivePlayer.keyItemStatus[id]; }



}
