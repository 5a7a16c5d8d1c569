using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Converts between world positions (the ground plane, x and z) and positions on a map texture.
/// The map is given by three world corners, left-down, right-up and left-up, and its size on
/// screen; map positions are local to the texture, centred on it.
/// </summary>
public class UEMapInfo
{
    public const float PATH_DOT_SPACING = 12.0f;    // map units between two dots of a route

    Vector2 mOrigin;        // left-down corner, world x/z
    Vector2 mAxisX;         // left-up to right-up, world x/z
    Vector2 mAxisY;         // left-down to left-up, world x/z
    float mWidth;
    float mHeight;

    public void init(Vector3 LD, Vector3 RU, Vector3 LU, float width, float height)
    {
        mOrigin = new Vector2(LD.x, LD.z);
        mAxisX = new Vector2(RU.x - LU.x, RU.z - LU.z);
        mAxisY = new Vector2(LU.x - LD.x, LU.z - LD.z);
        mWidth = width;
        mHeight = height;
    }

    public Vector3 GetMapLocalPosByWorldPos(Vector3 worldPos)
    {
        Vector2 d = new Vector2(worldPos.x, worldPos.z) - mOrigin;
        float u = mAxisX.sqrMagnitude > 0 ? Vector2.Dot(d, mAxisX) / mAxisX.sqrMagnitude : 0;
        float v = mAxisY.sqrMagnitude > 0 ? Vector2.Dot(d, mAxisY) / mAxisY.sqrMagnitude : 0;
        return new Vector3((u - 0.5f) * mWidth, (v - 0.5f) * mHeight, 0);
    }

    // A player's marker sits where the player stands.
    public Vector3 GetPlayerMapPos(Vector3 worldPos)
    {
        return GetMapLocalPosByWorldPos(worldPos);
    }

    // The ground point under a map position (height 0).
    public Vector3 GetWorldPosByMapLocal(Vector3 mapPos)
    {
        float u = mWidth != 0 ? mapPos.x / mWidth + 0.5f : 0;
        float v = mHeight != 0 ? mapPos.y / mHeight + 0.5f : 0;
        Vector2 p = mOrigin + mAxisX * u + mAxisY * v;
        return new Vector3(p.x, 0, p.y);
    }

    // The z rotation, in degrees, of a map arrow pointing where forward points (0 is up).
    public float GetFaceAngle(Vector3 forward)
    {
        Vector2 f = new Vector2(forward.x, forward.z);
        float x = mAxisX.sqrMagnitude > 0 ? Vector2.Dot(f, mAxisX.normalized) : f.x;
        float y = mAxisY.sqrMagnitude > 0 ? Vector2.Dot(f, mAxisY.normalized) : f.y;
        return Mathf.Atan2(y, x) * Mathf.Rad2Deg - 90.0f;
    }

    // Dots along the rest of a route, in map positions, by route segment: segment pathIndex runs
    // from the host to route[pathIndex], each later one from the point before.
    public Dictionary<int, List<Vector3>> GetPointVectors(int pathIndex, Vector3 hostPos, List<Vector3> route)
    {
        Dictionary<int, List<Vector3>> dots = new Dictionary<int, List<Vector3>>();
        if (route == null)
        {
            return dots;
        }
        for (int k = Mathf.Max(0, pathIndex); k < route.Count; k++)
        {
            Vector3 from = GetMapLocalPosByWorldPos(k == pathIndex ? hostPos : route[k - 1]);
            Vector3 to = GetMapLocalPosByWorldPos(route[k]);
            List<Vector3> lst = new List<Vector3>();
            float length = Vector3.Distance(from, to);
            for (float s = PATH_DOT_SPACING; s < length; s += PATH_DOT_SPACING)
            {
                lst.Add(Vector3.Lerp(from, to, s / length));
            }
            dots[k] = lst;
        }
        return dots;
    }

    // Where the last touch fell, local to the texture.
    public static Vector3 GetClickLocalPos(Transform texture)
    {
        Vector3 screen = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, 0);
        Vector3 world = UICamera.currentCamera != null ? UICamera.currentCamera.ScreenToWorldPoint(screen) : screen;
        return texture.InverseTransformPoint(world);
    }
}
