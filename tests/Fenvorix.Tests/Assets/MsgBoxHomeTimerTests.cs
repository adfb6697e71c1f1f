/*
 * Tests MsgBox_HomeTimer's RefreshTime. The private openTime is set through reflection,
 * RefreshTime is called with SendMessage, and the test reads the SpriteText and UIButton placed on
 * the same object.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Fenvorix.Tests.Assets
{
    public class MsgBoxHomeTimerTests
    {
        // the box counts down to the full hour after it opened, then shows the receive button
        [Fact]
        public void CountsDownToTheHourAndThenShowsTheReceiveButton()
        {
            GameObject go = new GameObject("box");
            go.active = false;
            MsgBox_HomeTimer box = go.AddComponent<MsgBox_HomeTimer>();
            box.timer = go.AddComponent<SpriteText>();
            box.receiveBtn = go.AddComponent<UIButton>();
            box.receiveBtn.Hide(true);
            // openTime is a private instance field, and setting it is how the test controls how
            // long ago the box opened.
            FieldInfo openTime = typeof(MsgBox_HomeTimer).GetField("openTime", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                openTime.SetValue(box, DateTime.Now);
                go.SendMessage("RefreshTime");
                // The box has just opened, so less than an hour remains and the text shows hours
                // 00 with minutes and seconds in range.
                Assert.Matches("^00:[0-5][0-9]:[0-5][0-9]$", box.timer.Text);
                Assert.True(box.receiveBtn.IsHidden());

                // opened an hour ago: its hour has come
                openTime.SetValue(box, DateTime.Now.AddHours(-1));
                // One hour after opening the countdown has run out, so RefreshTime must unhide the
                // button.
                go.SendMessage("RefreshTime");
                Assert.False(box.receiveBtn.IsHidden());
            }
            finally
            {
                // Destroying the object keeps its components from receiving messages in later
                // tests.
                UnityEngine.Object.Destroy(go);
            }
        }
    }
}
