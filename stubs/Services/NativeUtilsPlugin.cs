// Stand-in for the maker's native device plug-in: the screen size comes from the engine stand-in's
// Screen; alerts and the loading view are printed.
using UnityEngine;

public static class NativeUtilsPlugin
{
    public static int GetWidth()
    {
        return Screen.width;
    }

    public static int GetHeight()
    {
        return Screen.height;
    }

    public static void Alert(string caption, string message)
    {
        Debug.Log("[Native] alert: " + caption + " / " + message);
    }

    public static void ShowLoadingView()
    {
        Debug.Log("[Native] loading view shown");
    }

    public static void HideLoadingView()
    {
        Debug.Log("[Native] loading view hidden");
    }
}
