/*
 * Runs a development map editor that loads a map's image and city markers from a server, lets
 * markers be dragged, recoloured and toggled, and posts their layout back. Awake wires the UI,
 * selects map "1" and requests it; each reply sends the current markers to a pool and rebuilds
 * them through GetCell and Setup. Grabbing a marker makes it the colour picker's target through
 * OnItemChanged. Scale is static and read by every marker, recomputed when the view resizes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using Belritia.ImageDownloader;
using Belritia.Network;
using Belritia.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WildWestSaga.MapEditor {
	public class MapEditor : MonoBehaviour {

		/// <summary>
		/// World units per map-sprite unit, read by DraggableItem.Rescale.
		/// </summary>
		public static float Scale;
		public GameObject MapItem;
		public Transform MapContainer;
		public Toggle colorToggle;
		public Button toggleIcons, save;
		public Image mapImage;
		public Text mapName;
		public ColorPicker colorPicker;
		public InputField mapNumber;
		public ImageDownloader mapImgsHandler;
		public InputField server;

		[SerializeField] private string serverUrl = "http://203.0.113.10/WildWest/frontend/web/";
		private NetworkManager netManager;
		private string currentMap;
		private List<DraggableItem> cells;
		/// <summary>
		/// Hidden markers kept for reuse instead of being destroyed.
		/// </summary>
		private List<DraggableItem> pool = new List<DraggableItem>();
		private DraggableItem currentItem;

		void Awake() {
			cells = new List<DraggableItem>();
			mapImgsHandler.SetUrl("http://203.0.113.10/WildWestAssets/");
			netManager = new NetworkManager(serverUrl);
			mapNumber.onValueChanged.AddListener(OnChangeMap);
			colorPicker.onValueChanged.AddListener(OnColorChange);
			colorToggle.onValueChanged.AddListener(OnToggleColor);
			currentMap = "1";
			// Request URLs are built from this field's text, so it has to be filled before LoadMap
			// runs.
			server.text = serverUrl;
			LoadMap();
			toggleIcons.onClick.AddListener(OnToggle);
			save.onClick.AddListener(SaveToServer);
			// Computes Scale once at start; mapImage must already hold a sprite.
			OnRectTransformDimensionsChange();
		}

		void OnRectTransformDimensionsChange() {
			var height = (float)(Camera.main.orthographicSize * 2.0);
			var width = height / Screen.height * Screen.width;
			// With orthographic size 5 the view is 10 units high; on a 1920 by 1080 screen the
			// width is 10 / 1080 * 1920, about 17.78, so a map sprite 8.89 units wide gives Scale
			// 2.
			Scale = width / mapImage.sprite.bounds.size.x;
		    // The list may not exist yet if this runs before Awake creates it.
		    if (cells != null) {
			   for (int i = 0, n = cells.Count; i < n; i++) {
				cells[i].Rescale();
				}
			}
	    }

	    void OnToggle() {
			for (int i = 0, n = cells.Count; i < n; i++) {
				cells[i].Toggle();
			}
	    }

	    public void OnWoodToggle() {
		    for (int i = 0, n = cells.Count; i < n; i++) {
			    cells[i].WoodToggle();
		    }
	    }

		void OnToggleColor(bool arg0) {
			colorPicker.gameObject.SetActive(!colorPicker.gameObject.activeSelf);
		}

		void OnColorChange(Color arg0) {
			if (currentItem != null) {
				currentItem.SetColor(arg0);
			}
		}

		void OnChangeMap(string arg0) {
			// Fires on every edit of the field, so each distinct value sends a new request.
			if (currentMap != arg0) {
				currentMap = arg0;
				LoadMap();
			}
		}

		void LoadMap() {
			netManager.GetRequest($"{server.text}dev-tools/load-map-info?map={currentMap}", OnServerItems);
		}

		void OnItemChanged(DraggableItem.ChangeType type, DraggableItem cell) {
			switch (type) {
				case DraggableItem.ChangeType.Begin:
					currentItem = cell;
					break;
				case  DraggableItem.ChangeType.Move:
					break;
				case  DraggableItem.ChangeType.End:
					break;
			}
		}

		void SaveToServer() {
			var list = new List<Dictionary<string, string>>();
			for (int i = 0, n = cells.Count; i < n; i++) {
				list.Add(cells[i].ToJson());
			}
			// A JSON array of objects holding id, x, y and tint as strings.
			var jsonString = JsonConvert.SerializeObject(list);
			Debug.Log(jsonString);
			WWWForm form = new WWWForm();
			form.AddField("map", currentMap);
			form.AddField("data", jsonString);
			WWW www = new WWW($"{server.text}dev-tools/save-map-info", form);
			CoroutineUtil.Instance.StartCoroutine(Request(www, OnSave));
		}

		protected virtual IEnumerator Request(WWW www, Action<JObject> onComplete) {
			yield return www;
			// The reply text must be JSON or JObject.Parse throws.
			JObject response = JObject.Parse(www.text);
			onComplete?.Invoke(response);
		}

		void OnSave(JObject obj) {
			Debug.Log(obj);
		}

		void OnServerItems(JObject response) {
			// Markers are cleared before success is checked, so an unsuccessful reply leaves the
			// map without markers.
			ClearCells();
			if (response["success"] != null && response["success"].ToObject<bool>()) {
				var data = response["map"];
				Debug.Log(data["img"].ToObject<string>());
				mapImgsHandler.LoadFromWeb(data["img"].ToObject<string>() ,mapImage);
				mapName.text = data["name"].ToObject<string>();
				if (data["cities"] != null) {
					// The cities value is reparsed from its text; each child property holds an
					// object with id, x, y and tint.
					JObject cities = JObject.Parse(data["cities"].ToString());
					foreach (var city in cities.Children()) {
						JObject v = JObject.Parse(city.First.ToString());
						DraggableItem item = GetCell(v["id"].ToObject<string>());
						item.Setup(v["id"].ToString(), int.Parse(v["x"].ToString()), int.Parse(v["y"].ToString()), v["tint"].ToString());
					}
				}
			}
		}

		void ClearCells() {
			// Every marker is hidden and pooled before the list itself is emptied.
			for (int i = cells.Count - 1; i >= 0; i--) {
				SetCell(cells[i]);
			}
			cells.Clear();
			// A pooled marker is no longer the colour picker's target.
			currentItem = null;
		}

	    /// <summary>
	    /// Reuses a pooled marker when one is taken, otherwise instantiates one, subscribes to its
	    /// drag events once at creation and parents it keeping local layout; tap is reset so the
	    /// city icon shows.
	    /// </summary>
	    DraggableItem GetCell(string cityId) {
			DraggableItem item;
		    if (pool.Count > 1) {
			    item = pool[0];
			    pool.RemoveAt(0);
		    } else {
			    GameObject go = Instantiate(MapItem);
			    item = go.GetComponent<DraggableItem>();
				item.itemChanged += OnItemChanged;
			    item.transform.SetParent(MapContainer, false);
			}
		    item.gameObject.SetActive(true);
		    item.tap = false;
		    item.cityId = cityId;
		    cells.Add(item);
		    return item;
	    }

	    public void SetCell(DraggableItem cell) {
		    cell.gameObject.SetActive(false);
		    // The Contains check keeps a marker from entering the pool twice.
		    if (!pool.Contains(cell))
			    pool.Add(cell);
	    }
	}
}
