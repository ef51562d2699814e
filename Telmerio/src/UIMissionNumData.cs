/*
 * Lays out a labeled number panel from three back plates, a tag text and a number text. OnValidate
 * runs in the editor when inspector values change. It scales the center plate, places the left
 * plate and tag, and previews 9999. At runtime the setters change the tag, the format and the
 * shown number.
 */
using UnityEngine;

public class UIMissionNumData : MonoBehaviour {
	[SerializeField]private GameObject BackPlate_Left;
	[SerializeField]private GameObject BackPlate_Center;
	[SerializeField]private GameObject BackPlate_Right;
	  
	[SerializeField]private TextMesh TagMesh;
	[SerializeField]private TextMesh NumMesh;
	
	[SerializeField]private float BackPlateDefaultSpace = 0.48f;
	[SerializeField]private float BackPlateCenterScale  = 1.0f;
	
	[SerializeField]private string TagText = "Tag";
	[SerializeField]private string DataFormat = "{0}";

	private void OnValidate() {
		// Returns until every reference is assigned in the inspector.
		if( BackPlate_Left == null 
		   || BackPlate_Center == null
		   || BackPlate_Right == null
		   || TagMesh == null
		   || NumMesh == null ) return;
		
		BackPlate_Center.transform.localScale = new Vector3( BackPlateCenterScale , 1.0f , 1.0f );
		// With space 0.48 and scale 1, the left plate sits at x -0.96.
		BackPlate_Left	.transform.localPosition  = new Vector3( -( BackPlateDefaultSpace * BackPlateCenterScale + BackPlateDefaultSpace ) , 0 , 0 );
		  
		TagMesh.text 	= TagText;
		TagMesh.transform.localPosition   = new Vector3( -BackPlateCenterScale/2 , 0 , -0.01f );
		
		setData(9999);
	}
	
	public void setDataFormat( string _format ) {
		// Only affects later setData calls; the text already shown is not reformatted.
		DataFormat = _format;
	}

	public void setDataTag( string _tag ) {
		TagMesh.text = _tag;
	}

	public void setData( int _data ) {
		// With DataFormat "{0} pts", 12 shows as "12 pts".
		NumMesh.text = string.Format(DataFormat , _data);
	}
}
