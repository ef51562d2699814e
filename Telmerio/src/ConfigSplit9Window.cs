/*
 * Nine-slice window whose prefab is loaded from Prefabs/Config/ and laid out at the requested size
 * when constructed.
 */
using UnityEngine;

public class ConfigSplit9Window : Split9Window {

	public ConfigSplit9Window(string name, string parent, string res, Vector3 pos, float sizeX, float sizeY) 
	{
		createObject(name, parent, pos, "Config/"+res);
		createWindow(res, sizeX, sizeY);
	}
}
