/*
 * Abstract base that holds an SDK version constant and the delegate types for SDK initialization
 * and its success-and-message callback.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;




public abstract class PangleBase
{
    public const string PangleSdkVersion = "3.5.0.0";

    protected PangleBase() { }

    public delegate void InitializeSDK(PangleInitializeCallBack callback);
    public delegate void PangleInitializeCallBack(bool success, string message);
}
