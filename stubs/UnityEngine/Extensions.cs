// Stand-ins for outside packages the scripts name:
// - TextPic, the Unity UI Extensions text with inline icons and links: a Text with its icon list and link event.
// - AppAcheAdsIcon, an icon-ad SDK (ad service, not rebuilt): LoadAd and Show answer and show nothing here.
// - STORES_STORE, MoreMountains.NiceVibrations and UnityStandardAssets.Effects are only named in using lines.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine
{
    // Declared in UnityEngine, where the scripts find it with only `using UnityEngine;`.
    public class TextPic : UnityEngine.UI.Text
    {
        [Serializable] public class IconName { public string name = ""; public Sprite sprite; public Vector2 offset; public Vector2 scale = Vector2.one; }
        [Serializable] public class HrefClickEvent : UnityEvent<string> { }
        public IconName[] inspectorIconList = new IconName[0];
        public HrefClickEvent onHrefClick { get; } = new HrefClickEvent();
        /// <summary>A tap on the link whose href is name: raises onHrefClick, as the text's pointer handler does.</summary>
        public void ClickHref(string name) => onHrefClick.Invoke(name);
    }
}

public static class AppAcheAdsIcon
{
    public static void LoadAd(string appId, MonoBehaviour owner) { }
    public static void Show() { }
}

namespace STORES_STORE { internal static class Placeholder { } }
namespace MoreMountains.NiceVibrations { internal static class Placeholder { } }
namespace UnityStandardAssets.Effects { internal static class Placeholder { } }
