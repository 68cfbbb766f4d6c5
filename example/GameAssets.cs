/*
 * Registers, under the resource paths the game loads, blank prefabs and assets that carry the
 * game's scripts. Covered are the UI root and one window per WinName, the player, the props, one
 * animator controller per AnimatorControllerName, the two AI models and one behavior tree per
 * behavior. Register must run before anything loads these paths, because later steps read back
 * what earlier steps registered. For example, SetUI is loaded again right after the window loop so
 * its sliders can be configured. The three private helpers only remove repeated code for props, AI
 * models and trees.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using FrameWork.UI;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The editor's part: the assets the game loads, made as blank prefabs carrying the game's scripts.
/// </summary>
public static class GameAssets
{
    public static void Register()
    {
        LayerMask.DefineUserLayer(8, "TriggerLayer");

        Resources.Register("UI/UIRoot", Prefabs.Blank("UIRoot", typeof(UICommpont)));
        foreach (WinName name in Enum.GetValues(typeof(WinName)))
        {
            // SetUI, ServiceUI, VictoryUI and CDKEYPanel get their own script; every other window
            // name gets the plain UIViewBase, so adding a new WinName needs no change here unless
            // it has its own view class.
            Type script = name == WinName.SetUI ? typeof(SetUI)
                : name == WinName.ServiceUI ? typeof(ServiceUI)
                : name == WinName.VictoryUI ? typeof(VictoryUI)
                : name == WinName.CDKEYPanel ? typeof(CDKEYPanel)
                : typeof(UIViewBase);
            Resources.Register("UI/" + name, Prefabs.Blank(name.ToString(), script));
        }
        // This works only because the loop above has already registered "UI/SetUI" with the SetUI
        // script.
        SetUI setUI = Resources.Load<SetUI>("UI/SetUI");
        setUI.music.maxValue = 10;
        setUI.effect.maxValue = 10;
        setUI.rotate.maxValue = 4;
        Resources.Register("Audio/WhiteEffect", new AudioClip("WhiteEffect"));

        GameObject role = Prefabs.Blank("Player", typeof(Role), typeof(Collider));
        role.tag = "Player";
        role.GetComponent<Role>().roleCamera.gameObject.AddComponent<PostProcessLayer>();
        Resources.Register("Role/Player", role);

        GameObject tv = Prefabs.Blank("TV", typeof(MeshRenderer), typeof(ADTVProp));
        Shader shader = Shader.Find("Standard");
        tv.GetComponent<MeshRenderer>().materials = new[] { new Material(shader), new Material(shader) };
        // TV is not registered through RegisterProp, so its prop name and its closed and open
        // materials are set by hand here.
        ADTVProp tvProp = tv.GetComponent<ADTVProp>();
        tvProp.propsName = PropsName.TV;
        tvProp.tvCloseMat = new Material(shader) { name = "TVClose" };
        tvProp.tvOpenMat = new Material(shader) { name = "TVOpen" };
        Resources.Register("PropsItem/TV", tv);
        RegisterProp(PropsName.Closet, typeof(HidePropView));
        RegisterProp(PropsName.Door, typeof(PropsView));
        RegisterProp(PropsName.YaoPing02, typeof(PropsView));

        // Every animator controller shares this one clip set; the names match the entries of the
        // AI...AnimName enums and begin with the AIAnimType prefixes.
        AnimationClip[] clips =
        {
            new AnimationClip("M_wife_idle01", 2f), new AnimationClip("M_wife_idle02", 2.5f),
            new AnimationClip("M_wife_idle03", 3f), new AnimationClip("M_wife_walk01", 1f),
            new AnimationClip("M_wife_walk02", 1.2f), new AnimationClip("M_wife_run01", 0.8f),
            new AnimationClip("M_wife_look", 2f), new AnimationClip("M_wife_hit01", 0.5f),
            new AnimationClip("idle", 1f), new AnimationClip("up", 0.5f), new AnimationClip("Default", 1f),
        };
        foreach (AnimatorControllerName name in Enum.GetValues(typeof(AnimatorControllerName)))
        {
            Resources.Register("AnimatorController/AI/" + name, new RuntimeAnimatorController(name.ToString(), clips));
        }
        RegisterAI("AI/LadyGhost");
        RegisterAI("AI/LittleGirl");

        RegisterTree(BehaviorName.Idle, new Idle());
        RegisterTree(BehaviorName.Patrol, new Patrol());
        RegisterTree(BehaviorName.Route, new MoveByRouteBase());
        RegisterTree(BehaviorName.Investigate, new MoveToExceptionPoint(), new Check(), new MoveToMissPoint());
        RegisterTree(BehaviorName.SearchRoom, new MoveToRoomDoor(), new Check());
        RegisterTree(BehaviorName.Chase, new Chase(), new Attack());
        RegisterTree(BehaviorName.CatchHidden, new MoveToPlayerHidePoint(), new OpenDoor(), new Attack());
        RegisterTree(BehaviorName.DashToCamera, new MoveToPlayerCamera());
        RegisterTree(BehaviorName.BlinkMove, new BlinkMove());
        RegisterTree(BehaviorName.Disappear, new Dispear());
    }

    private static void RegisterProp(PropsName name, Type script)
    {
        // GetComponent<PropsView> also finds HidePropView, since it derives from PropsView, so any
        // PropsView subclass can be passed as script.
        GameObject prop = Prefabs.Blank(name.ToString(), script);
        prop.GetComponent<PropsView>().propsName = name;
        Resources.Register("PropsItem/" + name, prop);
    }

    private static void RegisterAI(string path)
    {
        // Substring(3) strips the "AI/" prefix, so "AI/LadyGhost" yields a prefab named
        // "LadyGhost".
        Resources.Register(path, Prefabs.Blank(path.Substring(3), typeof(AITransform), typeof(NavMeshAgent),
            typeof(Animator), typeof(AudioSource)));
    }

    private static void RegisterTree(BehaviorName name, params Task[] tasks)
    {
        ExternalBehavior tree = ScriptableObject.CreateInstance<ExternalBehavior>();
        tree.name = name.ToString();
        tree.BehaviorSource.behaviorName = name.ToString();
        // The description lists the task type names in order, e.g. Chase then Attack gives "Chase
        // > Attack".
        tree.BehaviorSource.behaviorDescription = string.Join(" > ", Array.ConvertAll(tasks, task => task.GetType().Name));
        tree.Tasks = new List<Task>(tasks);
        Resources.Register("Behaviors/" + name, tree);
    }
}
