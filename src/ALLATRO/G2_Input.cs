/*
 * Reads one Rewired player's first joystick and scales its raw axes into the -1 to 1 range, using
 * per-axis minimum and maximum bounds saved in PlayerPrefs. Axes 0 and 1 pass through
 * Fix_Joystick_Value before the bounds are applied, while axis 12 is scaled straight from its raw
 * value. All static accessors go through the _instance set in Awake, so none may be called before
 * that Awake has run. Pressing C toggles the calibration panel.
 */
using UnityEngine;
using Rewired;
using System;
using RalvoTor.Utilities.Events;
using RalvoTor;
using DG.Tweening;


namespace ALLATRO
{
	public class G2_Input : MonoBehaviour 
	{
		/// <summary>
		/// Assigned in Awake. Every static member dereferences it, so using one earlier throws a
		/// NullReferenceException.
		/// </summary>
		public static G2_Input _instance;

		[SerializeField]
		private G2_JoystickCalibration _joystickCalibration;

        [SerializeField]
		private int _playerId;
		/// <summary>
		/// Cached player, which the Player getter fills lazily if it is still null.
		/// </summary>
		private Player _player;

        /// <summary>
        /// Copies of the saved bounds, loaded in Awake and refreshed by the setters. The scaling
        /// methods read PlayerPrefs, not these fields.
        /// </summary>
        [SerializeField]
        private float _axis0Min;
        [SerializeField]
        private float _axis0Max;
        [SerializeField]
        private float _axis1Min;
        [SerializeField]
        private float _axis1Max;

        public static Player Player 
		{
			get {
				if(_instance._player != null)
				    return _instance._player;
				return _instance._player = ReInput.players.GetPlayer(_instance._playerId); 
			}
		}

		public static int PlayerId
		{
			get{
				return _instance._playerId;
			}
		}

        /// <summary>
        /// Each getter rereads PlayerPrefs, with 0 as the default. Each setter writes the value,
        /// mirrors it to the field, saves and logs.
        /// </summary>
        public static float Axis0Min
        {
            get {
                return PlayerPrefs.GetFloat("Axis0Min",0);
            }
            set {
                PlayerPrefs.SetFloat("Axis0Min",value);
                _instance._axis0Min = value;
                PlayerPrefs.Save();
                Debug.Log("Axis 0 Min : "+ value);
            }
        }

        public static float Axis0Max
        {
            get {
                return PlayerPrefs.GetFloat("Axis0Max",0);
            }
            set {
                PlayerPrefs.SetFloat("Axis0Max",value);
                _instance._axis0Max = value;
                PlayerPrefs.Save();
                Debug.Log("Axis 0 Max : "+ value);
            }
        }

        public static float Axis1Min
        {
            get {
                return PlayerPrefs.GetFloat("Axis1Min",0);
            }
            set {
                PlayerPrefs.SetFloat("Axis1Min",value);
                _instance._axis1Min = value;
                PlayerPrefs.Save();
                Debug.Log("Axis 1 Min : "+ value);
            }
        }

        public static float Axis1Max
        {
            get {
                return PlayerPrefs.GetFloat("Axis1Max",0);
            }
            set {
                PlayerPrefs.SetFloat("Axis1Max",value);
                _instance._axis1Max = value;
                PlayerPrefs.Save();
                Debug.Log("Axis 1 Max : "+ value);
            }
        }

        /// <summary>
        /// The axis 12 bounds live only in PlayerPrefs, with no field and no log.
        /// </summary>
        public static float Axis12Min
        {
            get {
                return PlayerPrefs.GetFloat("Axis12Min",0);
            }
            set {
                PlayerPrefs.SetFloat("Axis12Min",value);
                PlayerPrefs.Save();
            }
        }

        public static float Axis12Max
        {
            get {
                return PlayerPrefs.GetFloat("Axis12Max",0);
            }
            set {
                PlayerPrefs.SetFloat("Axis12Max",value);
                PlayerPrefs.Save();
            }
        }



        void Awake()
		{
			_player = ReInput.players.GetPlayer(_playerId);
			_instance = this;

            _axis0Min = Axis0Min;
            _axis0Max = Axis0Max;
            _axis1Min = Axis1Min;
            _axis1Max = Axis1Max;
		}


        void Update()
        {
            if(Input.GetKeyDown(KeyCode.C))
            {
                if(!_joystickCalibration.IsShowing)
                {
                    _joystickCalibration.ShowPanel();
                }else{
                    _joystickCalibration.HidePanel();
                }
            }
        }

        #region Input

        public static float GetRawAxis0()
        {
            // This assumes at least one joystick is assigned to the player, since index 0 is read.
            Joystick j = Player.controllers.Joysticks[0];
            return j.GetAxisRawById(0);
        }


        public static float GetRawAxis1()
        {
            Joystick j = Player.controllers.Joysticks[0];
            return j.GetAxisRawById(1);
        }

        public static float GetRawAxis12()
        {
            Joystick j = Player.controllers.Joysticks[0];
            
            return j.GetAxisRawById(12);
        }

		public static float GetFixedAxis0()
        {
			return Fix_Joystick_Value(GetRawAxis0());
		}


		public static float GetFixedAxis1()
        {
			return Fix_Joystick_Value(GetRawAxis1());
		}

        /// <summary>
        /// InverseLerp clamps to 0..1, and Lerp stretches that to -1..1. With bounds -0.8 and 0.8,
        /// an input of 0 gives 0.5 and then 0. If both bounds are equal, as with the unsaved
        /// defaults, the result is -1.
        /// </summary>
        public static float GetAxis0()
        {
            return Mathf.Lerp(-1,1, Mathf.InverseLerp(Axis0Min,Axis0Max,GetFixedAxis0()));
        }

        public static float GetAxis1()
        {
            return Mathf.Lerp(-1,1, Mathf.InverseLerp(Axis1Min,Axis1Max,GetFixedAxis1()));
        }

        public static float GetAxis12()
        {
            return Mathf.Lerp(-1,1, Mathf.InverseLerp(Axis12Min,Axis12Max,GetRawAxis12()));
        }

		/// <summary>
		/// The value is scaled by 128, truncated, wrapped into a byte (unchecked) and recentred on
		/// 128. An input of 0.5 gives 64 and about -0.504. An input of -0.5 gives -64, which wraps
		/// to 192 and yields about 0.504.
		/// </summary>
		public static float Fix_Joystick_Value(float val)
		{
			int internalVal = (int)(128 * val);

			byte byteVal = (byte)internalVal;

			return (byteVal - 128) / 127.0F;
		}

        #endregion
	}
}
