/*
 * On each enable, turns the zombie's animator back on and sometimes starts a random growl clip.
 * Disabling turns the audio source off, so pooled zombies fall silent.
 */
using UnityEngine;
using RalvoTor.Utilities;

public class ZombieController : MonoBehaviour {

	[SerializeField]
	private Animator 	_animator;

	[SerializeField]
	private SkinnedMeshRenderer 	_renderer;

	[SerializeField]
	private AudioSource _audioSource;

	[SerializeField]
	private AudioClip[] _zombieGrowls;

	private void Awake() {
		if(_animator == null) {
			Debug.LogError("Animator inspector reference is not set on : " + name);
		}
	}

	private void OnEnable() {
		if (_animator != null) {
			_animator.enabled = true;
		}

		if (_audioSource != null) {
			//play sound only about a third of the time
			int rand = Random.Range(0, 25);

			// The roll runs from 0 to 24, so only 16 to 24 pass: 9 of 25 outcomes, or 36%.
			if (rand > 15) {
				_audioSource.clip = _zombieGrowls [Random.Range (0, _zombieGrowls.Length)];

				if (_audioSource.clip != null) {
					_audioSource.enabled = true;
					// Clips longer than 5 seconds start at a random point in their first half;
					// shorter clips start at 0.
					_audioSource.time = _audioSource.clip.length > 5f? Random.RandomRange(0f, _audioSource.clip.length * 0.5f) : 0f;
				}
			}
		}
	}

	private void OnDisable() {
		if (_audioSource != null) {
			_audioSource.enabled = false;
		}
	}

	void Update () {
		if (_animator != null) {
			if (!_animator.isActiveAndEnabled) {
			}
		}
	}
}
