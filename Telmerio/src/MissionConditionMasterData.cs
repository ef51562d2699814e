/// <summary>
/// ミッション達成条件のマスターデータ
/// </summary>
public class MissionClearConditionMasterData
{
    //if a conditon is not be set ,initial value will be 0.
    public int ID;
    public int Number;
    public int Condition;
    /// <summary>
    /// The numbers after "Condition=" give the Condition values for which each field is read.
    /// </summary>
    public int EnemyID;     //Condition=6 and 7 must be used
    public int Defeat;      //Condition=1 must be used
    public int Mileage;     //Condition=21 must be used
    public int BossDefeat;  //Condition=23 must be used
    public int Score;		//Condition=22 must be used
    public int Support;		//Condition=26 must be used
    public int ItemID;		//Conditon=28 must be used
    public int Life;		//Condition=29 and 21 must be used
    public int OverTime;    //Condition=32 and 24-31 must be used
    public bool ConditionClear;

    public MissionClearConditionMasterData(){}

    /// <summary>
    /// Any field not given keeps the value 0, which stands for "not set".
    /// </summary>
    public MissionClearConditionMasterData(int _id,int _number,int _condition,
    	int _enemyID = 0,int _defeat = 0,int _mileag = 0,int _bossDefeat = 0, int _score = 0, 
    	int _support = 0, int _itemID = 0, int _life = 0, int _overtime = 0)
    {
        SetAllData(_id, _number, _condition, _enemyID, _defeat, _mileag, _bossDefeat, _score, _support, _itemID, _life, _overtime);
    }

    public void SetAllData(int _id,int _number,int _condition,
    	int _enemyID = 0,int _defeat = 0,int _mileag = 0,int _bossDefeat = 0, int _score = 0, 
    	int _support = 0, int _itemID = 0, int _life = 0, int _overtime = 0)
    {
    	ID          = _id;
        Number      = _number;
        Condition   = _condition;
        EnemyID     = _enemyID;
        Defeat      = _defeat;
        Mileage     = _mileag;
        BossDefeat  = _bossDefeat;
        Score		= _score;
    	Support		= _support;
    	ItemID		= _itemID;
    	Life		= _life;
    	OverTime	= _overtime;
    }
}
