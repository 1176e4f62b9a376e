/*
 * A loading screen that shows progress as a fill bar and as a translated percentage caption. It
 * remembers the page passed with SetStartPage. When loading ends, it sends the player to the
 * privacy policy page if that flag is false. Otherwise it requests the Base page and, if a
 * different start page was set, requests that page a moment later.
 */
using CyreLor.COMMON;
using UnityEngine;
using UnityEngine.UI;
using UTTools;

namespace CyreLor.UI.FARM
{
    public class WindowLoadingScreenFaculty : WindowLoadingScreen
    {
        [SerializeField] private Image progressBar;
        [SerializeField] private UTView viewProgress;

        private string localized = "caption_loading";

        protected override void Init()
        {
            // Outside play mode, initialization stops here, so base Init and the progress
            // animation do not run.
            if (!UnityEngine.Application.isPlaying)
            {
                return;
            }
            base.Init();
            // Puts the progress view's current width into item 2 of its Open animation set before
            // the animation plays.
            viewProgress.GetSet(UIAnimationEvent.Open).SetValueForItem(2, new Vector4(viewProgress.Rect.rect.width, 100, 0, 0));
            viewProgress.PlayAnimation(UIAnimationEvent.Open);
        }

        protected override void LoadingProgress(float progress)
        {
            UTDebug.Log(DebugType.Temp, "Progress {0}", progress);
            progressBar.fillAmount = progress;
            // The cast drops the fraction: a progress of 0.456 becomes 45.6, then 45, which shows
            // as the caption followed by "45%".
            percentText.SetText(localized.Translate() + (int)(progress * 100) + "%");
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            if (message == Message.SetStartPage)
            {
                startPage = parameters.Get<Page>(0);
            }
        }

        protected override void ToNext()
        {
            dataPrivacyPolicy = ExtensionsBase.GetData<DataBool>(ReferenceType.Bools, dataPrivacyBoolId);
            // If the flag is missing, the check is skipped. Only an explicit false leads to the
            // privacy page, and the return stops the Base request from being sent.
            if(dataPrivacyPolicy != null && !dataPrivacyPolicy.Value)
            {
                Event(Message.RequestPage, Page.PrivacyPolicy);
                return;
            }
            Event(Message.RequestPage, Page.Base);
            // Base is always requested first, and the stored start page follows from a coroutine
            // only when it differs from Base.
            if (startPage != Page.Base)
            {
                ExtensionsBase.Instance<ICoroutines>(StaticType.Coroutines).StartStaticCoroutine(this, NextPage());
            }
        }

        private System.Collections.IEnumerator NextPage()
        {
            // The short wait puts the start page request after the Base request instead of in the
            // same call.
            yield return new WaitForSeconds(0.01f);
            Event(Message.RequestPage, startPage);
        }
    }
}
