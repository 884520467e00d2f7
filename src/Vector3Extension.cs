/*
 * Vector helpers. Direction returns the unit vector from one point to another, or zero when the
 * two points coincide. Flat returns a copy with y set to 0.
 */
using UnityEngine;

public static class Vector3Extension
{
    public static Vector3 Direction(this Vector3 _Origine, Vector3 _Destination)
    {
        return (_Destination - _Origine).normalized;
    }

    public static Vector3 Direction(this Vector3 _Origine, Transform _Destination)
    {
        return (_Destination.position - _Origine).normalized;
    }

    public static Vector3 Flat(this Vector3 _Origine)
    {
        _Origine.y = 0f;
        return _Origine;
    }
}
