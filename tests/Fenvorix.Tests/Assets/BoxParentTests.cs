using System;
using UnityEngine;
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

        // Show destroys the box it replaces with its parent;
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
        }
    }
}
