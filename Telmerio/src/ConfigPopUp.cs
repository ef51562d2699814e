/*
 * Creates a config popup from the B or C NormalPopupView prefab under a given parent and prepares
 * it while hidden. Preparation sets the panel depth to -1, adds a translucent black backdrop
 * child, repositions the view and sub-title, and disables the "Black" child. Callers receive the
 * popup inactive and must activate it themselves. setSubLabel and the getters read PopObj, so a
 * create call must come first.
 */
using UnityEngine;

public class ConfigPopUp {

	private GameObject PopObj;
	private UILabel subLabel;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public GameObject getPopObj()
	{
		return PopObj;
	}
	
	public UILabel getSubLabel()
	{
		return subLabel;
	}

	// サブラベル（B）
	public GameObject createConfigPopUpB(GameObject parent_obj)
	{
		PopObj = NGUITools.AddChild(parent_obj, Resources.Load("Prefabs/Popup/NormalPopupView_B") as GameObject);

		setupConfigPopUp();

		return PopObj;
	}

	public GameObject createConfigPopUpC(GameObject parent_obj)
	{
		PopObj = NGUITools.AddChild(parent_obj, Resources.Load("Prefabs/Popup/NormalPopupView_C") as GameObject);
		
		setupConfigPopUp();
		
		return PopObj;
	}
	
	private void setupConfigPopUp()
	{
		if(PopObj)
		{
			UIPanel panel = PopObj.GetComponent<UIPanel>();
			panel.depth = -1;
			PopObj.SetActive(true);

			// 背景影
			GameObject fade = (GameObject)Resources.Load("Prefabs/FadeTest");
			// A fresh backdrop is instantiated from the FadeTest prefab for each popup.
			fade = (GameObject)Object.Instantiate(fade, fade.transform.position, Quaternion.identity);
			fade.name = "lang_shadow";
			// GameObject.Find only sees active objects, which is why PopObj is activated above; it
			// returns the first object with that name.
			fade.transform.parent = GameObject.Find(PopObj.name).transform;
			// Local z of 0.3 places the backdrop farther back than PopupView, which is set to 0.2
			// below.
			fade.transform.localPosition = new Vector3(0, 0, 0.3f);
			fade.transform.localScale = new Vector3(150.0f, 100.0f, 1.0f);
			fade.transform.localRotation = Quaternion.Euler(0, 180, 180);
			MeshRenderer fadeMesh = fade.transform.GetComponent<MeshRenderer>();
			// Black at 70 percent opacity.
			fadeMesh.material.color = new Color(0.0f, 0.0f, 0.0f, 0.7f);

			// サブタイトル
			Transform popup = PopObj.transform.FindChild("PopupView");
			popup.localPosition = new Vector3(0,0,0.2f);

			Transform subTitleLabel = PopObj.transform.FindChild("PopupView").FindChild("SubTitleLabel");
			subTitleLabel.localPosition = new Vector3(0,0,-0.2f);

			// ポップウィンドウ黒
			GameObject blackObj = PopObj.transform.FindChild("Black").gameObject;
			blackObj.SetActive(false);
			
			// Left inactive so the caller decides when to show it.
			PopObj.SetActive(false);
		}
	}
	
	public void setSubLabel(string text)
	{
		// Also caches the label so getSubLabel returns it; the text is set only if the UILabel
		// exists.
		GameObject subLabelObj = PopObj.transform.FindChild("PopupView").FindChild("SubTitleLabel").gameObject as GameObject;
		
		subLabel = subLabelObj.transform.GetComponent<UILabel>();
		
		if(subLabel)
		{
			subLabel.text = text;
		}
	}
}
