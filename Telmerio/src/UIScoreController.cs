/*
 * Shows the mission score as number sprites. Initialize must run first to set up the
 * right-anchored plate with its textures; setScore then writes the score's decimal digits to it.
 */
using UnityEngine;

namespace BattleParameters
{
	public class UIScoreController : MonoBehaviour
	{
		[SerializeField] private SpritePlateController ScorePlate;

		/// <summary>
		/// スコアの数字テクスチャ(スコア演出と同じ字)
		/// </summary>
		public void Initialize()
		{
			ScorePlate.Initialize(SPRITEPLATE_ANCHOR.RIGHT, "Textures/Number/mission_02_ui_06_5_00", 0.4f, 3, "Textures/Number/Sign/mission_02_ui_06_5_d", 0, 0.5f);
		}

		public void setScore(int _score)
		{
			ScorePlate.SpriteSetFromString(_score.ToString());
		}
	}
}
