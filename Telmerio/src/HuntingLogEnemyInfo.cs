/*
 * Fills the enemy info window for one defense log record when ExecuteHuntingLog calls Initialize
 * on a row click, and hides the window again when it is closed. Initialize sets the result sprite,
 * rate change and detail text, and loads the leader and three guardian icons by model id along
 * with their star counts. It also shows up to two combo skill icons and formats the battle time
 * with a text chosen by clear_type. The same window is reused across records, so textures, stars
 * and skill fields are reset before being refilled.
 */
using UnityEngine;
using System;
using Telmerio.Network.DataType;

public class HuntingLogEnemyInfo : MonoBehaviour {

	[SerializeField]
	private UILabel _LogStatus;

	[SerializeField]
	private UISprite _Winlose;

	[SerializeField]
	private UILabel _LogDetail;

	[SerializeField]
	private UITexture _LeaderIcon;
	
	[SerializeField]
	private UILabel _IslandName;
	
	[SerializeField]
	private UILabel _BaseName;
	
	[SerializeField]
	private UITexture _GuardianTelmerioIcon01;
	
	[SerializeField]
	private UITexture _GuardianTelmerioIcon02;
	
	[SerializeField]
	private UITexture _GuardianTelmerioIcon03;
	
	[SerializeField]
	private UILabel _SkillName;
	
	[SerializeField]
	private UISprite _SkillIcon01;
	
	[SerializeField]
	private UISprite _SkillIcon02;
	
	[SerializeField]
	private UILabel _Information;

	/// <summary>
	/// Together these give the icon path; D6 pads the id to six digits.
	/// </summary>
	private string _resourcePath = "Textures/Common/ModelIcon/";
	private string _iconPrefix   = "modelicon_{0:D6}";
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Initialize(HuntingHistory record) {
		bool winOrLose = true;
		// Only a LOSE winner value counts as a loss; any other value shows victory.
		if (record.winner == (int)Consts.HuntingWinner.LOSE ) {
			winOrLose = false;
		}
		
		_Winlose.enabled = true;
		_Winlose.MakePixelPerfect();
		if (winOrLose) {
			_Winlose.spriteName = "hunting_font_victory";
		} else {
			_Winlose.spriteName = "hunting_font_lose";
		}
		
		_LogStatus.text = string.Format(Localization.Get("HUNTING_LOG_RATE_CHANGE"),
		                                      record.target_rate_last,
		                                      record.target_rate_new);
		
		// Alpha is reset to 1 on each call and dropped to 0.3 on a win, so a previous record's
		// dimming does not carry over.
		_LeaderIcon.alpha = 1;
		if (winOrLose) {
			_LeaderIcon.alpha = 0.3f;
		}
		{ // NPO_BLOCK
			UITexture _texture = _LeaderIcon;
			
			SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(
				string.Format(_resourcePath + _iconPrefix, record.telmerio_id),
				(UnityEngine.Object bundleobj) => {
					_texture.mainTexture = bundleobj as Texture;
					_texture.fixedAspect = true;
				},
				true);
		}
		// The window is reused, so the previous row's stars are removed first.
		GameObject starsobj = GameObject.Find(_LeaderIcon.gameObject.name + "/stars");
		if (starsobj != null) Destroy(starsobj);
		TelmerioUtil.Instance.drawStar(record.star, _LeaderIcon.gameObject, new Vector3(0, -32, 0), 18, 0, -6);
		
		string attackTelmerio = string.Empty;
		// Same rule as the log row: with three or more ;-separated fields, the first and third are
		// shown.
		if(record.telmerio_name.Split(new char[]{';'}).Length >= 3){
			attackTelmerio = string.Format("{0} {1}", record.telmerio_name.Split(new char[]{';'})[0], record.telmerio_name.Split(new char[]{';'})[2] );
		}else{
			attackTelmerio = record.telmerio_name;
		}
		_LogDetail.text = string.Format(Localization.Get("HUNTING_DEFENSE_LOG_DETAIL"),
										record.opponent_user_name,
										record.user_rate_new,
									  	attackTelmerio,
									  	record.telmerio_level,
									  	record.island_name,
									  	record.island_ruled_last,
									  	record.island_ruled_new);
		
		
		// IslandName
		_IslandName.text = string.Format(Localization.Get("HUNTING_LOG_ENEMY_INFO_ISLANDNAME"), record.island_name);
		
		// BaseName
		_BaseName.text = string.Format(Localization.Get("HUNTING_LOG_ENEMY_INFO_BASENAME"), SingletonMonoBehaviour<UserDatas>.Instance.user_info.user_name);
		
		// まずリセット
		_GuardianTelmerioIcon01.mainTexture = null;
		_GuardianTelmerioIcon02.mainTexture = null;
		_GuardianTelmerioIcon03.mainTexture = null;

		// When any guardian data exists, entries 0, 1 and 2 are all read, and a defeat value of 1
		// dims that guardian's icon to 0.3 alpha.
		if (record.guardian_info.Length != 0) {
			// ガーディアンゾイド01情報
			_GuardianTelmerioIcon01.alpha = 1;
			if (record.guardian_info[0].defeat == 1) {
				_GuardianTelmerioIcon01.alpha = 0.3f;
			}
			
			{ // NPO_BLOCK
				UITexture _texture = _GuardianTelmerioIcon01;
				
				SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(
					string.Format(_resourcePath + _iconPrefix, record.guardian_info[0].pid),
					(UnityEngine.Object bundleobj) => {
						_texture.mainTexture = bundleobj as Texture;
						_texture.fixedAspect = true;
					},
					true);
			}
			TelmerioUtil.Instance.drawStar(record.guardian_info[0].star, _GuardianTelmerioIcon01.gameObject, new Vector3(0, -32, 0), 18, 0, -6);
			
			// ガーディアンゾイド02情報
			_GuardianTelmerioIcon02.alpha = 1;
			if (record.guardian_info[1].defeat == 1) {
				_GuardianTelmerioIcon02.alpha = 0.3f;
			}
			
			{ // NPO_BLOCK
				UITexture _texture = _GuardianTelmerioIcon02;
				
				SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(
					string.Format(_resourcePath + _iconPrefix, record.guardian_info[1].pid),
					(UnityEngine.Object bundleobj) => {
						_texture.mainTexture = bundleobj as Texture;
						_texture.fixedAspect = true;
					},
					true);
			}

			TelmerioUtil.Instance.drawStar(record.guardian_info[1].star, _GuardianTelmerioIcon02.gameObject, new Vector3(0, -32, 0), 18, 0, -6);
			
			// ガーディアンゾイド03情報
			_GuardianTelmerioIcon03.alpha = 1;
			if (record.guardian_info[2].defeat == 1) {
				_GuardianTelmerioIcon03.alpha = 0.3f;
			}
			{ // NPO_BLOCK
				UITexture _texture = _GuardianTelmerioIcon03;
				
				SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(
					string.Format(_resourcePath + _iconPrefix, record.guardian_info[2].pid),
					(UnityEngine.Object bundleobj) => {
						_texture.mainTexture = bundleobj as Texture;
						_texture.fixedAspect = true;
					},
					true);
			}

			TelmerioUtil.Instance.drawStar(record.guardian_info[2].star, _GuardianTelmerioIcon03.gameObject, new Vector3(0, -32, 0), 18, 0, -6);
		}
		
		string myWinLDetail = string.Empty;
		// clear_type values 1 to 4 pick a format text; any other value leaves it empty, so the
		// Information label ends up empty.
		switch (record.clear_type) {
			case 1: {
				myWinLDetail = Localization.Get("HUNTING_LOG_ENEMY_INFO_WINLOSE_TYPE_01");
				break;
			}
			case 2: {
				myWinLDetail = Localization.Get("HUNTING_LOG_ENEMY_INFO_WINLOSE_TYPE_02");
				break;
			}
			case 3: {
				myWinLDetail = Localization.Get("HUNTING_LOG_ENEMY_INFO_WINLOSE_TYPE_03");
				break;
			}
			case 4: {
				myWinLDetail = Localization.Get("HUNTING_LOG_ENEMY_INFO_WINLOSE_TYPE_04");
				break;
			}
		}
		
		// SkillInfo
		_SkillName.text = string.Empty;
		_SkillIcon01.spriteName = string.Empty;
		_SkillIcon02.spriteName = string.Empty;
		// The first combo entry sets the skill name and first icon, and each later entry
		// overwrites the second icon, so with three entries it shows the third. {0:00} pads the
		// number, so icon type 7 gives skill_icon_07.
		if (record.combi_data.Length != 0) {
			for (var i = 0; i < record.combi_data.Length; i++) {
				if(i == 0){
					_SkillName.text = record.combi_data[i].effect_msg;
					_SkillIcon01.spriteName = string.Format("skill_icon_{0:00}", record.combi_data[i].icon_type_id);
				}else{
					_SkillIcon02.spriteName = string.Format("skill_icon_{0:00}", record.combi_data[i].icon_type_id);
				}
			}
		}
		
		//Information
		_Information.text = string.Format(myWinLDetail, (record.battle_time % 100f), (record.battle_time * 100f % 100f));
	}
	
	/// <summary>
	/// Only hides the window; the next info click in the log reactivates and refills it.
	/// </summary>
	public void OnClickCloseWindow() {
		gameObject.SetActive(false);
	}
}
