/*
 * Counts frames over accumulated Time.deltaTime. Each time at least one second has built up, it
 * publishes the count as the frame rate returned by getFrame, which reads 0 until then.
 */
using UnityEngine;

public class FPSSupporter : SingletonMonoBehaviour<FPSSupporter>
{
	private int				frame		= 0;
	private float			time		= 0.0f;
	private float			frameRate	= 0.0f;
	
	private float CalcFPS()
	{
		this.time += Time.deltaTime;
		this.frame ++;
		
		if( time >= 1.0f ) {
			this.frameRate	= frame;
			time			= 0;
			frame			= 0;
		}
	 
		return this.frameRate;
	}
	
	/// <summary>
	/// 現在のfpsを取得する
	/// </summary>
	public float getFrame()
	{
		return this.frameRate;
	}
	
	public override void UpdateMain()
	{
		this.CalcFPS();
	}
}
