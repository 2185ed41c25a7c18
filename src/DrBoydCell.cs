/*
 * Empty MonoBehaviour: it declares no fields, methods or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrBoydCell : MonoBehaviour
{

}
