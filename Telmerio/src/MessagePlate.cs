/*
 * Shows an animated message plate. A static factory clones a prefab, Initialize caches its child
 * "Plate" and that child's Animator, and AnimationPlay shows the plate and fires an animator
 * trigger. MESSAGE and ANIMATION values are used as indexes into the parallel arrays below, so
 * those arrays must keep the same order and count as the enums.
 */
using UnityEngine;

public class MessagePlate : MonoBehaviour {

    public enum MESSAGE
    {
        MISSIONFAILED,
        TIMEUP,
        BATTLESTART,
        COMPLETE,
        COMPLETE_ZOOMOUT,
        FINISH,
        FINISH_ZOOMOUT
    };

	/// <summary>
	/// One prefab path per MESSAGE value, in enum order.
	/// </summary>
	public static string[] PlateResources = {
		"Prefabs/MessagePlate/MessagePlate_Failed",
		"Prefabs/MessagePlate/MessagePlate_TimeUp",
		"Prefabs/MessagePlate/MessagePlate_BattleStart",
		"Prefabs/MessagePlate/MessagePlate_Complete",
		"Prefabs/MessagePlate/MessagePlate_Complete_Zoomout",
		"Prefabs/MessagePlate/MessagePlate_Finish",
		"Prefabs/MessagePlate/MessagePlate_Finish_Zoomout" };

    public enum ANIMATION
    {
    	IN_UP,
    	IN_DOWN,
    	ON_OFF_ANIMATION,
    	IN_UP_ZOOMOUT,
    };
    
    /// <summary>
    /// The trigger names, the returned names and PlateAnimationTimes each hold one entry per
    /// ANIMATION value. IN_UP_ZOOMOUT has the longest time, 2.25.
    /// </summary>
    static private string[] PlateAnimationTrigger = {
      	"SlideInUpTrigger", "SlideInDownTrigger", "AnimationOnOffTrigger", "SlideInUpZoomoutTrigger" };
    static private string[] PlateAnimationResources = {
      	"MessagePlate_IN_Up", "MessagePlate_IN_Down", "MessagePlate_AnimationOnOff", "MessagePlate_IN_Up_Zoom" };
    static public float[] PlateAnimationTimes = {
      	1.0f, 1.0f, 1.0f, 2.25f };
    
    public static MessagePlate CreateMessagePlate(MESSAGE _type)
	{
		GameObject c_GameObject = Instantiate( Resources.Load( PlateResources[ (int)_type ] ) as GameObject ) as GameObject;
		MessagePlate Plate 		= c_GameObject.GetComponent<MessagePlate>() as MessagePlate;
		Plate.Initialize();

		return Plate;
	}
    
    /// <summary>
    /// Clones a prefab supplied by the caller instead of loading one from PlateResources.
    /// </summary>
    public static MessagePlate CreateMessagePlate(MESSAGE _type, GameObject _platePrefab)
    {
		GameObject c_GameObject = Instantiate( _platePrefab ) as GameObject;
        MessagePlate Plate = c_GameObject.GetComponent<MessagePlate>() as MessagePlate;
        Plate.Initialize();

        return Plate;
    }

	private GameObject PlateObject;
	private Animator Anim;

	void Initialize()
	{
		PlateObject = transform.FindChild( "Plate" ).gameObject;
		Anim		= PlateObject.GetComponent<Animator>();

		return;
	}

	// Update is called once per frame
	void Update () {

    }
    
    /// <summary>
    /// Needs Initialize to have run first. Returns the name paired with the trigger; for example,
    /// IN_DOWN fires "SlideInDownTrigger" and returns "MessagePlate_IN_Down".
    /// </summary>
    public string AnimationPlay(ANIMATION _type)
    {
    	PlateObject.SetActive(true);
    	Anim.SetTrigger(PlateAnimationTrigger[(int)_type]);
        
        return PlateAnimationResources[(int)_type];
    }
}
