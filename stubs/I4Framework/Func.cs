// Stand-in for the host platform's I4Framework.Func: application resources, the log, messages
// between the parts of a widget, the host's property store and images. Plain and small; it lets
// the widget run outside the platform. No WPF type is kept in a static field, so the parts that
// do not touch WPF run without its runtime.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using I4Framework.Define;
using Newtonsoft.Json;

namespace I4Framework
{
    public static class Func
    {
        private static readonly Dictionary<string, List<object>> receivers = new Dictionary<string, List<object>>();
        private static readonly object propertiesLock = new object();
        private static Dictionary<string, string> properties;

        /// <summary>
        /// The application's resource of that key, else the caller's default.
        /// </summary>
        public static object GetResource(string key, object defaultValue = null)
        {
            return Application.Current?.TryFindResource(key) ?? defaultValue;
        }

        public static void SystemLogger(LogStatus status, object sender, params string[] text)
        {
            Trace.WriteLine($"{DateTime.Now:HH:mm:ss.fff} [{status}] {sender?.GetType().Name}: {string.Join(" ", text)}");
        }

        public static void RegisterMessage(object receiver, string group, bool unused)
        {
            lock (receivers)
            {
                if (!receivers.ContainsKey(group))
                {
                    receivers[group] = new List<object>();
                }
                if (!receivers[group].Contains(receiver))
                {
                    receivers[group].Add(receiver);
                }
            }
        }

        public static void UnRegisterMessage(object receiver, string group)
        {
            lock (receivers)
            {
                if (receivers.ContainsKey(group))
                {
                    receivers[group].Remove(receiver);
                }
            }
        }

        /// <summary>
        /// Calls the public OnFrameworkMessageEx of every receiver registered for the group, on a
        /// copy of the list, since a receiver may unregister while it is called.
        /// </summary>
        public static void SendMessage(object sender, MessageType type, object data, string group)
        {
            object[] copy;
            lock (receivers)
            {
                copy = receivers.ContainsKey(group) ? receivers[group].ToArray() : new object[0];
            }
            foreach (object receiver in copy)
            {
                receiver.GetType().GetMethod("OnFrameworkMessageEx")?.Invoke(receiver, new object[] { sender, type, data, group });
            }
        }

        public static object GetAppCommonProperty(string key, object defaultValue)
        {
            lock (propertiesLock)
            {
                return Properties.ContainsKey(key) ? Properties[key] : defaultValue;
            }
        }

        public static void SetAppCommonProperty(string key, object value, bool unused, object sender)
        {
            lock (propertiesLock)
            {
                Properties[key] = value?.ToString();
                File.WriteAllText(PropertyFile, JsonConvert.SerializeObject(Properties, Formatting.Indented));
            }
        }

        /// <summary>
        /// The host's configured defaults; the stand-in has none configured.
        /// </summary>
        public static object GetAppCommonDefaultProperty(string key, object defaultValue)
        {
            return defaultValue;
        }

        /// <summary>
        /// The image in the application's Images folder, or null when there is no such file.
        /// </summary>
        public static BitmapImage GetBitmapImage(object sender, string fileName, bool unused1, bool unused2)
        {
            string path = Prop.AppDictionariesAPath + "Images\\" + fileName;
            if (!File.Exists(path))
            {
                return null;
            }
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(path);
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            return image;
        }

        private static string PropertyFile
        {
            get { return Prop.AppRootPath + "AppCommonProperty.json"; }
        }

        private static Dictionary<string, string> Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = File.Exists(PropertyFile)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(PropertyFile))
                        : new Dictionary<string, string>();
                }
                return properties;
            }
        }
    }
}
