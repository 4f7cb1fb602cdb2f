// Stand-in for the Java side of the Zucks Ad Network Unity plugin (net.zucks.unity.ZucksUnityAdBanner and ZucksUnityAdInterstitial): it answers the calls made through AndroidJavaObject by calling the listener proxy's methods, loaded or failed as ZucksJava.FailToLoad says.
using System.Collections.Generic;
using UnityEngine;

namespace ZucksAdNetwork
{
    public static class ZucksJava
    {
        /// <summary>The setting a test sets: true makes every banner and interstitial request fail.</summary>
        public static bool FailToLoad;

        sealed class Interstitial
        {
            public AndroidJavaProxy listener;
            public bool loaded;
            public bool showing;
        }

        static readonly Dictionary<AndroidJavaObject, Interstitial> interstitials = new Dictionary<AndroidJavaObject, Interstitial>();

#pragma warning disable CA2255 // registered when the stand-ins load, before any Java object is made
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            Engine.JavaClasses["net.zucks.unity.ZucksUnityAdBanner"] = Banner;
            Engine.JavaClasses["net.zucks.unity.ZucksUnityAdInterstitial"] = InterstitialCall;
        }
#pragma warning restore CA2255

        /// <summary>showBanner(frameId, x, y, listener, sizeAdjust, unityVersion, pluginVersion) answers at once; hide and destroy answer nothing.</summary>
        static void Banner(AndroidJavaObject self, string method, object[] args)
        {
            if (method == "showBanner") ((AndroidJavaProxy)args[3]).Invoke(FailToLoad ? "onFailure" : "onReceiveAd", new object[0]);
        }

        /// <summary>
        /// loadInterstitial(frameId, listener, unityVersion, pluginVersion) answers at once; a show answers with the ad shown
        /// (which uses it up) or a show failure when none is loaded; a dismiss closes the ad shown, if any.
        /// </summary>
        static void InterstitialCall(AndroidJavaObject self, string method, object[] args)
        {
            Interstitial state;
            if (!interstitials.TryGetValue(self, out state)) interstitials[self] = state = new Interstitial();
            if (method == "loadInterstitial")
            {
                state.listener = (AndroidJavaProxy)args[1];
                state.loaded = !FailToLoad;
                state.listener.Invoke(state.loaded ? "onReceiveAd" : "onLoadFailAd", new object[0]);
            }
            else if (method == "showInterstitial" && state.listener != null)
            {
                state.showing = state.loaded;
                state.loaded = false;
                state.listener.Invoke(state.showing ? "onShowAd" : "onShowFailAd", new object[0]);
            }
            else if (method == "dismissInterstitial" && state.showing)
            {
                state.showing = false;
                state.listener.Invoke("onDismissAd", new object[0]);
            }
        }
    }
}
