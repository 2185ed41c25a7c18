/*
 * Declares the church services window as a singleton window adding nothing to its base.
 */
using TMPro;
using UnityEngine;

public class ChurchServicesWindow : BaseWindowSingleton<ChurchServicesWindow>
{
}
