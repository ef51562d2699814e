using UnityEngine;

public class UIMissionDataCutIn : MonoBehaviour {

	[SerializeField] Animator Anim;

	[SerializeField] TextMesh[] MissionDataMeshs;
	
	public static UIMissionDataCutIn CreateMissionDataCutIn( string _missionText ) {
		
		UIMissionDataCutIn _instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Mission/UI/UIMissionDataCutIn"))).GetComponent<UIMissionDataCutIn>();

		// Every text mesh is set to the _missionText argument, so it appears on the banner.
		foreach( var _Mesh in _instance.MissionDataMeshs ) {
			_Mesh.text = _missionText;
		}

		_instance.Anim.SetTrigger("AnimationTrigger");
		// The banner removes itself after 120, with no other cleanup needed by the caller.
		AutomaticDeleteComponent.addAutomaticDeleteComponent( _instance.gameObject , 120 );
		return _instance;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
