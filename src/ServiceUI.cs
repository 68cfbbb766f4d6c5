/*
 * Contact panel. The close button exits through UIViewBase's OnExit, and the service button logs
 * and asks CommonBase to open an email to a fixed support address.
 */
using UnityEngine;
using FrameWork;
using FrameWork.UI;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;

public class ServiceUI : UIViewBase
{
    public Button closeBtn;
    public Button serviceBtn;

    protected override void OnChildStart()
    {
        closeBtn.onClick.AddListener(ClosePanel);
        serviceBtn.onClick.AddListener(ServiceBtn);
    }


    private void ClosePanel()
    {
        OnExit();
    }

    private void ServiceBtn()
    {
        GameDebug.Log("联系我们");
        CommonBase.GetInstance().OpenEmail("kefu@studio.example");
    }
}
