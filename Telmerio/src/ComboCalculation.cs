/*
 * Counts kills toward a combo, but the rate returned is fixed at 1. Field-object kills are
 * excluded from the count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboCalculation {
  public struct ComboPair {
    public int EnemyID;
    public int ComboNum;
  }

  public	List<Charactor>							ComboTargetCharacters = new List<Charactor>();
  public	int		NowComboCount	{
    // Clamps at zero, so a negative count reads as 0.
    get	{	return ComboCount < 0 ? 0 : ComboCount;	}
  }
  public	float	ComboRate{
    get	{
      return 1.0f;
    }
  }
  public  void  ComboUpdate( PlayerCharacterBase _player ){
  }
  public	float	GetComboRate( Charactor _killCharacter ){
    
    // Kills on the field-object layer return the rate without raising the count.
    if( _killCharacter.GetGameObject().layer == LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.FIELD_OBJECT ) ){
      return ComboRate;
    }
    ComboCount++;
    
    return ComboRate;
  }
  
  int	ComboCount;
}
