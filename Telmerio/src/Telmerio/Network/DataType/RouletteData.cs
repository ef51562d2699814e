/*
 * Roulette data holders: the initial lineup with its cost, and the result. rouletteResultData
 * extends a lineup entry with the winning place, so it carries both player_info, inherited, and
 * player.
 */
namespace Telmerio.Network.DataType
{
	/// <summary>
	/// ルーレットの初期データ(ラインナップと費用)
	/// </summary>
	public class RouletteInitialData : NetworkVoBase<RouletteInitialData>
	{
		//初期化する
		public rouletteCost cost = new rouletteCost();
		public rouletteData[] roulette = new rouletteData[0];
	}

	public class rouletteData
	{
		public int id;
		//初期化する
		public playerInfo player_info = new playerInfo();
		public rouletteItem[] item = new rouletteItem[0];
	}

	public class rouletteItem
	{
		public int id;
	}

	/// <summary>
	/// ルーレットの結果(place:当選位置)
	/// </summary>
	public class rouletteResultData : rouletteData
	{
		public int place;
		//初期化する
		public playerInfo player = new playerInfo();
	}

	public class RouletteResult
	{
		//初期化する
		public rouletteResultData roulette = new rouletteResultData();
	}
}
