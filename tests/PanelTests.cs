/*
 * Checks the timed behaviour of the panel components: showing and hiding by sliding and fading,
 * kicks that scale up and settle, labels and slots that update their text, count up and report
 * completion, and the HUD writing values into its Text fields. Ui makes a named UI object carrying
 * one component, Started wakes it and steps one frame, and Host.Set fills private serialized
 * fields before startup.
 */
using ALLATRO;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class PanelTests : SceneTest
{
    static T Ui<T>(string name, Transform parent = null) where T : Component => Make(name, parent, true).AddComponent<T>();

    static Text Label(Transform parent) => Ui<Text>("Label", parent);

    /// <summary>
    /// Wakes the component and steps one frame, then returns it so calls can be chained.
    /// </summary>
    static T Started<T>(T component) where T : Component
    {
        Wake(component);
        Host.Step();
        return component;
    }

    [Fact]
    public void A_panel_slides_and_fades_in_then_out_and_deactivates()
    {
        var panel = Ui<UiPanelBase>("Panel");
        var rect = (RectTransform)panel.transform;
        rect.anchoredPosition = new Vector2(10, 0);
        // Once started, the panel is expected to be deactivated while hidden, with its rest
        // position at x = 10.
        Started(panel);
        Assert.False(panel.gameObject.activeSelf);

        panel.ShowPanel();
        Host.Run(0.5f);
        // Halfway through the show, the panel lies between x = −390 and its rest position and is
        // only partly faded in.
        Assert.InRange(rect.anchoredPosition.x, -390, 9);
        Assert.InRange(panel.CanvasGroup.alpha, 0.1f, 0.9f);
        Host.Run(0.6f);
        Assert.Equal((10f, 1f, true), (rect.anchoredPosition.x, panel.CanvasGroup.alpha, panel.isShowing));

        panel.HidePanel();
        Host.Run(0.5f);
        // Showing again halfway through a hide must reverse it and leave the panel active at rest.
        panel.ShowPanel();
        Host.Run(1.1f);
        Assert.Equal((10f, true), (rect.anchoredPosition.x, panel.gameObject.activeSelf));

        panel.HidePanel();
        Host.Run(1.1f);
        // A finished hide ends 400 to the right of rest and deactivates the panel.
        Assert.Equal((410f, false), (rect.anchoredPosition.x, panel.gameObject.activeSelf));
        // With alpha tweening turned off, a show sets full alpha without fading.
        Host.Set(panel, "_tweenAlpha", false).ShowPanel();
        Host.Run(1.1f);
        Assert.Equal(1f, panel.CanvasGroup.alpha);
    }

    [Fact]
    public void Kicks_scale_up_and_back_to_rest_while_PanelDuration_hides_and_DisablePanel_dims()
    {
        var panel = Ui<UiPanelBase>("Panel");
        panel.transform.localScale = 0.5f * Vector3.one;
        // A second kick 0.05 s later does not push the scale beyond 2: 0.1 s on it lies between
        // 1.5 and 2, and by 0.35 s it is back at 0.5.
        panel.Kick(2);
        Host.Run(0.05f);
        panel.Kick(2);
        Host.Run(0.1f);
        Assert.InRange(panel.transform.localScale.x, 1.5f, 2);
        Host.Run(0.2f);
        Near(0.5f * Vector3.one, panel.transform.localScale);
        // PanelDuration(1) makes a show hide itself; because the panel is shown again at 0.6 s, it
        // is still active 1.6 s after that second show and inactive 0.5 s later.
        panel.PanelDuration(1).ShowPanel();
        Host.Run(0.6f);
        panel.ShowPanel();

        // DisablePanel dims the panel to half alpha and clears PanelEnabled; EnablePanel restores
        // both without waiting a frame.
        panel.DisablePanel();
        Assert.Equal((0.5f, false), (panel.CanvasGroup.alpha, panel.PanelEnabled));
        panel.EnablePanel();
        Assert.Equal((1f, true), (panel.CanvasGroup.alpha, panel.PanelEnabled));
        Host.Run(1.6f);
        Assert.True(panel.gameObject.activeSelf);
        Host.Run(0.5f);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void A_label_panel_shows_a_new_string_with_a_kick_and_ignores_the_same_one()
    {
        // The string set before startup is expected on the Text once the panel has started.
        var label = Started(Host.Set(Ui<G2_LabelPanel>("Label"), "_textString", "READY"));
        Assert.Equal("READY", label.GetComponent<Text>().text);
        label.TextString = "GO";
        Host.Run(0.1f);
        Assert.Equal("GO", label.GetComponent<Text>().text);
        Assert.True(label.transform.localScale.x > 1);

        Host.Run(0.2f);
        // Setting the same string again is ignored, so no kick follows and the scale stays at 1.
        label.TextString = "GO";
        Host.Run(0.1f);
        Near(Vector3.one, label.transform.localScale);
    }

    [Fact]
    public void A_text_slot_shows_its_value_and_completes_after_its_delay_until_hidden()
    {
        var slot = Ui<TextSlot>("Slot");
        var text = Label(slot.transform);
        Host.Set(slot, "_textControl", text);
        Host.Set(slot, "_startActive", true);
        Host.Set(slot, "_showOnEnable", true);
        // The value is set before startup; with start-active and show-on-enable, the slot shows 42
        // at once.
        slot.Value = 42;
        Started(slot);
        Assert.Equal("42", text.text);
        Assert.True(slot.isShowing);
        Assert.False(slot.IsComplete);

        // IsComplete turns true only after the slot's delay, which ends within a second, and
        // hiding the slot clears it again.
        Host.Run(1);
        Assert.True(slot.IsComplete);
        slot.HidePanel();
        Assert.False(slot.IsComplete);
    }

    [Fact]
    public void A_count_up_slot_counts_to_its_value_then_kicks_and_completes()
    {
        var slot = Ui<G2_CountUpSlot>("Slot");
        var text = Label(slot.transform);
        // The Text carries its own panel, and that panel kicks when counting finishes.
        text.gameObject.AddComponent<UiPanelBase>();
        Host.Set(slot, "_textControl", text);
        slot.Value = new CountInt(300);
        Started(slot).ShowPanel();
        Host.Run(1.5f);
        // Partway through the count the text lies strictly between 0 and 300; the count ends
        // between 1.5 and 2.1 seconds.
        Assert.InRange(int.Parse(text.text), 1, 299);
        Assert.False(slot.IsComplete);

        Host.Run(0.6f);
        Assert.Equal("300", text.text);
        Assert.True(slot.IsComplete);
        Assert.True(text.transform.localScale.x > 1);
    }

    [Fact]
    public void The_hud_shows_its_values_and_the_distance_panel_rounds_its_getters_up()
    {
        var hud = Make("Hud");
        var texts = new Text[4];
        for (var i = 0; i < 4; i++) texts[i] = Label(hud.transform);
        var manager = hud.AddComponent<HudManager>();
        Host.Set(manager, "_killsValue", texts[0]);
        Host.Set(manager, "_goalsValue", texts[1]);
        Host.Set(manager, "_distanceValue", texts[2]);
        Host.Set(manager, "_targetDistanceValue", texts[3]);
        var distance = Ui<G2_Distance>("Distance", hud.transform);
        Host.Set(distance, "DistanceTextControl", texts[2]);
        Host.Set(distance, "TargetTextControl", texts[3]);
        Started(manager);

        manager.SetKills(3);
        manager.SetGoals(1500);
        Assert.Equal(("3", "1500"), (texts[0].text, texts[1].text));
        manager.SetDistance(12);
        manager.SetTargetDistance(40);
        Assert.Equal(("12", "40"), (texts[2].text, texts[3].text));

        // The getters are read each frame and rounded up: 0.2 shows 1, while 0 stays 0.
        distance.ShowDistancePanel(() => 0.2f, () => 0);
        Host.Step();
        Assert.Equal(("1", "0"), (texts[2].text, texts[3].text));
    }
}
