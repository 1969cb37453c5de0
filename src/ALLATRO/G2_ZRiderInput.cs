/*
 * Supplies steering and fire input for the ZRiderInput base class. Steering comes from G2_Input's
 * axis, and fire comes from Unity's legacy input or a Rewired player. Init must run before the
 * fire queries, because they read the Rewired player it fetches.
 */
using UnityEngine;

namespace ALLATRO {
	public class G2_ZRiderInput : ZRiderInput {

		public int PlayerID;

		Rewired.Player _player;

		protected override float getSteeringAxis () {
            if (enabled)
				return global::G2_Input.GetAxis0 ();
			
			return 0;
		}

		protected override bool getFireDown(){
            if (enabled)
            {
                if (Input.GetButtonDown("Joy1Button0"))
                {
                    return true;
                }
                if (_player.GetButtonDown("Button0"))
                {
                    return true;
                }
            }
			return false;
		}

		protected override bool getFire(){
			if (enabled) {
                if (Input.GetButton("Joy1Button0"))
                {
                    return true;
                }
                if (_player.GetButton("Button0"))
                {
                    return true;
                }
            }
			return false;
		}

		public override void Init () {
			// Looks up the Rewired player for PlayerID; the base class calls this from Awake.
			_player = Rewired.ReInput.players.GetPlayer(PlayerID);
		}
	}
} 
