/*
 * Instance simply returns this component itself; no static instance is kept.
 */
using UnityEngine;

using RalvoTor.Utilities;

public class ProtoProtoSingletonBase : RalvoTorMonoBase 
{
	public RalvoTorMonoBase Instance
	{
		get
		{
			return this;
		}
	}
}
