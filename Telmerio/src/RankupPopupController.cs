/*
 * Fills a rank-up popup from one rule-situation record. It swaps the before and after hunter-rank
 * number sprites and puts the island name into a localized title. It sorts the released islands
 * into two groups by id range and builds the body text with one section per non-empty group. When
 * neither group has any islands, it moves the title to the popup's local origin.
 */
using System.Collections.Generic;
using UnityEngine;
using Telmerio;

//-------------------------------------------
/// <summary>
/// ランクアップポップアップ
/// </summary>
//-------------------------------------------
public class RankupPopupController : MonoBehaviour
{
	[SerializeField]
	private UISprite beforeRank;
	[SerializeField]
	private UISprite afterRank;
	[SerializeField]
	private UILabel mainTextLabel;
	[SerializeField]
	private UILabel titleTextLabel;
	
	/// <summary>
	/// データの初期化
	/// </summary>
	/// <param name="ruleInfo"></param>
	public void InitData(Telmerio.Network.DataType.ruleSituation ruleInfo)
	{
		//ハンターランク表示
		beforeRank.spriteName = "rankup_font_number_" + ((ruleInfo == null) ? 0 : ruleInfo.b_hunter_rank);
		afterRank.spriteName = "rankup_font_number_" + ((ruleInfo == null) ? 0 : ruleInfo.a_hunter_rank);
		
		//島奪還表示文章
		titleTextLabel.text = string.Format( Localization.Get( "RESULT_CONQUEST_MESSAGE" ), ruleInfo.island_name );
		
		//解放島名前リスト
		List<string> smartIslandNames = new List<string>();
		List<string> cloudIslandNames = new List<string>();
		foreach( Telmerio.Network.DataType.releasedIslands itm in ruleInfo.released_islands ) {
			// Integer division picks the group by thousands. For example, id 2005 gives 2 and goes
			// to the cloud list. 1xxx ids go to the smart list, and both 2xxx and 3xxx go to the
			// cloud list. Every other id falls to the smart list, including 0–999 (which gives 0)
			// and 4000 or more.
			switch( itm.id/1000 ) {
			case 1: smartIslandNames.Add(itm.name); break;
			case 2: cloudIslandNames.Add(itm.name); break;
			case 3: cloudIslandNames.Add(itm.name); break;
			default: smartIslandNames.Add(itm.name); break;
			}
		}
		
		// 島が解放されている場合のみ解放島を表示
		mainTextLabel.text = string.Empty;
		if( smartIslandNames.Count > 0 ) {
			// Each section is a localized header followed by one two-space-indented localized line
			// per island name. The blank line after the smart section separates it from the cloud
			// section.
			mainTextLabel.text += "" + string.Format( "{0}", Localization.Get( "SMART_ISLAND_TEXT" ) ) + "\n";
			foreach(var itm in smartIslandNames) {
				mainTextLabel.text += "  " + string.Format( "{0}", string.Format( Localization.Get( "RESULT_RELEASED_ISLAND_MESSAGE" ), itm ) ) + "\n";
			}
			mainTextLabel.text += "\n";
		}
		if( cloudIslandNames.Count > 0 ) {
			mainTextLabel.text += "" + string.Format( "{0}", Localization.Get( "CLOUD_ISLAND_TEXT" ) ) + "\n";
			foreach(var itm in cloudIslandNames) {
				mainTextLabel.text += "  " + string.Format( "{0}", string.Format( Localization.Get( "RESULT_RELEASED_ISLAND_MESSAGE" ), itm ) ) + "\n";
			}
		}
		
		// 解放島表示されなかったら島名・解放島名を一番上に表示する
		if( string.IsNullOrEmpty( mainTextLabel.text ) ) {
			titleTextLabel.transform.localPosition = Vector3.zero;
		}
	}
}
