// Replacement of the NGUI UI toolkit: helper functions (NGUITools) and localization.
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

	// No localization data is loaded here, so each key stands for its own text.
	public static string Get(string key) { return key; }
}
