/*
 * Data-less PropertyAttribute that marks a serialized field by its presence alone.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{
}
