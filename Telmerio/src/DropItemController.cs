/*
 * Manages dropped-item objects for enemies. Enemies are registered with the item ID, amount and
 * rate they drop. LoadItemPrefab pre-warms a pool of inactive ItemObjects per ID, and ItemDrop
 * reuses an inactive one at the enemy's position or creates a new one. Picked-up items call back
 * into addGetItem, which totals amounts per ID. An item object deactivates itself to return to its
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DropItemController{
  /// <summary>
  /// The number of inactive instances created per item ID when LoadItemPrefab pre-warms its pool.
  /// </summary>
  readonly int				FirstCreateObjectNum		=	5;
  /// <summary>
  /// The maximum per-frame Y rotation, in degrees. Each dropped item gets a random speed between -3
  /// and 3.
  /// </summary>
  readonly float			ItemObjectRotationSpeed	=	3f;
  PlayerCharacterBase	Player;
  public static	Dictionary<int, string>	MaterialModelResource =	new	Dictionary<int, string> ();

  GameObject                            ItemObjRoot;
	Dictionary<int, GameObject>           LoadedItemPrefab;
  /// <summary>
  /// Maps each enemy to its drop data. The entry is never removed, so ItemDrop called again for the
  /// same enemy drops again.
  /// </summary>
  Dictionary<EnemyCharactor, ItemData>  ItemDropDatas;
  /// <summary>
  /// The pool of item objects per item ID. An inactive instance counts as free.
  /// </summary>
  Dictionary<int, List<ItemObject>>      CreatedItemObjects;
  /// <summary>
  /// Running totals of collected items, keyed by item ID.
  /// </summary>
  Dictionary<int, int>                  GetItems;

  System.Action                        ItemGetDelegate;

  private	struct	ItemData{
    public	int	ID;
    public	int Num;
    public	int Rate;
  }

  public	DropItemController( Transform _parent, PlayerCharacterBase _player, System.Action _getItemDelegate ){
    // Reuses an existing "ItemRoot" object if one is found, then reparents it under _parent.
    GameObject	tItemRootObj	=	GameObject.Find( "ItemRoot" );
    if( tItemRootObj == null ){
      tItemRootObj	=	new GameObject( "ItemRoot" );
    }
    tItemRootObj.transform.parent	=	_parent;

    ItemObjRoot	=	tItemRootObj;
    LoadedItemPrefab		=	new Dictionary<int, GameObject>();
    ItemDropDatas			=	new Dictionary<EnemyCharactor, ItemData>();
    CreatedItemObjects  =   new Dictionary<int, List<ItemObject>>();
    GetItems            =   new Dictionary<int, int>();
    Player	=	_player;
    ItemGetDelegate	=	_getItemDelegate;
  }
  /// <summary>
  /// Does nothing if the ID is already loaded or is 0 or lower.
  /// </summary>
  public	void	LoadItemPrefab( int _itemNumber ){

    if( LoadedItemPrefab.ContainsKey( _itemNumber ) ){
      return;
    }

    int	tID = _itemNumber;
    if( tID <= 0 ){
      return;
    }
    CmnSystem.DebugLog( 0, "[ ItemDropController ] LoadItemPrefab : " + _itemNumber );
    if( CreatedItemObjects.ContainsKey( _itemNumber ) == false ){
      CreatedItemObjects.Add( _itemNumber, new List<ItemObject>() );
    }
    
    // The resource path is built from the ID, for example ID 3 gives "Mission/DropMaterial_3".
    GameObject	tItemResourceObject	=	(ResourceLoader.Instance.GetLoadedResource( string.Format( "Mission/DropMaterial_{0}", tID ), true))	as	GameObject;
      
		LoadedItemPrefab.Add( _itemNumber, tItemResourceObject );
    for( int i=0; i<FirstCreateObjectNum; i++ ){
      // Pre-warmed instances are placed far off at z = -1000 and deactivated, so they can't be
      // seen or collected until ItemDrop activates them.
      ItemObject tNewItem	=	ItemObject.Create(this, Player, ItemObjRoot, new Vector3( 0, 0, -1000.0f ), tItemResourceObject, _itemNumber, 1, ItemGetDelegate );
      tNewItem.gameObject.SetActive( false );
      CreatedItemObjects[ _itemNumber ].Add( tNewItem );
    }
  }
  /// <summary>
  /// Dictionary.Add throws if the same enemy is registered twice.
  /// </summary>
  public    void    addItemDropCharacter( EnemyCharactor _character, int _itemType, int _itemNum, int _itemRate ){
    ItemDropDatas.Add( _character, new ItemData(){ ID = _itemType, Num = _itemNum, Rate = _itemRate } );
  }
  /// <summary>
  /// Adds to an existing total or starts a new one. For example, (5, 2) and then (5, 3) leaves
  /// GetItems[5] equal to 5.
  /// </summary>
  public    void    addGetItem( int _item, int _num ){
    if( GetItems.ContainsKey( _item ) ){
      GetItems[ _item ]	+=	_num;
      return;
    }
    GetItems.Add( _item, _num );
  }

  /// <summary>
  /// Returns false for an enemy with no drop data. Otherwise it loads the prefab on demand and
  /// makes sure the ID has a pool.
  /// </summary>
  public	bool	ItemDrop( EnemyCharactor _character	){
    if( ItemDropDatas.ContainsKey( _character ) == false ){
      return	false;
    }
    CmnSystem.DebugLog( 0, "[ DropItemController ] ItemDrop!! Character:" + _character.CharaId + " DropItem:" + ItemDropDatas[ _character ].ID );
		if(LoadedItemPrefab.ContainsKey(ItemDropDatas[_character].ID) == false){
        GameObject	tItemResourceObject	=	(ResourceLoader.Instance.GetLoadedResource( string.Format( "Mission/DropMaterial_{0}", ItemDropDatas[_character].ID ), true ))	as	GameObject;
			LoadedItemPrefab.Add( ItemDropDatas[ _character ].ID, tItemResourceObject );
		}
    if( CreatedItemObjects.ContainsKey( ItemDropDatas[_character].ID ) == false ){
      CreatedItemObjects.Add( ItemDropDatas[_character].ID, new List<ItemObject>() );
    }

    // CreatedItemObjects gets an empty pool above if none exists yet for this ID.
    // Inactive instances are free for reuse.
    List<ItemObject>	tItemObjList	=	CreatedItemObjects[ ItemDropDatas[_character].ID ].Where(	g => g.gameObject.activeSelf == false ).ToList();

    // Reusing an item moves it, resets its amount and player, reactivates it and gives it a new
    // rotation speed.
    if( tItemObjList.Count > 0 ){
      ItemObject	tNewItem	=	tItemObjList[0];
      tNewItem.DataSetting( Player, _character.CharacterTransform.position, ItemDropDatas[ _character ].Num );
      tNewItem.gameObject.SetActive( true);
      tNewItem.RotationSpeed	=	Random.Range( -ItemObjectRotationSpeed, ItemObjectRotationSpeed );
      return	true;
    }
    GameObject	tLPrefab	=	LoadedItemPrefab[ ItemDropDatas[_character].ID ] as GameObject;
    // When every pooled item is active, a new one is created at the enemy's position and added to
    // the pool. The pool grows and never shrinks.
    ItemObject	tNewItem_	=	ItemObject.Create(this, Player, ItemObjRoot, _character.CharacterTransform.position, tLPrefab, ItemDropDatas[_character].ID, ItemDropDatas[_character].Num, ItemGetDelegate );
    tNewItem_.RotationSpeed															=	Random.Range( -ItemObjectRotationSpeed, ItemObjectRotationSpeed );
    CreatedItemObjects[ ItemDropDatas[_character].ID ].Add( tNewItem_ );
		return	true;
	}
}
