using UnityEngine;

/// <summary>
/// Start and Update are empty.
/// </summary>
public class GibExplode : MonoBehaviour {

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ( ) {
		
	}
}
