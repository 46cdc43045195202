/*
 * Binds a UI element to a value of type T, with optional click callback.
 */
using System;

public interface IInitUI<T> : IUnityObject
{
    T tile { get; }
    void Init(T t, Action clicked = null);
}
