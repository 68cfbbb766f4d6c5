/*
 * Drives a TV prop whose screen lights up while a rewarded ad for the TV scene is cached.
 * Interacting with it plays the ad, and a granted reward adds YaoPing02 props and opens a popup.
 * OnEnable registers the node and task-result events, and OnDisable removes them; these events
 * switch the TV on or offer the ad again after a failed task. hasAd, openTv and showAD must all be
 * true before the ad can play, and ADCache sets hasAd and picks the screen materials.
 */
using FrameWork;
using FrameWork.Battle;
using FrameWork.Data;
using FrameWork.UI;
using SDK;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;


public class ADTVProp : PropsView
{
    public bool hasAd = false;
    /// <summary>
    /// Set true by OnEnable or by a node event with ID 0, and never set back to false in this
    /// class.
    /// </summary>
    public bool openTv = false;

    private MeshRenderer tvRender;
    public Material tvCloseMat;
    public Material tvOpenMat;
    public int T_hadAD = 617;
    public int T_noAD = 618;

    /// <summary>
    /// Each granted reward takes one, and OnTaskResult offers the ad again only while this is above
    /// zero, so one instance grants at most three rewards.
    /// </summary>
    private int viewADCount = 3;

    /// <summary>
    /// Cleared after a granted reward, so the screen stays dark until a failed task sets it again.
    /// </summary>
    public bool showAD = true;

    protected override void Start()
    {
        base.Start();
        if (tvRender == null)
        {
            tvRender = GetComponent<MeshRenderer>();
        }

        

    }
    /// <summary>
    /// Stores the cache flag and rewrites the screen. Slot 1 gets tvOpenMat only when an ad is
    /// cached, the TV is on and showAD holds; otherwise both slots get tvCloseMat. The renderer
    /// needs at least two materials.
    /// </summary>
    void ADCache(bool cached)
    {
        hasAd = cached;
        if (cached && openTv && showAD)
        {
            // Renderer.materials returns a copy of the array, so the edited array must be assigned
            // back before the change shows.
            Material[] materials = tvRender.materials;
            materials[0] = tvCloseMat;
            materials[1] = tvOpenMat;
            tvRender.materials = materials;
        }
        else
        {

            Material[] materials = tvRender.materials;
            materials[0] = tvCloseMat;
            materials[1] = tvCloseMat;
            tvRender.materials = materials;
        }

    }

    void OnNextEvent(GameNodeEvent arg1, GameNodeEvent arg2)
    {
        // Mission 100101 is excluded here and in OnEnable, so neither path switches the TV on in
        // that mission.
        if(Singleton<BattleController>.Instance.mission.missionID == 100101)
        {
            return;
        }

        // Only a next node with ID 0 switches the TV on. The screen lights only if an ad is
        // already cached; with no ad, hasAd is left as it was.
        if (arg2.ID == 0 && tvRender != null)
        {
            openTv = true;
            if (SDKMessage.GetInstance().MyAdSDKBase.IsAdCache(E_AdScene.TV) && showAD)
            {
                ADCache(true);
            }
        }
    }

    /// <summary>
    /// Runs after a failed task on a switched-on TV that still has views left. It allows the ad
    /// again and redraws the screen from the current cache state; a successful task changes
    /// nothing.
    /// </summary>
    void OnTaskResult(bool result, GameNodeEvent node, GameTaskInfo taskInfo)
    {
        GameDebug.Log("ADTV OnTaskResult");
        if (!result && openTv && viewADCount > 0)
        {
            showAD = true;
            ADCache(SDKMessage.GetInstance().MyAdSDKBase.IsAdCache(E_AdScene.TV));
        }
    }



    /// <summary>
    /// Plays only when the last refresh saw a cached ad, the SDK still has one, the TV is on and
    /// showAD is set. ADCache(false) then clears hasAd, so a second tap does nothing until the next
    /// refresh.
    /// </summary>
    public override void Interactive()
    {
        if (hasAd && SDKMessage.GetInstance().MyAdSDKBase.IsAdCache(E_AdScene.TV) && openTv && showAD)
        {
            PlayAD();
            ADCache(false);
        }

    }




    /// <summary>
    /// Registers Reward with UACommunication before starting the ad, so the ad's result reaches it,
    /// and darkens the screen at once.
    /// </summary>
    void PlayAD()
    {


        Singleton<AnalyticsManager>.Instance.RewardVideoClick();
        UACommunication.Instance.AddReward(Reward);
        Material[] materials = tvRender.materials;
        materials[0] = tvCloseMat;
        materials[1] = tvCloseMat;
        tvRender.materials = materials;
        SDKMessage.GetInstance().MyAdSDKBase.PlayRewardAd(E_AdScene.TV);
    }

    /// <summary>
    /// Removes itself first, so it handles one ad result. A true type grants the reward; any other
    /// value closes the common popup and redraws the screen from the cache state.
    /// </summary>
    void Reward(string type)
    {
        UACommunication.Instance.RemoveReward(Reward);
        if (Util.ToBool(type))
        {
            showAD = false;
            viewADCount--;

            bool enough = false;
            // ADCOUNT persists in PlayerPrefs. The first granted reward ever stores 1 and always
            // sets enough; each later one adds 1 and lets Tools.RandomValue(0.2f) decide.
            if (PlayerPrefs.HasKey("ADCOUNT"))
            {
                PlayerPrefs.SetInt("ADCOUNT", PlayerPrefs.GetInt("ADCOUNT") + 1);
                enough = Tools.RandomValue(0.2f);

                GameDebug.Log("非观看广告,随机获得1瓶或2瓶药");
            }
            else
            {
                PlayerPrefs.SetInt("ADCOUNT", 1);
                enough = true;

                GameDebug.Log("首次观看广告,获得两瓶药");
            }

            // enough selects tip 906 with count 1, otherwise tip 905 with count 0. The same flag
            // decides below whether a second bottle is added.
            int tipType = enough ? 906 : 905;
            int count = enough ? 1 : 0;

            // A YaoPing02 bottle already in the backpack is stacked; otherwise a new bottle prop is
            // made and taken first.
            if (Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().GetProp((int)PropsName.YaoPing02))
            {
               

                Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().AddProp((int)PropsName.YaoPing02);
                if (enough)
                {
                    Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().AddProp((int)PropsName.YaoPing02);                

                }
            }
            else
            {            

                PropsName name = PropsName.YaoPing02;
                // All work for the new prop runs in the load callback, so its timing follows
                // ResMgr and may come after the popup below opens.
                Singleton<ResMgr>.Instance.PreloadPrefab<PropsView>(string.Format("PropsItem/{0}", name), (arg1, arg2) =>
                {
                    // The constructor gets the list count before the Add, which is the index the
                    // model then occupies.
                    PropsModel model = new PropsModel(Singleton<BattleController>.Instance.GetCtrl<BattlePropsCtrl>().propsList.Count);
         
                    Singleton<BattleController>.Instance.GetCtrl<BattlePropsCtrl>().propsList.Add(model);
                    PropsInfoItem info = new PropsInfoItem(new GamePropsData_1() { dispatchProps = new GamePropsData_2[] { }, registerProps = new GamePropsData_2[] { } });
                    info.arg1 = "0";
                    info.arg2 = "0";
                    // Copies arg1 and arg2 from the first listed prop with the same name. The new
                    // model's info is still null here, so it is skipped; with no match, both stay
                    // "0".
                    for (int i = 0; i < Singleton<BattleController>.Instance.GetCtrl<BattlePropsCtrl>().propsList.Count; i++)
                    {
                        if (Singleton<BattleController>.Instance.GetCtrl<BattlePropsCtrl>().propsList[i].info != null && Singleton<BattleController>.Instance.GetCtrl<BattlePropsCtrl>().propsList[i].info.name == name)
                        {
                            info.arg1 = Singleton<BattleController>.Instance.GetCtrl<BattlePropsCtrl>().propsList[i].info.arg1;
                            info.arg2 = Singleton<BattleController>.Instance.GetCtrl<BattlePropsCtrl>().propsList[i].info.arg2;
                            break;
                        }
                    }
                    model.info = info;
                    PropsView view = GameObject.Instantiate(arg1);
                    view.model = model;  model.view = view;
                    view.Take();

                    EventCenter.Dispatch<PropsModel>("Event_PropsCreat", model);

          
                    if (enough)
                    {
                        Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().AddProp((int)PropsName.YaoPing02);

                    }
    

                });




            }


            Singleton<UIController>.Instance.OpenCommonPopup(0, count, tipType, 0, new CommonPoupu.ButtonOption(907, CallBack, Color.red));

            Debug.Log("获得药品");

        }
        else
        {
            CallBack();
            ADCache(SDKMessage.GetInstance().MyAdSDKBase.IsAdCache(E_AdScene.TV));
        }
    }

    void CallBack()
    {
        Singleton<UIController>.Instance.commpont.commonPoupu.Close();
    }

    void CloseCommonPoupu()
    {
        Singleton<UIController>.Instance.commpont.commonPoupu.Close();
    }

    /// <summary>
    /// On the first enable this runs before Start, so the renderer is fetched here before ADCache
    /// uses it.
    /// </summary>
    private void OnEnable()
    {
        if (tvRender == null)
        {
            tvRender = GetComponent<MeshRenderer>();
        }
        if (Singleton<BattleController>.Instance.mission.missionID != 100101)
        {
            openTv = true;
        }
        
        EventCenter.GetEvent<GameEvent<GameNodeEvent, GameNodeEvent>>("Event_OnNextNode").Register(OnNextEvent);
        EventCenter.GetEvent<GameEvent<bool, GameNodeEvent, GameTaskInfo>>("Event_OnTaskResult").Register(OnTaskResult);
        ADCache(SDKMessage.GetInstance().MyAdSDKBase.IsAdCache(E_AdScene.TV));
    }
    public override void OnDisable()
    {
        base.OnDisable();
        EventCenter.GetEvent<GameEvent<GameNodeEvent, GameNodeEvent>>("Event_OnNextNode").Unregister(OnNextEvent);
        EventCenter.GetEvent<GameEvent<bool, GameNodeEvent, GameTaskInfo>>("Event_OnTaskResult").Unregister(OnTaskResult);
    }
}
