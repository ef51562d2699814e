// Replacement of the NGUI UI toolkit: helper functions (NGUITools) and localization.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	// A new empty child of the parent, on the parent's layer.
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		Attach(parent, go);
		return go;
	}

	// A copy of the prefab as a child of the parent, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null || go == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	// A UI root (UIRoot and UIPanel) with a child camera that carries the UICamera; returns its panel.
	public static UIPanel CreateUI(bool advanced3D)
	{
		GameObject root = new GameObject("UI Root");
		root.layer = 5;
		root.AddComponent<UIRoot>();
		UIPanel panel = root.AddComponent<UIPanel>();
		GameObject camObj = AddChild(root);
		camObj.name = "Camera";
		camObj.AddComponent<Camera>();
		camObj.AddComponent<AudioListener>();
		camObj.AddComponent<UICamera>();
		return panel;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// Takes the object out of its parent at once, then destroys it.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}

public static class Localization
{
	public static string language;
	static Dictionary<string, string[]> s_table;

	// The text of the key in the column of the language (the first column when the table does not hold it), from the
	// "Localization" CSV resource loaded once (a header "KEY,<language>..." then a key a row); a key not in it is its own text.
	public static string Get(string key)
	{
		if (s_table == null) {
			s_table = new Dictionary<string, string[]>();
			TextAsset asset = Resources.Load<TextAsset>("Localization");
			if (asset != null)
				foreach (string line in asset.text.Split('\n')) {
					string[] cells = line.TrimEnd('\r').Split(',');
					if (cells.Length > 1) s_table[cells[0]] = cells;
				}
		}
		string[] row, header;
		if (key == null || !s_table.TryGetValue(key, out row)) return key;
		int column = s_table.TryGetValue("KEY", out header) ? System.Array.IndexOf(header, language) : -1;
		return row[column > 0 && column < row.Length ? column : 1];
	}
}
