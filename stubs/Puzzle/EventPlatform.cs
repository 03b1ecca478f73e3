// Stand-in for the host platform's event platform: one publish/subscribe channel per key, the
// messages sent on it, and the service that hands the channels out.
using System;
using System.Collections.Generic;
using Puzzle.Interfaces.Infrastructure;
using Puzzle.Predefine.Enum;
using Puzzle.Predefine.Interfaces;

namespace Puzzle.Interfaces.Infrastructure
{
    public interface IEventPlatform
    {
        void Subscribe(Action<object> handler);
        void Unsubscribe(Action<object> handler);
        void Publish(object args);
    }

    public class EventPlatform : IEventPlatform
    {
        private readonly List<Action<object>> handlers = new List<Action<object>>();

        public void Subscribe(Action<object> handler)
        {
            lock (handlers)
            {
                handlers.Add(handler);
            }
        }

        public void Unsubscribe(Action<object> handler)
        {
            lock (handlers)
            {
                handlers.Remove(handler);
            }
        }

        /// <summary>
        /// Calls the subscribers on a copy of the list, since a subscriber may unsubscribe while
        /// it is called.
        /// </summary>
        public void Publish(object args)
        {
            Action<object>[] copy;
            lock (handlers)
            {
                copy = handlers.ToArray();
            }
            foreach (Action<object> handler in copy)
            {
                handler(args);
            }
        }
    }

    public class EventPlatformArgs
    {
        /// <summary>
        /// The channel of the MDI window the message is for.
        /// </summary>
        public Guid Guid { get; set; }
        public EventPlatformChannelEnum EventPlatformChannel { get; set; }
        public object Args { get; set; }
    }

    public class AddNewTabEventPlatformArgs : EventPlatformArgs
    {
        public bool IsAddNewTab { get; set; }
    }

    public static class WidgetExtensions
    {
        /// <summary>
        /// The channel of the widget's MDI window; Guid.Empty before it has one.
        /// </summary>
        public static Guid TryGetChannel(this IMasterWidget widget)
        {
            return widget.MdiWindow != null ? widget.MdiWindow.Channel : Guid.Empty;
        }
    }
}

namespace Puzzle.Predefine.Domains.Services
{
    public interface IEventPlatformService
    {
        IEventPlatform FetchEventPlatform(string key);
        IEventPlatform FetchEventPlatform(EventPlatformChannelEnum channel);
    }

    /// <summary>
    /// Keeps one IEventPlatform per key; a channel enum is keyed by its name.
    /// </summary>
    public class EventPlatformService : IEventPlatformService
    {
        private readonly Dictionary<string, IEventPlatform> platforms = new Dictionary<string, IEventPlatform>();

        public IEventPlatform FetchEventPlatform(string key)
        {
            lock (platforms)
            {
                if (!platforms.ContainsKey(key))
                {
                    platforms[key] = new EventPlatform();
                }
                return platforms[key];
            }
        }

        public IEventPlatform FetchEventPlatform(EventPlatformChannelEnum channel)
        {
            return FetchEventPlatform(channel.ToString());
        }
    }
}
