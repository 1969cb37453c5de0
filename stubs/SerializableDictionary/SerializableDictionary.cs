// Stand-in for the SerializableDictionary utility: a dictionary that a scene fills as its inspector would.
using System;
using System.Collections.Generic;

[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
