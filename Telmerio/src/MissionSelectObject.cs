/*
 * Helpers for formatting numbers with commas and for creating scene objects under a parent found
 * by name: bare objects, sprites, text meshes and prefab instances. Parents are looked up with
 * GameObject.Find on each call, and createSpriteObject and createTextMesh build on createObject
 * and createPrefab.
 */
using UnityEngine;

public class MissionSelectObject
{
	public string intToLocaleString(int value)
	{
    string ret = value.ToString();

    // Comma positions start at length % 3 and step by three, with the extra i++ covering each
    // inserted comma; 1234567 becomes 1,234,567 and 123456 becomes 123,456, its position 0 being
    // skipped.
    for (int i = value.ToString().Length % 3; i < value.ToString().Length; i += 3)
    {
        if (i == 0) continue;

        // カンマ挿入
        ret = ret.Insert(i++, ",");
    }

    return ret;
	}
	
	public GameObject createObject(string name, string parent, Vector3 pos, float size)
	{
		// An existing child is reused only when its direct parent's name equals parent; otherwise
		// a new object is made, and either way it is reparented and given the position and a
		// uniform scale.
		GameObject childObject = GameObject.Find(parent + "/" + name);
		
		if (childObject == null)
		{	
			// なかったら新たに作る
			childObject = new GameObject(name);
		}
		else if (parent.Equals(childObject.transform.parent.name) == false)
		{	
			// 親が違ったら新たに作る
			childObject = new GameObject(name);
		}
		else
		{
			// あったら流用する
		}
		
		// 親を置く
		childObject.transform.parent = GameObject.Find(parent).transform;
		
		// ポジションを置く
		childObject.transform.localPosition = pos;
		
		childObject.transform.localScale = new Vector3(size, size, size);
		
		return childObject;
	}
	
	/// <param name="objName">生成先名称</param>
	/// <param name="parentName">親のオブジェクト</param>
	/// <param name="resource">Textures//以下のパス</param>
	public GameObject createSpriteObject(string objName, string parentName, Vector3 pos, Vector3 scale, string resource)
	{	
		GameObject spriteObject = createObject(objName, parentName, pos, 1.0f);
		// createObject's uniform scale of 1 is replaced by the given per-axis scale; an existing
		// SpriteRenderer is reused.
		spriteObject.transform.localScale = scale;
		
		// スプライトレンダラー
		SpriteRenderer spriteRenderer = spriteObject.GetComponent<SpriteRenderer>();
		
		if (spriteRenderer == null)
		{
			spriteRenderer = spriteObject.AddComponent<SpriteRenderer>();
		}
		

		spriteRenderer.sprite = Resources.Load<Sprite>("Textures/" + resource);
		spriteRenderer.sortingOrder = 0;
		
		return spriteObject;
	}
	
	public TextMesh createTextMesh(string objName, string parentName, Vector3 pos, Vector3 scale, Quaternion rot, string text, float charaSize, float lineSpace, int FontSize , TextAnchor anchor = TextAnchor.MiddleCenter)
	{
		// Passes null, so no earlier object is destroyed before the text prefab is instantiated.
		GameObject textMeshObject = createPrefab(null, objName, parentName, "UI/testText",
		                                         pos, scale, rot);
					
		TextMesh textMesh = textMeshObject.GetComponent<TextMesh>();
		if (textMesh == null)
		{
			textMesh = textMeshObject.AddComponent<TextMesh>();
		}

		textMesh.text 			= text;
		textMesh.characterSize 	= charaSize;
		textMesh.lineSpacing	= lineSpace;
		textMesh.fontSize 		= FontSize;
		textMesh.anchor 		= anchor;

		return textMesh;
	}
	
	
	public GameObject createPrefab(GameObject useObj, string objName, string parentName, string resourceName,
	                               Vector3 pos, Vector3 scale, Quaternion rot)
	{
		// あったら消す
		if (useObj != null) {
			// Object.Destroy is deferred until the end of the frame, so the old object stays until
			// then.
			Object.Destroy(useObj);
		}
		
		GameObject obj = (GameObject)Resources.Load("Prefabs/" + resourceName);
		// The loaded prefab is instantiated at its own position, then renamed, reparented and
		// given the local position, scale and rotation.
		obj = (GameObject)Object.Instantiate(obj, obj.transform.position, Quaternion.identity);
		
		obj.name = objName;
		obj.transform.parent = GameObject.Find(parentName).transform;
		obj.transform.localPosition = pos;
		obj.transform.localScale = scale;
		obj.transform.localRotation = rot;
		
		return obj;
	}
	
	public GameObject createClone(GameObject useObj, string objName, string parentName, string resourceName,
	                              Vector3 pos, Vector3 scale, Quaternion rot)
	{
		// あったら消す
		if (useObj != null) {
			Object.Destroy(useObj);
		}
		
		// メッシュがあるとこに置く
		GameObject parent = GameObject.Find(parentName + "/" + objName);
		
		// 親がいなかったら作る
		if (parent == null)
		{
			// A holder object named objName groups the clones and is created at the parent's
			// origin when missing.
			parent = new GameObject(objName);
			parent.transform.parent = GameObject.Find(parentName).transform;
			parent.transform.localPosition = Vector3.zero;
		}
		
		GameObject childObject = (GameObject)Resources.Load("Prefabs/" + resourceName);
		// Unlike createPrefab, the clone is not renamed and keeps Unity's default instance name.
		childObject = (GameObject)Object.Instantiate(childObject, childObject.transform.position, Quaternion.identity);
		
		childObject.transform.parent = parent.transform;
		childObject.transform.localPosition = pos;
		childObject.transform.localScale = scale;
		childObject.transform.localRotation = rot;
		
		return childObject;
	}
}
