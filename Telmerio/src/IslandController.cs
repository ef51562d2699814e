/*
 * Shows one island on the map. Initialize stores its data, takes its texture from TelmerioUtil's
 * list by id, and, for released islands, shows a flag, energy sprite or emblem according to the
 * ruler. OnPress and OnRelease shrink the texture to 0.8 scale and restore it, but only for the
 * island that matches the saved current island of its type.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class IslandController : MonoBehaviour {
	public UITexture _islandTexture;
	public UISprite _islandEmblem;
	public UISprite _islandFlag;
	public UISprite _islandEnergy;
	public GameObject _getBackIcon;
	
	private IslandData _islandData;

	public void OnPress() {
		// Press feedback applies only to the current island of its type, and only when its
		// release_status is 1.
		if (_islandData != null && _islandData.id == UserSaveData.GetCurrentIslandId(_islandData.type)) {
			if (_islandData.release_status == 1) {
				_islandTexture.transform.localScale = new Vector3(0.8f, 0.8f, 1);

				BoxCollider boxCol = _islandTexture.GetComponent<BoxCollider>();
				boxCol.size.Scale(new Vector3(1.2f, 1.2f, 1));
			}
		}
	}

	public void OnRelease() {
		if (_islandData != null && _islandData.id == UserSaveData.GetCurrentIslandId(_islandData.type)) {
			if (_islandData.release_status == 1) {
				_islandTexture.transform.localScale = Vector3.one;

				BoxCollider boxCol = _islandTexture.GetComponent<BoxCollider>();
				boxCol.size.Scale(Vector3.one);
			}
		}
	}

	public void Initialize(IslandData _islandData) {
		this._islandData = _islandData;
		// Without a texture widget, only the data is stored.
		if (_islandTexture != null) {
			foreach(TelmerioUtil.IslandTextureInfo islandTextureInfo in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandTextures) {
				if (islandTextureInfo.id == _islandData.id) {
					_islandTexture.mainTexture = islandTextureInfo.texture;
					break;
				}
			}
			// If no entry matches the id, the texture keeps its previous value before being
			// resized.
			_islandTexture.MakePixelPerfect();

			// All indicators start hidden, and unreleased islands keep them that way.
			_islandEnergy.gameObject.SetActive(false);
			_islandEmblem.gameObject.SetActive(false);
			_islandFlag.gameObject.SetActive(false);

			if (_islandData.release_status == 1) {
				ExecuteIsland.ISLAND_RULER ruler = (ExecuteIsland.ISLAND_RULER)_islandData.ruler;

				CmnSystem.DebugLog(0, "[ IslandController ] Initialize Data ID:" + _islandData.id + " Ruler int:" + _islandData.ruler + " enum:" + ruler.ToString() + " Energy " + _islandData.accumulation_energy + " / " + _islandData.max_accumulation_energy + " (" + Mathf.CeilToInt(_islandData.accumulation_energy / _islandData.max_accumulation_energy * 100f) + "%)");

				switch (ruler) {
				case ExecuteIsland.ISLAND_RULER.PLAYER:
					_islandFlag.gameObject.SetActive(true);
					UISpriteAnimation animPlayer = _islandFlag.GetComponent<UISpriteAnimation>();
					animPlayer.namePrefix = "flag_p_";

					// Once the accumulated share of maximum energy reaches one tenth, the flag is
					// replaced by the energy sprite.
					float ratio = (_islandData.accumulation_energy / _islandData.max_accumulation_energy);
					if (ratio >= 0.1f) {
						_islandFlag.gameObject.SetActive(false);
						_islandEnergy.gameObject.SetActive(true);
						ruler = ExecuteIsland.ISLAND_RULER.MATERIAL;
					}
					_getBackIcon.SetActive(false);
					break;
				case ExecuteIsland.ISLAND_RULER.HUNTER:
					_islandFlag.gameObject.SetActive(true);
					UISpriteAnimation animHunter = _islandFlag.GetComponent<UISpriteAnimation>();
					animHunter.namePrefix = "flag_h_";
					// Of the four handled rulers, only HUNTER shows the get-back icon; other ruler
					// values leave it as it was.
					_getBackIcon.SetActive(true);
					break;
				case ExecuteIsland.ISLAND_RULER.EMPIRE:
					_islandEmblem.gameObject.SetActive(true);
					// clear 0 shows the new-island icon, and any other value shows the ruler's
					// emblem.
					if (_islandData.clear == 0) {
						_islandEmblem.spriteName = "island_icon_new";
						_islandEmblem.MakePixelPerfect();
					} else {
						_islandEmblem.spriteName = "island_icon_empire";
						_islandEmblem.MakePixelPerfect();
					}
					_getBackIcon.SetActive(false);
					break;
				case ExecuteIsland.ISLAND_RULER.REPUBLIC:
					_islandEmblem.gameObject.SetActive(true);
					if (_islandData.clear == 0) {
						_islandEmblem.spriteName = "island_icon_new";
						_islandEmblem.MakePixelPerfect();
					} else {
						_islandEmblem.spriteName = "island_icon_republic";
						_islandEmblem.MakePixelPerfect();
					}
					_getBackIcon.SetActive(false);
					break;
				}
			}
		}
	}
}
