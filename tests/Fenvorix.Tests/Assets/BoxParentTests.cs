using System;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Fenvorix.Tests.Assets
{
    public class BoxParentTests
    {
        // a box under the empty parent its Show makes for it
        static GameObject Parent(GameObject box)
        {
            GameObject parent = new GameObject();
            box.transform.parent = parent.transform;
            return parent;
        }

        // Show destroys the box it replaces with its parent, a closed medal box or form goes with its parent;
        // the prefabs are not here, so each Show stops at Instantiate after the destroy
        [Fact]
        public void ReplacedOrClosedBoxesGoWithTheirParents()
        {
            GameObject msgBox = Parent(new GameObject("MsgBox"));
            Assert.Throws<ArgumentException>(() => MsgBoxMgr.Show(MsgBoxType.MsgBox_LoginNone, new string[0]));
            Assert.True(msgBox == null);

            GameObject tutorial = Parent(new GameObject("tutorial"));
            Assert.Throws<ArgumentException>(() => TutorialNotice.Show(Vector3.zero, "", ""));
            Assert.True(tutorial == null);

            MedalInfo.medalMsgBox = new GameObject();
            GameObject medal = Parent(MedalInfo.medalMsgBox);
            Assert.Throws<ArgumentException>(() => MedalInfo.Show(Vector3.zero, 1, false, null, null, false));
            Assert.True(medal == null);

            GameObject closing = new GameObject();
            closing.AddComponent<UIPanel>();
            closing.AddComponent<MedalInfo>();  // its Awake stops at the sprites, which are not here
            GameObject closingParent = Parent(closing);
            closing.SendMessage("DestroyGameObject");

            GameObject form = new GameObject("Quest");
            form.AddComponent<UIPanel>();
            form.AddComponent<HomeForms>().InitPanel();
            GameObject formParent = Parent(form);
            form.SendMessage("DestroyForm");  // stops at the home scene's banner, which is not here
            PlayerLoop.RunFrame(1f);
            Assert.True(closingParent == null);
            Assert.True(formParent == null);
        }
    }
}
