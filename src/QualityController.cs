/*
 * Marks the device as low-end when GameManager forces low quality, or when system memory is below
 * 2048 MB; the memory check runs once per run. Start then deactivates this object on low-end
 * devices. The flags are static, so every instance shares the result.
 */
using UnityEngine;

public class QualityController : MonoBehaviour {
	
	static bool _lowEndDevice = false;
	static bool _qualityChecked = false;
	
	void Awake()
	{
		if(GameManager.Instance!=null && GameManager.Instance.ForceLowQuality==true)
		{
			_lowEndDevice = true;
		}
		else
		{
			// check system memory less than 2gig,set low quality
			if(_qualityChecked==false)
			{
				int systemMemory = SystemInfo.systemMemorySize;
				
				if(systemMemory < 2048)
					_lowEndDevice = true;
				
				_qualityChecked = true;
			}
		}
	}
	
	void Start () 
	{
		if(_lowEndDevice==true)
		{
			gameObject.SetActive(false);
		}
	}
}
