/*
 * Plays the win sound from an AudioSource held in winSound.
 */
using UnityEngine;

namespace SelroZa
{
public class AudioManager : MonoBehaviour
{
    public AudioSource winSound;

    public void PlayWIn()
    {
        winSound.Play();
    }
}
}
