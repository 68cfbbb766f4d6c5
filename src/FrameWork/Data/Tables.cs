/*
 * Row types for sqlite-net tables. Public properties map to columns by name, and [PrimaryKey]
 * marks the key that SqlService's InsertOrReplace and Update go by.
 */
using System;
using SQLite;

namespace FrameWork.Data
{
    /// <summary>
    /// AI表
    /// </summary>
    public class AIData
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string WeaponPrefabName { get; set; }
        /// <summary>
        /// Column names must match property names, so the spellings here cannot change on their
        /// own.
        /// </summary>
        public float RebronDelay { get; set; }
        public float checkTime { get; set; }
        public int IdleType { get; set; }
        public float WalkSpeed { get; set; }
        public float RunSpeed { get; set; }
        public float explorationSpeed { get; set; }
        public float viewDistance { get; set; }
        public float fieldOfViewAngle { get; set; }
    }

    /// <summary>
    /// 资源表：资源名对应Resources路径或ab包
    /// </summary>
    public class ResourceData
    {
        /// <summary>
        /// With no [PrimaryKey], rows of this table cannot be updated by key.
        /// </summary>
        public string assetName { get; set; }
        public string abPath { get; set; }
        public string abName { get; set; }
        public string chapter { get; set; }
    }

    /// <summary>
    /// 玩家计时表
    /// </summary>
    public class PlayerTimeData
    {
        [PrimaryKey]
        public string timeID { get; set; }
        public DateTime time { get; set; }
    }
}
