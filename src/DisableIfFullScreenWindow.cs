/*
 * Shows Target only while no full-screen window is open. It polls WindowManager each frame and
 * calls SetActive only when the state changes.
 */
using UnityEngine;

public class DisableIfFullScreenWindow : MonoBehaviour
{
    [SerializeField]
    private GameObject Target;

    private bool previousEnableState;

    private void Update()
    {
        bool shouldEnable = !WindowManager.IsFullScreenWindowOpened;
        // Because the previous state starts false, a full-screen window open in the first frame
        // leaves Target as the scene set it.
        if (shouldEnable != previousEnableState)
        {
            Target.SetActive(shouldEnable);
        }
        previousEnableState = shouldEnable;
    }
}
