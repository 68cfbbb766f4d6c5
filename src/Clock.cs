/*
 * Keeps named timestamps for the player in a static cache backed by the PlayerTimeData table. Init
 * must run first: it sets the service and restores every row whose time is set. Get returns a
 * cached clock, or creates, caches and inserts one stamped with now. Write restamps a clock and
 * GetDuration measures the time since its stamp. Clear blanks the stored time and drops the clock
 * from the cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using FrameWork.Data;

/// <summary>
/// 玩家时间管理
/// </summary>
public class Clock {

    /// <summary>
    /// 数据库服务
    /// </summary>
    private static SqlService<PlayerTimeData> m_sqlService;

    /// <summary>
    /// 时间管理字典（缓存）
    /// </summary>
    private static Dictionary<string, Clock> clockList = new Dictionary<string, Clock>();

    // 初始化
    public static void Init() {
        // 获取服务
        m_sqlService = DataMgr.Instance.GetSqlService<PlayerTimeData>();
        // 从数据库获取数据
        var clocks = m_sqlService.WhereList(null);
        for (var i = 0; i < clocks.Count; i++) {
            // A default time marks a cleared clock, so such rows are not restored; rows that are
            // kept must have distinct timeIDs, since Dictionary.Add throws on a repeated key.
            if(clocks[i].time != default(DateTime)) {
                var clock = new Clock(clocks[i]);
                clockList.Add(clocks[i].timeID,clock);
            }
        }

        DataMgr.Instance.ClearData<PlayerTimeData>();
    }

    /// <summary>
    /// 获取id时间管理器
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Clock Get(string id) {
        if (clockList.ContainsKey(id)) {
            return clockList[id];
        }
        // A clock made here is cached and stored in the database at once, so Write() updates its row.
        Clock clock = new Clock(new PlayerTimeData() { timeID = id, time = TimerMgr.Instance.GetNow() });
        clock.Add();
        return clock;
    }

    public static Clock Add(string id) {
        if (clockList.ContainsKey(id)) {
            return null;
        }
        // Unlike Get, the clock returned here is neither cached nor stored until its Add() is
        // called; null means the id is already cached.
        return new Clock(new PlayerTimeData() { timeID = id, time = TimerMgr.Instance.GetNow() });

    }

    // 记录时间
    public string ID { get; }
    public DateTime recordTime { get; private set; }

    private Clock(PlayerTimeData data) {
        ID = data.timeID;
        recordTime = data.time;
    }

    // 更新时间
    public void Write() {
        m_sqlService.Update(new Predicate<PlayerTimeData>((PlayerTimeData data) => data.timeID == ID), "time", TimerMgr.Instance.GetNow());
        recordTime = TimerMgr.Instance.GetNow();
    }

    /// <summary>
    /// 如果没有添加过计时器则进行添加 并存储到数据库
    /// </summary>
    public void Add() {
        if (clockList.ContainsKey(ID)) {
            return;
        }
        PlayerTimeData timeData = new PlayerTimeData() { 
            timeID= ID,
            time= TimerMgr.Instance.GetNow() 
        };

        clockList.Add(ID,this);

        m_sqlService.Insert(timeData);
    }

    /// <summary>
    /// 获取ID时间段
    /// </summary>
    /// <returns></returns>
    public TimeSpan GetDuration() {
        // Example: a clock stamped at 10:00 and asked at 10:30 gives 30 minutes.
        return TimerMgr.Instance.GetNow() - recordTime;
    }

    /// <summary>
    /// 清除计时
    /// </summary>
    public void Clear() {
        // Writing the default DateTime is what makes Init skip this row on the next start.
        m_sqlService.Update(new Predicate<PlayerTimeData>((PlayerTimeData data) => data.timeID == ID), "time", new DateTime());
        clockList.Remove(ID);
    }
}
