/*
 * Fills a level-up popup with the level before and after, then a pair of rows for each stat that
 * rose. A stat that stayed the same or fell adds nothing. _playerInfoController.Init runs before
 * any row is added. Rows follow in the order HP, SP, attack, defence, agility and top speed.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class LevelupPopupController : MonoBehaviour
{
    [SerializeField]
    DisplayValue _beforeLevelValue;
    [SerializeField]
    DisplayValue _afterLevelValue;

    [SerializeField]
    PlayerInfoController _playerInfoController;

    public void InitData( expInfo exp_info )
    {
        _beforeLevelValue.SetValue( exp_info.before_level, "rankup_font_number_" );
        _afterLevelValue.SetValue( exp_info.after_level, "rankup_font_number_" );

        _playerInfoController.Init();

        /// HP
        if ( exp_info.before_life < exp_info.after_life )
        {
            // Each stat adds two rows. The first call passes only the localized heading, and the
            // second passes an empty heading with the old and new values.
            _playerInfoController.SetDisplayText( Localization.Get( "MAX_HP" ) );
            // HP uses a literal "{0} → {1}", while the other stats take their format from
            // Localization.
            _playerInfoController.SetDisplayText( string.Empty, string.Format( "{0} → {1}", exp_info.before_life.ToString(), exp_info.after_life.ToString() ) );
        }

        /// SP
        if ( exp_info.before_max_sp < exp_info.after_max_sp )
        {
            _playerInfoController.SetDisplayText( Localization.Get( "SPECIAL_WEAPON_SP" ) );
            _playerInfoController.SetDisplayText( string.Empty, string.Format( Localization.Get("ARROW_FORMAT"), exp_info.before_max_sp.ToString(), exp_info.after_max_sp.ToString() ) );
        }
        
        /// Attack Power
        if ( exp_info.before_atk < exp_info.after_atk )
        {
            _playerInfoController.SetDisplayText( Localization.Get( "SHOOTING_ATK" ) );
            _playerInfoController.SetDisplayText( string.Empty, string.Format( Localization.Get("ARROW_FORMAT"), exp_info.before_atk.ToString(), exp_info.after_atk.ToString() ) );
        }

        /// Defence Power
        if ( exp_info.before_def < exp_info.after_def )
        {
            _playerInfoController.SetDisplayText( Localization.Get( "DEF" ) );
            _playerInfoController.SetDisplayText( string.Empty, string.Format( Localization.Get("ARROW_FORMAT"), exp_info.before_def.ToString(), exp_info.after_def.ToString() ) );
        }

        /// Agility
        if ( exp_info.before_agility < exp_info.after_agility )
        {
            _playerInfoController.SetDisplayText( Localization.Get( "AGILITY" ) );
            _playerInfoController.SetDisplayText( string.Empty, string.Format( Localization.Get("ARROW_FORMAT"), exp_info.before_agility.ToString(), exp_info.after_agility.ToString() ) );
        }

        /// Top Speed
        if ( exp_info.before_top_speed < exp_info.after_top_speed )
        {
            _playerInfoController.SetDisplayText( Localization.Get( "MAX_SPEED" ) );
            // Top speed uses MK_TO_MK_FORMAT instead of ARROW_FORMAT, still with the old value as
            // {0} and the new as {1}.
            _playerInfoController.SetDisplayText( string.Empty, string.Format( Localization.Get("MK_TO_MK_FORMAT"), exp_info.before_top_speed.ToString(), exp_info.after_top_speed.ToString() ) );
        }
    }


}
