using System;
using UnityEngine;

/// <summary>
/// Yield it from a coroutine to wait while the predicate is true.
/// </summary>
public class CustomWaitBool : CustomYieldInstruction
{
	Func<bool> predicate;

	public CustomWaitBool(Func<bool> predicate)
	{
		this.predicate = predicate;
	}

	public override bool keepWaiting { get { return predicate(); } }
}
