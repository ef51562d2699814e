/*
 * Loads the player's achievements on Awake and builds the achievement list. One entry is chosen
 * per achievement type, then a row prefab is added under the grid in three passes: completed but
 * unclaimed, then in progress, then claimed. Claiming calls the server, shows a popup with the
 * received amount, marks the local record claimed and rebuilds the list from the already loaded
 * data. The scene-in animation starts only after the first successful load and build.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class ExecuteAchievement : MenuBehaviour
{
	[SerializeField]
	private UILabel _connectionResultMessageLabel	= null;

	//上がUIGridの場合
	[SerializeField]
	private GameObject _achievementParentGameObject	= null;

	[SerializeField]
	private UIGrid _achievementParentGrid			= null;

	[SerializeField]
	private UIScrollView _achievementParentScrollView			= null;
	private AchievementVo _achievementVo			= new AchievementVo();


	protected override void Awake ()
	{
		base.Awake ();

		// The session id is sent as the userId parameter. On failure, the retry window opened by
		// AchievementVo takes over and nothing here runs.
		this._achievementVo.GetUserAchievementExecute(delegate(){
			DisplayComponent();

			// Scene開始アニメーション
			base.StartSceneInAnimation();
		},UserSaveData.GetSessionId());

	}

	private void DisplayComponent(){

		var achievementAry = this._achievementVo.achievement;

		// Each distinct type is one series, and each series adds exactly one entry to the display
		// list.
		var achievementSeries = achievementAry.Select(c => c.type).Distinct();

		var displayAchievementList = new List<Telmerio.Network.DataType.achievement> ();

		foreach(int achievementType in achievementSeries){
			int maxReaching = achievementAry.Where(c => c.type == achievementType).Select(c => c.difficulty).Max();


			// If the series' highest difficulty is claimed, that entry is shown; otherwise the
			// lowest unclaimed difficulty is shown. For example, difficulties 1, 2, 3 with rewards
			// 1, 0, 0 show difficulty 2, and all rewards at 1 show difficulty 3.
			if(achievementAry.LastOrDefault(c => c.type == achievementType && c.difficulty == maxReaching ).reward == 1){
				displayAchievementList.Add(achievementAry.LastOrDefault(c => c.type == achievementType && c.difficulty == maxReaching ));
			}else{
				int minReaching = achievementAry.Where(c => c.type == achievementType && c.reward != 1).Select(c => c.difficulty).Min();
				displayAchievementList.Add(achievementAry.FirstOrDefault(c => c.type == achievementType && c.difficulty == minReaching ));
			}

		}



		// The completed but unclaimed pass (current >= goal, reward 0) is the only one whose rows
		// get a claim callback.
		foreach(Telmerio.Network.DataType.achievement achievementData in displayAchievementList.Where(c =>  c.current >= c.goal && c.reward == 0)){
			
			AchievementPartsViewController achievementPartsViewController = NGUITools.AddChild (_achievementParentGrid.gameObject, Resources.Load<GameObject> ("Prefabs/Achievement/AchievementParts")).GetComponent<AchievementPartsViewController> ();

			// The claim lambdas use this local to send the id and update the reward of this row's
			// record.
			var tmpAchievementData = achievementData;

			achievementPartsViewController.DisplayData (delegate() {
				this._achievementVo.ReceiveAchievementRewardExecute(delegate(){

					// The message formats receive.reward, which is filled by parsing the claim
					// response. Both actions given to the popup do the same thing.
					SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(
						string.Format(Localization.Get("TEXT_130104"),this._achievementVo.receive.reward), 
						new Action(delegate {
							// Marks the record claimed locally, then rebuilds the rows from
							// _achievementVo.achievement without fetching again.
							tmpAchievementData.reward = 1;
							ResetAchievementPartsView();
						}),
						new Action(delegate {
							tmpAchievementData.reward = 1;
							ResetAchievementPartsView();
						}),"NormalPopupView_B",PopupViewController.ButtonType.OK,true);
					
				},UserSaveData.GetSessionId(),tmpAchievementData.id);
			}, achievementData, achievementData.difficulty == achievementAry.Where(c => c.type == achievementData.type).Select(c => c.difficulty).Max(), true);
		}

		// In-progress rows (current < goal) get no callback and show the progress bar.
		foreach(Telmerio.Network.DataType.achievement achievementData in displayAchievementList.Where(c =>  c.current < c.goal)){

			AchievementPartsViewController achievementPartsViewController = NGUITools.AddChild (_achievementParentGrid.gameObject, Resources.Load<GameObject> ("Prefabs/Achievement/AchievementParts")).GetComponent<AchievementPartsViewController> ();
			achievementPartsViewController.DisplayData (null, achievementData, achievementData.difficulty == achievementAry.Where(c => c.type == achievementData.type).Select(c => c.difficulty).Max(), false);

		}

		// Claimed rows come last with a null callback, because DisplayData hides the button when
		// reward is not 0.
		foreach(Telmerio.Network.DataType.achievement achievementData in displayAchievementList.Where(c => c.current >= c.goal && c.reward == 1)){
			AchievementPartsViewController achievementPartsViewController = NGUITools.AddChild (_achievementParentGrid.gameObject, Resources.Load<GameObject> ("Prefabs/Achievement/AchievementParts")).GetComponent<AchievementPartsViewController> ();

			achievementPartsViewController.DisplayData (null, achievementData, achievementData.difficulty == achievementAry.Where(c => c.type == achievementData.type).Select(c => c.difficulty).Max(), true);
		}


		_achievementParentGrid.enabled = true;
		_achievementParentScrollView.ResetPosition();
	}




	// 受け取った後、リストが一旦リセットされた時に使用
	private void ResetAchievementPartsView(){
		
		// Unity's Destroy takes effect at the end of the frame, so the old rows are still children
		// when DisplayComponent adds the new ones in the same call.
		foreach(Transform child in _achievementParentGrid.transform)
		{
			Destroy (child.gameObject);
		}

		DisplayComponent ();
	}

}
