/*
 * Serializable concrete subclasses of SerializableDictionary, keyed by string, holding audio clips
 * or strings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MyAudioClipDictionary : SerializableDictionary<string, AudioClip>
{
}

[Serializable]
public class MyAudioLinkDictionary : SerializableDictionary<string, string>
{
}
