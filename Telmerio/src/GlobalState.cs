/*
 * Holds two enums shared across scenes. The names in SceneType double as scene names through
 * ToString when scenes are loaded. The numeric values are spaced out and not in declaration order.
 * TelmerioAnimationType lists animation actions in steps of 10.
 */
using UnityEngine;

public class GlobalState
{
    /// <summary>
    /// NameEntry is 1 although it is declared late; none (0) is treated by GotoScene as no target.
    /// </summary>
    public enum SceneType
    {
        none = 0,
        Island = 10,
        Config = 90,
        Lab = 100,
        Lab_001 = 110,
        Lab_002 = 120,
        Lab_003 = 130,
        Lab_004 = 140,
        Hanger = 150,
        Hanger_001 = 160,
        Hunting = 210,
        HuntingLog = 220,
        HuntingResult = 230,
        TelmerioDetail = 300,
        Mechabonica = 400,
        Ranking = 410,
        EventRanking = 420,
        Mission = 500,
        Present=600,
        MissionDetail=700,
        MultiPlay = 800,
        Roulette = 900,
        ResultTelmerio = 1000,
        Title = 2000,
        Achievement = 1100,
        ReturnTelmerio = 3000,
        NameEntry = 1,
        Shop = 1200,
        ShieldTelmerioSetting = 4000,
    }

    public enum TelmerioAnimationType
    {
        /// <summary>
        /// 移動中/停止
        /// </summary>
        IsRun = 0,

        /// <summary>
        /// 左旋回
        /// </summary>
        SideStepToLeft = 10,

        /// <summary>
        /// 右旋回
        /// </summary>
        SideStepToRight = 20,

        /// <summary>
        /// 速度指定
        /// </summary>
        Speed = 30,

        /// <summary>
        /// 必殺技
        /// </summary>
        SpecialAttack = 40,

        /// <summary>
        /// 潜水
        /// </summary>
        ToDive = 50,

        /// <summary>
        /// 旋回
        /// </summary>
        isTurn = 60,

        /// <summary>
        /// 動きを止める
        /// </summary>
        ToStop = 70,

        /// <summary>
        /// 汎用攻撃
        /// </summary>
        IsAttack = 80
    }
}
