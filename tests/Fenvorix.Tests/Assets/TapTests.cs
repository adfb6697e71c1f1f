using System.Collections.Generic;
using System.Reflection;
using Fenvorix.Tests.FenvorixClient;
using UnityEngine;
using Xunit;

namespace Fenvorix.Tests.Assets
{
    // EZ GUI sends PRESS, then TAP when the pointer is released over the control
    public class TapTests
    {
        readonly List<GameObject> made = new List<GameObject>();

        T Make<T>(string name, bool active = true) where T : Component
        {
            GameObject go = new GameObject(name);
            go.active = active;
            made.Add(go);
            return (T)go.AddComponent(typeof(T));
        }

        static void Send(object target, string method, POINTER_INFO ptr, params POINTER_INFO.INPUT_EVENT[] evts)
        {
            foreach (POINTER_INFO.INPUT_EVENT evt in evts)
            {
                ptr.evt = evt;
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { ptr });
            }
        }

        [Fact]
        public void ATapReleasesTheButtonsAndTappingACardWhileDealingIsNoError()
        {
            POINTER_INFO.INPUT_EVENT[] tap = { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP };
            Game.Init();
            try
            {
                prefabShopItem item = Make<prefabShopItem>("shopItem");
                item.btnTxt = Make<SpriteText>("btnTxt");
                typeof(prefabShopItem).GetField("buy", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(item, (OnChooseBtnDelegate)(i => { }));
                Send(item, "OnBuy", new POINTER_INFO(), tap);
                Assert.Equal(0f, item.btnTxt.transform.localPosition.y);

                // a new user's first room starts the tutorial
                Game.Data.info = new UserInfo();
                UIArena arena = Make<UIArena>("arena");
                arena.roomBtn = new[] { Make<UIButton>("room1"), Make<UIButton>("room2") };
                arena.roomBtn[0].Data = 1;
                arena.arenaName = new[] { Make<PackedSprite>("name") };
                arena.btnTitle = new[] { Make<SpriteText>("title") };
                arena.btnNum = new[] { Make<SpriteText>("num") };
                arena.roomOut = new[] { Make<SpriteText>("out") };
                arena.icon = new[] { Make<PackedSprite>("icon") };
                Send(arena, "OnTapRoomBtn", new POINTER_INFO { targetObj = arena.roomBtn[0] }, tap);
                Assert.Equal(0f, arena.icon[0].transform.localPosition.y);
                Game.Fight.EndTutorial();
                Game.Sent();

                // the second card of a new hand is not dealt yet
                UIFight fight = Make<UIFight>("fight", false);
                fight.selfCards[0] = Make<CardView>("selfCard0", false);
                POINTER_INFO enemyCard = new POINTER_INFO { hitInfo = new RaycastHit { collider = Make<BoxCollider>("enemyCard0") } };
                Send(fight, "OnClick", enemyCard, POINTER_INFO.INPUT_EVENT.TAP);
            }
            finally
            {
                UIArena.curRoom = 0;
                made.ForEach(Object.Destroy);
            }
        }
    }
}
