/*
 * Lays out a row of sprites, one per character of a string, with an optional separator sprite
 * after every N characters, anchored left, center or right. Sprite arrays are loaded once per
 * resource path into static caches shared by every instance, and the static Remove methods drop
 * cache entries. Initialize must run first: it records the layout settings, fills the caches and
 * creates the plate lists that SpriteSetFromString relies on. Each SpriteSetFromString call reuses
 * plates from earlier calls, creates more as needed and hides the surplus.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

/// <summary>
/// Spriteリソースを配列状に配置して表示するクラス
/// </summary>
public class SpritePlateController : MonoBehaviour
{
	/// <summary>
	/// Spriteリソースを読み込んだものを管理するDictionary
	/// </summary>
	static Dictionary<string, Sprite[]> LoadedSprites = new Dictionary<string, Sprite[]>();
	/// <summary>
	/// Separator用のSpriteを管理するDictionary
	/// </summary>
	static Dictionary<string, Sprite> LoadedSeparatorSprites = new Dictionary<string, Sprite>();
	/// <summary>
	/// Returns false when the path was not cached. A later Initialize with that path loads it
	/// again.
	/// </summary>
	static public bool RemoveSpriteResource(string _resourcePath)
	{
		return LoadedSprites.Remove(_resourcePath);
	}
	static public bool RemoveSpriteSeparatorResource(string _resourcePath)
	{
		return LoadedSeparatorSprites.Remove(_resourcePath);
	}
	static public void RemoveAllSpriteResource()
	{
		// Keys are copied to a new list first, so the loop does not enumerate the dictionary it
		// writes to.
		foreach (string _resourcePath in new List<string>(LoadedSprites.Keys))
		{
			LoadedSprites[_resourcePath] = null;
		}
		foreach (string _resourcePath in new List<string>(LoadedSeparatorSprites.Keys))
		{
			LoadedSeparatorSprites[_resourcePath] = null;
		}

		LoadedSprites.Clear();
		LoadedSeparatorSprites.Clear();
	}

	/// <summary>
	/// 整列方向の指定enum
	/// </summary>
	private SPRITEPLATE_ANCHOR PlateAnchor; 

	/// <summary>
	/// 何個表示ごとにSeparatorを挿入するかの指定
	/// </summary>
	private int SeparatorInsertRepeatNum;

	/// <summary>
	/// SpritePlateのSprite取得パス
	/// </summary>
	private string PlateSpriteResourcePath;
	/// <summary>
	/// The file-name part of the resource path. Plate sprites are looked up by the name
	/// fileName_character, so for a path ending in Digits and the character 5 the name is Digits_5.
	/// </summary>
	private string PlateSpriteResourceFileName;

	/// <summary>
	/// 現在のSettingString
	/// </summary>
	private string _SettingString = string.Empty;
	public string SettingString
	{
		get
		{
			return _SettingString;
		}
	}
	/// <summary>
	/// 使用されているSeparatorの個数
	/// </summary>
	public int UseSeparatorNum
	{
		get
		{
			// One separator for each full group of SeparatorInsertRepeatNum characters: with a
			// repeat of 3 and a 7-character string, 7 / 3 = 2. A repeat of 0 means no separators.
			return SeparatorInsertRepeatNum == 0 ? 0 : (_SettingString.ToCharArray().Length / SeparatorInsertRepeatNum);
		}
	}

	/// <summary>
	/// SpritePlateSeparatorのSprite取得パス
	/// </summary>
	private string PlateSeparatorSpriteResourcePath;

	/// <summary>
	/// SpritePlateSeparator用のリスト
	/// </summary>
	private List<SpritePlate> PlateSeparatorList;
	/// <summary>
	/// SpritePlate用のリスト
	/// </summary>
	private List<SpritePlate> PlateSpriteList;

	/// <summary>
	/// Separatorを使用するかどうかの設定変更用プロパティ
	/// </summary>
	private bool _usePlateSeparator = true;
	public bool UsePlateSeparator
	{
		get
		{
			return _usePlateSeparator;
		}
		set
		{
			_usePlateSeparator = value;
		}
	}
	/// <summary>
	/// それぞれのPlateに対応した座標
	/// </summary>
	private Vector3[] oldPositions = new Vector3[0];

	/// <summary>
	/// Plate間のスペース
	/// </summary>
	float PlateBetweenSpace;
	/// <summary>
	/// PlateSeparator間のスペース
	/// </summary>
	float PlateSeparatorBetweenSpace;

	/// <summary>
	/// クラス内のSpritePlateをListとして取得する
	/// 
	/// 1.Spriteリストを格納
	/// 2.Separatorリストを格納
	/// </summary>
	/// <returns>PlateList</returns>
	public List<SpritePlate> getAllSpriteObject()
	{
		List<SpritePlate> _plateList = new List<SpritePlate>();
		_plateList.AddRange(PlateSpriteList);
		_plateList.AddRange(PlateSeparatorList);

		return _plateList;
	}

	/// <summary>
	/// Plateとして表示している数を取得する
	/// </summary>
	/// <returns>PlateActiveNum</returns>
	public int getActiveSpriteNum()
	{
		// Counts plates whose own active flag is set (activeSelf), regardless of whether a parent
		// is inactive. Separators are not counted.
		int PlateActiveNum = 0;
		foreach (SpritePlate _plate in PlateSpriteList)
		{
			if (_plate.gameObject.activeSelf)
			{
				PlateActiveNum++;
			}
		}
		return PlateActiveNum;
	}

	/// <summary>
	/// テクスチャの初期化
	/// 実行時最初にひとつ呼び出す
	/// </summary>
	/// <param name="_plateAnchor">配置方向</param>
	/// <param name="_plateSpriteResourcePath">Plate用sprite取得パス</param>
	/// <param name="_betweenSpace">Plate間スペース</param>
	/// <param name="_insertSeparat">Separator挿入間隔</param>
	/// <param name="_plateSeparatorSpriteResourcePath">Separat用sprite取得パス</param>
	/// <param name="_plateSeparatorSpriteIndex">Separat用spriteResourceIndex</param>
	/// <param name="_separatBetweenSpace">Separat間スペース</param>
	public void Initialize(
		SPRITEPLATE_ANCHOR _plateAnchor,
		string _plateSpriteResourcePath,
		float _betweenSpace,
		int _insertSeparat = 0,
		string _plateSeparatorSpriteResourcePath = null,
		int _plateSeparatorSpriteIndex = 0,
		float _separatBetweenSpace = 0
		)
	{
		//配置方向設定
		PlateAnchor = _plateAnchor;
		//Spriteリソース取得設定
		SeparatorInsertRepeatNum = _insertSeparat;
		PlateSpriteResourcePath = _plateSpriteResourcePath;
		PlateSpriteResourceFileName = Path.GetFileName(PlateSpriteResourcePath);
		//SpriteSeparatorリソース取得設定
		if (SeparatorInsertRepeatNum != 0)
		{
			// Without a repeat count the separator path stays unset. The separator code in
			// SpriteSetFromString also requires a non-zero repeat, so it is not reached.
			PlateSeparatorSpriteResourcePath = _plateSeparatorSpriteResourcePath;
		}

		// The cache is keyed by path, so a second instance using the same path reuses the loaded
		// array instead of calling Resources.LoadAll again.
		if (!LoadedSprites.ContainsKey(_plateSpriteResourcePath))
		{
			Sprite[] _fallRefSprite = Resources.LoadAll<Sprite>(_plateSpriteResourcePath);
			LoadedSprites.Add(_plateSpriteResourcePath, _fallRefSprite);
		}
		// For a separator path only the single sprite at _plateSeparatorSpriteIndex is cached. A
		// later Initialize with the same path but another index gets the sprite that was cached
		// first.
		if (SeparatorInsertRepeatNum != 0 && _plateSeparatorSpriteResourcePath != null && !LoadedSeparatorSprites.ContainsKey(_plateSeparatorSpriteResourcePath))
		{
			Sprite[] _fallSeparatorSprite = Resources.LoadAll<Sprite>(_plateSeparatorSpriteResourcePath);
			// Throws if the index is outside the loaded array, for example when nothing was found
			// at the path and the array is empty.
			LoadedSeparatorSprites.Add(_plateSeparatorSpriteResourcePath, _fallSeparatorSprite[_plateSeparatorSpriteIndex]);
		}
		//リスト作成
		PlateSpriteList = new List<SpritePlate>();
		PlateSeparatorList = new List<SpritePlate>();

		//間隔設定
		PlateBetweenSpace = _betweenSpace;
		PlateSeparatorBetweenSpace = _separatBetweenSpace;
	}

	/// <summary>
	/// Platesを配列で表示する
	/// </summary>
	/// <param name="_setString">設定文字列</param>
	/// <returns></returns>
	public bool SpriteSetFromString(string _setString)
	{
		//設定文字列保存
		_SettingString = _setString;
		//同時に使用されるPlate分のVector3を確保
		char[] set = _setString.ToCharArray();
		Vector3[] newPositions = new Vector3[set.Length];

		//見た目を保つため前回の座標を格納する
		for (int loop = (oldPositions.Length > newPositions.Length ? newPositions.Length : oldPositions.Length), step = 0; step < loop; step++)
		{
			newPositions[step] = oldPositions[step];
		}

		// Same count as UseSeparatorNum. For 7 characters with a repeat of 3 this gives 2
		// separators and 5 plates, and allSpace = 5 × plate spacing + 2 × separator spacing.
		int useSeparatorNum = SeparatorInsertRepeatNum == 0 ? 0 : set.Length / SeparatorInsertRepeatNum;
		//Plateの個数はplateSettingの文字列数から置いた分のseparat分引いた数
		int usePlateNum = set.Length - useSeparatorNum;
		//全体スペースはPlateは文字数で、SeparatorはほおっておけばSetした時実数あるものなので、それを足す
		float allSpace = (usePlateNum * PlateBetweenSpace) + (useSeparatorNum * PlateSeparatorBetweenSpace);
		float adjust = 0;

		//全体の座標を更新する

		//実数ではないSpare後ろの座標計算
		if (set.Length < PlateSpriteList.Count)
		{
			// Plates beyond the new string length stay in the list for later reuse but are hidden.
			for (int count = set.Length; count < PlateSpriteList.Count; count++)
			{
				PlateSpriteList[count].gameObject.SetActive(false);
			}
		}
		//使用するSeparatorのみ表示する
		for (int count = 0; count < PlateSeparatorList.Count; count++)
		{
			// Separator k (0-based) is shown only when (k+1)·N is below the length. With N = 3 and
			// 7 characters, separators 0 and 1 show (3 and 6 are below 7), and a third would not
			// (9).
			PlateSeparatorList[count].gameObject.SetActive(count * SeparatorInsertRepeatNum + SeparatorInsertRepeatNum < set.Length);
		}
		//Anchorの算出
		switch (PlateAnchor)
		{
			// Worked case: 4 characters, spacing 10, no separators, so allSpace = 40. CENTER
			// starts at 20, giving positions 20, 10, 0 and -10.
			case SPRITEPLATE_ANCHOR.CENTER:
				allSpace = allSpace / 2;
				adjust = allSpace;
				break;
			case SPRITEPLATE_ANCHOR.LEFT:
				// Same case: adjust = 40 - 40/4 = 30, giving 30, 20, 10 and 0, so the first
				// character sits at x = 0 and the row extends to the right.
				adjust = allSpace - (allSpace / (set.Length * 1.0f));
				allSpace = 0;
				break;
			case SPRITEPLATE_ANCHOR.RIGHT:
				// Same case: positions 0, -10, -20 and -30, so the last character sits at x = 0
				// and the row extends to the left.
				adjust = 0;
				break;
		}

		//各々の座標を定義
		for (int count = 0; count < set.Length; count++)
		{
			if (count == 0)
			{
				newPositions[count] = new Vector3(adjust, 0, 0);
			}
			else
			{
				// At each multiple of N the step uses the separator spacing instead of the plate
				// spacing, which leaves the gap where a separator is placed.
				if (SeparatorInsertRepeatNum != 0 && count % SeparatorInsertRepeatNum == 0)
				{
					//Separate用座標位置
					newPositions[count] = new Vector3(newPositions[count - 1].x - PlateSeparatorBetweenSpace, 0, 0);
				}
				else
				{
					//Spare用座標位置
					newPositions[count] = new Vector3(newPositions[count - 1].x - PlateBetweenSpace, 0, 0);
				}
			}
		}

		//定義した座標に従って各々の座標を設定する
		for (int count = 0; count < set.Length; count++)
		{
			// Plates are reused by index, and a new one is created only when the list is still too
			// short.
			SpritePlate _plate = PlateSpriteList.Count > count ? PlateSpriteList[count] : null;

			if (_plate == null)
			{
				_plate = SpritePlate.CreateSpritePlate(gameObject);
				//わかりやすくするため名前をつける
				_plate.gameObject.name = "SpritePlate_" + count;
				PlateSpriteList.Add(_plate);

			}
			StringBuilder sb = new StringBuilder();
			// The sprite name is built per character; a StringBuilder is created for each plate so
			// the lambda below captures this plate's name.
			sb.Append(PlateSpriteResourceFileName).Append("_").Append(set[count]);
			// Array.Find returns null when no sprite has that name, and the null is passed to
			// SetSprite as is. The plate is then placed at newPositions[length-1-count], so
			// positions are used in reverse and the first character gets the smallest x.
			_plate.SetSprite(System.Array.Find(LoadedSprites[PlateSpriteResourcePath], (sprite) => { return (sprite.name.Equals(sb.ToString())); }));
			//プレート配置
			_plate.gameObject.transform.localPosition = newPositions[set.Length - 1 - count];

			//一つ前のSpriteをプレート表示したあとにエレメントを表示する(※描画はlocalpositionを見て最後に動かした方が前面に描画されるため)
			if (count != 0 && SeparatorInsertRepeatNum != 0 && count % SeparatorInsertRepeatNum == 0)
			{
				// The separator for group count/N - 1 is reused when the list already holds that
				// many entries; with N = 3, the separator at count 6 is index 1.
				SpritePlate _plateSeparate = PlateSeparatorList.Count >= count / SeparatorInsertRepeatNum ? PlateSeparatorList[count / SeparatorInsertRepeatNum - 1] : null;

				if (_plateSeparate == null)
				{
					_plateSeparate = SpritePlate.CreateSpritePlate(gameObject);

					//わかりやすくするため名前をつける
					_plateSeparate.gameObject.name = "SpritePlateSeparator_" + (count - SeparatorInsertRepeatNum);
					PlateSeparatorList.Add(_plateSeparate);

				}
				// Throws KeyNotFoundException if Initialize cached no separator for this path. The
				// separator's x is half a separator gap above newPositions[count], midway between
				// newPositions[count] and newPositions[count-1].
				_plateSeparate.SetSprite(LoadedSeparatorSprites[PlateSeparatorSpriteResourcePath]);
				//セパレート配置
				_plateSeparate.gameObject.transform.localPosition = new Vector3(newPositions[count].x + PlateSeparatorBetweenSpace / 2, newPositions[count].y, newPositions[count].z);
			}
		}

		//使っているとみなされたSpriteを有効にしてSpriteも設定する
		for (int i = 0; i < set.Length; i++)
		{
			// By this point the list holds at least set.Length plates. This pass activates each
			// plate in use and sets its sprite again by the same name rule.
			SpritePlate _plate = PlateSpriteList[i];
			_plate.gameObject.SetActive(true);
			StringBuilder sb = new StringBuilder();
			sb.Append(PlateSpriteResourceFileName).Append("_").Append(set[i]);
			_plate.SetSprite(System.Array.Find(LoadedSprites[PlateSpriteResourcePath], (sprite) => { return (sprite.name.Equals(sb.ToString())); }));
		}

		return true;
	}

	/// <summary>
	/// 表示されているPlateSpriteの色を変える。
	/// </summary>
	/// <param name="color">Color.</param>
	public void SpriteChangeColor(Color32 color)
	{
		// Applies the color to every plate and separator in the lists, hidden ones included.
		List<SpritePlate> _list = getAllSpriteObject();
		foreach(SpritePlate _sprite in _list)
		{
			_sprite.SetSpriteColor(color);	
		}
	}
}
