/*
 * Drives a zoomable evolution-tree screen. Awake rebuilds the scroll view hierarchy, requests the
 * user's item list, and in that callback requests the evolution nodes, so node buttons and lines
 * are built only after both replies arrive. ComputePosition marks the selected node's ancestor
 * chain as done and groups nodes into rows. GetEvolutionNodesExecuteCallback lays the rows out,
 * joins nodes with line icons through DrawIcon, starts the line animation and focuses a node.
 * UpdateMain plays any focus animation and otherwise handles two-finger pinch zoom. The static
 * focus_id, initial_scale and Instance carry state beyond this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>進化ツリー画面を制御するクラス.</summary>
public class ExecuteLab002 : MenuBehaviour
{
	/// <summary>ゾイドボタンのパス</summary>
	private const string TELMERIO_BACKGROUND_SPRITE_PATH = "Prefabs/Lab/Lab_002/TreeTelmerioButton";

	/// <summary>【ドラッグで見やすい位置まで移動】から目的の位置に調整するための値</summary>
	private const float ADJUST_POSITION_X = 145f;

	#region シリアライズ項目
	/// <summary>ページ数ラベル.</summary>
	[SerializeField]
	private UILabel pageCountLabel;

	/// <summary>スクロールビューパネル.</summary>
	[SerializeField]
	private UIPanel _scrollViewPanel;

	/// <summary>スクロールビュー.</summary>
	[SerializeField]
	private UIScrollView _scrollView;

	/// <summary>スケール用GameObject.</summary>
	[SerializeField]
	private GameObject _scaleGroupGroup = null;

	/// <summary>拡大縮小余裕Group.</summary>
	[SerializeField]
	private GameObject _positionGroup = null;

	/// <summary>最小・拡最大が取得できたかどうか.</summary>
	[SerializeField]
	private bool _isSetMinRect = false;

	/// <summary>ピンチによる拡大縮小の速度.</summary>
	[SerializeField]
	private float speed = 0.001f;

	/// <summary>縮小を最大どこまで見せるか.</summary>
	[SerializeField]
	private float minimumRect = 1.0f;

	/// <summary>拡大縮小基準点更新フラグ.</summary>
	[SerializeField]
	private bool _scaleBasePointUpdateOnece = false;

	/// <summary>基準点用GameObject.</summary>
	[SerializeField]
	private GameObject _baseTouch = null;

	/// <summary>戻るボタン.</summary>
	[SerializeField]
	private UIButton _backButton = null;

	/// <summary>
	/// Gets one row per owned item in GetItemListExecuteCallback; UpdateItemList later changes only
	/// the count label of each row, addressed by item id.
	/// </summary>
	[SerializeField]
	private ItemListViewController _itemListViewController;
	#endregion

	/// <summary>進化ノード情報の取得が完了しているかどうか.</summary>
	private bool _isGetEvolutionNodesDone = false;

	/// <summary>戻るボタンGameObject.</summary>
	private GameObject _objBackButton = null;

	/// <summary>ズーム計算値.</summary>
	private float oldDistance = 0.0f;

	/// <summary>ノードオブジェクト.</summary>
	private Dictionary<long, GameObject> nodeObject = null;

	/// <summary>インスタンス.</summary>
	private static ExecuteLab002 Instance = null;

	/// <summary>ズーム時に画面位置のアンカー.</summary>
	private InterpolateUtil.EaseOutf anim_scroll = null;

	/// <summary>ズーム時に画面位置の開始値</summary>
	private Vector3 anim_start_pos = Vector3.one;

	/// <summary>ズーム時に画面位置の終了値</summary>
	private Vector3 anim_end_pos = Vector3.one;

	/// <summary>ズーム時にスケールの開始値</summary>
	private Vector3 anim_start_scale = Vector3.one;

	/// <summary>ズーム時にスケールの終了値</summary>
	private Vector3 anim_end_scale = Vector3.one;

	/// <summary>表示間隔</summary>
	private float widthPitch = 500;
	/// <summary>
	/// Vertical gap between rows: each row of computeData sits heightPitch below the previous one,
	/// so with 500 the third row is at y = -1000.
	/// </summary>
	private float heightPitch = 500;
	/// <summary>
	/// Width of a node button; lines start half of it (125) right of a parent's centre and end 125
	/// left of a child's centre.
	/// </summary>
	private float bgSpriteSize = 250;

		/// <summary>表示間隔</summary>
	private float lineIconPitch = 20;

	/// <summary>描画アイコンリスト(有効用)</summary>
	private List<GameObject> drawLineIconListIsActiveTrue = new List<GameObject>();

	/// <summary>描画アイコンリスト(無効用)</summary>
	private List<GameObject> drawLineIconListIsActiveFalse = new List<GameObject>();

	#region フォーカス
	/// <summary>フォーカスをかける待機IDデータを保持する</summary>
	public static long focus_id = -1;
	
	/// <summary>スケールのデフォルト値を保持する</summary>
	public static float initial_scale = 1.0f;
	#endregion

	/// <summary>
	/// Returns false while the scroll view has no measurable bounds, so UpdateMain retries it every
	/// frame. With a non-Flexible UIRoot the minimum zoom becomes the scale at which the content
	/// fits the fixed design size on its tighter axis; a 1280x720 root over 2560x2880 bounds gives
	/// min(0.5, 0.25) = 0.25. With a Flexible root, minimumRect keeps its serialized value.
	/// </summary>
	private bool SetRect()
	{
		if(_scrollView.bounds.size.x == 0 || _scrollView.bounds.size.y == 0)
			return false;

		UIRoot root = SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot.GetComponent<UIRoot>();

		//拡大のみ最少値制御
		if(root.scalingStyle != UIRoot.Scaling.Flexible)
		{
			Vector2 size = Vector2.one;
			size.x = root.manualWidth;
			size.y = root.manualHeight;

			float x = root.manualWidth / _scrollView.bounds.size.x;
			float y = root.manualHeight / _scrollView.bounds.size.y;

			this.minimumRect = Math.Min(x, y);
		}

		return true;
	}

	/// <summary>メインループ</summary>
	public override void UpdateMain()
	{
		// Retried every frame until SetRect succeeds; Init clears the flag so it is recomputed.
		if(!_isSetMinRect)
			_isSetMinRect = this.SetRect();

		//ズーム時のアニメーションなら
		if(anim_scroll != null)
		{
			//ズーム時のアニメーションをする
			float c = anim_scroll.Current;
			// c is the interpolator's current value, created from 0 to 1 in ResetBasePosition, so
			// scale and position move from their start to their end values; at c = 0.5 a scale
			// going from 0.4 to 1 is 0.7.
			_scaleGroupGroup.transform.localScale = anim_start_scale + (anim_end_scale - anim_start_scale) * c;

			Vector3 abs_pos = anim_start_pos + (anim_end_pos - anim_start_pos) * c;

			// Panel position and clip offset are set from the same point, as in LookAtTelmerio, so
			// the visible region follows the interpolated target.
			_scrollViewPanel.gameObject.transform.localPosition = abs_pos.Inverse();
			_scrollViewPanel.clipOffset = abs_pos.ToVector2();

			//終了したらズームアニメーションを止める
			if(anim_scroll.IsEnd == false)
			{
				// While the animation runs, pinch input is skipped for the frame.
				return;
			}
			else
			{
				anim_scroll = null;
			}
		}

		if(Input.touchCount == 0)
		{
			// With no fingers down, pinch state is reset so the next pinch measures a fresh
			// distance and drag scrolling works again.
			oldDistance = 0.0f;
			_scrollViewPanel.GetComponent<UIScrollView>().enabled = true;
			_scaleBasePointUpdateOnece = false;
		}
		if(Input.touchCount == 2)
		{
			// Dragging is turned off during a two-finger pinch so the scroll view does not also
			// pan.
			this._scrollViewPanel.GetComponent<UIScrollView>().enabled = false;

			//	この方法だと多分バグる 0 0 とか 1 1 とか入ってる可能性がある
			Vector2 t0 = Input.GetTouch(0).position;
			Vector2 t1 = Input.GetTouch(1).position;

            Vector2 screenCenterPos = (t0 + t1) * 0.5f;
            // _baseTouch follows the world-space midpoint of the two touches.
            _baseTouch.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(screenCenterPos.x, screenCenterPos.y, 0));

			if(!_scaleBasePointUpdateOnece)
			{
				_scaleBasePointUpdateOnece = true;
			}

			float dis = Vector2.Distance(t0, t1);

			// The first pinch frame only records the distance; scaling starts on the next frame.
			if(oldDistance == 0)
			{
				oldDistance = dis;
			}
			else
			{
				// 移動量
				float move = (oldDistance - dis) * this.speed;
				// Spreading the fingers makes dis larger, so move is negative and the scale grows;
				// with speed 0.001, spreading 100 pixels in one frame adds 0.1.
				Vector3 scale = _scaleGroupGroup.transform.localScale;
				scale.x = scale.x - move;
				scale.y = scale.y - move;
				scale.z = scale.y - move;

				// The scale is clamped to the range from minimumRect to 1: zooming out stops at
				// minimumRect and zooming in stops at natural size.
				if(scale.x < this.minimumRect || scale.y < this.minimumRect)
				{
					scale = Vector3.one * this.minimumRect;
				}

				if(scale.x > 1.0f)
				{
					scale = Vector3.one;
				}

				_scaleGroupGroup.transform.localScale = scale;

				oldDistance = dis;

				// Kept in a static field so a rebuilt tree starts at the same zoom.
				initial_scale = _scaleGroupGroup.transform.localScale.x;
			}
		}
	}

	/// <summary>初期化.</summary>
	protected override void Awake()
	{
		base.Awake();

		// Kept for the static DisplayRefresh; only the most recently awakened instance is
		// reachable.
		Instance = this;

		//子供を作成
		this._positionGroup = NGUITools.AddChild(_scrollView.gameObject);
		this._positionGroup.name = "PositionGroup";

		this._scaleGroupGroup = NGUITools.AddChild(this._positionGroup);
		this._scaleGroupGroup.name = "ScaleGroup";

		//調整
		this._scaleGroupGroup.transform.parent = this._scrollView.gameObject.transform.parent.transform;
		// After these reparentings the hierarchy is: the scroll view's former parent, then
		// ScaleGroup, then the scroll view, then PositionGroup. Scaling ScaleGroup therefore
		// scales the whole scroll view, while buttons and lines are added under PositionGroup.
		this._scrollView.transform.parent = this._scaleGroupGroup.transform;
		this._positionGroup.transform.parent = this._scrollView.transform;

		//ドラッグが始まったら
		this._scrollViewPanel.GetComponent<UIScrollView>().onDragStarted = delegate()
		{
			// A user drag cancels any running focus animation so the two do not both move the
			// panel.
			this.anim_scroll = null;
		};

		//  初期化
		this.Init();
	}

	/// <summary>チュートリアルならロック処理.</summary>
	void LockUI_ForTutorialEvolution()
	{
		_backButton.isEnabled = false;
	}
	
	private void Init()
	{
		//	リクエストたち
		_isGetEvolutionNodesDone = false;
		// Cleared so UpdateMain recomputes the minimum zoom for the rebuilt content.
		_isSetMinRect = false;

		// While the evolution tutorial sequence is on, the back button stays disabled for this
		// screen.
		if(SingletonMonoBehaviour<TutorialTools>.Instance.isTutorialSequenceON(TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION))
		{
			LockUI_ForTutorialEvolution();
		}

		// The item list is fetched first; its callback goes on to fetch the tree, which chains the
		// two requests.
		SingletonMonoBehaviour<LabVo>.Instance.GetItemListExecute(() =>
		{
			this.GetItemListExecuteCallback();
		}, UserSaveData.GetSessionId());
	}

	// 表示データ削除
	void DisplayDataDestroy()
	{
		// Stops the plate-creation and line-animation coroutines before destroying the objects
		// they modify.
		StopAllCoroutines();
		foreach(Transform child in _scaleGroupGroup.transform)
		{
			if(child.name != _scaleGroupGroup.name)
			{
				Destroy(child.gameObject);
			}
		}

		// The line lists are emptied so later DrawIcon overlap checks do not compare against
		// destroyed icons.
		this.drawLineIconListIsActiveTrue.Clear();
		this.drawLineIconListIsActiveFalse.Clear();
		
		
		_itemListViewController.RemoveAll();
	}
	
	
	protected override void StartSceneInAnimation()
	{
		base.StartSceneInAnimation();
	}

	
	public void GetItemListExecuteCallback()
	{
		foreach(var data in SingletonMonoBehaviour<LabVo>.Instance.labUserItemData.Get())
		{
			// The icon name uses the dictionary key padded to two digits, so key 7 gives
			// icon_material_b_07.
			string iconName = string.Format("icon_material_b_{0:00}", data.Key);

			// The count uses thousands separators, so 1234 shows as x1,234; the item name and
			// description go on two lines.
			this._itemListViewController.Add(
				 data.Value.id
				,iconName
				,string.Format("x{0:#,0}", data.Value.num)
				,string.Format(
					"{0}\n{1}",
					data.Value.item_name,
					data.Value.info
					)
				);

		}

		// The tree is requested only after the items arrive, because each plate is created with
		// the item data; the done flag and the scene-in animation follow the tree build.
		SingletonMonoBehaviour<LabVo>.Instance.GetEvolutionNodesExecute(() =>
		{
			GetEvolutionNodesExecuteCallback();
			_isGetEvolutionNodesDone = true;
			StartSceneInAnimation();
		}, SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerMasterId,UserSaveData.GetSessionId());
		
		//	チュートリアルか
		if(SingletonMonoBehaviour<TutorialTools>.Instance.isTutorialSequenceON(TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION))
		{
			LockUI_ForEvolutionTutorial();
		}
		
	}
	
	// アイテムリスト値更新
	void UpdateItemList()
	{
		foreach(var data in SingletonMonoBehaviour<LabVo>.Instance.labUserItemData.Get())
		{
			// Updates the count label of the row with each item id instead of adding rows.
			this._itemListViewController.SetLabel(data.Value.id, string.Format("x{0:#,0}", data.Value.num));
		}
	}

	/// <summary>マテリアルチュートリアル用のロック処理.</summary>
	void LockUI_ForEvolutionTutorial()
	{
	}
	
	// リフレッシュ
	public static void DisplayRefresh(long focus)
	{
		// Re-fetches items and refreshes counts in the list and on every node plate without
		// rebuilding the tree; it needs Instance and nodeObject from a built screen.
		SingletonMonoBehaviour<LabVo>.Instance.GetItemListExecute(() =>
		{
			Instance.UpdateItemList();
			
			foreach(GameObject node in Instance.nodeObject.Values)
			{
				node.GetComponent<TreeTelmerioPlateComponent>().UpdateItemNum();
			}
		}, UserSaveData.GetSessionId());
	}
	
	/// <summary>Zoids進化ノード情報を取得します.</summary>
	private void GetEvolutionNodesExecuteCallback()
	{		
		//	ノードごとの配置位置
		Dictionary<long, Vector3> positionDictionary = new Dictionary<long, Vector3>();
		// Walks each row from x = 0 to the right, moving down heightPitch for every new row.
		Vector3 createNodePosition = Vector3.zero;

		nodeObject = new Dictionary<long, GameObject>();

		Dictionary<int, List<EvolutionTreeData>> computeData = this.ComputePosition();
		
		foreach(List<EvolutionTreeData> array in computeData.Values)
		{
			foreach(EvolutionTreeData node in array)
			{
				//	ボタンを配置する
				GameObject obj = CreateButtonObject(createNodePosition.ToVector2());

				// The button is named after its evolution_node_id.
				obj.name = node.evolution_node_id.ToString();
				createNodePosition.x += widthPitch;

				// A node with a parent is placed one widthPitch right of the parent's recorded
				// position but keeps its own row's y; a parent at (500,0) puts a child in the
				// second row at (1000,-500). The parent must already be placed in an earlier
				// iteration, otherwise the dictionary lookup throws KeyNotFoundException.
				if(node.workPreEvolutionNodeId != 0)
				{
					Vector3 loc = positionDictionary[node.workPreEvolutionNodeId];
					
					loc.x += widthPitch;
					loc.y = obj.transform.localPosition.y;
					obj.transform.localPosition = loc;
				}


				// Plate contents are filled in a coroutine, so they may finish after this method
				// returns.
				StartCoroutine(obj.GetComponent<TreeTelmerioPlateComponent>().CreatePlate(node, SingletonMonoBehaviour<LabVo>.Instance.labUserItemData.Get()));

				//	タップ処理を付与する
				UIEventTrigger trigger_array = obj.GetComponent<UIEventTrigger>();
				// EventDelegate binds by method name, so the handler is found only while the
				// method is named selectTelmerio.
				EventDelegate ed = new EventDelegate(this, "selectTelmerio");
				
				SelectTelmerio local_component = trigger_array.gameObject.AddComponent<SelectTelmerio>();
				local_component.id = node.id;
				// The clicked trigger is passed to selectTelmerio, which reads the node id from the
				// attached SelectTelmerio component.
				ed.parameters[0].obj = trigger_array;
				
				// The trigger is cleared first so any delegates already on it do not also fire.
				trigger_array.onClick.Clear();
				trigger_array.onClick.Add(ed);
				
				// nodeObject is keyed by node.id, which LookAtTelmerio, ResetBasePosition and
				// DisplayRefresh use; positionDictionary is keyed by evolution_node_id for parent
				// and line lookups.
				nodeObject.Add(node.id, obj);
				
				// 配置した位置を記録
				positionDictionary.Add(node.evolution_node_id, obj.transform.localPosition);
			}

			//  右端から描画用の頭に戻る
			createNodePosition.x = 0;

			//  下げる
			createNodePosition.y -= heightPitch;
		}
		
		//	ライン描画部
		foreach(List<EvolutionTreeData> array in computeData.Values)
		{
			foreach(EvolutionTreeData node in array)
			{
				//	割愛
				if(node.NextNode.Count == 0)
				{
					continue;
				}
				// Each line runs from the right edge of the parent button to the left edge of each
				// next node; leaf nodes draw nothing.
				Vector3 drawBasePosition = positionDictionary[node.evolution_node_id]+ (Vector3.right * bgSpriteSize * 0.5f) ;
				//	あるとき
				foreach(long nextNode in node.NextNode)
				{
					// Whether the line is lit comes from the target node's IsAlreadyDone, which
					// ComputePosition set along the selected chain.
					Vector3 nodePosition  = positionDictionary[nextNode] - (Vector3.right * bgSpriteSize * 0.5f);
					
					//	活性化しているか
					bool isActive = SingletonMonoBehaviour<LabVo>.Instance.labEvolutionTreeData.Get().Values.FirstOrDefault(c => c.evolution_node_id == nextNode).IsAlreadyDone;
					
					//	描画
					DrawIcon(drawBasePosition,nodePosition ,isActive);
				}
			}
		}
		
		// The animation reads the active icons that DrawIcon collected, so it starts only after
		// all lines exist.
		StartCoroutine(StartNodeLineAnimation());
				
		//	初期値を現在のスケールに割り振る
		this._scaleGroupGroup.transform.localScale = Vector3.one * initial_scale;
		
		//  選択中のゾイドを表示する
		if(focus_id < 0)
		{
			// With no stored focus, the selected node is centred exactly; a focus from an earlier
			// tap is shifted left by ADJUST_POSITION_X.
			LookAtTelmerio(SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerMasterId, false);
		}
		else
		{
			LookAtTelmerio(focus_id);
		}
	}
	
	//	ゾイド選択
	public void selectTelmerio(UIEventTrigger uiEventTrigger)
	{
		//	選択ゾイドIDを格納しておきます
		SelectTelmerio sz = uiEventTrigger.GetComponent<SelectTelmerio>();
		// The tapped id is stored for the next scene and as focus_id, so this screen is centred on
		// that node when it is built again.
		SingletonMonoBehaviour<LabVo>.Instance.selectEvolutionPlayerMasterId = sz.id;
		focus_id = sz.id;

		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1f, false);

		SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.Lab_003.ToString());
	}

	/// <summary>進化ノードラインアニメーションします</summary>
	/// <remarks>こっち(コルーチン)でモデルを操作しているのが気になるが、動いているので一旦放置</remarks>
	private IEnumerator StartNodeLineAnimation( float duration = 0.05f)
	{
		//  左上から順に検索していく
		List<GameObject> drawingTargetList = drawLineIconListIsActiveTrue.OrderBy(n => n.transform.localPosition.x).ThenByDescending(n => n.transform.localPosition.y).ToList();
		
		// Active icons are ordered left to right, and top to bottom at equal x. Each one is
		// highlighted for duration seconds and then restored, so a highlight travels along the lit
		// paths. The outer loop repeats the pass until the coroutine is stopped, or ends at once
		// if the list is empty.
		UISprite nowSprite = null;
		
		while(drawingTargetList.Count > 0)
		{
			foreach(GameObject spriteObject in drawingTargetList)
			{
				nowSprite = spriteObject.GetComponent<UISprite>();
				
				nowSprite.spriteName = "labo_line_a_on_1";
				nowSprite.MakePixelPerfect();
				
				yield return new WaitForSeconds(duration);
				
				nowSprite.spriteName = "labo_line_a_on";
				nowSprite.MakePixelPerfect();
			}
			
			// Waits one frame between passes.
			yield return null;
		}
		
	}

	/// <summary>オブジェクトを生成【拡張性を考えて各変数を渡せるようにしてあります】</summary>
	private GameObject CreateButtonObject(Vector2 createPosition)
	{
		//	表示個所のボタン
		GameObject cloneGameObject = NGUITools.AddChild(_positionGroup, Resources.Load<GameObject>(TELMERIO_BACKGROUND_SPRITE_PATH));
		
		//	位置を設定する
		cloneGameObject.transform.localPosition = new Vector3(createPosition.x, createPosition.y);
		
		return cloneGameObject;
	}
	
	/// <summary>描画位置を求めます.</summary>
	private Dictionary<int, List<EvolutionTreeData>> ComputePosition()
	{
		//	保持しているデータ
		Dictionary<long, EvolutionTreeData> dicData = SingletonMonoBehaviour<LabVo>.Instance.labEvolutionTreeData.Get();

		//	選択中のノードから大本までを活性化
		long nowId = SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerMasterId;

		// Walks from the selected node up to the root and marks each node IsAlreadyDone. A node's
		// parent is the first node whose NextNode contains its evolution_node_id, and the walk
		// ends when no node does, because nextId stays -1.
		do
		{
			//	活性か
			dicData[nowId].IsAlreadyDone = true;
			long nextId  = -1;
			foreach(EvolutionTreeData tree in dicData.Values)
			{
				if(tree.NextNode.IndexOf((int)dicData[nowId].evolution_node_id) < 0)
					continue;
				nextId = tree.id;
				break;
			}
			
			// 次のノードの有無
			nowId = nextId;

		}while(nowId >= 0);
		
		//	キーを段数にセット
		Dictionary<int, List<EvolutionTreeData>> dicLev = new Dictionary<int, List<EvolutionTreeData>>();
		
		// Nodes are grouped into rows by evolution_sort_no; the row order is the dictionary's
		// enumeration order, not sorted by sort number.
		foreach(EvolutionTreeData n in dicData.Values)
		{
			int sort = n.evolution_sort_no;
			if(dicLev.ContainsKey(sort))
			{
				dicLev[sort].Add(n);
				continue;
			}

			List<EvolutionTreeData>	node = new List<EvolutionTreeData>();
			node.Add(n);
			dicLev.Add(sort, node);
		}

		//	各配列毎に並び替えます
		foreach(List<EvolutionTreeData> array in dicLev.Values)
		{
			// Within a row, nodes are ordered by ascending evolution_node_id, such as 12, 15, 30.
			array.Sort((a, b)=> (int)a.evolution_node_id - (int)b.evolution_node_id);
		}
		
		return dicLev;
	}

	/// <summary>ラインアイコンの作成</summary>
	/// <param name="startPosition">Start position.</param>
	/// <param name="endPosition">End position.</param>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	private void DrawIcon(Vector3 startPosition, Vector3 endPosition, bool isActive)
	{
		//	折れ線になるために、毎回開始地点を動的に変更していく
		Vector3 workPosition = startPosition;

		//	横線作る
		for(float i = startPosition.x; i <= startPosition.x + (endPosition.x - startPosition.x) * 0.5f; i += lineIconPitch)
		{
			// The path is an elbow with one icon per lineIconPitch: it runs horizontally to the
			// midpoint, down to the end's y, then horizontally to the end. From (125,0) to
			// (375,-500), icons sit at x 125 to 245 on y 0, then down x 245 from 0 to -500, then
			// at x 245 to 365 on y -500.
			workPosition.x = i;
			
			//	有効データが重複しているなら無視する
			if(
					this.drawLineIconListIsActiveTrue.Any(c => 
						c.transform.localPosition.x == workPosition.x &&
						c.transform.localPosition.y == workPosition.y
						)
					)
			{
				// An active icon already at this exact point wins, so overlapping paths never
				// stack icons there.
				continue;
			}
			
			//	既に存在するなら
			if(
					this.drawLineIconListIsActiveFalse.Any(c => 
						c.transform.localPosition.x == workPosition.x &&
						c.transform.localPosition.y == workPosition.y
						)
					)
			{
				//	無効のやつで、今回描画するやつが有効なら消す
				if(isActive)
				{
					// An active path destroys inactive icons at the same point before drawing its
					// own; an inactive path never draws over an existing icon.
					foreach(GameObject obj in this.drawLineIconListIsActiveFalse.Where(c => 
						c.transform.localPosition.x == workPosition.x &&
						c.transform.localPosition.y == workPosition.y))
					{
						Destroy(obj);
					}
				}
				else
				{
					//	何もなかったら何もしない
					continue;
				}
			}

			//	描画リストに追加
			GameObject gameObj = DrawIcon(workPosition, isActive);
			if(isActive)
				this.drawLineIconListIsActiveTrue.Add(gameObj);
			else
				this.drawLineIconListIsActiveFalse.Add(gameObj);
		}

		//	y座標が異なる場合は折れ線を作る
		if(startPosition.y != endPosition.y)
		{
			//	縦線作る
			for(float i = startPosition.y; i >= endPosition.y; i -= lineIconPitch)
			{
				// The vertical run goes only downward, at the x where the first horizontal run
				// stopped.
				workPosition.y = i;
				
				//	有効データが重複しているなら無視する
				if(
					this.drawLineIconListIsActiveTrue.Any(c => 
						c.transform.localPosition.x == workPosition.x &&
						c.transform.localPosition.y == workPosition.y
						)
					)
				{
					continue;
				}
				
				//	既に存在するなら
				if(
					this.drawLineIconListIsActiveFalse.Any(c => 
						c.transform.localPosition.x == workPosition.x &&
						c.transform.localPosition.y == workPosition.y
						)
					)
				{
					//	無効のやつで、今回描画するやつが有効なら消す
					if(isActive)
					{
						foreach(GameObject obj in this.drawLineIconListIsActiveFalse.Where(c => 
							c.transform.localPosition.x == workPosition.x &&
							c.transform.localPosition.y == workPosition.y))
						{
							Destroy(obj);
						}
					}
					else
					{
						//	何もなかったら何もしない
						continue;
					}
				}

				//	描画リストに追加
				GameObject gameObj = DrawIcon(workPosition, isActive);			
				if(isActive)
					this.drawLineIconListIsActiveTrue.Add(gameObj);
				else
					this.drawLineIconListIsActiveFalse.Add(gameObj);
			}
		}

		// Starts from the last x reached, so the final run continues from the elbow.
		for(float i = workPosition.x; i <= endPosition.x; i += lineIconPitch)
		{
			workPosition.x = i;
			
			//	有効データが重複しているなら無視する
			if(
					this.drawLineIconListIsActiveTrue.Any(c => 
						c.transform.localPosition.x == workPosition.x &&
						c.transform.localPosition.y == workPosition.y
						)
					)
			{
				continue;
			}
			
			//	既に存在するなら
			if(
					this.drawLineIconListIsActiveFalse.Any(c => 
						c.transform.localPosition.x == workPosition.x &&
						c.transform.localPosition.y == workPosition.y
						)
					)
			{
				//	無効のやつで、今回描画するやつが有効なら消す
				if(isActive)
				{
					foreach(GameObject obj in this.drawLineIconListIsActiveFalse.Where(c => 
						c.transform.localPosition.x == workPosition.x &&
						c.transform.localPosition.y == workPosition.y))
					{
						Destroy(obj);
					}
				}
				else
				{
					//	何もなかったら何もしない
					continue;
				}
			}

			//	描画リストに追加
			GameObject gameObj = DrawIcon(workPosition, isActive);
			if(isActive)
				this.drawLineIconListIsActiveTrue.Add(gameObj);
			else
				this.drawLineIconListIsActiveFalse.Add(gameObj);
		}
	}

	private GameObject DrawIcon(Vector3 position, bool isActive)
	{
		// Places the on or off prefab under PositionGroup so the line scales and scrolls with the
		// nodes.
		GameObject line = NGUITools.AddChild(_positionGroup, Resources.Load<GameObject>(isActive ? "Prefabs/Lab/Lab_002/LineOn" : "Prefabs/Lab/Lab_002/LineOff"));
		line.transform.localPosition = position;
		
		return line;
	}

	//	ロック解除
	public void ShowReleaseLockPopupView()
	{
	}
	
	/// <summary>初期表示の座標に戻ります</summary>
	public void ResetBasePosition()
	{
		//	アニメーション中なら
		if(this.anim_scroll != null)
			return;

		//	位置、スケールを戻します
		this._scrollView.DisableSpring();

		long selectNode = SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerMasterId;

		this.anim_start_pos = this._scrollViewPanel.gameObject.transform.localPosition.Inverse();
		// The end point is the node's unscaled local position, which matches the end scale of 1;
		// UpdateMain plays the 0.4 animation.
		this.anim_end_pos = this.nodeObject[selectNode].transform.localPosition;

		this.anim_start_scale = this._scaleGroupGroup.transform.localScale;
		this.anim_end_scale = Vector3.one;
		this.anim_scroll = new InterpolateUtil.EaseOutf(0.0f, 1.0f, 0.4f);
	}

	/// <summary>指定したゾイドにフォーカスを合わせます</summary>
	public void LookAtTelmerio(long id, bool adjust = true)
	{
		//	位置、スケールを戻します
		this._scrollView.DisableSpring();

		//	スケール
		var scale = this._scaleGroupGroup.transform.localScale;

		//	対象ゾイドの位置へ移動
		var shiftValue = nodeObject[id].transform.localPosition;
		// The target is multiplied by the current scale because the nodes sit under ScaleGroup;
		// node x 1000 with adjust at scale 0.5 gives (1000 - 145) * 0.5 = 427.5.
		float x = shiftValue.x;
		if(adjust)
			x -= ADJUST_POSITION_X;
		var shiftTarget = new Vector3(x * scale.x, shiftValue.y * scale.y, shiftValue.z);

		// アンカー移動
		this._scrollViewPanel.gameObject.transform.localPosition = shiftTarget.Inverse();
		this._scrollViewPanel.clipOffset = shiftTarget.ToVector2();

		// ゾイドは孫にいるので移動させ直す
		this._positionGroup.transform.localPosition = Vector3.zero;
		// ゾイドのスケールもとれておるので治す
		this._positionGroup.transform.localScale  = Vector3.one;
	}
}
