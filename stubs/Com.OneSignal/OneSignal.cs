// Stand-in for Com.OneSignal (not served by the registry): the push service's client, only the calls
// src/ makes. The device's player id is made once and kept in the phone's preferences; the external
// user id is kept as set.
using System;
using Com.OneSignal.Abstractions;
using Plugin.Settings;

namespace Com.OneSignal.Abstractions
{
    public delegate void IdsAvailableCallback(string playerID, string pushToken);
}

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        public string AppId { get; private set; }
        public string ExternalUserId { get; private set; }

        public OneSignal StartInit(string appId)
        {
            AppId = appId;
            return this;
        }

        public void EndInit() { }

        public void IdsAvailable(IdsAvailableCallback callback)
        {
            var playerId = CrossSettings.Current.GetValueOrDefault("OneSignalPlayerId", "");
            if (playerId == "")
            {
                playerId = Guid.NewGuid().ToString();
                CrossSettings.Current.AddOrUpdateValue("OneSignalPlayerId", playerId);
            }
            callback(playerId, "push-" + playerId);
        }

        public void SetExternalUserId(string externalId) => ExternalUserId = externalId;

        public void RemoveExternalUserId() => ExternalUserId = null;
    }
}
