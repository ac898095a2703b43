/*
 * Small float helpers: a linear remap from one range onto another, and a tolerance comparison
 * whose Vector3 form needs each of x, y and z within epsilon.
 */
using UnityEngine;

public static class MathUtils
{
    /// <summary>
    /// <c>ConvertRange</c> maps <c>value</c> linearly from the range
    /// <c>originalStart</c>..<c>originalEnd</c> onto <c>newStart</c>..<c>newEnd</c>.
    /// </summary>
    public static float ConvertRange (float originalStart, float originalEnd, float newStart, float newEnd, float value)
    {
        // Example: mapping 0..10 onto 0..1 gives scale 0.1, so 5 maps to 0.5. Equal original ends
        // divide by zero.
        float scale = (newEnd - newStart) / (originalEnd - originalStart);
        return newStart + (value - originalStart) * scale;
    }

    public static bool ApproximatelyEqual (float a, float b, float epsilon=0.0001f)
    {
        return Mathf.Abs (a - b) < epsilon;
    }

    public static bool ApproximatelyEqual (Vector3 a, Vector3 b, float epsilon)
    {
        return ApproximatelyEqual (a.x, b.x, epsilon) && ApproximatelyEqual (a.y, b.y, epsilon) && ApproximatelyEqual (a.z, b.z, epsilon);
    }
}
