using System.Collections.Generic;
using TaskPattern;
using UnityEngine;
using Xunit;

namespace Program.Tests.TaskPattern
{
    /// <summary>
    /// A response button answers to its key from the settings only while it is active.
    /// </summary>
    [Collection("Unity frame loop")]
    public class GeneralResponseButtonTests
    {
        [Fact]
        public void ItsKeyPressesItOnlyWhileActive()
        {
            Frames.Reset();
            var button = new GameObject("Choice").AddComponent<GeneralResponseButton>();
            var pressed = new List<GeneralResponseButton>();
            button.clickEventWithRef.AddListener(pressed.Add);
            var keys = GeneralResponseKeyboardUtils.ParseToKeyCodeList("LeftArrow, f");
            button.SetKeyInput(keys[1], true);
            Frames.Run(1);

            button.SetButtonActive(false);
            Ui.Key(KeyCode.F);
            Assert.Empty(pressed);

            button.SetButtonActive(true);
            Ui.Key(KeyCode.LeftArrow);
            Ui.Key(KeyCode.F);
            Assert.Equal(new[] { button }, pressed);
            Assert.True(button.ResponseTime >= button.StartTime && button.StartTime > 0);
        }
    }
}
