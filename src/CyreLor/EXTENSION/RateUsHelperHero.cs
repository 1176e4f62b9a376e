using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.EXTENSION
{
    /// <summary>
    /// Asks for a rating once the player holds the set amount, until rated: its button opens the
    /// store page, marks the game rated and tells the UI (Rate).
    /// </summary>
    public class RateUsHelperHero : MonoBehaviourBase
    {
        [SerializeField]
        private string rateUsId = "bools.rateUs";
        [SerializeField]
        private ReferencePriceResource askFrom = new ReferencePriceResource();
        [SerializeField]
        private string storeUrl;
        [SerializeField]
        private Button rateButton;

        private DataBool rated;

        public void Init(IPayer payer)
        {
            if (rated == null)
            {
                rated = GetData<DataBool>(ReferenceType.Bools, rateUsId);
                rateButton.onClick.AddListener(OnRateClick);
            }
            gameObject.SetActive(!rated.Value && askFrom.Check(payer));
        }

        private void OnRateClick()
        {
            rated.Set(true);
            gameObject.SetActive(false);
            Application.OpenURL(storeUrl);
            Event(Message.Rate);
        }
    }
}
