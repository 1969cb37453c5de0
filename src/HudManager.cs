/*
 * Writes integer values into four UI Text fields that are assigned in the inspector. Awake logs an
 * error for each one that is not set, and every setter later skips a missing field. The distance
 * setter writes only while a call counter is below _refreshFrameDelay.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudManager : MonoBehaviour
{
	[SerializeField] Text _killsValue;
	[SerializeField] Text _goalsValue;
	[SerializeField] Text _distanceValue;
	[SerializeField] Text _targetDistanceValue;

	int _framesSkippedForRefresh = 0;
	int _refreshFrameDelay = 10;

	void Awake()
	{
		if(_goalsValue==null)
		{
			Debug.LogError("Goals Value inspector reference is null in : " + name);
		}
		
		if(_killsValue==null)
		{
			Debug.LogError("Kills Value inspector reference is null in : " + name);
		}

		if (_distanceValue == null)
		{
			Debug.LogError("Distance Value inspector reference is null in : " + name);
		}

		if (_targetDistanceValue == null)
		{
			Debug.LogError("Target Distance Value inspector reference is null in : " + name);
		}
	}
	
	public void SetGoals(int value)
	{
		if(_goalsValue!=null)
		{
			_goalsValue.text = value.ToString();
		}
	}
	
	public void SetKills(int value)
	{
		if(_killsValue!=null)
		{
			_killsValue.text = value.ToString();
		}
	}

	public void SetDistance(int value)
	{
		// The text is written while the counter is below the delay of 10. A write resets the
		// counter to 0, and every call then adds 1.
		if (_distanceValue != null && _framesSkippedForRefresh < _refreshFrameDelay)
		{
			_distanceValue.text = value.ToString();
			_framesSkippedForRefresh = 0;
		}
		_framesSkippedForRefresh++;
	}

	public void SetTargetDistance(int value)
	{
		if (_targetDistanceValue != null)
		{
			_targetDistanceValue.text = value.ToString();
		}
	}
}
