/*
 * Abstract input source whose static getters forward queries to one ZRiderInput in the scene. That
 * instance is cached on first use and searched for again once it is destroyed. Each subclass's
 * Init runs from Awake.
 */
using UnityEngine;

public abstract class ZRiderInput : MonoBehaviour {
	private static ZRiderInput _instance;
	private static ZRiderInput Instance {
		get{ 
			if (_instance) {
				return _instance;
				
			} else {
				_instance = FindObjectOfType<ZRiderInput> ();
				return _instance;
			}
		}
	}

	protected abstract float getSteeringAxis ();
	protected abstract bool getFireDown ();
	protected abstract bool getFire ();
	public abstract void Init();

	public static float GetSteeringAxis(){
		return Instance.getSteeringAxis ();
	}

	public static bool GetFireDown(){
		return Instance.getFireDown ();
	}	

	public static bool GetFire(){
		return Instance.getFire ();
	}

	void Awake(){
		Init ();
	}
}
