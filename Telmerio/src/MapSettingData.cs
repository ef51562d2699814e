/*
 * Turns text made of "Key:v1,v2,..." lines into read-only colour, light, fog, effect and layout
 * settings, one set for missions and one for bosses. The string constructor does all the work in
 * two passes: it first collects each line into a key-to-value dictionary, then walks those keys
 * and converts the comma-separated values with the private parse helpers. Every field can be
 * readonly because it is only assigned during construction. A malformed number or a value with too
 * few commas throws out of the constructor, so no half-filled object is returned.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Field settings read from "Key:v1,v2,..." lines. A key that is absent keeps the default set on
/// its field.
/// </summary>
public class MapSettingData
{
	// -----------------------------------------------
	// Data
	// -----------------------------------------------
	public enum EnumFieldType {Grassy = 0, Snow, Volcano, Dungeon};
	public readonly EnumFieldType FieldType;
	
	/// <summary>
	/// A value type, so each effect flags field is replaced whole by a new instance during parsing
	/// rather than changed flag by flag.
	/// </summary>
	public struct FieldEffectFlags {
		public bool Fog;
		public bool Rain;
		public bool Snow;
		public bool Fire;
		
		public FieldEffectFlags(bool _fog, bool _rain, bool _snow, bool _fire)
		{
			this.Fog = _fog;
			this.Rain = _rain;
			this.Snow = _snow;
			this.Fire = _fire;
		}
	}
	
	// --- Mission ---
	public readonly FieldEffectFlags Mission_EffectFlags = new FieldEffectFlags( false, false, false, false );
	public readonly Vector3 Mission_BackGroundPanelViewAddPosition = Vector3.zero;
	public readonly Vector3 Mission_BackGroundPanelViewChangeScale = Vector3.one;
	public readonly string Mission_AnimationMaterialObjectName     = string.Empty;
	public readonly Color Mission_SkyBoxCameraBackGroundColor = Color.white;
	public readonly Color Mission_FieldLightColor = Color.white;
	public readonly Color Mission_FogColor = Color.white;
	public readonly Color Mission_AmbientColor = Color.white;
	public readonly float Mission_FieldLightIntensity = 1.0f;
	public readonly bool  Mission_FieldFogUse = true;
	/// <summary>
	/// The fog range holds start and end distance. Both arrays are filled in place, so their length
	/// stays 2.
	/// </summary>
	public readonly float[] Mission_FieldFogRange = { 0.0f, 400.0f };

	// --- Boss ---
	public readonly FieldEffectFlags Boss_EffectFlags = new FieldEffectFlags( false, false, false, false );
	public readonly string Boss_AnimationMaterialObjectName     = string.Empty;
	public readonly Color Boss_FieldLightColor = Color.white;
	public readonly Color Boss_FogColor = Color.white;
	public readonly Color Boss_AmbientColor = Color.white;
	public readonly float Boss_FieldLightIntensity = 1.0f;
	public readonly bool  Boss_FieldFogUse = true;
	public readonly float[] Boss_FieldFogRange = { 0.0f, 2000.0f };

    // =======================================================================
    //
    // =======================================================================

    public MapSettingData()
    {
    }

    /// <summary>
    /// Passes the asset's text to the string constructor; a null asset throws before any parsing
    /// starts.
    /// </summary>
    public MapSettingData( TextAsset _textAsset ) : this( _textAsset.text )
    {
    }

    public MapSettingData( string _parseData )
    {
    	// Lines are split on '\n' only, so a '\r' from Windows line endings stays at the end of
    	// each value.
    	string[] raw = _parseData.Split('\n');
    	Dictionary<string, string> rawKeyValue = new Dictionary<string, string>();
    	// The first pass only gathers key and value pairs; because each key sets its own field in
    	// the second pass, the order of lines in the text does not change the result.
    	foreach (var rawLine in raw) {
    		// Blank lines are skipped, including the extra line breaks sometimes left at the end
    		// of the file.
    		if (string.IsNullOrEmpty( rawLine )) { continue; }      // 何故か末行が異常に改行されていることがあるため
    		// Only the text before the second colon is kept as the value, and a line with no colon
    		// throws. A repeated key throws in Add.
    		string[] keyValues = rawLine.Split( ':' );
    		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ MapSettingData ] DataParse Key:"+keyValues[0]+" Value:" + keyValues[1] );
    		rawKeyValue.Add( keyValues[0], keyValues[1] );
    	}

		// -----------------------------------------------
	    foreach( string key in rawKeyValue.Keys ) {
		    // Keys are compared exactly and are case-sensitive; a key that matches none of these
		    // checks is silently ignored.
		    if ( key == "FieldType" ) {
		    	// Only the first comma value is read. A number outside the enum, such as 7, still
		    	// casts without error to an undefined FieldType.
		    	FieldType = (EnumFieldType)int.Parse( rawKeyValue[key].Split( ',' )[ 0 ] );
		    }
		    if ( key == "Mission_BackGroundPanelViewAddPosition" ) {
                Mission_BackGroundPanelViewAddPosition = getVector3( rawKeyValue[key].Split( ',' ) );
            }
		    if ( key == "Mission_BackGroundPanelViewChangeScale" ) {
                Mission_BackGroundPanelViewChangeScale = getVector3( rawKeyValue[key].Split( ',' ) );
            }
		    if ( key == "Mission_SkyBoxCameraBackGroundColor" ) {
                Mission_SkyBoxCameraBackGroundColor = getColor( rawKeyValue[key].Split( ',' ) );
            }
		    if ( key == "Mission_FieldLightColor" ) {
                Mission_FieldLightColor = getColor( rawKeyValue[key].Split( ',' ) );
            }
		    if ( key == "Mission_FogColor" ) {
                Mission_FogColor = getColor( rawKeyValue[key].Split( ',' ) );
            }
		    if ( key == "Mission_AmbientColor" ) {
                Mission_AmbientColor = getColor( rawKeyValue[key].Split( ',' ) );
            }
		    if ( key == "Mission_FieldLightIntensity" ) {
		    	// The invariant culture makes '.' the decimal separator whatever the device's
		    	// locale, so "1.5" always gives 1.5.
		    	Mission_FieldLightIntensity = float.Parse( rawKeyValue[key].Split( ',' )[ 0 ], CultureInfo.InvariantCulture ) * 1.00f;
            }
		    if ( key == "Mission_FieldFogUse" ) {
                Mission_FieldFogUse = getBool( rawKeyValue[key].Split( ',' ) );
            }
		    if ( key == "Mission_EffectFlags" ) {
				// The four values are fog, rain, snow and fire, in that order, and only 1 turns a
				// flag on; "1,0,0,1" enables fog and fire, and fewer than four values throws.
				Mission_EffectFlags = new FieldEffectFlags(  
					(int.Parse(rawKeyValue[key].Split( ',' )[ 0 ])) == 1,
					(int.Parse(rawKeyValue[key].Split( ',' )[ 1 ])) == 1,
					(int.Parse(rawKeyValue[key].Split( ',' )[ 2 ])) == 1,
					(int.Parse(rawKeyValue[key].Split( ',' )[ 3 ])) == 1 );
		    }
		    if ( key == "Mission_AnimationMaterialObjectName" ) {
				string objectName = rawKeyValue[key].Split( ',' )[ 0 ];
				// Empty text or the word "null" keeps the name as string.Empty.
				if (!string.IsNullOrEmpty( objectName ) && objectName != "null") {
					Mission_AnimationMaterialObjectName = objectName;
				}
		    }
		    if ( key == "Mission_FieldFogRange" ) {
                // The first value is the fog start and the second the fog end, so "10,300" gives a
                // start of 10 and an end of 300.
                Mission_FieldFogRange[0] = float.Parse( rawKeyValue[key].Split( ',' )[ 0 ], CultureInfo.InvariantCulture ) * 1.000f;
                Mission_FieldFogRange[1] = float.Parse( rawKeyValue[key].Split( ',' )[ 1 ], CultureInfo.InvariantCulture ) * 1.000f;
            }

		    // The boss keys follow the mission keys, but there is no boss key for background panel
		    // position, background panel scale or sky box colour.
		    if ( key == "Boss_FieldLightColor" ) {
                Boss_FieldLightColor = getColor( rawKeyValue[key].Split( ',' ) );
            }
		    if ( key == "Boss_FogColor" ) {
                Boss_FogColor = getColor( rawKeyValue[key].Split( ',' ) );
            }
		    if ( key == "Boss_AmbientColor" ) {
                Boss_AmbientColor = getColor( rawKeyValue[key].Split( ',' ) );
            }
		    if ( key == "Boss_FieldLightIntensity" ) {
		    	Boss_FieldLightIntensity = float.Parse( rawKeyValue[key].Split( ',' )[ 0 ], CultureInfo.InvariantCulture ) * 1.00f;
            }
		    if ( key == "Boss_FieldFogUse" ) {
                Boss_FieldFogUse = getBool( rawKeyValue[key].Split( ',' ) );
            }
		    if ( key == "Boss_EffectFlags" ) {
				Boss_EffectFlags = new FieldEffectFlags(  
					(int.Parse(rawKeyValue[key].Split( ',' )[ 0 ])) == 1,
					(int.Parse(rawKeyValue[key].Split( ',' )[ 1 ])) == 1,
					(int.Parse(rawKeyValue[key].Split( ',' )[ 2 ])) == 1,
					(int.Parse(rawKeyValue[key].Split( ',' )[ 3 ])) == 1 );
		    }
		    if ( key == "Boss_AnimationMaterialObjectName" ) {
				string objectName = rawKeyValue[key].Split( ',' )[ 0 ];
				if (!string.IsNullOrEmpty( objectName ) && objectName != "null") {
					Boss_AnimationMaterialObjectName = objectName;
				}
		    }
		    if ( key == "Boss_FieldFogRange" ) {
                Boss_FieldFogRange[0] = float.Parse( rawKeyValue[key].Split( ',' )[ 0 ], CultureInfo.InvariantCulture ) * 1.000f;
                Boss_FieldFogRange[1] = float.Parse( rawKeyValue[key].Split( ',' )[ 1 ], CultureInfo.InvariantCulture ) * 1.000f;
            }
	    }
    }

    // -----------------------------------------------
    // Parser
    // -----------------------------------------------

    private Vector3 getVector3( string[] _splitString )
	{
		// Reads x, y and z from the first three values using the invariant culture; any later
		// values are ignored, and fewer than three throws.
		return new Vector3( float.Parse( _splitString[ 0 ], CultureInfo.InvariantCulture ), float.Parse( _splitString[ 1 ], CultureInfo.InvariantCulture ), float.Parse( _splitString[ 2 ], CultureInfo.InvariantCulture ) );
	}

	/// <summary>
	/// Only the first three values are read, so a fourth value meant as alpha is skipped.
	/// </summary>
	private Color getColor( string[] _splitData )
	{
		// Channels are given as whole numbers from 0 to 255 and scaled to 0-1, so 255,128,0 gives
		// (1, 0.502, 0); alpha is always 1.
		return new Color( (int.Parse( _splitData[ 0 ] )) / 255.0f, (int.Parse( _splitData[ 1 ] )) / 255.0f, (int.Parse( _splitData[ 2 ])) / 255.0f );
	}

	/// <summary>
	/// Reads only the first comma value; text that is not a whole number throws instead of giving
	/// false.
	/// </summary>
	private bool getBool( string[] _splitData )
	{
		// Only 1 counts as true; any other number gives false.
		return 1 == int.Parse( _splitData[ 0 ] );
	}
}
