/*
 * Builds an enemy that has no master data: an empty model under the given parent at a point, a
 * center marker, a missile target marker, a sphere collider and a separate layer. The base
 * constructor gets zeros and nulls, and the parts a real model would supply are created here by
 * hand. Its per-frame update does nothing, so it stays where it was placed.
 */
using UnityEngine;

public class EnemyCharacterDummy : EnemyCharactor
{
    public EnemyCharacterDummy(GameObject _parent,Vector3 _point) : base(0,null,null,null,_point,0,0)
    {
        _parent.name = "DummyEnemy";
        GameObject tmp_model = new GameObject("ModelDummy");
        tmp_model.transform.parent = _parent.transform;
        tmp_model.transform.position = _point;
        setGameObject(tmp_model);

        ModelCenterObject = new GameObject("ModelCenterObject");
        ModelCenterObjectTransform = ModelCenterObject.transform;
        ModelCenterObjectTransform.parent = tmp_model.transform;
        ModelCenterObjectTransform.localPosition = Vector3.zero; // モデルの中央に位置する普遍ポジション

        NonMovedPositionCenterObject = new GameObject("CenterPositionObject(Clone)");
        NonMovedPositionCenterObject.transform.parent = ModelCenterObjectTransform.parent; // モデルの子に出現していたので、敵キャラの位置に出現するはずです
        // The marker is first parented to the model, so the copied local position lands at the
        // model center. Moving it under CharacterTransform afterwards keeps that world position.
        NonMovedPositionCenterObject.transform.localPosition = ModelCenterObjectTransform.localPosition;
        // ミサイル用のターゲットポジションを更新
        NonMovedPositionCenterObject.transform.parent = CharacterTransform;

        SphereCollider tmp_col = tmp_model.AddComponent<SphereCollider>();
        tmp_col.radius = 10f; // 当たり判定のサイズ

        Active = true;

        // 自身とその子のオブジェクトをダミーオブジェクトレイヤーに所属させる・・・キャラクター同士が当たり判定を発生させないように！
        int tmp_layer = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT);
        // The layer is set on the root and then on every collider and renderer found on it and its
        // children, because Unity does not pass a layer change on to child objects.
        GetGameObject().layer = tmp_layer;
        // コライダーを取得して設定
        System.Collections.Generic.List<Collider> tmp_lists = new System.Collections.Generic.List<Collider>();
        CmnSystem.getTypeComponentFromAllChildAndObject(GetGameObject(), ref tmp_lists);
        foreach (Collider tmp_obj in tmp_lists)
        {
            tmp_obj.gameObject.layer = tmp_layer;
        }
        // レンダラーを取得して設定
        System.Collections.Generic.List<Renderer> tmp_renderer_lists = new System.Collections.Generic.List<Renderer>();
        CmnSystem.getTypeComponentFromAllChildAndObject(GetGameObject(), ref tmp_renderer_lists);
        foreach (Renderer tmp_obj in tmp_renderer_lists)
        {
            tmp_obj.gameObject.layer = tmp_layer;
        }
    }

    override protected void abstractCharacterUpdate()
    {
    }
}
