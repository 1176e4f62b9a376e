/*
 * Sets up the settings window's buttons, which send page requests or a restore-purchases message
 * through the UI. The rate button is shown only while the stored rateUs flag is false, and it is
 * hidden as soon as a Rate message arrives.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class WindowSettingsFarm : Window
    {
        [SerializeField] private Button btnClose;
        [SerializeField] private Button btnLanguage;
        [SerializeField] private Button btnStat;
        [SerializeField] private Button btnPurchases;
        [SerializeField] private Button btnRate;

        protected override void Init()
        {
            base.Init();
            if(!Application.isPlaying) { return; }

            // The second page is passed along with the request as the page to return to from the
            // stats page.
            btnStat.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Stat, Page.Settings));
            btnClose.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Base));
            btnPurchases.onClick.AddListener(() => StaticType.UI.Reaction(Message.RestoreTransactions));
            btnLanguage.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Instagram, Page.Settings));
        }

        protected override void AfterShow(params object[] parameters)
        {
            if(!Application.isPlaying) { return; }
            // Checked on every show, so the button stays hidden once the flag is set.
            btnRate.gameObject.SetActive(!ReferenceType.Bools.GetData<DataBool>("bools.rateUs").Value);
            base.AfterShow(parameters);
        }
        
        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch(message)
            {
                case Message.Rate:
                    btnRate.gameObject.SetActive(false);  
                break;
            }
        }
    }
}
