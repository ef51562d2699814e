/*
 * A collectible dropped item. It falls until it rests on the map, spins, and deactivates when it
 * falls behind the player or is touched by a player object. On pickup it reports the amount to its
 * DropItemController, adds that many entries to the user's treasure list, plays a sound and an
 * effect on the collecting character, and calls the get-item callback. Deactivating it frees it
 * for reuse by the controller's pool.
 */
using UnityEngine;

public class ItemObject : MonoBehaviour {
  private	DropItemController                ParentItemController;
  private	EffectObject                      Effect;
  public	float             RotationSpeed=0.0f;
  private	PlayerCharacterBase               Player;
  private	int                               _ItemType=0;
  private	int                               _DropNum=0;
  private	System.Action                     ItemGetDelegate;
  private	float                             GravityNum;

  /// <summary>
  /// As a MonoBehaviour, instances come only from AddComponent in Create.
  /// </summary>
  private ItemObject()	{}

  public	static	ItemObject Create(	DropItemController _parentController, PlayerCharacterBase _player, GameObject _parent, Vector3 _position, GameObject _resource, int _type, int _num, System.Action _getItemDelegate ){
    // Clones the prefab and adds this component to the clone.
    ItemObject	tItemObj	=	((GameObject)Instantiate( _resource )).AddComponent<ItemObject>();
    tItemObj.transform.parent						=	_parent.transform;
    tItemObj.gameObject.transform.position			=	_position;
    tItemObj.ParentItemController				=	_parentController;
    tItemObj._ItemType						=	_type;
    tItemObj._DropNum							=	_num;
    // Keeps the player only if it is a PlayerCharactor. A null player disables the passed-behind
    // check in Update.
    tItemObj.Player							=	_player	is PlayerCharactor	? _player	:	null;
    tItemObj.ItemGetDelegate					=	_getItemDelegate;
    tItemObj.Effect								=	new EffectObject( EffectObject.EFFECT_TYPE.N_MATERIAL, tItemObj.gameObject, Vector3.zero );
    tItemObj.Effect.Effect.transform.localPosition	=	Vector3.zero;
    tItemObj.gameObject.tag						=	ObjectTagSupport.getTag( ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO );
    tItemObj.SettingCollisionEvent();
    CmnSystem.MobileRendererSetting( tItemObj.gameObject );
    return	tItemObj;
  }
  public	void	DataSetting( PlayerCharacterBase _player, Vector3 _position, int _num ){
    gameObject.transform.position	=	_position;
    _DropNum					=	_num;
    Player						=	_player;
  }

  private	void	SettingCollisionEvent(){
    CollisionEventListener	tEventListener	=	gameObject.AddComponent<CollisionEventListener>();

    // Only the collision-enter handler is set. Exit and stay are passed as null.
    tEventListener.setCollisionDelegate(	delegate( Collision _collision ){
      // Ignores contacts from anything outside the player-object layer.
      if( _collision.gameObject.layer != LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.PLAYER_OBJECT ) ){
        return;
      }

      // The colliding object must carry a CollisionEventListenerCharacter, because its
      // CollisionCharacter anchors the get effect.
      Charactor	tGetCharacter	=	(_collision.gameObject.GetComponent<CollisionEventListenerCharacter>() as CollisionEventListenerCharacter).CollisionCharacter;
      CmnSystem.DebugLog( 0, "[ ItemObject ] ItemGet!! Type:" + this._ItemType );
      ParentItemController.addGetItem( ItemType, DropNum );
			
      // Adds one treasure-list entry per unit. An amount of 3 adds ItemType three times.
      for( int i=0; i<DropNum; i++ ){
        SingletonMonoBehaviour<UserDatas>.Instance.AddTreasureList( ItemType );
      }
      SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE04_SE_LoginID_INPUT_OK, 1.0f, false);
      EffectObject	tGetEffect	=	new EffectObject( EffectObject.EFFECT_TYPE.N_ITEM_GET,	tGetCharacter.ModelCenterObject, Vector3.zero );
      tGetEffect.Effect.transform.localPosition	=	Vector3.zero;
      // Deactivating before the callback runs puts the item back into the free pool.
      gameObject.SetActive( false );
      if( ItemGetDelegate != null ){
        ItemGetDelegate();
      }
      }, null, null );
  }
  public	int		ItemType	{	get	{	return	_ItemType;	}	}
  public	int		DropNum		{	get	{	return	_DropNum;		}	}

  public	void	Start(){
  }

  public	void	Update(){
    RaycastHit	tHit;
    Vector3		tPosition	=	gameObject.transform.position;
    // Casts down from 10 units above the item for 10.5 units against the map layer, so ground
    // counts only within 0.5 below the item.
    tPosition.y	+=	10;
    if( Physics.Raycast( tPosition, Vector3.down, out tHit, 10.5f, 1 << LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.MAP ) ) == false ){
      gameObject.transform.position += new Vector3( 0.0f, -GravityNum, 0.0f );
      // With no ground below, the fall speed grows by 0.03 each frame: 0, then 0.03, then 0.06.
      GravityNum	+=	0.03f;
    }

    transform.localEulerAngles	+=	new Vector3( 0.0f, RotationSpeed, 0.0f );
    // An item whose z is behind the player's z is deactivated and returned to the pool.
    if( Player != null && gameObject.transform.position.z < Player.CharacterTransform.position.z ){
      gameObject.SetActive( false );
    }
  }
}
