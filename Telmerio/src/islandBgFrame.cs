/*
 * Builds a background frame under the parent path at construction. It creates a child frame object
 * at z 7, places four corner sprites symmetrically about the centre, and adds the bg_frame_11
 * piece through createPrefabSplit3Height.
 */
using UnityEngine;

public class islandBgFrame{
	public islandBgFrame(string parent){
		islandObject IObj = new islandObject ();
		GameObject panelFrame = IObj.createObject (parent + "_frame", parent, new Vector3 (0, 0, 7), 1);
		// The slash-joined path is used both by createSpriteObject and by GameObject.Find, so the
		// frame must keep the name createObject gave it.
		string panelParent = parent + "/" + panelFrame.name;
		IObj.createSpriteObject (panelFrame.name + "_frame_lu", panelParent, "Island/bg_frame_01l", new Vector3 (-3.71f, 3.15f, 0), Vector3.one, Quaternion.Euler (0, 0, 0));
		IObj.createSpriteObject (panelFrame.name + "_frame_ru", panelParent, "Island/bg_frame_01r", new Vector3 (3.71f, 3.15f, 0), Vector3.one, Quaternion.Euler (0, 0, 0));
		IObj.createSpriteObject (panelFrame.name + "_frame_lb", panelParent, "Island/bg_frame_02l", new Vector3 (-4.76f, -2.95f, 0), Vector3.one, Quaternion.Euler (0, 0, 0));
		IObj.createSpriteObject (panelFrame.name + "_frame_rb", panelParent, "Island/bg_frame_02r", new Vector3 (4.76f, -2.95f, 0), Vector3.one, Quaternion.Euler (0, 0, 0));
		IObj.createPrefabSplit3Height(panelFrame.name + "_frameBg",GameObject.Find(panelParent),"Island/bg_frame_11",new Vector3(0,0,0),128,430,false);
	}

	void Update () {
	
	}
}
