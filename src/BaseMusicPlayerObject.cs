/*
 * Base for player objects whose PutOn loads a vinyl and reports progress through two callbacks.
 */
using System;
using UnityEngine;

public abstract class BaseMusicPlayerObject : MonoBehaviour
{
    public abstract void PutOn(Vinyl vinyl, System.Action flyInCallback, System.Action playCallback);
}
