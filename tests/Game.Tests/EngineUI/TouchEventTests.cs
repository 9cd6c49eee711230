/*
 * Tests that a TouchEvent2 click handler wired to a button passes the button's object and the tag
 * index. It also checks that clearing the events or making the button non-interactable stops the
 * callback. A click is simulated by calling the button's OnPointerClick directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.EngineUI
{
    /// <summary>
    /// A screen wires its buttons through TouchEvent2; a click on the button reaches the screen's
    /// callback with the button's object and the tag index.
    /// </summary>
    [Collection("EngineLoop")]
    public class TouchEventTests
    {
        private readonly Button mButton = new GameObject("B01").AddComponent<Button>();
        private GameObject mClicked;
        /// <summary>
        /// Starts at -2, so any tag the callback writes is visible, including 0 or -1.
        /// </summary>
        private int mTag = -2;

        private void Click()
        {
            mButton.OnPointerClick(new PointerEventData(null));
        }

        private void OnClick(GameObject obj, int tagIndex)
        {
            mClicked = obj;
            mTag = tagIndex;
        }

        [Fact]
        public void ClickReachesTheCallbackWithTheTag()
        {
            TouchEvent2 touch = new TouchEvent2();
            // The tag is set before wiring the button, and the callback is expected to receive 7.
            touch.TagIndex = 7;
            touch.SetOnClickEvent3(mButton, OnClick);

            Click();

            Assert.Same(mButton.gameObject, mClicked);
            Assert.Equal(7, mTag);
        }

        [Fact]
        public void ClearedButtonNoLongerCallsBack()
        {
            TouchEvent2 touch = new TouchEvent2();
            touch.SetOnClickEvent3(mButton, OnClick);
            // Cleared right after being wired, so a null mClicked shows the listener was removed.
            touch.ClearAllEvent(mButton);

            Click();

            Assert.Null(mClicked);
        }

        [Fact]
        public void ButtonThatIsNotInteractableIgnoresTheClick()
        {
            TouchEvent2 touch = new TouchEvent2();
            touch.SetOnClickEvent3(mButton, OnClick);
            // Set after wiring, so the button itself has to drop the click.
            mButton.interactable = false;

            Click();

            Assert.Null(mClicked);
        }
    }
}
