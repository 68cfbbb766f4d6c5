// Stand-in for Behavior Designer (BehaviorDesigner.Runtime): trees run as one sequence of tasks, external tree assets.
using System;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorSource
    {
        public string behaviorName;
        public string behaviorDescription;
    }

    /// <summary>A tree asset. Stand-in: its Tasks run in order as one sequence.</summary>
    public class ExternalBehavior : ScriptableObject
    {
        public BehaviorSource BehaviorSource { get; set; } = new BehaviorSource();

        /// <summary>Stand-in only: the asset's tasks, run in order.</summary>
        public List<Task> Tasks = new List<Task>();
    }

    /// <summary>
    /// Runs its tasks in order: each Update calls OnStart once (when the task starts) then OnUpdate;
    /// Success or Failure calls OnEnd and the next task starts on the next Update. After the last task the tree stops.
    /// </summary>
    public abstract class Behavior : MonoBehaviour
    {
        /// <summary>The game's own field: the AI owning this tree.</summary>
        public object Owner;

        public bool StartWhenEnabled { get; set; } = true;
        public string BehaviorName { get; set; }
        public string BehaviorDescription { get; set; }

        // Stand-in only read-outs for tests.
        public bool IsRunning { get; private set; }
        public bool IsPaused { get; private set; }
        public int CurrentIndex { get; private set; }
        public Task CurrentTask => (IsRunning || IsPaused) && CurrentIndex < tasks.Count ? tasks[CurrentIndex] : null;

        ExternalBehavior external;
        List<Task> tasks = new List<Task>();
        bool awoken;
        bool currentStarted;
        bool pausedByDisable;
        int generation;

        /// <summary>Setting it gives this tree its own shallow copies of the asset's tasks.</summary>
        public ExternalBehavior ExternalBehavior
        {
            get => external;
            set
            {
                external = value;
                tasks = new List<Task>();
                if (value != null && value.Tasks != null)
                    foreach (var t in value.Tasks)
                        if (t != null) tasks.Add(t.CloneFor(this));
                awoken = false;
                currentStarted = false;
                CurrentIndex = 0;
                IsRunning = IsPaused = false;
                generation++;
            }
        }

        /// <summary>Resumes a paused tree where it was; starts a stopped tree from its first task.</summary>
        public void EnableBehavior()
        {
            generation++;
            pausedByDisable = false;
            if (IsPaused)
            {
                IsPaused = false;
                IsRunning = true;
                return;
            }
            if (IsRunning) return;
            CurrentIndex = 0;
            currentStarted = false;
            IsRunning = true;
            if (!awoken)
            {
                awoken = true;
                try
                {
                    foreach (var t in tasks) t.OnAwake();
                }
                catch (Exception e) { Fail(e); }
            }
        }

        public void DisableBehavior() => DisableBehavior(false);

        /// <summary>pause: keep the current task and stop updating. Otherwise end the current task and go back to the first.</summary>
        public void DisableBehavior(bool pause)
        {
            generation++;
            pausedByDisable = false;
            if (pause)
            {
                if (IsRunning) { IsRunning = false; IsPaused = true; }
                return;
            }
            Task current = currentStarted && CurrentIndex < tasks.Count ? tasks[CurrentIndex] : null;
            IsRunning = IsPaused = false;
            currentStarted = false;
            CurrentIndex = 0;
            if (current != null)
            {
                try { current.OnEnd(); }
                catch (Exception e) { Fail(e); }
            }
        }

        private void Start()
        {
            if (StartWhenEnabled) EnableBehavior();
        }

        private void Update()
        {
            if (!IsRunning) return;
            if (CurrentIndex >= tasks.Count) { Stop(); return; }
            Task task = tasks[CurrentIndex];
            int gen = generation;
            try
            {
                if (!currentStarted)
                {
                    currentStarted = true;
                    task.OnStart();
                    if (gen != generation || !IsRunning) return;
                }
                TaskStatus status = task.OnUpdate();
                if (gen != generation || !IsRunning) return;
                if (status == TaskStatus.Success || status == TaskStatus.Failure)
                {
                    currentStarted = false;
                    task.OnEnd();
                    if (gen != generation || !IsRunning) return;
                    CurrentIndex++;
                    if (CurrentIndex >= tasks.Count) Stop();
                }
            }
            catch (Exception e) { Fail(e); }
        }

        // The component stops updating while disabled and resumes if it is enabled again.
        private void OnEnable()
        {
            if (pausedByDisable && IsPaused)
            {
                pausedByDisable = false;
                IsPaused = false;
                IsRunning = true;
            }
        }

        private void OnDisable()
        {
            if (IsRunning)
            {
                IsRunning = false;
                IsPaused = true;
                pausedByDisable = true;
            }
        }

        private void OnDestroy()
        {
            generation++;
            IsRunning = IsPaused = pausedByDisable = false;
        }

        void Stop()
        {
            generation++;
            IsRunning = IsPaused = false;
            currentStarted = false;
            CurrentIndex = 0;
        }

        void Fail(Exception e)
        {
            Debug.LogError("BehaviorTree " + BehaviorName + ": task threw " + e);
            Stop();
        }
    }

    public class BehaviorTree : Behavior { }
}
