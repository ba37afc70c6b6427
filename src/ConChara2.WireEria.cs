/*
 * Shows or hides the renderers of WE_bt, WE_Con and WE_rot by the saved tapArea option, 1 meaning
 * shown; missing objects or renderers are skipped.
 */
using UnityEngine;
using System.Collections;

public partial class ConChara2 : MonoBehaviour
{
    //タップエリア（ワイヤーを撃てない範囲）の表示切替、オプションのtapArea
    public virtual void wireEriaSwitch()
    {
        bool tapAreaOn = PlayerPrefs.GetInt("tapArea", 0) == 1;
        foreach (string eriaName in new string[] { "WE_bt", "WE_Con", "WE_rot" })
        {
            GameObject eria = GameObject.Find(eriaName);
            if (eria != null && eria.renderer != null) eria.renderer.enabled = tapAreaOn;
        }
    }
}
