/*
 * Volume lever for the config screen. The same script drives BGM when its GameObject is named
 * "BGMLever" and SE otherwise. Dragging moves the lever under the touch and converts its x
 * position along the parent sprite into a rate from 0 to 1. That rate is saved through ConfigData
 * and applied to SoundController.
 */
using UnityEngine;

public class ConfigSliderControl : MonoBehaviour {

		public UISprite _parentSprite;
		public UIScrollBar _scrollControl;
		public float _volumeRate;

		// Use this for initialization
        void Awake()
        {
            float vol = ConfigData.Instance.SeVol;

            if (this.gameObject.name == "BGMLever")
            {
                vol = ConfigData.Instance.BgmVol;
            }

            // Positions the lever from the saved value without playing a sound.
            setSoundVolume(vol, false);
        }

		void OnClick()
		{	
			// Re-saves the current rate; for the SE lever this also plays the confirmation sound
			// as feedback.
			setSoundVolume( _volumeRate, true );
		}
		
		private void OnDragEnd()
		{
			setSoundVolume( _volumeRate, true );
		}
		
		private void OnDrag(Vector2 delta)
		{
			Vector2 touch_pos_point = UICamera.lastTouchPosition;
			Vector2 world = UICamera.currentCamera.ScreenToWorldPoint(touch_pos_point);

			transform.position = new Vector3( world.x, world.y, transform.position.z);
			// With no argument, the rate is derived from the new position.
			setSoundVolume();
		}
		
		private void setVolumeLever( float _volume=-1.0f )
		{
			if(_volume < 0.0f)
			{
				// Example: a parent width of 200 and lever x of 150 give 0.75. Positions past
				// either end clamp to 0 or 1.
				_volume = ( transform.localPosition.x/_parentSprite.localSize.x );
				
				if(_volume < 0.0f){ _volume = 0.0f; }
				if(_volume > 1.0f){ _volume = 1.0f; }
			}
			
			_volumeRate = _volume;
			// Snaps the lever back onto the track at y 0, so vertical dragging is discarded.
			transform.localPosition = new Vector2(_volumeRate * _parentSprite.localSize.x, 0);
			_scrollControl.barSize = _volumeRate;
		}
		
		public void setSoundVolume( float _volume=-1.0f, bool isPlaySE=false )
		{
			setVolumeLever(_volume);

			if( this.gameObject.name == "BGMLever" )
			{
                // The saved value is rounded to two decimals, but _volumeRate keeps the unrounded
                // rate.
                ConfigData.Instance.SetBgmVol(_volumeRate);
                SoundController.getInstance().SetVolumeBGM();
			}
			else
			{
                ConfigData.Instance.SetSeVol(_volumeRate);
                SoundController.getInstance().SetVolumeSE();

				if( isPlaySE == true )
				{
                    SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f);
				}
			}
		}
}
