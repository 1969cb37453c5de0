/*
 * ShowTime writes time times timeMult, rounded up, into the text control when one is set; for
 * example, 0.2505 at 1000 shows 251.
 */
using UnityEngine;

public class TimeProgressBar : MonoBehaviour {

	public UnityEngine.UI.Text TimeTextControl;
	public RectTransform ProgressTransform;
	public float timeMult = 1000f;

	private Vector3 localVectorScale;

	void Start() {
		localVectorScale = ProgressTransform.localScale;
	}
	
	public void ShowTime(float time) {
		if( TimeTextControl ) {
			TimeTextControl.text = ( Mathf.CeilToInt( time * timeMult ) ).ToString();
		}
	}
}
