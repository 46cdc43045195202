/*
 * Lets interfaces reach the GameObject and Transform of the implementing Unity object.
 */
using UnityEngine;

public interface IUnityObject
{
    GameObject gameObject { get; }
    Transform transform { get; }
}
