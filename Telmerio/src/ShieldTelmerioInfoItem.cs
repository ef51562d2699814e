/*
 * Shows one shield Telmerio's icon with stars and a level label, falling back to model 110001 when
 * the id is 0 and to level 1 when the level is 0.
 */
using UnityEngine;
using System;

public class ShieldTelmerioInfoItem : MonoBehaviour {
	[SerializeField]
	private UITexture ShieldTelmerioIcon;
	
	[SerializeField]
	private UILabel ShieldTelmerioLevel;

	private string _resourcePath = "Textures/Common/ModelIcon/";
	private string _iconPrefix   = "modelicon_{0:D6}";
	
	public void Initialize(long telmerio_id, int telmerio_level, int star_count) {
		if (telmerio_id == 0) {
			telmerio_id = 110001;
		}

		{ // NPO_BLOCK
			UITexture _texture = this.ShieldTelmerioIcon;
			
			SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(
				string.Format(_resourcePath + _iconPrefix, telmerio_id),
				(UnityEngine.Object bundleobj) => {
					_texture.mainTexture = bundleobj as Texture;
					_texture.fixedAspect = true;
				},
				true);
		}
		TelmerioUtil.Instance.drawStar(star_count, ShieldTelmerioIcon.gameObject, new Vector3(0,-35, 0), 18, 0, -6);
		
		if (telmerio_level == 0) {
			telmerio_level = 1;
		}
		// D2 pads the level, so level 5 reads Lv 05 and level 12 reads Lv 12.
		ShieldTelmerioLevel.text = string.Format("Lv {0:D2}", telmerio_level);
		
	}
}
