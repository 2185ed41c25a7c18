/*
 * Declares a window singleton with no behaviour beyond its base class.
 */
using UnityEngine;

public class DeputyServicesWindow : BaseWindowSingleton<DeputyServicesWindow>
{
}
