/*
 * On each show, fills two labels: the translated "c_id" caption with the player id string data,
 * fetched on first use and then kept, and the translated "c_version" caption with the version from
 * the DevelopmentInfo instance. Each label is skipped when it is not assigned.
 */
using CyreLor.ATTRIBUTES;
using TMPro;
using UnityEngine;

namespace CyreLor.UI
{
  public class WindowSettingsRescue : Window
  {
    [SerializeField] TextMeshProUGUI userIdText;
    [SerializeField] TextMeshProUGUI appVersionText;
    [SerializeField, ReferenceSelector(ReferenceType.Strings)] string dataUserIdRefId = "strings.playerId";
    DataString dataStringUserId;
    DataString DataStringUserId
    {
      get
      {
        if (dataStringUserId == null)
        {
          dataStringUserId = GetData<DataString>(ReferenceType.Strings, dataUserIdRefId);
        }
        return dataStringUserId;
      }
    }

    protected override void AfterShow(params object[] parameters)
    {
      base.AfterShow(parameters);
      UpdateData();
    }

    private void UpdateData()
    {
      if (userIdText != null) userIdText.text = "c_id".Translate() + ": " + DataStringUserId.Value;
      if (appVersionText != null) appVersionText.text = "c_version".Translate() + ": " + Instance<IDevelopmentInfo>(StaticType.DevelopmentInfo).Version;
    }
  }
}
