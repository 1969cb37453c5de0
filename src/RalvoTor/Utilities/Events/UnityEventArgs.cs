/*
 * Event payload with a typed Key and an array of extra objects.
 */
using UnityEngine;

namespace RalvoTor.Utilities.Events
{
	public class UnityEventArgs<T>
	{
		public T Key;

		public object[] obj;

		public UnityEventArgs(params object[] objParams)
		{
			obj = objParams;
		}
	}
}
