/// <summary>
/// Holds a unit's combat numbers as settable properties. The constructor defaults every number to
/// zero and LiveStatus to ALIVE. ToString prints Power under the label "Agility" and leaves out
/// RestLifePoint and LiveStatus.
/// </summary>
public class Status {
    public int LifePoint { get; set; }
    public int SkillPoint { get; set; }
    public int Power { get; set; }
    public int Defense { get; set; }
    public float NowSpeed { get; set; }
    public LIVE_STATUS LiveStatus { get; set; }
    public int RestLifePoint { get; set; }

	public enum LIVE_STATUS {
		ALIVE,
		DEAD,
		LOST,
	}
    public Status(int _life = 0, int _skill = 0, int _pow = 0, int _def = 0,float _speed = 0 , int _restlife = 0 )
    {
        LifePoint = _life;
        SkillPoint = _skill;
        Power = _pow;
        Defense = _def;
        NowSpeed = _speed;
        RestLifePoint = _restlife;
		LiveStatus = LIVE_STATUS.ALIVE;
    }
    public override string ToString( )
    {
        return string.Format( "Life:{0} Skill:{1} Agility:{2} Defense:{3} Speed:{4}" ,LifePoint , SkillPoint , Power , Defense , NowSpeed );
    }
}
