// Stand-in for the game's Android side: the ad, billing, analytics and share SDK behind
// com.unity3d.player.UnityPlayer's currentActivity, reached through AndroidJavaClass and
// AndroidJavaObject. Nothing is shown, paid or sent: it answers as the real side does, through
// UnitySendMessage to the object named "GameBridge" on the next frame. A rewarded video plays and
// closes, an interstitial closes, the share succeeds, analytics calls are logged, and at start it
// reports the machine's language. A purchase is always refused unless a test's own call sets
// testPurchasesPaid; nothing in the game or the host does.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>
        /// For tests only: when set, PayForItem answers PayComplete instead of PayFailed.
        /// </summary>
        public static bool testPurchasesPaid;

        private static bool bannerShown;
        private static bool languageSent;

        public static bool BannerShown { get { return bannerShown; } }

        internal static void ResetSide()
        {
            testPurchasesPaid = false;
            bannerShown = false;
            languageSent = false;
        }

        internal static void Started()
        {
            if (!languageSent)
            {
                languageSent = true;
                Answer("ReturnLanguage", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            }
        }

        private static void Answer(string method, string argument)
        {
            Engine.nextFrame.Add(() =>
            {
                GameObject bridge = GameObject.Find("GameBridge");
                if (bridge != null)
                {
                    bridge.SendMessage(method, argument);
                }
            });
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName == "IsCanPlayVedio")
            {
                return (T)(object)"true";
            }
            CallStatic(methodName, args);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "ShowVedioAd":
                    Answer("VedioComplete", "0");
                    Answer("VedioComplete", "1");
                    break;
                case "ShowInserAd":
                    Answer("InserComplete", "1");
                    break;
                case "ShowBannerAd":
                    bannerShown = true;
                    break;
                case "HideBannerAd":
                    bannerShown = false;
                    break;
                case "PayForItem":
                    Answer(testPurchasesPaid ? "PayComplete" : "PayFailed", (string)args[0]);
                    break;
                case "FBShare":
                    Answer("ShareSuccess", null);
                    break;
                case "TDStartMission":
                case "TDMissionFailed":
                case "TDTriggerEvent":
                    Debug.Log(methodName + " " + string.Join(" ", args));
                    break;
                default:
                    Debug.LogError("AndroidJavaObject: no method " + methodName);
                    break;
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                Started();
                return (T)(object)new AndroidJavaObject();
            }
            return default(T);
        }
    }
}
