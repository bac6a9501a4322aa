// Stand-in for NGUI's TypewriterEffect: the label's text is shown whole, so a restart does nothing.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public void ResetToBeginning() { }
}
