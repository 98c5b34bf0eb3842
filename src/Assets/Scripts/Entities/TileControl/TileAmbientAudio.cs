/*
 * Switches the tile's AudioSource to the ambient clip that matches a tile type and starts it from
 * a random point, or stops it when the type has no clip. The AudioSource is cached in Awake, so
 * SetAmbientFor must not run before Awake.
 */
using UnityEngine;

namespace Assets.Scripts.Entities.TileControl
{
    [RequireComponent(typeof(AudioSource))]
    public class TileAmbientAudio : MonoBehaviour
    {
        public AudioClip City;
        public AudioClip Field;
        public AudioClip Forest;
        public AudioClip Meadow;
        public AudioClip Village;

        private AudioSource audioSource;


        public void SetAmbientFor(TileType type)
        {
            switch (type)
            {
                case TileType.City:
                    // Returning early when the clip already matches leaves the current playback
                    // running instead of restarting it at a new random position.
                    if (audioSource.clip == City) { return; }

                    audioSource.clip = City;
                    break;

                case TileType.Field:
                    if (audioSource.clip == Field) { return; }

                    audioSource.clip = Field;
                    break;
                case TileType.Forest:
                    if (audioSource.clip == Forest) { return; }

                    audioSource.clip = Forest;
                    break;
                case TileType.Meadow:
                    if (audioSource.clip == Meadow) { return; }

                    audioSource.clip = Meadow;
                    break;
                case TileType.Village:
                    if (audioSource.clip == Village) { return; }

                    audioSource.clip = Village;
                    break;

                // None, Water and any other unlisted type clear the clip, which leads to Stop
                // below.
                default:
                    audioSource.clip = null;
                    break;
            }

            // A Unity object tests false when unassigned, so a clip field left empty in the
            // inspector also ends in Stop.
            if (audioSource.clip)
            {
                // The start position is drawn uniformly between zero and the clip length, e.g.
                // anywhere from 0 to 30 s for a 30 s clip.
                audioSource.time = Random.Range(0f, audioSource.clip.length);
                audioSource.Play();
            }
            else
            {
                audioSource.Stop();
            }
        }

        private void Awake()
        {
            this.audioSource = this.GetComponent<AudioSource>();
        }
    }
}
