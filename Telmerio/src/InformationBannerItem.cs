/*
 * One carousel banner. Initialize stores its index and data and places it at index*360 on x. The
 * Move coroutine slides it with easing while isMove reports the slide, so the controller can wait
 * for it to finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telmerio.Network.DataType;

public class InformationBannerItem : MonoBehaviour {
	[SerializeField] UITexture _bannerTexture;
	private bool _isMove;
	private InformationBannerData _bannerData;
	private int _itemId;
	private int _bannerSize = 360;

	void Start () {
	}
	
	void Update () {
	}
	
	public void Initialize(int id, InformationBannerData data) {
		_itemId = id;
		_bannerData = data;
		this.transform.localPosition = new Vector3(id * _bannerSize, 0, 0);
	}

	public int GetItemId() {
		return _itemId;
	}

	public InformationBannerData GetInfoBannerData() {
		return _bannerData;
	}

	public UITexture GetTexture() {
		return _bannerTexture;
	}

	public bool isMove() {
		return _isMove;
	}

	/// <summary>
	/// A call made while moving does nothing. For a 360 move, the steps per frame run 90, 90, 45,
	/// 45, 22, 22, 11, 11 and so on down to 1. The loop ends only when x equals the target exactly.
	/// </summary>
	public IEnumerator Move(int direction, int movesize) {
		if (_isMove == false) {
			_isMove = true;
			int oldpos = (int)this.transform.localPosition.x;
			int movecnt = _bannerSize / 4;
			int cnt = 0;
			while (true) {
				Vector3 vec3 = this.transform.localPosition;
				vec3.x += movecnt * direction;
				if (cnt % 2 == 1 && ((movesize - Mathf.Abs(vec3.x - oldpos)) < _bannerSize)) {
					movecnt /= 2;
					if (movecnt <= 0) {
						movecnt = 1;
					}
				}
				cnt++;
				this.transform.localPosition = vec3;
				if ((int)vec3.x == (oldpos + movesize * direction)) {
					break;
				}
				yield return null;
			}
			_isMove = false;
		}
	}
}
