using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Fenvorix.Tests.Assets
{
    public class CardViewTests
    {
        [Fact]
        public void FadeToShowCardStopsFadingOnceTheCardIsShown()
        {
            GameObject go = new GameObject("card");
            go.active = false;
            go.AddComponent<BoxCollider>();
            CardView card = go.AddComponent<CardView>();
            card.ps = go.AddComponent<PackedSprite>();
            card.typePs = go.AddComponent<PackedSprite>();
            card.numPs = go.AddComponent<PackedSprite>();
            card.cardFrame = go.AddComponent<PackedSprite>();
            go.active = true;
            try
            {
                card.FadeToShowCard(5);
                for (int i = 0; i < 100; i++)
                    PlayerLoop.RunFrame(0.02f);
                Assert.False(card.IsInvoking("FadeSprite"));
                Assert.Equal(1f, card.ps.Color.a);
                Assert.Equal(5, card.GetCardValue());
            }
            finally
            {
                Object.Destroy(go);
            }
        }
    }
}
