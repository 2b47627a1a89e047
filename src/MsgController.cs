/*
 * Shows a text message through the UIMsgModule UI, fetched lazily from UIManager and cached; if no
 * module is found, it opens the module with the text passed as argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgController  {

    UIMsgModule msg;
    public UIMsgModule mUIMsgModule
    {
        get
        {
            if (msg == null)
            {
                msg = Singleton<UIManager>.Instance.GetUI<UIMsgModule>("UIMsgModule");
            }
            return msg;
        }
    }

    public void showMsg(string str)
    {
        if (mUIMsgModule != null)
        {
            mUIMsgModule.show();
            mUIMsgModule.ShowMsg(str);
        }
        else
        {
            Singleton<UIManager>.Instance.OpenUI("UIMsgModule", true, new object[] { str });
        }
    }
}
