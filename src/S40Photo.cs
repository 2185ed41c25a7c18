/*
 * Each time it is enabled, activates exactly one of two photo objects, chosen by IsNewMafia.
 */
using UnityEngine;

public class S40Photo : MonoBehaviour
{
    [SerializeField]
    private GameObject VargasPhoto;

    [SerializeField]
    private GameObject SandsPhoto;

    private void OnEnable()
    {
        VargasPhoto.SetActive(GameManager.State.Mafia.IsNewMafia);
        SandsPhoto.SetActive(!GameManager.State.Mafia.IsNewMafia);
    }
}
