/*
 * Plays one of the configured clips through the source when a collision's impulse magnitude is
 * greater than MinCollision.
 */
using UnityEngine;

public class CollisionSound : MonoBehaviour
{
    [SerializeField]
    private AudioSource Source;

    [SerializeField]
    private AudioClip[] Sounds;

    [SerializeField]
    private float MinCollision = 1f;

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.impulse.magnitude > MinCollision)
        {
            PlaySound();
        }
    }

    private void PlaySound()
    {
        SoundUtility.Play(Sounds, Source);
    }
}
