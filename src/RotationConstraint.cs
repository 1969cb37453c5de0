using UnityEngine;

/// <summary>
/// Each frame sets this object's world rotation to its starting rotation combined with the target's
/// current rotation.
/// </summary>
public class RotationConstraint : MonoBehaviour
{
	//Variables that can be adjusted from the inspector directly
	[SerializeField] private Transform _transformTarget;
	[SerializeField] private bool _enabled = true;
	
	//Used to store the transform of the game object this script is on
	private Transform _transform;
	
	//Used to store the original rotation of the game object
	private Quaternion _originalRotation;
	
	#region Initialization
	private void Awake()
	{
		//Get the transform
		_transform = transform;
		
		//Get the original rotation of the game object
		_originalRotation = _transform.rotation;
		
		//If the value in _transformTarget is null, it will log an error
		if(_transformTarget == null)
		{
			// Update reads the target without a check, so it must be assigned whenever _enabled is
			// true.
			Debug.LogError("Transform Target inspector reference is not assigned!");
		}
	}
	#endregion
	
	#region Update
	private void Update()
	{
		//If _enabled is set to true
		if(_enabled)
		{
			//Use the original rotation of the game object and the rotation of the target
			//and apply it to the game object this script is on
			_transform.rotation = _originalRotation * _transformTarget.rotation;
		}
	}
	#endregion
}
