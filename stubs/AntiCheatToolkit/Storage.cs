// Stand-in for the Anti-Cheat Toolkit's CodeStage.AntiCheat.Storage namespace (no SDK here).
namespace CodeStage.AntiCheat.Storage
{
    // W/PlayerPrefsTools.cs imports this namespace but uses nothing from it; a namespace exists
    // only while it holds a type, so this marker keeps it. ObscuredPrefs is in ObscuredTypes.
    internal static class StorageNamespaceMarker
    {
    }
}
