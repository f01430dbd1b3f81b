// Stand-in for Unity's scene manager: the host builds the scene it is told.
using System;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static Action<string> sceneLoaded;
    internal static string pending;
    public static void LoadScene(string name) => pending = name;
}
