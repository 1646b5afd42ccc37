// Stand-in for the UMP video player (UniversalMediaPlayer, AudioOutput): it keeps the path and the
// state that the scripts read; no video is fetched, decoded or drawn.
using UnityEngine;

namespace UMP
{
    public class UniversalMediaPlayer : MonoBehaviour
    {
        public string Path { get; set; }
        public bool AbleToPlay => !string.IsNullOrEmpty(Path);
        public bool IsReady { get; private set; }
        public bool IsPlaying { get; private set; }

        public void Prepare() => IsReady = AbleToPlay;
        public void Play() => IsPlaying = IsReady;

        public void Stop()
        {
            IsPlaying = false;
            IsReady = false;
        }
    }

    public class AudioOutput : MonoBehaviour
    {
        public enum AudioChannels { Mono = 1, Stereo = 2 }
    }
}
