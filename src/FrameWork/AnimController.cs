/*
 * Drives one AI's Animator, plus an optional second Animator under the body point that mirrors it.
 * Each state method records the logical state and builds a state path of the form
 * Base.<State>.<name>. It passes that path to PlayAnim, which crossfades both animators and
 * returns the clip length that GetLengthByName looks up and caches per path. Speed changes go
 * through a helper that copies the main speed to the body animator, while parameters, layers and
 * enabling touch the main animator only. Clip names can also be listed by type prefix so a random
 * one can be picked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    public class AnimController
    {
        private Animator _animator;
        private Animator _bodyAnimator;
        private AIBase _owner;
        private float _speed;
        public AIAnimState currentAnim { get; set; }

        public string currentMoveAnimName { get; set; }

        private string layerName;
        public Animator animator => _animator;
        public event Action<AIAnimType> OnAnimComplete;

        public event Action<AIAnimType> OnAnimBegin;

        /// <summary>
        /// Cache of clip lengths keyed by full state path, filled on the first successful lookup.
        /// </summary>
        private Dictionary<string, float> animLengthDic;
        private AIAnimType currentAnimName;
        private string nextAnimFullName = "";
        /// <summary>
        /// Last path sent to the animators. New requests are compared with it; it does not read the
        /// Animator's actual state.
        /// </summary>
        public string IsPlayingAnimFullName { get; protected set; } = "";

        public AnimController(AIBase owner)
        {
            _owner = owner;
            animLengthDic = new Dictionary<string, float>();
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            AITransform aiTransform = _owner.view;
            // The first Animator found on the view or its children becomes the reference for
            // speed, layers and clip lists.
            _animator = aiTransform.GetComponentInChildren<Animator>();
            // The body animator is looked up only when the body point has children, and an
            // Animator must exist among them. It is given the main controller so that the same
            // state paths exist on both animators.
            if (aiTransform.BodyPoint != null && aiTransform.BodyPoint.transform.childCount > 0)
            {
                _bodyAnimator = aiTransform.BodyPoint.transform.GetComponentInChildren<Animator>();
                _bodyAnimator.runtimeAnimatorController = _animator.runtimeAnimatorController;
            }
        }

        /// <summary>
        /// Three cases. A new path crossfades both animators over blendTime. The same path with
        /// replace restarts it on layer 0. The same path without replace leaves playback alone.
        /// Example: OnDie("Fall") sends "Base.Death.Fall" and returns the length of the clip named
        /// "Fall".
        /// </summary>
        private float PlayAnim(string animName, bool replace = false, float blendTime = 0f)
        {
            nextAnimFullName = animName;
            {
                GameDebug.Log($"animName = {animName}");
                string[] words = animName.Split('.');
                string layer = words[words.Length - 2];
                bool same = IsPlayingAnimFullName == nextAnimFullName;
                if (!same)
                {
                    _animator.CrossFade(animName, blendTime);
                    if (_bodyAnimator != null)
                    {
                        _bodyAnimator.CrossFade(animName, blendTime);
                    }

                    IsPlayingAnimFullName = animName;
                }

                if (same && replace)
                {
                    // Normalized time 0 restarts the state from its first frame.
                    _animator.Play(animName, 0, 0);
                    if (_bodyAnimator != null)
                    {
                        _bodyAnimator.Play(animName, 0, 0);
                    }

                    IsPlayingAnimFullName = animName;
                }
            }

            // The length is looked up even when nothing new was played, so callers can still time
            // the current state.
            return GetLengthByName(animName);
        }

        /// <summary>
        /// Multiplies rather than sets, so calls compound: two scales of 0.5 take a speed of 1 down
        /// to 0.25.
        /// </summary>
        public void SetSpeedScale(float scale)
        {
            _animator.speed *= scale;
            SyncBodySpeed();
        }

        public void SetSpeed(float speed)
        {
            _animator.speed = speed;
            SyncBodySpeed();
        }

        /// <summary>
        /// Saves the speed so that Resume can restore it; a second Pause keeps the saved speed.
        /// </summary>
        public void Pause()
        {
            if (_animator.speed != 0)
            {
                _speed = _animator.speed;
            }
            _animator.speed = 0;
            SyncBodySpeed();
        }

        /// <summary>
        /// Restores the speed saved by the last Pause that found a nonzero speed. Stop saves
        /// nothing, so Resume after Stop returns to that earlier value; before any Pause, it
        /// restores zero.
        /// </summary>
        public void Resume()
        {
            _animator.speed = _speed;
            SyncBodySpeed();
        }

        public void Stop()
        {
            _animator.speed = 0;
            SyncBodySpeed();
        }

        /// <summary>
        /// The body model plays at the same speed as the main model.
        /// </summary>
        private void SyncBodySpeed()
        {
            if (_bodyAnimator != null)
            {
                _bodyAnimator.speed = _animator.speed;
            }
        }

        /// <summary>
        /// Sets the parameter on the main animator only; the body animator is not updated.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            _animator.SetBool(name, value);
        }

        #region Anim changes

        /// <summary>
        /// 死亡
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="replace"></param>
        /// <param name="blendTime"></param>
        /// <returns></returns>
        public float OnDie(string animName = "Default", bool replace = false, float blendTime = 0.1f)
        {
            // currentAnim is updated even when PlayAnim changes nothing, so it reflects the latest
            // request; with the default argument the state path is Base.Death.Default.
            currentAnim = AIAnimState.Death;

            return PlayAnim(GetAnimName(new string[]
                {
                    "Base",
                    "Death",
                    animName
                }), replace,
                blendTime);
        }

        /// <summary>
        /// 待机
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="replace"></param>
        /// <param name="blendTime"></param>
        /// <returns></returns>
        public float OnIdle(string animName = "Default", bool replace = false, float blendTime = 0.1f)
        {
            currentAnim = AIAnimState.Idle;
            return PlayAnim(GetAnimName(new string[]
                {
                    "Base",
                    "Idle",
                    animName
                }), replace,
                blendTime);
        }

        /// <summary>
        /// 走路
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="replace"></param>
        /// <param name="blendTime"></param>
        /// <returns></returns>
        public void OnWalk(string animName = "Default", bool replace = false, float blendTime = 0.1f)
        {
            currentAnim = AIAnimState.Walk;

            // Walk, Exploration, Run and Chase also record the name in currentMoveAnimName; the
            // other state methods leave it unchanged.
            currentMoveAnimName = animName;
            PlayAnim(GetAnimName(new string[]
                {
                    "Base",
                    "Walk",
                    animName
                }), replace,
                blendTime);
        }

        /// <summary>
        /// 受击
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="replace"></param>
        /// <param name="blendTime"></param>
        /// <returns></returns>
        public void OnHit(string animName = "Default", bool replace = false, float blendTime = 0.1f)
        {
            currentAnim = AIAnimState.Hit;
            PlayAnim(GetAnimName(new string[]
                {
                    "Base",
                    "Hit",
                    animName
                }), replace,
                blendTime);
        }

        /// <summary>
        /// 慢走 
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="replace"></param>
        /// <param name="blendTime"></param>
        /// <returns></returns>
        public void OnExploration(string animName = "Default", bool replace = false, float blendTime = 0.1f)
        {
            currentAnim = AIAnimState.Exploration;
            currentMoveAnimName = animName;
            PlayAnim(GetAnimName(new string[]
                {
                    "Base",
                    "Exploration",
                    animName
                }), replace,
                blendTime);
        }


        /// <summary>
        /// 盘查
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="replace"></param>
        /// <param name="blendTime"></param>
        /// <returns></returns>
        public float OnCheck(string animName = "Default", bool replace = false, float blendTime = 0.1f)
        {
            currentAnim = AIAnimState.Check;
            return PlayAnim(GetAnimName(new string[]
                {
                    "Base",
                    "Check",
                    animName
                }), replace,
                blendTime);
        }

        public void OnRun(string animName = "Default", bool replace = false, float blendTime = 0.1f)
        {
            currentAnim = AIAnimState.Run;
            currentMoveAnimName = animName;
            PlayAnim(GetAnimName(new string[]
                {
                    "Base",
                    "Run",
                    animName
                }), replace,
                blendTime);
        }

        /// <summary>
        /// 威胁
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="replace"></param>
        /// <param name="blendTime"></param>
        /// <returns></returns>
        public float OnThreaten(string animName = "Default", bool replace = false, float blendTime = 0.1f)
        {
            currentAnim = AIAnimState.Threaten;
            return PlayAnim(GetAnimName(new string[]
                {
                    "Base",
                    "Threaten",
                    animName
                }), replace,
                blendTime);
        }

        /// <summary>
        /// 追逐
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="replace"></param>
        /// <param name="blendTime"></param>
        /// <returns></returns>
        public float OnChase(string animName = "Default", bool replace = false, float blendTime = 0.1f)
        {
            currentAnim = AIAnimState.Chase;
            currentMoveAnimName = animName;
            return PlayAnim(GetAnimName(new string[]
                {
                    "Base",
                    "Chase",
                    animName
                }), replace,
                blendTime);
        }

        /// <summary>
        /// 攻击
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="replace"></param>
        /// <param name="blendTime"></param>
        public float OnAttack(string animName = "Default", bool replace = false, float blendTime = 0.1f)
        {
            currentAnim = AIAnimState.Attack;
            return PlayAnim(GetAnimName(new string[]
                {
                    "Base",
                    "Attack",
                    animName
                }), replace,
                blendTime);
        }

        /// <summary>
        /// 特殊
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="replace"></param>
        /// <param name="blendTime"></param>
        public float OnSpecified(string animName = "Default", bool replace = false, float blendTime = 0.1f)
        {
            currentAnim = AIAnimState.Specified;
            return PlayAnim(GetAnimName(new string[]
                {
                    "Base",
                    "Specified",
                    animName
                }), replace,
                blendTime);
        }

        /// <summary>
        /// Joins the parts with dots, so {"Base","Idle","Default"} becomes "Base.Idle.Default";
        /// animNames[0] is read unconditionally, so at least one part is needed.
        /// </summary>
        private string GetAnimName(params string[] animNames)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(animNames[0]);
            for (int i = 1; i < animNames.Length; i++)
            {
                sb.Append(".").Append(animNames[i]);
            }

            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Layer names, indices and weights are read from and written to the main animator only.
        /// </summary>
        public string GetLayerName(int index)
        {
            return _animator.GetLayerName(index);
        }

        public int GetLayerIndex(string layerName)
        {
            return _animator.GetLayerIndex(layerName);
        }

        public float GetLayerWeight(int layerIndex)
        {
            return _animator.GetLayerWeight(layerIndex);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            _animator.SetLayerWeight(layerIndex, weight);
        }

        /// <summary>
        /// 获取某类型的动画名
        /// </summary>
        public string[] GetAllAnimName(AIAnimType type)
        {
            //获取所有动画
            var allClip = _animator.runtimeAnimatorController.animationClips;
            // Matches clip names against the enum name as a prefix, so type Idle collects "Idle",
            // "Idle01" and "IdleLong" alike; the result may be empty.
            List<string> animNames = new List<string>();
            foreach (var clip in allClip)
            {
                if (clip.name.StartsWith(type.ToString()))
                {
                    animNames.Add(clip.name);
                }
            }

            return animNames.ToArray();
        }

        /// <summary>
        /// 获取一个类型的动画名(类型：如待机类型)
        /// </summary>
        public string GetRandomAnimName(AIAnimType type)
        {
            // Random.Range with integer bounds excludes the upper bound, so any index from 0 to
            // Length-1 can be picked; with no matching clip, the result is null.
            string[] allAnimArrayByType = GetAllAnimName(type);
            if (allAnimArrayByType.Length > 0)
            {
                return allAnimArrayByType[UnityEngine.Random.Range(0, allAnimArrayByType.Length)];
            }

            GameDebug.LogError("该类型中没有AnimationClip，请检查动画控制器");
            return null;
        }

        /// <summary>
        /// 关闭动画控制器
        /// </summary>
        public void DisableAnimCtrl()
        {
            // Only the main animator is switched off; a body animator keeps running.
            _animator.enabled = false;
        }

        /// <summary>
        /// 开启动画控制器
        /// </summary>
        public void EnableAnimCtrl()
        {
            _animator.enabled = true;
        }

        /// <summary>
        /// 获取当前正在运行的AC
        /// </summary>
        /// <returns></returns>
        public RuntimeAnimatorController GetRunningAC()
        {
            return _animator.runtimeAnimatorController;
        }

        /// <summary>
        /// 获取某个动画的时长
        /// </summary>
        /// <param name="fullName"></param>
        /// <returns></returns>
        public float GetLengthByName(string fullName)
        {
            // Only the last path segment is compared with clip names, so "Base.Idle.Default" and
            // "Base.Run.Default" both resolve to the first clip named "Default". A found length is
            // cached under the full path. A missing clip logs an error and returns 0 without being
            // cached, so the search repeats on every call.
            if (animLengthDic.ContainsKey(fullName))
            {
                return animLengthDic[fullName];
            }

            string[] arr = fullName.Split('.');
            float t = 0;
            AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
            foreach (AnimationClip clip in clips)
            {
                if (clip.name.Equals(arr[arr.Length - 1]))
                {
                    t = clip.length;
                    if (!animLengthDic.ContainsKey(fullName))
                    {
                        animLengthDic.Add(fullName, t);
                        GameDebug.Log("动画： " + fullName + " 时长：" + t);
                        return t;
                    }
                }
            }

            GameDebug.LogError("找不到对应的动画 请检查：" + fullName);
            return 0;
        }
    }
}
