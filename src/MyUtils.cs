using UnityEngine;

/// <summary>
/// Small helpers shared by the game (imported as MM in some files).
/// </summary>
public static class MyUtils
{
    /// <summary>
    /// Whether the animator's controller declares a parameter with this name.
    /// </summary>
    public static bool AnimatorHasParam(Animator animator, string paramName)
    {
        if (animator == null)
        {
            return false;
        }

        foreach (AnimatorControllerParameter param in animator.parameters)
        {
            if (param.name == paramName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Draws a circle on the XY plane with the given number of segments (editor only).
    /// </summary>
    public static void DrawGizmos_Circle(Vector3 center, float radius, int segments, Color color)
    {
        Gizmos.color = color;
        float step = 2 * Mathf.PI / Mathf.Max(segments, 3);
        Vector3 prev = center + new Vector3(radius, 0, 0);
        for (int i = 1; i <= segments; i++)
        {
            Vector3 next = center + new Vector3(Mathf.Cos(step * i) * radius, Mathf.Sin(step * i) * radius, 0);
            Gizmos.DrawLine(prev, next);
            prev = next;
        }
    }

    /// <summary>
    /// 0xRRGGBB to an opaque color, e.g. 0xFF0000 is red.
    /// </summary>
    public static Color HexToColor(int hex)
    {
        float r = ((hex >> 16) & 0xFF) / 255f;
        float g = ((hex >> 8) & 0xFF) / 255f;
        float b = (hex & 0xFF) / 255f;
        return new Color(r, g, b, 1);
    }

    /// <summary>
    /// Whether a rectangle of the given size centred at pos overlaps the main camera's view. Without
    /// a main camera nothing is in view.
    /// </summary>
    public static bool IsInCameraView(Vector3 pos, Vector2 size)
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return false;
        }

        Vector3 camPos = cam.transform.position;
        Vector2 halfView = WindowSizeInWorld / 2;
        return Mathf.Abs(pos.x - camPos.x) <= halfView.x + size.x / 2
            && Mathf.Abs(pos.y - camPos.y) <= halfView.y + size.y / 2;
    }

    public static float SqrDistance(Vector3 a, Vector3 b)
    {
        return (a - b).sqrMagnitude;
    }

    /// <summary>
    /// Squared distance on the XY plane; z is ignored.
    /// </summary>
    public static float SqrDistance2D(Vector3 a, Vector3 b)
    {
        float dx = a.x - b.x;
        float dy = a.y - b.y;
        return dx * dx + dy * dy;
    }

    /// <summary>
    /// Width and height of the main (orthographic) camera's view in world units; zero without a
    /// main camera.
    /// </summary>
    public static Vector2 WindowSizeInWorld
    {
        get
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return Vector2.zero;
            }

            float height = cam.orthographicSize * 2;
            return new Vector2(height * cam.aspect, height);
        }
    }

    /// <summary>
    /// The vector turned 90 degrees clockwise: the right-hand side of a forward direction.
    /// </summary>
    public static Vector2 Perpendicular(this Vector2 vec)
    {
        return new Vector2(vec.y, -vec.x);
    }
}
