/*
 * Registry of one GameScene per SceneName plus the current scene. Init fills the registry and
 * completes at once; GameScene calls SendMsgToController after a load, which sets CurrentScene and
 * raises OnSceneChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
namespace FrameWork
{
    public sealed class SceneController : Singleton<SceneController>
    {
        public event System.Action<SceneName> OnSceneChanged;
        public GameScene CurrentScene { get; set; }
        Dictionary<SceneName, GameScene> m_scene = new Dictionary<SceneName, GameScene>();
        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            CreateScene(process);
            return process;
        }

        private void CreateScene(AsyncLoadProcess process)
        {
            // Casts indexes 1 to count-1, so it relies on SceneName values running 0, 1, 2 and
            // skips the first; Get throws for a value without an entry.
            for (int i = 1; i < Enum.GetNames(typeof(SceneName)).Length; i++)
            {
                GameScene scene = new GameScene((SceneName)i);
                m_scene.Add((SceneName)i, scene);
            }
            process.SetComplete();
        }

        public GameScene Get(SceneName name)
        {
            return m_scene[name];
        }

        public void SendMsgToController(SceneName name)
        {
            CurrentScene = m_scene[name];
            OnSceneChanged?.Invoke(name);
        }

    }
}
