/*
 * Shows a message as a long Android toast when running on Android, and writes it to the Unity log
 * on every other platform.
 */
using UnityEngine;
public class AndroidMgr
{
    public static void ShowAndroidMessage(string message)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); //Unity官方提供的AndroidSDK用到的类，可以认为是“入口”
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");//获取当前应用上下文，即UnityPlayerActivity
            AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
            AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
            //我这理的参数是就简单点：（context，显示的文字字符串，长度(字符串string也能当参数传)）
            jo.Call("runOnUiThread",new AndroidJavaRunnable(() => {
                toast.CallStatic<AndroidJavaObject>("makeText", context, message, toast.GetStatic<int>("LENGTH_LONG")).Call("show");//调用静态方法并调用获取到的类中的方法
            }));
        }
        else
        {
            Debug.Log(message);
        }
    }
}
