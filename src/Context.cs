using System;
using System.Collections.Generic;

/// <summary>
/// A pooled key/value bag that passes arguments to GameSubScreen.Init:
/// using (Context c = Context.Get()) { c["ForgeID"] = id; SetSubscreen(eSubscreen.Forge, c); }
/// A missing key reads as null. Dispose clears the bag and returns it to the pool.
/// </summary>
public class Context : IDisposable
{
	static Stack<Context> pool = new Stack<Context>();

	Dictionary<string, object> values = new Dictionary<string, object>();

	public static Context Get()
	{
		return pool.Count > 0 ? pool.Pop() : new Context();
	}

	public object this[string key]
	{
		get
		{
			object value;
			return values.TryGetValue(key, out value) ? value : null;
		}
		set { values[key] = value; }
	}

	public void Dispose()
	{
		values.Clear();
		pool.Push(this);
	}
}
