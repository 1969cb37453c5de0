/*
 * Unity event whose single argument is a UnityEventArgs of T.
 */
using UnityEngine.Events;

namespace RalvoTor.Utilities.Events
{
	public class TalleraUnityEvent<T>: UnityEvent<UnityEventArgs<T>>
	{
		
	}
}
