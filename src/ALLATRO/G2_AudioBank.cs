using UnityEngine;

namespace ALLATRO
{
    /// <summary>
    /// Clips by name; G2_MusicManager plays one when an event of that name is raised.
    /// </summary>
    public class G2_AudioBank : MonoBehaviour
    {
        public MyAudioClipDictionary SoundBank = new MyAudioClipDictionary();
    }
}
