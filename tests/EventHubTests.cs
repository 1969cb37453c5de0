/*
 * Checks the static event hub: a listener receives the key and the first payload item only for its
 * own key, and only until it is removed.
 */
using System.Collections.Generic;
using ALLATRO;
using RalvoTor.Utilities.Events;
using Xunit;

public class EventHubTests : SceneTest
{
    [Fact]
    public void Listeners_get_the_key_and_payload_until_they_stop_listening()
    {
        var hub = Make("Events");
        hub.AddComponent<G2_EventManager>();
        hub.SetActive(true);
        var heard = new List<string>();
        // Keeping the delegate in a variable lets StopListening remove the same instance that was
        // added.
        UnityEngine.Events.UnityAction<UnityEventArgs<string>> listener = e => heard.Add(e.Key + ":" + e.obj[0]);

        G2_EventManager.StartListening("G2_Ping", listener);
        G2_EventManager.TriggerEvent("G2_Ping", 7);
        G2_EventManager.TriggerEvent("G2_Other", 8);
        G2_EventManager.StopListening("G2_Ping", listener);
        G2_EventManager.TriggerEvent("G2_Ping", 9);

        Assert.Equal(new[] { "G2_Ping:7" }, heard);
    }
}
