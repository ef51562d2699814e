/*
 * Wraps one scroll arrow. The constructor instantiates the arrow prefab under the parent at pos,
 * rotates it rot degrees on z, scales x and y by scale*10, and starts it hidden; the id lets the
 * manager find it.
 */
using UnityEngine;

public class islandMapArrow {

	private int _id;
	private GameObject _arrObj;

	//functions
	public islandMapArrow(int id,string name,string parent,Vector3 pos,float rot,float scale){
		_id = id;
		MissionSelectObject missionSelectObject = new MissionSelectObject ();
		float divide = scale * 10;
		setArrowObject(missionSelectObject.createPrefab (null, name, parent, "Island/arrow_island_scroll", pos, new Vector3 (divide, divide, 1), Quaternion.Euler(0,0,rot)));
		setActive (false);
	}

	public int arrow_id {
		get{ return _id; }
	}
	public GameObject getArrowObject(){
		return _arrObj;
	}
	private void setArrowObject(GameObject arr){
		_arrObj = arr;
	}
	public void setActive(bool value){
		_arrObj.SetActive (value);
	}
	public void setPosition(Vector3 pos){
		_arrObj.transform.localPosition = pos;
	}
}
