/*
 * Reads a JSON TextAsset from Resources and maps it to T with LitJson. The static constructor runs
 * before the first Load and registers importers, so JSON numbers can fill float fields and the
 * listed enums accept member names.
 */
using System;
using LitJson;
using UnityEngine;

namespace FrameWork.Tool
{
    /// <summary>
    /// 从Resources读取json配置；小数读成float，枚举可以写名字
    /// </summary>
    public static class ConfigLoader
    {
        static ConfigLoader()
        {
            // LitJson reads decimals as double and whole numbers as int, so float fields need both
            // importers.
            JsonMapper.RegisterImporter<double, float>(value => (float)value);
            JsonMapper.RegisterImporter<int, float>(value => value);
            RegisterEnum<AIModelID>();
            RegisterEnum<BehaviorName>();
            RegisterEnum<AIType>();
            RegisterEnum<InHeritState>();
            RegisterEnum<PropsName>();
        }

        private static void RegisterEnum<T>() where T : struct
        {
            // Enum.Parse is case-sensitive here, and an unknown name throws.
            JsonMapper.RegisterImporter<string, T>(value => (T)Enum.Parse(typeof(T), value));
        }

        public static T Load<T>(string path)
        {
            // A missing resource gives null, and reading .text then throws.
            return JsonMapper.ToObject<T>(Resources.Load<TextAsset>(path).text);
        }
    }
}
