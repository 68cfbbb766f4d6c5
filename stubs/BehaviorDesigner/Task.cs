// Stand-in for Behavior Designer (BehaviorDesigner.Runtime.Tasks): task base classes, status and editor attributes.
using System;
using System.Collections;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Failure, Success, Running }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskDescriptionAttribute : Attribute
    {
        public readonly string Description;
        public TaskDescriptionAttribute(string description) { Description = description; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public readonly string Category;
        public TaskCategoryAttribute(string category) { Category = category; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskIconAttribute : Attribute
    {
        public readonly string IconPath;
        public TaskIconAttribute(string iconPath) { IconPath = iconPath; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class TooltipAttribute : Attribute
    {
        public readonly string Tooltip;
        public TooltipAttribute(string tooltip) { Tooltip = tooltip; }
    }

    /// <summary>A node of a tree. Owner is the tree running this copy of the task.</summary>
    public abstract class Task
    {
        public Behavior Owner;

        public Transform transform => Owner != null ? Owner.transform : null;

        /// <summary>Runs the coroutine on the owning tree (a MonoBehaviour).</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Owner.StartCoroutine(routine);

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }

        /// <summary>Shallow copy for one tree, so values set on the asset's task are kept.</summary>
        internal Task CloneFor(Behavior owner)
        {
            var copy = (Task)MemberwiseClone();
            copy.Owner = owner;
            return copy;
        }
    }

    public abstract class Action : Task { }
}
