using Belritia.ImageDownloader;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.MapEditor;

namespace Example.Scenes
{
    /// <summary>
    /// The map editor (a developer tool): city markers on a map image, loaded from and saved to the
    /// server named in its server field, here the stand-in.
    /// </summary>
    public static class MapEditorScene
    {
        public static void Build()
        {
            Camera camera = Scenes.Build.Object<Camera>("Main Camera");
            camera.gameObject.tag = "MainCamera";

            GameObject item = Scenes.Build.Prefab("MapItem");
            item.AddComponent<Image>();
            item.AddComponent<DraggableItem>();

            GameObject root = Scenes.Build.Object("MapEditor");
            MapEditor editor = root.AddComponent<MapEditor>();
            editor.MapItem = item;
            editor.mapImgsHandler = root.AddComponent<ImageDownloader>();
            editor.colorPicker = Scenes.Build.Object<ColorPicker>("ColorPicker", root, false);
            editor.mapImage.sprite = new Sprite();
            editor.Set("serverUrl", GameManager.BASE_URL);
        }
    }
}
