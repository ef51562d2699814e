/*
 * Shows one countdown sprite under a UI root. Create picks its texture by index, registers the
 * object for pausing and leaves it inactive until AnimationStart. After the start, the last entry,
 * placed 120 units right, slides 4 units left each frame. Every other entry grows by 1 per frame
 * and loses 0.05 alpha, so from full opacity it is transparent after 20 frames. The index must lie
 * within RemainEffectResource.
 */
using System;
using UnityEngine;

public class RemainTimeEffect : MonoBehaviour
{
	int RemainSettingNum;
	bool _isStart = false;
	public static string[] RemainEffectResource = new String[]
	{
		"Textures/Info/bft_count1",
		"Textures/Info/bft_count2",
		"Textures/Info/bft_count3",
		"Textures/Info/bft_hurry"
	};

	SpriteRenderer RendererSprite;

	private RemainTimeEffect()
	{
	}

	public static RemainTimeEffect Create(GameObject _uiRoot, int _number)
	{
		RemainTimeEffect ret = new GameObject().AddComponent<RemainTimeEffect>();

		ret.gameObject.name = "RemainTimeEffect_" + _number;

		ret.gameObject.transform.parent = _uiRoot.transform;

		ret.RemainSettingNum = _number;
		
		ret.gameObject.transform.localPosition = new Vector3(0, 0, 10);

		if(RemainEffectResource.Length -1 == _number)
		{
			ret.gameObject.transform.localPosition = new Vector3(120, 0, 10);
		}

		SpriteRenderer sp = ret.gameObject.AddComponent<SpriteRenderer>();
		sp.sprite = (Sprite)Resources.Load(RemainEffectResource[_number], typeof(Sprite));
		ret.RendererSprite = sp;

		PauseControllBehaviour.addPauseControllBehaviour(ret.gameObject);
		ret.gameObject.SetActive(false);

		return ret;
	}

	public bool isStart
	{
		get { return _isStart; }
	}

	public void AnimationStart()
	{
		

		_isStart = true;
		gameObject.SetActive(true);
	}

	void Start()
	{

	}

	void Update()
	{
		if (!_isStart) return;


		if(RemainSettingNum == RemainEffectResource.Length -1)
		{
			gameObject.transform.localPosition -= new Vector3(4f, 0, 0);
			return;
		}
		gameObject.transform.localScale +=  new Vector3(1f, 1f, 0);
		RendererSprite.color -= new Color(0, 0, 0,0.05f);
		
	}
}
