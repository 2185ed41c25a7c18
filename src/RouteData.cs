/*
 * A plain pair of integer fields, the element type of the map data's route array.
 */
using UnityEngine;

public class RouteData
{
    public int Point1;
    public int Point2;
}
