/*
 * Shows the player's own ranking row as one label built from localized captions, rank, name and
 * score.
 */
using UnityEngine;

public class EventRankingMyDataPlateController : MonoBehaviour
{
	// ランキング
	[SerializeField]
	private UILabel _text;

	public EventRankingMyDataPlateController()
	{
	}

	public void Setup(Telmerio.Network.DataType.CompetitioUserInfo myData)
	{
		// A score of zero means the player has no entry, so rank and score both show "--" instead
		// of numbers.
		string rank  = myData.score == 0 ? "--" : myData.rank.ToString();
		string score = myData.score == 0 ? "--" : myData.score.ToString();
		_text.text = Localization.Get("TEXT_180001") +"  "+ Localization.Get("TEXT_180002") + rank + "  " +Localization.Get("TEXT_180006") + myData.name +  "  " + Localization.Get("TEXT_180003") + score;
	}
}
