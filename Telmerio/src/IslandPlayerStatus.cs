
/// <summary>
/// IslandPlayerのステータス情報
/// </summary>
public class IslandPlayerStatus
{
	private int _level;			//IslandPlayerのレベル
	private int _materialTotal;	//IslandPlayerの素材の総数

	private int _moneyMax;		//IslandPlayerのお金の所持上限
	private int _money;			//IslandPlayerの所持金
	private int _energyMax;		//IslandPlayerのエネルギー上限値
	private int _energy;		//IslandPlayerのエネルギー
	private int _can_hunting;	//IslandPlayerのハンティングに行けるかのフラグ


	public IslandPlayerStatus()
	{
		_level = 0;
		_materialTotal = 0;
		_money = 0;
		_moneyMax = 0;
		_energy = 0;
		_energyMax = 0;
		_can_hunting = 0;
	}

	/*
	 * 以下プロパティ
	 */

	/// <summary>
	/// IslandPlayerのレベルのプロパティ
	/// </summary>
	/// <value>The level.</value>
	public int Level
	{
		set
		{
			this._level = value;
		}
		get
		{
			return this._level;
		}
	}

	/// <summary>
	/// IslandPlayerの素材総数プロパティ
	/// </summary>
	/// <value>The material total.</value>
	public int MaterialTotal
	{
		set
		{
			this._materialTotal = value;
		}
		get
		{
			return this._materialTotal;
		}
	}

	/// <summary>
	/// IslandPlayerのお金の所持上限プロパティ
	/// </summary>
	/// <value>The money max.</value>
	public int MoneyMax
	{
		set
		{
			this._moneyMax = value;
		}
		get
		{
			return this._moneyMax;
		}
	}

	/// <summary>
	/// IslandPlayerの所持金プロパティ
	/// </summary>
	/// <value>The money.</value>
	public int Money
	{
		set
		{
			//お金の上限が0以上かつ、お金が上限よりオーバーしていないこと
			//0の場合はお金の上限なし
			if(_moneyMax > 0 && value > _moneyMax)
			{

			}
			else
			{
				this._money = value;
			}
		}
		get
		{
			return this._money;
		}
	}

	/// <summary>
	/// IslandPlayerのエネルギー上限値プロパティ
	/// </summary>
	/// <value>The energy max.</value>
	public int EnergyMax
	{
		set
		{
			this._energyMax = value;
		}
		get
		{
			return this._energyMax;
		}
	}

	/// <summary>
	/// IslandPlayerのエネルギープロパティ
	/// </summary>
	/// <value>The energy.</value>
	public int Energy
	{
		set
		{
			//エネルギーの上限が0以上かつ、エネルギーが上限よりオーバーしていないこと
			//0の場合はエネルギーの上限なし
			if(_energyMax > 0 && value > _energyMax)
			{
					
			}
			else
			{
				this._energy = value;
			}
		}
		get
		{
			return this._energy;
		}
	}

	/// <summary>
	/// IslandPlayerのハンティング模擬戦実施可能フラグプロパティ
	/// </summary>
	/// <value>The can hunting flag.</value>
	public int CanHunting
	{
		set
		{
			this._can_hunting = value;
		}
		get
		{
			return this._can_hunting;
		}
	}



}
