// Stand-in for the bought utility pack, not the pack: only the members that Manager.cs calls,
// written from those calls. Each sets one part of a transform's local position.
using UnityEngine;

public static class KGFUtility
{
    public static void SetLPX(Transform transform, float x)
    {
        Vector3 position = transform.localPosition;
        position.x = x;
        transform.localPosition = position;
    }

    public static void SetLPY(Transform transform, float y)
    {
        Vector3 position = transform.localPosition;
        position.y = y;
        transform.localPosition = position;
    }

    public static void SetLPZ(Transform transform, float z)
    {
        Vector3 position = transform.localPosition;
        position.z = z;
        transform.localPosition = position;
    }
}
