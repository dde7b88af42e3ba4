/*
 * Runs one draggable city marker in the map editor: dragging moves it to the pointer's world
 * position and raises itemChanged with Begin, Move and End, so the editor can track the marker
 * last grabbed. Setup places and tints a marker, ResolveSprite picks the city or tap icon, and
 * ToJson reads position and tint back out in the form Setup accepts. Awake must run before Setup,
 * since the image and transform references are cached there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WildWestSaga.MapEditor {
    public class DraggableItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

        public delegate void ItemChanged(ChangeType type, DraggableItem cell);
        /// <summary>
        /// Raised with Begin when a drag starts, Move on each drag step after repositioning, and
        /// End on release; with no subscriber nothing is raised.
        /// </summary>
        public event ItemChanged itemChanged;
        public string cityId;
        public Text cid;
        public Sprite IconCity;
        public Sprite IconCityLarge;
        public Sprite IconTap;
        public Sprite IconTapLarge;
        public GameObject aboveWood;

        /// <summary>
        /// When true the tap icons are shown instead of the city icons; Toggle flips it and
        /// re-resolves the sprite.
        /// </summary>
        public bool tap;
        private Image image;
        private RectTransform rtrans;
        public enum ChangeType { Begin, Move, End }
        void Awake() {
            image = GetComponent<Image>();
            rtrans = GetComponent<RectTransform>();
        }

        public void Toggle() {
            tap = !tap;
            ResolveSprite();
        }

        public void WoodToggle() {
            if (aboveWood.activeSelf) {
                aboveWood.SetActive(false);
            } else {
                aboveWood.SetActive(true);
            }
        }

        void ResolveSprite() {
            if (tap) {
                // Every sixth city id gets the large icon: id "12" gives 12 % 6 == 0 and the large
                // sprite, while "13" gives the normal one. cityId must parse as an integer or
                // int.Parse throws.
                image.sprite = int.Parse(cityId) % 6 == 0 ? IconTapLarge : IconTap;
            }
            else {
                image.sprite = int.Parse(cityId) % 6 == 0 ? IconCityLarge : IconCity;
            }
            Rescale();
        }

        public void Rescale() {
            // Native size is applied first, then the shared MapEditor.Scale, so every marker
            // scales by the same factor as the map image, whatever sprite it has.
            image.SetNativeSize();
            image.transform.localScale = new Vector3(MapEditor.Scale, MapEditor.Scale, 1);
        }

        /// <summary>
        /// Coordinates are truncated toward zero, so 12.7 becomes "12" and -3.4 becomes "-3"; the
        /// tint is six hex digits with no alpha.
        /// </summary>
        public Dictionary<string, string> ToJson() {
            return new Dictionary<string, string> {
                {"id", cityId },
                {"x", ((int)rtrans.anchoredPosition.x).ToString() },
                {"y", ((int)rtrans.anchoredPosition.y).ToString() },
                {"tint", ColorUtility.ToHtmlStringRGB(image.color)  }
            };
        }

        public void OnBeginDrag(PointerEventData eventData) {
            if (itemChanged != null) {
                itemChanged(ChangeType.Begin, this);
            }
        }

        public void OnDrag(PointerEventData eventData) {
            // The pointer's screen point goes through the main camera; z is forced to 0 so the
            // marker stays on the canvas plane.
            var target = Camera.main.ScreenToWorldPoint(eventData.position);
            rtrans.position = new Vector3(target.x, target.y, 0);
            if (itemChanged != null) {
                itemChanged(ChangeType.Move, this);
            }
        }

        public void OnEndDrag(PointerEventData eventData) {
            if (itemChanged != null) {
                itemChanged(ChangeType.End, this);
            }
        }

        public void Setup(string id, int nx, int ny, string color) {
            cityId = id;
            cid.text = id;
            rtrans.anchoredPosition = new Vector2(nx, ny);
            // A pooled marker may still carry another city's tint.
            SetColor(Color.white);
            if (color != string.Empty) {
                Color cColor = new Color();
                // The tint is saved by ToJson without the '#' that the parse needs.
                ColorUtility.TryParseHtmlString("#" + color, out cColor);
                // Black, which is also what a failed parse leaves, is treated as no tint and leaves
                // the marker white.
                if (!cColor.Equals(Color.black))
                    SetColor(cColor);
            }
            ResolveSprite();
        }

        public void SetColor(Color color) {
            image.color = color;
        }
    }
}
