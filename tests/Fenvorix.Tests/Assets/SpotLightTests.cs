using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Fenvorix.Tests.Assets
{
    public class SpotLightTests
    {
        [Fact]
        public void FadeTintsTheOverlayWhiteWithTheAlphaReached()
        {
            GameObject go = new GameObject("SpotLight");
            Renderer r = go.AddComponent<Renderer>();
            go.AddComponent<SpotLight>();
            try
            {
                PlayerLoop.RunFrame(0.1f);
                Color c = r.material.color;
                Assert.Equal(new[] { 1f, 1f, 1f, 0.5f }, new[] { c.r, c.g, c.b, c.a });
            }
            finally
            {
                Object.Destroy(go);
            }
        }
    }
}
