/*
 * Reports whether this Android device is one of the listed models and has the package named in
 * pkgName installed. It checks SystemInfo.deviceModel, then walks the installed application list
 * from PackageManager through JNI.
 */
using UnityEngine;  
using System.Collections.Generic;

public static class CheckDevice 
{
	private static string pkgName = "jp.co.rentevia.RenteviaHome";
	private static List<string> RenteviaDeviceNames = new List<string>() {
		"SGP311" ,
		"SGP511",
		"S7-701wa",
		"LG-V480",
		"LGT01" 
	};
	
	/// <summary>
	/// Matches by substring, so any model name that contains a listed name counts. The package
	/// lookup runs again for each matching name.
	/// </summary>
	public static bool IsRenteviaDevice() {
		foreach (string target in RenteviaDeviceNames) {
			if(SystemInfo.deviceModel.IndexOf(target) != -1 && CheckInstalledPackage(pkgName))
			{
				return true;
			}
		}
		return false;
	}

	private static bool CheckInstalledPackage(string packageName)
	{
		bool result = false;
		AndroidJNI.AttachCurrentThread();
		// The local frame is popped in finally, freeing JNI local references even when a call
		// throws. Any exception is logged and reported as not installed.
		AndroidJNI.PushLocalFrame(0);
		try{
			using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
			using (var pm = activity.Call<AndroidJavaObject>("getPackageManager"))
			using (var infos = pm.Call<AndroidJavaObject>("getInstalledApplications", 0))
			{
				var size = infos.Call<int>("size");
				for (var i = 0; i < size;i++)
				{
					var index = i;
					var installedpkg = GetPackageName(infos, index);
					if(!string.IsNullOrEmpty(installedpkg) && packageName.Equals(installedpkg)){
						result = true;
						break;
					}
				}
			}
		}catch (System.Exception e){
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, e.Message);
		}finally{
			AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
		}
		return result;
	}

	static string GetPackageName(AndroidJavaObject joApplicationInfoList,int index)
	{
		var packName = string.Empty;
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try{
			using (var info = joApplicationInfoList.Call<AndroidJavaObject>("get",index))
			{
				packName = info.Get<string>("packageName");
			}
		}catch (System.Exception) {
			// A failing entry yields an empty name, which the caller skips.
			return string.Empty;
		}finally{
			AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
		}
		return packName;
	}
}
