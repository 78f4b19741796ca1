using UnityEngine;

// GUI points are screen points whose z is the distance from the main camera.
public static class CameraManager
{
    public static Vector3 GUIPointToWorldPoint(Vector3 point)
    {
        return Camera.main.ScreenToWorldPoint(point);
    }

    public static Vector3 WorldPointToGUIPoint(Vector3 point)
    {
        return Camera.main.WorldToScreenPoint(point);
    }
}
