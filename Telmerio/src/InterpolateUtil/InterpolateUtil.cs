/*
 * Interpolates a float from a start value to an end value over a duration in seconds, timed from
 * Unity's Time.time when the object is built. Basef keeps the values and turns elapsed time into a
 * 0–1 rate. Each subclass reshapes that rate and maps it into the range with CalcCurrentValue.
 */
using UnityEngine;


namespace InterpolateUtil
{
	// このフレームの値 = 開始値 + (終了値 - 開始値) * 割合
	public class Basef
	{	
		private float	start;
		private float	end;
		private float	starttime;
		private float	time;

		public	Basef( float start_ , float end_ , float time_ )
		{
			start		= start_;
			end			= end_;
			starttime	= Time.time;
			time		= time_;
		}
		public		float	StartValue
		{
			get
			{
				return start;
			}
		}
		public		float	EndValue
		{
			get
			{
				return end;
			}
		}
		public		virtual		float	Current
		{
			get
			{
				return end;
			}
		}
		public		virtual		bool	IsEnd
		{
			get
			{
				return (Time.time - starttime >= time);
			}
		}

		/// <summary>
		/// The rate is clamped to 1 once the duration has passed; with a time of 0 the elapsed
		/// check fails at once, so 1 is returned without dividing.
		/// </summary>
		protected		float	Rate
		{
		get
		{
				float	elapsed = Time.time - starttime;
				if( elapsed < time )
					return elapsed/time;
				return 1.0f;
			}
		}
		protected		float	CalcCurrentValue( float rate )
		{
			return start + ( (end-start) * rate );
		}

	}

	public class	Linearf : Basef
	{
		public	Linearf( float start_ , float end_ , float time_ ) : base( start_ , end_ , time_ )
		{
		}

		public		override		float	Current
		{
			get
			{
				return CalcCurrentValue( Rate );
			}
		}
	}

	public class	EaseInf : Basef
	{
		public	EaseInf( float start_ , float end_ , float time_ ) : base( start_ , end_ , time_ )
		{
		}

		public		override		float	Current
		{
			get
			{
				// Example with start 0, end 10 and time 2, one second in: Rate 0.5 gives 1 -
				// cos(π/4) ≈ 0.293, so about 2.93; EaseOutf gives sin(π/4) ≈ 0.707, about 7.07,
				// and Linearf gives 5.
				float rate = ( 1.0f - Mathf.Cos( Rate * Mathf.PI * 0.5f ) );	// イーズイン

				return CalcCurrentValue( rate );
			}
		}
	}

	public class	EaseOutf : Basef
	{
		public	EaseOutf( float start_ , float end_ , float time_ ) : base( start_ , end_ , time_ )
		{
		}

		public		override		float	Current
		{
			get
			{
				float rate = Mathf.Sin( Rate * Mathf.PI * 0.5f );	// イーズアウト

				return CalcCurrentValue( rate );
			}
		}
	}
}
