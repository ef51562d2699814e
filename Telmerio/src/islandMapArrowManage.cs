/*
 * Creates the four arrows under one parent, taking each arrow's offset and z rotation from tables
 * indexed by ARROW_TYPE, and later shows, hides or moves them by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class islandMapArrowManage {
	
	public enum ARROW_TYPE {
		UP,DOWN,RIGHT,LEFT,sizeof_ARROW_TYPE
	}
	/// <summary>
	/// Both tables must stay in ARROW_TYPE order, since the index becomes both the table slot and
	/// the arrow id.
	/// </summary>
	Vector3[] arrowPosition = {new Vector3(0,32,0),new Vector3(0,-26,0),new Vector3(60,0,0),new Vector3(-60,0,0)};
	float[] arrowRotate = {0,180,270,90};


	private List<islandMapArrow> arrowArray = new List<islandMapArrow>();

	//functions
	public islandMapArrowManage (string parent){
		// Four iterations (LEFT+1), so the ids equal the ARROW_TYPE values.
		for (int i = 0; i < (int)ARROW_TYPE.LEFT+1; i++) {
			//just create
			islandMapArrow arrow = new islandMapArrow (i,"island_arrow",parent,arrowPosition[i],arrowRotate[i],1);
			arrowArray.Add (arrow);
		}
	}

	/// <summary>
	/// An id that matches no arrow changes nothing.
	/// </summary>
	public void viewArrow(int id,bool view){
		foreach (islandMapArrow arrow in arrowArray) {
			if(arrow.arrow_id.Equals(id)){
				arrow.setActive (view);
			}
		}
	}
	public void viewArrow(int id,Vector3 pos){
		foreach (islandMapArrow arrow in arrowArray) {
			if(arrow.arrow_id.Equals(id)){
				arrow.setPosition (pos);
			}
		}
	}
}
