/*
 * Shows a level as three digit sprites, one each for hundreds, tens and ones.
 */
using UnityEngine;

public class LevelContloller : MonoBehaviour
{
	#region Static
	
	#endregion
	
	#region Mutable

	#region SerializeField
	[SerializeField] UISprite sprite_100;
	[SerializeField] UISprite sprite_10;
	[SerializeField] UISprite sprite_1;
	#endregion

	#endregion
	
	#region Initialize
	
	#endregion
	
	#region Project
	
	public void SetLevel(int level)
	{
		if(level < 0){
			return;
		}
		// Each digit picks its sprite by name suffix; level 257 gives 2, 5 and 7, and level 7
		// gives 0, 0 and 7, so leading zeros are shown.
		sprite_100.spriteName = "font_level_s_number_"+ level / 100;
		sprite_10.spriteName = "font_level_s_number_" + (level % 100) / 10;
		sprite_1.spriteName = "font_level_s_number_"+ level % 10;
	}
	
	#endregion
}
