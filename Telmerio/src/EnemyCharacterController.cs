/*
 * Keeps separate pools of enemy characters for each ID, behind a singleton component that is
 * created on first use. The Instance getter builds a GameObject, adds this component and runs
 * Initialize, so the pool dictionary exists only when this class is reached through Instance.
 * CreateEnemyList must run for an ID before getEnemyInstance, because getEnemyInstance returns
 * null for an unknown ID. After that, getEnemyInstance reuses the first pooled enemy lying behind
 * a given Z, or adds one more enemy to the pool.
 */
using UnityEngine;


/// <summary>
/// 敵キャラクターの管理を行うクラス
/// </summary>
public class EnemyCharacterController : MonoBehaviour
{
    /// <summary>
    /// 敵キャラクターデータ
    /// </summary>
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<EnemyCharactor>> EnemyCharactorLists;
    
    private static EnemyCharacterController instance;

    public static EnemyCharacterController Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new GameObject("EnemyCharacterController").AddComponent<EnemyCharacterController>();

                instance.Initialize();
            }

            return instance;
        }

    }
    private void Initialize()
    {
        EnemyCharactorLists = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<EnemyCharactor>>();
    }

    /// <summary>
    /// 初回生成指定数
    /// </summary>
    static readonly int FirstCreateNum = 5;

    public void CreateEnemyList(int _id, EnemyMasterData _master)
    {
        // A second call with the same ID leaves the existing pool as it is, so the master data
        // passed the second time is ignored.
        if (EnemyCharactorLists.ContainsKey(_id)) { return; } // IDがあった場合は作らずに終了

        System.Collections.Generic.List<EnemyCharactor> list = new System.Collections.Generic.List<EnemyCharactor>();
        for (int i = 0; i < FirstCreateNum; i++)
        {
            // Names are padded to three digits, from Name_000 to Name_004. Each enemy starts
            // parked at Z -1000 with the master's score and is kept inactive.
            EnemyCharactor temp = new EnemyCharactor(_id, string.Format("{0}_{1:D3}", _master.Name, i),
                                _master.ModelName, "Enemy",
                                new Vector3(0.0f, 0.0f, -1000.0f), _master.Score, 0);
            temp.Active = false;
            list.Add(temp);
        }

        EnemyCharactorLists.Add(_id, list);
    }
    /// <summary>
    /// 生成
    /// </summary>
    public void UpdateAdditionEnemy()
    {
    }

    /// <summary>
    /// 指定位置より手前にある敵インスタンスを返し、なければ新たに生成して返す
    /// </summary>
    public EnemyCharactor getEnemyInstance(float _checkPositionZ,int _id, EnemyMasterData _master)
    {
        if (!EnemyCharactorLists.ContainsKey(_id)) { return null; } // IDがない場合はnullを返す

        foreach (EnemyCharactor obj in EnemyCharactorLists[_id])
        {
            // An enemy counts as free when its Z is less than the check position. Pooled enemies
            // parked at -1000 qualify whenever the check Z is above -1000.
            if (_checkPositionZ > obj.CharacterTransform.position.z)
            {
                return obj;
            }
        }

        // The name continues the numbering from the list count, so with five enemies pooled the
        // new one ends in _005.
        EnemyCharactor temp = new EnemyCharactor(_id, string.Format("{0}_{1:D3}", _master.Name, EnemyCharactorLists[_id].Count),
                                _master.ModelName, "Enemy",
                                new Vector3(0.0f, 0.0f, -1000.0f), _master.Score, 0);
        EnemyCharactorLists[_id].Add(temp);
        return temp; // プレイヤーから離れているので、生成を行う
    }
}
