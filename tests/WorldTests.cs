using UnityEngine;
using Xunit;

/// <summary>World scripts and device settings on objects built as a scene would hold them.</summary>
public class WorldTests : SceneTest
{
    [Fact]
    public void IgnoreCollider_ignores_the_listed_colliders_from_the_first_enable()
    {
        var other = Make("Wall").AddComponent<Collider>();
        var bike = Make("Bike");
        var body = bike.AddComponent<Collider>();
        bike.AddComponent<IgnoreCollider>().ColliderList = new[] { other };

        bike.SetActive(true);

        Assert.True(Physics.GetIgnoreCollision(other, body));
    }

    [Fact]
    public void AllProxyVisible_shows_and_hides_every_proxy_renderer()
    {
        var renderers = new Renderer[2];
        for (var i = 0; i < 2; i++)
        {
            var proxy = Make("Proxy" + i);
            renderers[i] = proxy.AddComponent<Renderer>();
            proxy.AddComponent<RalvoTorProxy>();
            proxy.SetActive(true);
        }
        Assert.False(renderers[0].enabled);

        RalvoTorProxy.AllProxyVisible = true;
        Assert.True(renderers[0].enabled && renderers[1].enabled);
        RalvoTorProxy.AllProxyVisible = false;
        Assert.False(renderers[0].enabled || renderers[1].enabled);
    }
}
