/*
 * Builds the language picker from the localization service's available languages each time the
 * window is shown. It reuses existing buttons and instantiates more as needed. Picking a button
 * sets that language and returns to the settings page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class WindowLanguage : Window
    {
        [SerializeField] private Button buttonPrefab;
        [SerializeField] private Button btnClose;

        private List<Button> buttons = new List<Button>();
        /// <summary>
        /// Holds the list from the last show; OnPick indexes into it, so it must match the buttons'
        /// captured indices.
        /// </summary>
        private List<SystemLanguage> langs = new List<SystemLanguage>();

        protected override void Init()
        {
            base.Init();
            if(!Application.isPlaying) { return; }
            btnClose.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Settings));
        }

        protected override void AfterShow(params object[] parameters)
        {
            if(!Application.isPlaying) { return; }
            base.AfterShow(parameters);

            langs = StaticType.Localization.Instance<ILocalization>().GetAvailableLanguages();

            // The prefab button in the scene serves as the first entry rather than staying hidden
            // as a template.
            if(buttons.Count == 0)
                buttons.Add(this.buttonPrefab);

            Button button = null;
            for (int i = 0; i < langs.Count; i++)
            {
                if(buttons.Count > i)
                    button = buttons[i];
                else
                {
                    // Extra buttons are cloned beside the prefab, under its parent, so they share
                    // its layout.
                    button = Instantiate(this.buttonPrefab.gameObject, buttonPrefab.transform.parent).GetComponent<Button>();
                    buttons.Add(button);
                }
                // Copied per iteration because the lambda below would otherwise capture the shared
                // loop variable and see its final value.
                int index = i;

                string lang = langs[i].ToString();
                // These two enum values use a different label key instead of their enum name.
                switch (langs[i])
                {
                    case SystemLanguage.Catalan:
                        lang = "LatAm";
                        break;
                    case SystemLanguage.Unknown:
                        lang = "Brasilian";
                        break;
                }
                button.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().SetText(("language_" + lang).Translate());
                // Clears listeners from earlier shows so a reused button triggers only one pick.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => OnPick(index));
            }
        }

        private void OnPick(int i)
        {
            StaticType.Localization.Instance<ILocalization>().SetSystemLanguage(langs[i]);
            StaticType.UI.Reaction(Message.RequestPage, Page.Settings);
        }
    }
}
