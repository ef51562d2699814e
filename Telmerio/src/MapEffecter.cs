/*
 * Tracks a special-attack effect flag for the map's light and drives a brightness fade on that
 * light. startSpecialAttack sets the flag, and endSpecialAttack clears it at once or after a
 * countdown of frames. update, called once per frame, runs that countdown and steps
 * ChangeLightColor. EnableSpecialAttackEffect gates both start and end.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapEffecter
{
    private Light _mapLight;
    public bool EnableSpecialAttackEffect { get; set; }
    private MapEffecter.ChangeLightColor _changeLightColor;
    private int _automaticEndEffectFrame;
    private bool _isSpecialAttackEffect;

    public MapEffecter(Light light)
    {
        this.EnableSpecialAttackEffect = true;
        this._mapLight = light;
        this._changeLightColor = new ChangeLightColor(this._mapLight);
    }

    public static MapEffecter GetEffecter()
    {
        // Relies on a scene object named "light" that carries a Light component.
        var gameObject = GameObject.Find("light");
        var light = gameObject.GetComponent<Light>();

        var mapEffecter = new MapEffecter(light);
        return mapEffecter;
    }

    public void startSpecialAttack(int frame)
    {
        if (EnableSpecialAttackEffect && _isSpecialAttackEffect == false)
        {
            _isSpecialAttackEffect = true;
        }
    }

    public void endSpecialAttack(int frame, int delay)
    {
        if (EnableSpecialAttackEffect)
        {
            if (delay == 0)
            {
                _isSpecialAttackEffect = false;
            }
            else
            {
                // The countdown runs in update calls: a delay of 3 clears the flag on the third
                // update after this, as long as the flag is still set.
                _automaticEndEffectFrame = delay;
            }
        }
    }

    public void update()
    {
        this._changeLightColor.update();
        if (_isSpecialAttackEffect && this._automaticEndEffectFrame > 0)
        {
            this._automaticEndEffectFrame--;
            if (this._automaticEndEffectFrame == 0)
            {
                this._isSpecialAttackEffect = false;
            }
        }
    }

    class ChangeLightColor
    {
        internal Light _mapLight;
        internal HSVColor _startColorHSV = new HSVColor();
        internal HSVColor _endColorHSV = new HSVColor();
        internal HSVColor _currentColorHSV = new HSVColor();
        /// <summary>
        /// Starting at 1 against an end frame of 0 keeps isUpdating false, so update changes
        /// nothing until a fade is requested.
        /// </summary>
        internal int _currentFrame = 1;
        internal int _endFrame;

        internal ChangeLightColor(Light light)
        {
            this._mapLight = light;
        }

        internal bool isUpdating()
        {
            return _currentFrame <= _endFrame;
        }

        internal void reqChangeLightColorV(Color start, Color end, int frame)
        {
            _startColorHSV.fromRGB(start);
            _currentColorHSV.fromRGB(start);
            _endColorHSV.fromRGB(end);
            _mapLight.color = start;
            _currentFrame = 0;
            _endFrame = frame;


        }

        internal void update()
        {
            if (isUpdating())
            {
                if (_currentFrame > _endFrame)
                {
                    _currentFrame = _endFrame;
                }
                var rate = (float) _currentFrame/(float) _endFrame;
                // Only the value (brightness) is interpolated; hue and saturation stay those of
                // the start colour. With a frame count of 4 the rate runs 0, 0.25, 0.5, 0.75, 1
                // over five updates, then the fade stops.
                _currentColorHSV.v = Mathf.Lerp(_startColorHSV.v,_endColorHSV.v,rate);
                _mapLight.color = _currentColorHSV.toRGB();
                _currentFrame++;
            }
        }
    }
}
