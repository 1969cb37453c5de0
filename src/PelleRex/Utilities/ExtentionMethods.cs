using UnityEngine;

namespace PelleRex.Utilities
{
    public static class ExtentionMethods
    {
        ///Resets a transform to a position of Zero, Rotaiton of Zero, and a Descaled of One
        ///<param name="trans"> transform to reset</param>
        public static void ResetTransformations(this Transform trans)
        {
            // Works in parent space, unlike Reset below, which sets world position and rotation.
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = new Vector3(1f, 1f, 1f);
        }

        public static Vector3 GetLocalVelocity(this Rigidbody body, Transform SourceTransform)
        {
            // Converts world-space velocity into SourceTransform's axes, e.g. forward speed is the
            // z of the result.
            return SourceTransform.InverseTransformDirection(body.velocity);
        }

        public static Vector3 GetLocalAngularVelocity(this Rigidbody body, Transform SourceTransform)
        {
            return SourceTransform.InverseTransformDirection(body.angularVelocity);
        }


        ///Does a simple position and rotation match on the source Transform
        ///<param name="trans"> this Transform to match</param>
        ///<param name="targetTranform"> this match Targets Transform</param>
        public static void MatchTransform(this Transform trans, Transform targetTranform)
        {
            // Position and rotation are copied in world space but scale only locally, so differing
            // parent scales give a different world size.
            trans.position = targetTranform.position;
            trans.rotation = targetTranform.rotation;
            trans.localScale = targetTranform.localScale;
        }

        // Fast way to reset a transform's position back to normal
        public static void Reset(this Transform trans)
        {
            trans.position = Vector3.zero;
            trans.rotation = Quaternion.identity;
            trans.localScale = new Vector3(1f, 1f, 1f);
        }

        /// <Summery>
        ///Preservs the local position, rotation and scale of trans while making it a child of trans "Parent"
        ///</Summery>
        /// <param name="trans"> this Transform to be Parented </param>
        /// <param name="parentTranform"> this Targets Transform that is being parented to </param>
        public static void ParentLocal(this Transform trans, Transform parentTranform)
        {
            // Local values are captured before reparenting because assigning parent keeps world
            // pose and would change them.
            Vector3 localPosition = trans.localPosition;
            Quaternion localRotation = trans.localRotation;
            Vector3 localScale = trans.localScale;

            if (parentTranform != null)
            {
                trans.parent = parentTranform;
                trans.localPosition = localPosition;
                trans.localRotation = localRotation;
                trans.localScale = localScale;
            }
            else
            {
                Debug.LogError("parentTranform in ParentLocal function is NULL");
            }
        }

        /// <summary>
        /// Component-wise product, e.g. (1,2,3) times (2,0,4) gives (2,0,12).
        /// </summary>
        public static Vector3 Multiply(this Vector3 vector, Vector3 other)
        {
            return new Vector3(vector.x * other.x, vector.y * other.y, vector.z * other.z);
        }

        public static Vector3 Clamp(this Vector3 vector, Vector3 min, Vector3 max)
        {
            return new Vector3(Mathf.Clamp(vector.x, min.x, max.x), Mathf.Clamp(vector.y, min.y, max.y), Mathf.Clamp(vector.z, min.z, max.z));
        }

        /// <summary>
        /// Only 1 to 3 get special suffixes; 21 becomes "21th", and zero or negative returns an
        /// empty string.
        /// </summary>
        public static string ToPosition(this int position)
        {
            switch (position)
            {
                case 1:
                    return "1st";
                case 2:
                    return "2nd";
                case 3:
                    return "3rd";
                default:
                    if(position > 3)
                        return position + "th";
                    else
                        return string.Empty;
            }
        }

        public static string ToRaceTime(this float time, RaceTimeFormat raceTimeFormat)
        {
            if(raceTimeFormat == RaceTimeFormat.Default || raceTimeFormat == RaceTimeFormat.Min2dSec2dSub2d)
            {
                var minutes = Mathf.Floor((time) / 60).ToString("00");
                var seconds = Mathf.Floor((time) % 60).ToString("00");
                // The last field is sixtieths of a second, not hundredths: 75.5 gives "01:15:30".
                var subSeconds = Mathf.Floor((time % 1) * 60).ToString("00");

                return minutes + ":" + seconds + ":" + subSeconds;
            }
            else if(raceTimeFormat == RaceTimeFormat.Min1dSec2dSMil3d)
            {
                var minutes = Mathf.Floor((time) / 60).ToString("0");
                var seconds = Mathf.Floor((time) % 60).ToString("00");
                // Fractional part in milliseconds: 75.5 gives "1'15.500".
                var milliseconds = ((time % 1) * 1000).ToString("000");

                return minutes + "'" + seconds + "." + milliseconds;
            }
            // Any other format value yields an empty string.
            return string.Empty;  
        }

        public enum RaceTimeFormat
        {
            Default,
            Min2dSec2dSub2d,
            Min1dSec2dSMil3d
        }
    }
}
