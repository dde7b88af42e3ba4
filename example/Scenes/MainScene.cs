using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga;
using WildWestSaga.WindowHandlers;

namespace Example.Scenes
{
    /// <summary>
    /// The main scene: GameManager and its managers under "Scripts", the play field, windows and
    /// pop-ups under "Canvas". The parts are built in MainScene.*.cs; this file holds the order
    /// and the helpers they share.
    /// </summary>
    public static partial class MainScene
    {
        private static GameObject canvas;
        private static GameObject scripts;

        public static void Build()
        {
            canvas = Scenes.Build.Object("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            scripts = Scenes.Build.Object("Scripts");
            BuildCore();
            BuildBusinesses();
            BuildManagers();
            BuildProgress();
            BuildWindows();
            BuildCards();
            BuildShop();
            BuildStore();
            BuildProfile();
            BuildTutorial();
            WireGameManager();
            BuildSave();
            BuildProfileParts();
        }

        private static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
        {
            return Scenes.Build.Object<T>(name, parent, active);
        }

        /// <summary>
        /// An inactive window object with its GameObjectWindowHandler (and T when given).
        /// </summary>
        private static GameObjectWindowHandler Window(string name, GameObject parent = null)
        {
            return Add<GameObjectWindowHandler>(name, parent ?? canvas, false);
        }

        /// <summary>
        /// A window that stays active while hidden (a transparent canvas group), so its scripts
        /// wake with the scene.
        /// </summary>
        private static CanvasGroupWindowHandler Panel(string name, GameObject parent = null)
        {
            CanvasGroup group = Add<CanvasGroup>(name, parent ?? canvas);
            group.alpha = 0f;
            group.blocksRaycasts = false;
            return group.gameObject.AddComponent<CanvasGroupWindowHandler>();
        }

        private static T Window<T>(string name, GameObject parent = null) where T : Component
        {
            return Window(name, parent).gameObject.AddComponent<T>();
        }

        /// <summary>
        /// A button with a label, as a pop-up's yes/no buttons are.
        /// </summary>
        private static Button LabelledButton(string name, GameObject parent)
        {
            Button button = Add<Button>(name, parent);
            Add<Text>("Text", button.gameObject);
            return button;
        }

        /// <summary>
        /// A pop-up: window handler, fade child, yes/no buttons, title and description.
        /// </summary>
        private static T PopUp<T>(string name, GameObject parent) where T : WildWestSaga.PopUp.SimplePopUpHandler
        {
            GameObjectWindowHandler window = Window(name, parent);
            T popUp = window.gameObject.AddComponent<T>();
            // The pop-up looks its fade up among active children, but is filled while hidden.
            popUp.Set("fadeHandler", Add<FadeHandler>("Fade", window.gameObject));
            if (popUp is WildWestSaga.PopUp.PopUpHandler)
            {
                popUp.Set("yesBtn", LabelledButton("YesButton", window.gameObject));
                popUp.Set("noBtn", LabelledButton("NoButton", window.gameObject));
            }
            return popUp;
        }

        private static SpritesArray Sprites(int count)
        {
            SpritesArray array = ScriptableObject.CreateInstance<SpritesArray>();
            array.Sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                array.Sprites[i] = Resources.Load<Sprite>("Sprite" + i);
            }
            return array;
        }

        private static SpritesArray[] SpriteSets(int sets, int count)
        {
            SpritesArray[] arrays = new SpritesArray[sets];
            for (int i = 0; i < sets; i++)
            {
                arrays[i] = Sprites(count);
            }
            return arrays;
        }

        private static IntegerList[] Chances(params string[] assets)
        {
            IntegerList[] lists = new IntegerList[assets.Length];
            for (int i = 0; i < assets.Length; i++)
            {
                lists[i] = Scenes.Build.Asset<IntegerList>(assets[i]);
            }
            return lists;
        }

        /// <summary>
        /// Cuts one name list asset into lists of size names (one file instead of 22).
        /// </summary>
        private static NameList[] NameSets(string asset, int size)
        {
            string[] names = Scenes.Build.Asset<NameList>(asset).Names;
            NameList[] lists = new NameList[names.Length / size];
            for (int i = 0; i < lists.Length; i++)
            {
                lists[i] = ScriptableObject.CreateInstance<NameList>();
                lists[i].Names = names[(i * size)..((i + 1) * size)];
            }
            return lists;
        }

        /// <summary>
        /// Fills a serialized struct of widget references (the stand-in fills classes, not structs):
        /// each empty reference gets its own child object named after the field.
        /// </summary>
        private static void Widgets(Component owner, string field)
        {
            FieldInfo info = null;
            for (Type type = owner.GetType(); info == null && type != null; type = type.BaseType)
            {
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            }
            object refs = info.GetValue(owner);
            foreach (FieldInfo part in refs.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (part.GetValue(refs) != null)
                {
                    continue;
                }
                Type type = part.FieldType;
                if (type == typeof(GameObject))
                {
                    part.SetValue(refs, Scenes.Build.Object(part.Name, owner.gameObject));
                }
                else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    GameObject go = Scenes.Build.Object(part.Name, owner.gameObject);
                    part.SetValue(refs, type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.AddComponent(type));
                    if (type == typeof(Button))
                    {
                        Add<Text>("Text", go);
                    }
                }
                else if (type.IsArray && typeof(Component).IsAssignableFrom(type.GetElementType()))
                {
                    Array array = Array.CreateInstance(type.GetElementType(), 3);
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(Scenes.Build.Object(part.Name + i, owner.gameObject).AddComponent(type.GetElementType()), i);
                    }
                    part.SetValue(refs, array);
                }
            }
            info.SetValue(owner, refs);
        }
    }
}
