/*
 * Delivers messages between view models: every callback registered for a message is called, at
 * once and on the sender's thread, with the message's argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoDownloader.Common.Mediator
{
    public class Mediator<T>
    {
        private static readonly Mediator<T> _instance = new Mediator<T>();
        private readonly Dictionary<T, List<Action<object>>> _callbacks = new Dictionary<T, List<Action<object>>>();

        public static Mediator<T> Instance
        {
            get { return _instance; }
        }

        public void Register(Action<object> callback, T message)
        {
            lock (_callbacks)
            {
                List<Action<object>> callbacks;
                if (!_callbacks.TryGetValue(message, out callbacks))
                {
                    _callbacks[message] = callbacks = new List<Action<object>>();
                }
                callbacks.Add(callback);
            }
        }

        public void NotifyColleagues(T message, object args)
        {
            List<Action<object>> callbacks;
            lock (_callbacks)
            {
                if (!_callbacks.TryGetValue(message, out callbacks))
                {
                    return;
                }
                callbacks = callbacks.ToList();
            }

            foreach (var callback in callbacks)
            {
                callback(args);
            }
        }
    }
}
