/*
 * Shows the info text with the bonus times 1000, so 1 shows "+1000", then reports itself completed
 * to PowerupManager.
 */
using UnityEngine;

public class TimeBonusPowerUp : Powerup {

	[Tooltip("The amount of time to award")]
	public float bonusAmount = 1;

	public override void ApplyPowerup () {
		GameManager.ShowInfo( infoText + " +" + (bonusAmount * 1000) );
		PowerupManager.OnPowerupCompleted( this );
	}

	public override void Cancel() {

	}

}
