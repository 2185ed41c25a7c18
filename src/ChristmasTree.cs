/*
 * Active only from the configured lights starting day, checked on Awake.
 */
using UnityEngine;

public class ChristmasTree : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive((GameManager.State.Day >= GameParametersDatabase.Instance.ChristmasTreeLightsStartingDay));
    }
}
