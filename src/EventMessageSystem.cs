using System;
using System.Collections.Generic;

/// <summary>
/// Static message channels: named custom events with their data, and the clicks of named
/// triggers. A message sent while no handler listens is dropped.
/// </summary>
public static class EventMessageSystem
{
    public static readonly CustomEventChannel MessageEventEventCustomEvent = new CustomEventChannel();

    public static readonly TriggerClickedChannel MessageEventEventTriggerClicked = new TriggerClickedChannel();

    public class CustomEventChannel
    {
        private readonly Dictionary<string, Action<object[]>> _handlers = new Dictionary<string, Action<object[]>>();

        public void RegisterHandler(string eventName, Action<object[]> handler)
        {
            Action<object[]> existing;
            _handlers.TryGetValue(eventName, out existing);
            _handlers[eventName] = existing + handler;
        }

        public void UnregisterHandler(string eventName, Action<object[]> handler)
        {
            Action<object[]> existing;
            if (_handlers.TryGetValue(eventName, out existing))
            {
                _handlers[eventName] = existing - handler;
            }
        }

        /// <summary>
        /// The handlers get the data as sent, e.g. Send("Comic:ArrivedAtWaypoint", point) gives
        /// { point }.
        /// </summary>
        public void Send(string eventName, params object[] data)
        {
            Action<object[]> handler;
            if (_handlers.TryGetValue(eventName, out handler) && handler != null)
            {
                handler(data);
            }
        }
    }

    public class TriggerClickedChannel
    {
        public event Action<TriggerBase> Received;

        public void Send(TriggerBase trigger)
        {
            Action<TriggerBase> handler = Received;
            if (handler != null)
            {
                handler(trigger);
            }
        }
    }
}
