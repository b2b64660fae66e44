// Stand-in for UnityEngine.Application: the two data folders come from StandInSettings, the game
// never runs inside the editor, and LoadLevel loads the level at the end of the frame.
namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get { return StandInSettings.PersistentDataPath; } }
        public static string dataPath { get { return StandInSettings.DataPath; } }
        public static bool isEditor { get { return false; } }

        public static void LoadLevel(int index) { Scene.pendingLevel = index; }
    }
}
