/*
 * Subclasses AudioOutput; OnOutputData only logs a message and leaves the sample data and channels
 * unused.
 */
using UnityEngine;
using UMP;

namespace UMP {
  public class UMPAudioOutput : AudioOutput {
    private void Awake() {
    }
    
    private void OnDestroy() {
    }
 
    private void OnOutputData(float[] data,AudioOutput.AudioChannels channels) {
      Debug.Log("Handle audio output data");
    }
  }
}
